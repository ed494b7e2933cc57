using UnityEngine;

public class LogoResize : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Layout is designed for 405x600. At 810x1200 every inset value doubles.
		float temp = Screen.width/405.0f;
		float temp2 = Screen.height/600.0f;
		
		guiTexture.pixelInset = new Rect(-193.1f*temp,-99.1f*temp2,390*temp,312*temp2);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
