using UnityEngine;

public class SkipButton : MonoBehaviour {
	
	private SceneFadeInOut _sfio;

    void Awake()
    {
		float scaleH = Screen.width/405.0f;
		float scaleV = Screen.height/600.0f;
		
		Debug.Log("H: " + scaleH + ", V: " + scaleV);
        // Scaled to a 405x600 layout. Height also uses scaleH so the button stays square, and y
        // counts from the bottom, placing it 68 scaled units below the top.
        guiTexture.pixelInset = new Rect(20.0f*scaleH,Screen.height - 68.0f*scaleV,48.0f*scaleH,48.0f*scaleH);
        transform.FindChild("Next").GetComponent<GUITexture>().pixelInset = new Rect(20.0f*scaleH,Screen.height - 68.0f*scaleV,48.0f*scaleH,48.0f*scaleH);
    }
	
	// Use this for initialization
	void Start () {
		// Needs a scene object named "ScreenFader" that carries SceneFadeInOut.
		_sfio = GameObject.Find("ScreenFader").GetComponent<SceneFadeInOut>();
	}
	
	private bool _exiting;
	void Update () {
		if(!_exiting)
		{
				if(Input.GetButtonDown("Fire1") && this.guiTexture.HitTest(Input.mousePosition))
				{
					Debug.Log("Skip Button pressed!");
					this.guiTexture.color = Color.clear;
					this.transform.FindChild("Next").guiTexture.color = Color.clear;
					_exiting = true;
				}
		}
		else
		{
			// Called every frame after the press, which EndScene needs to finish its fade.
			_sfio.EndScene();
		}
	}
}
