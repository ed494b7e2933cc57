using UnityEngine;

public class CatMissile : MonoBehaviour {

	public GameObject Villain;
	public Transform Location;
	public Transform StartLocation;
	private bool _moving; //.. in the state of flight
	private int _moveDirection;//.. destination. 0:location(catellite) 1:villain
	private Vector3 _position; //.. destination in that direction

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (_moving)
			Move ();
	}

	//.. index
	//	0 - shoot missile
	//	1 - fire missile
	public void Fire(int index)
	{
		Debug.Log ("Fire!: " + index);
		// Index 1 always restarts the flight; index 0 is ignored while a flight is underway.
		if (index == 1 || (index == 0 && !_moving)) //.. missile shot or fired
		{
			switch (index)
			{
			case 0: //.. missile shot
					_moveDirection = 0;
					break;
			case 1:	//.. missile fired
					_moveDirection = 1;
					break;
			}
			//.. stop prev movement
			iTween.Stop (this.gameObject);
			//.. set position to the start
			transform.position = StartLocation.position;

			//.. turn on visual effect
			foreach (var psc in  transform.GetComponentsInChildren<ParticleSystem>()) {
				psc.Play();
			}

			//.. start moving
			this._moving = true;
		}
	}
	
	//.. missile flight routine
	public void Move()
	{
		switch (_moveDirection)
		{
			case 1: //.. villain
				// Move runs every frame while flying, reissuing the 3 s tween until within 0.5
				// units.
				if (Vector3.Distance(transform.position, Villain.transform.position) > .5f) //.. toward villain
					iTween.MoveTo (this.gameObject, Villain.transform.position, 3f);
				else
				{
					Debug.Log ("Calling Villain Explosion!");
					// Requires a GameAddons component on the main camera.
					Camera.main.GetComponent<GameAddons>().VillainExplosion();

					//.. reach villain
					iTween.Stop (this.gameObject);
					Debug.Log ("Missile Arrived! (villain)");
					// Deactivating hides the missile; clearing _moving stops Update from calling
					// Move.
					this.gameObject.SetActive(false);
					_moving = false;
				}
				break;
			case 0: //.. in the place of satellite
				// Arrival radius is 3 units here, wider than the 0.5 used for the villain.
				if (Vector3.Distance(transform.position, Location.transform.position) > 3f) //.. fly toward damage place
					iTween.MoveTo (this.gameObject, Location.transform.position, 5f);
				else
				{
					//.. reach damage point
					iTween.Stop (this.gameObject);
					Debug.Log ("Missile Arrived! (shot)");
					this.gameObject.SetActive(false);
					_moving = false;
				}
				break;
		}
	}
}
