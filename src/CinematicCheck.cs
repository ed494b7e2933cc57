/*
 * At start, loads the main menu scene if the RunOnce preference exists, otherwise the cutscene.
 */
using UnityEngine;

public class CinematicCheck : MonoBehaviour {
	
	// Use this for initialization
	void Start () 
	{
		if (PlayerPrefs.HasKey("RunOnce"))
		{
		Application.LoadLevel ("MainMenu_mod");
		}
		else Application.LoadLevel ("Cutscene");
	}
}
