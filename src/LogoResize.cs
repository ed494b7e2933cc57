using UnityEngine;

public class LogoResize : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Layout is designed for 405x600. At 810x1200 every inset value doubles.
		float scaleH = Screen.width/405.0f;
		float scaleV = Screen.height/600.0f;
		
		guiTexture.pixelInset = new Rect(-193.1f*scaleH,-99.1f*scaleV,390*scaleH,312*scaleV);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
