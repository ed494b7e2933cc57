using UnityEngine;

public class CinematicSet : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		// Resets the saved flag to zero every time this object starts.
		PlayerPrefs.SetInt("RunOnce", 0);
	}
}
