/// <summary>
/// What CinematicManager.PlayAnimation asks a character for: an Animator gets the value as its int
/// parameter "state"; legacy clips are matched by the lower-cased member name.
/// </summary>
public enum AnimState {
	Idle, Walk, Run, Attack, Hit, Skill, IdleNoLoop
}
