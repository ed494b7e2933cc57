/// <summary>
/// The order is the cycle: Winter wraps to Spring. GameAddons indexes its sky colours and ground
/// materials by it.
/// </summary>
public enum Seasons {
	Spring, Summer, Autumn, Winter
}
