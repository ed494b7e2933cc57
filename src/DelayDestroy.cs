using UnityEngine;

public class DelayDestroy : MonoBehaviour {
	
	public float delayTime = 2.0f;
	
	// Use this for initialization
	void Start () {
		// The timer starts at Start, so a disabled object does not count down.
		Destroy(gameObject, delayTime);
	}
}
