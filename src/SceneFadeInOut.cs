/*
 * Fades a full-screen GUI texture to clear as the scene opens, then hides it. EndScene fades it
 * back one step per call and loads NextLevel at alpha 0.9, so callers repeat it each frame.
 */
using UnityEngine;

public class SceneFadeInOut : MonoBehaviour {
	
	
	public float fadeSpeed = 1.5f;
	public string NextLevel = string.Empty;
	public GameObject SkipButton;
	public GameObject LoadingText;
	
	private bool sceneStarting = true;
	
	void Awake() {
		guiTexture.pixelInset = new Rect(0,0,Screen.width,Screen.height);
	}
	
	
	void Update() {
		if ( sceneStarting ) {
			StartScene();
		}
	}
	
	
	void FadeToClear() {
		// fadeSpeed is the raw lerp fraction, not scaled by frame time; Lerp clamps it, so the
		// default 1.5 jumps straight to the target.
		guiTexture.color = Color.Lerp( guiTexture.color, Color.clear, fadeSpeed );
	}
	
	
	void FadeToBlack() {
		guiTexture.color = Color.Lerp( guiTexture.color, Color.black, fadeSpeed );
	}
	
	
	void StartScene() {
		FadeToClear();
		
		if ( guiTexture.color.a <= 0.005f ) {
			guiTexture.color = Color.clear;
			guiTexture.enabled = false;
			sceneStarting = false;
		}
	}
	
	public void EndScene() {
		guiTexture.enabled = true;
		
		sceneStarting = false;
		
		this.SkipButton.guiTexture.color = new Color(0.15f,0.15f,0.15f);
		this.SkipButton.transform.FindChild("Next").guiTexture.color = new Color(0.15f,0.15f,0.15f);
		if(!LoadingText.activeSelf)
			LoadingText.SetActive(true);
		
		
		FadeToBlack();
		
			if(guiTexture.color.a >= 0.9f)
				Application.LoadLevel(NextLevel);
	}
}
