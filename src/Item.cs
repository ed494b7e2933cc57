using UnityEngine;

///<summary>
/// This visual element animated with a sliding effect.
/// </summary>
public class Item : MonoBehaviour {
 
	private Transform tr;
 
	///<summary>
	/// Is this element inside the carousel region?
	/// </summary>
	[HideInInspector]
	public bool on;
 
	private Transform panel;
 
	///<summary>
	/// Position at which this element dissapars form the carousel (to the left).
	/// </summary>
	public float min = -100f;
 
	///<summary>
	/// Position at which this element appears in the carousel (at the rigth).
	/// </summary>
	public float max = 500f;
 
 
	void Start()
	{
		tr = transform;
		// Requires at least two ancestors. The panel is the grandparent that slides.
		panel = transform.parent.parent;
	}
 
	///<summary>
	/// Called when this element leave the carousel region.
	/// </summary>
 	void OnOutside()
	{
		//Destroy itself
		Destroy(gameObject);
	}
 
 
	void Update () {
 
		// Position in the panel's parent space. An item at 450 in a panel at 100 gives 550, past
		// the default max of 500.
		Vector3 v = tr.localPosition + panel.localPosition;
 
		if (v.x > max || v.x < min) {
			// Items flagged on are kept even when out of range.
			if (!on)
				OnOutside();
		}
 
	}
 
}
