/*
 * Plays a scripted cutscene as a chain of numbered shots, each filmed by the camera in Cameras at
 * the same index. SceneStart does the one-time setup for the current shot: actors, effects and
 * music. SceneUpdate runs every physics step to animate that shot, and when the shot's timer or
 * condition is met it calls SceneChange and then SceneStart to move on. The fields _scene,
 * _sceneTimer and _switchAction are shared across these methods; SceneStart resets the timer and
 * the flag at the start of each shot. A full-screen white GUITexture is faded with Lerp for
 * transitions, and PlayAnimation drives characters through either an Animator or legacy Animation
 * clips.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;

public class CinematicManager : MonoBehaviour {

	/// <summary>
	/// Indexed by _scene, one camera per shot, so reaching shot 14 needs at least 15 entries.
	/// </summary>
	public Camera[] Cameras;
	public GUIText NameFenvavel;
	public GUIText NamePresents;
	public GUITexture Logo;
	public GUITexture WhiteGuiTexture;
	public Transform HiddenPosition;
	public Transform Scene1_StartingLocation;
	public GameObject[] Cows;
	public GameObject[] Wolves;
	public GameObject Cat;
	public GameObject StaceyNormal;
	public GameObject StaceyMagical;
	public GameObject StaceyMagical2;
	public GameObject EvilFarmerNormal;
	public GameObject EvilFarmerMagical;
	public GameObject StaceyCrouch;
	public GameObject StaceyFlying;
	public GameObject Spine;
	public GameObject StaceyWand;
	public GameObject Tank;
	/// <summary>
	/// Waypoints for the shot 7 flight; shot 10 replaces the array with three children of the
	/// tank's CatSpawn object.
	/// </summary>
	public Transform[] FlyingPath;
		
	public ParticleSystem DistanceSparkle;
	public ParticleSystem WandSparkle;
	public ParticleSystem LeavesInWind;
	public ParticleSystem TankShoot;
	public ParticleSystem[] TranformationBGParticles;
	public ParticleSystem TransformAura;
	public ParticleSystem StarCone;
	public ParticleSystem StarExplosion;
	public ParticleSystem TransformExplosion;
	public ParticleSystem[] GetReadyFX;
	public ParticleSystem TankArise;
	public ParticleSystem StarTankExplosion;
	public ParticleSystem EvilTransformParticles;
	
	public AudioClip[] BackgroundMusic;
		
	/// <summary>
	/// Index of the current shot; it starts at 0 and only SceneChange increments it.
	/// </summary>
	private int _scene;
	/// <summary>
	/// Seconds since the current shot began. SceneStart resets it, and shot 7 also resets it when
	/// the star cone first appears.
	/// </summary>
	private float _sceneTimer;
	/// <summary>
	/// One-shot flag within a shot, reused per shot: "idle animation already played", "hold at
	/// waypoint", "attack played" or "reached W01".
	/// </summary>
	private bool _switchAction;
	private Vector3 _distance;
	/// <summary>
	/// Saved in shot 0 so that shot 2 can move the sparkle back to its authored spot.
	/// </summary>
	private Vector3 _wandSparkleStartingPosition;
	/// <summary>
	/// Target logo color captured in shot 14; it is set to the current color once the fade-in
	/// reaches it, which makes the inequality test stop the fade.
	/// </summary>
	private Color _logoColor;
	private GameObject _musicManager;
	private AudioSource _asource;
	
	private Vector3 _startingCameraRotation = Vector3.zero;
	/// <summary>
	/// Lerp fraction per call, not per second: at 0.1 each call closes 10% of the remaining gap.
	/// </summary>
	private float _fadeSpeed = 2f;
	/// <summary>
	/// Starts at 1 because shot 7 places Stacey on FlyingPath[0] and flies her toward
	/// FlyingPath[1]; shot 10 resets it to 0 for the cat path.
	/// </summary>
	private int _pathIndex = 1;
	/// <summary>
	/// Used in shot 7 both as flight speed in units per second and as spin in degrees per step; it
	/// grows by 2 at each waypoint passed.
	/// </summary>
	private float _spinSpeed = 2.5f;
	
	
	// Use this for initialization
	void Start () {
		// Runs once and starts shot 0.
		GenerateContent();	
	}
	
	
	void GenerateContent()
	{
		// A MusicManager object with an AudioSource must exist in the scene; this must run before
		// SceneStart because shot 0 uses _asource.
		_musicManager = GameObject.Find("MusicManager");
		_asource = _musicManager.GetComponent<AudioSource>();
		
		SceneStart();
	}
	
	#region SceneManagement
	
	/// <summary>
	/// Steps to the next shot's camera and disables the previous one; every caller follows it with
	/// SceneStart.
	/// </summary>
	void SceneChange()
	{
		_scene ++;
		Cameras[_scene].gameObject.SetActive(true);
		if(_scene > 0)
			Cameras[_scene-1].gameObject.SetActive(false);
	}
	
	/// <summary>
	/// One-time setup for the shot in _scene, called right after SceneChange (or from
	/// GenerateContent for shot 0).
	/// </summary>
	void SceneStart()
	{
		_sceneTimer = 0;
		_switchAction = false;
		
		switch (_scene) {
			case 0:
				//play music
				_asource.volume = 0f;
				// Volume starts at 0 so shot 0 can ramp it up. The clip is started only if nothing
				// is playing, so a track already running keeps playing.
				if(!_asource.isPlaying)
				{
					_asource.volume = 0f;
					_asource.PlayOneShot(BackgroundMusic[0]);
				}
				
				// Only the first camera starts enabled.
				for (int index = 0; index < Cameras.Length; index++) 
				{
					if(index == 0)
						Cameras[index].gameObject.SetActive(true);
					else
						Cameras[index].gameObject.SetActive(false);
				}
				
				//All off at first
				foreach(GameObject wo in Wolves)
					wo.SetActive(false);
				foreach(ParticleSystem ps in GetReadyFX)
					ps.gameObject.SetActive(false);
				Logo.gameObject.SetActive(false);
				EvilFarmerMagical.SetActive(false);
				EvilFarmerNormal.SetActive(false);
				TankArise.gameObject.SetActive(false);
				StaceyMagical.SetActive(false);
				StaceyMagical2.SetActive(false);
				StaceyWand.SetActive(false);
				StaceyCrouch.SetActive(false);
				WhiteGuiTexture.gameObject.SetActive(false);
				StaceyFlying.SetActive(false);
				foreach(ParticleSystem ps in TranformationBGParticles)
					ps.gameObject.SetActive(false);
				
				// The overlay is sized to the whole screen now but stays hidden until shot 6.
				WhiteGuiTexture.pixelInset = new Rect(0,0,Screen.width, Screen.height);
				
				
				_wandSparkleStartingPosition = WandSparkle.transform.position;
				// The sparkle waits half a unit below the distant sparkle until shot 2 returns it.
				WandSparkle.transform.position = DistanceSparkle.transform.position + new Vector3(0,-.5f,0);
				
				NameFenvavel.gameObject.SetActive(true);
				NamePresents.gameObject.SetActive(true);
				
				// The authored camera angle is kept as the tilt target, and the camera starts
				// pitched to -75, with its authored yaw and roll, so shot 0 can raise it back up.
				_startingCameraRotation = Cameras[_scene].transform.rotation.eulerAngles;
				Vector3 euler = new Vector3(-75f,_startingCameraRotation.y,_startingCameraRotation.z);
				Cameras[_scene].transform.rotation = 
					Quaternion.Euler(euler);
                
				PlayAnimation(StaceyNormal, AnimState.Walk);
				break;
			case 1:
				StaceyNormal.transform.position = Scene1_StartingLocation.position;
				break;
			case 2:
				DistanceSparkle.gameObject.SetActive(false);
				// Stacey is turned to yaw 140 and shifted by (10,0,-5) before walking to the
				// sparkle; _distance keeps only the flat offset.
				Quaternion walkEulers = Quaternion.Euler(new Vector3(0,140,0));
				WandSparkle.transform.position = _wandSparkleStartingPosition;
				StaceyNormal.transform.rotation = walkEulers;
				StaceyNormal.transform.position = StaceyNormal.transform.position + new Vector3(10,0,-5);
				
				_distance = WandSparkle.transform.position - StaceyNormal.transform.position;
				_distance.y = 0;
				
				WandSparkle.gameObject.SetActive(true);
				WandSparkle.Play(true);
				
				PlayAnimation(StaceyNormal, AnimState.Walk);
				break;
			case 3:
				StaceyWand.SetActive(true);
				WandSparkle.Stop(true);
				WandSparkle.transform.position = StaceyWand.transform.position + new Vector3(0,0,.75f);
				Debug.Log("WandSparkle: " + WandSparkle.transform.position.ToString() + 
						  ", Wand: " + StaceyWand.transform.position.ToString());
				WandSparkle.Play(true);
				break;
			case 4:
				// Swaps the standing model for the crouching one while the cows are hit.
				StaceyNormal.SetActive(false);
				foreach(GameObject go in Cows)
					PlayAnimation(go, AnimState.Hit);
				StaceyCrouch.SetActive(true);
				break;
			case 5:
				break;
			case 6:
				WhiteGuiTexture.gameObject.SetActive(true);
				foreach (GameObject go in Cows) 
				{
					go.SetActive(false);
				}
				break;
			case 7:
				// Switches to the second music track for the transformation.
				_asource.Stop();
				_asource.PlayOneShot(BackgroundMusic[1]);
				foreach (ParticleSystem p in TranformationBGParticles) 
				{
					p.gameObject.SetActive(true);	
				}
				StaceyFlying.SetActive(true);
				StaceyFlying.transform.position = FlyingPath[0].position;
				break;
			case 8:
				foreach (GameObject go in Cows) 
				{
					go.SetActive(false);
				}
				StaceyMagical.SetActive(false);
				StaceyMagical2.SetActive(true);
				StaceyMagical2.transform.position = StaceyCrouch.transform.position;
				StaceyCrouch.SetActive(false);
				StaceyWand.SetActive(false);
				WandSparkle.gameObject.SetActive(false);
				StaceyMagical2.transform.Rotate(0,-75,0);
				// Plays the no-loop idle, then queues the skill and a looping idle behind it, on
				// the same call path.
				PlayAnimation(StaceyMagical2, AnimState.IdleNoLoop);
				PlayAnimation(StaceyMagical2, AnimState.Skill, true);
				PlayAnimation(StaceyMagical2, AnimState.Idle, true);
				foreach (ParticleSystem p in GetReadyFX) 
				{
					p.gameObject.SetActive(true);	
				}
				
				break;
			case 9:
				TankArise.gameObject.SetActive(true);
				break;
			case 10:
				_pathIndex = 0;
				//For the cat spawn!
				Transform[] ts = Tank.transform.FindChild("CatSpawn").GetComponentsInChildren<Transform>();
				Transform[] fp = new Transform[3];
				fp[0] = ts[1];
				fp[1] = ts[2];
				fp[2] = ts[3];
				foreach (Transform t in fp) 
				{
					Debug.Log("pathname: " + t.name);
				}
				FlyingPath = fp;
				
				Cat.transform.position = Tank.transform.FindChild("CatSpawn").position;
				Cat.transform.Rotate(0,90,0);
				// Gravity is turned off so the cat can fly along the path.
				Cat.rigidbody.useGravity = false;
				break;
			case 11:
				// Undoes the shrink from shot 10 and drops the cat slightly.
				Cat.transform.localScale = Vector3.one;
				Cat.transform.position = Cat.transform.position + Vector3.down * 0.02f;
				Cat.transform.FindChild("Aura").gameObject.SetActive(true);
				PlayAnimation(StaceyMagical2, AnimState.Attack);
				TankShoot.gameObject.SetActive(true);
				break;
			case 12:
				EvilFarmerNormal.SetActive(true);
				StarTankExplosion.gameObject.SetActive(true);
				break;
			case 13:
				// Wolves are placed 5 units either side of the farmer along z and turned to face
				// inward.
				Vector3 newWolfPos = EvilFarmerNormal.transform.position + new Vector3(0,0,5);
				Wolves[0].transform.position = newWolfPos;
				newWolfPos = EvilFarmerNormal.transform.position + new Vector3(0,0,-5);
				Wolves[1].transform.position = newWolfPos;
				
				Quaternion newWolfRot = Quaternion.Euler(0,-164,0);
				Wolves[0].transform.rotation = newWolfRot;
				newWolfRot = Quaternion.Euler(0,-35,0);
				Wolves[1].transform.rotation = newWolfRot;
				break;
			case 14:
				_switchAction = false;
				Logo.gameObject.SetActive(true);
				// The authored logo color is kept as the fade target before alpha is set to 0.
				_logoColor = Logo.color;
				Color col = Logo.color;
				col.a = 0f;
				Logo.color = col;
				break;
			default:
			break;
		}
	}
		
	#endregion
	
	
	/// <summary>
	/// The whole cutscene is stepped here, so per-step increments such as volume or position steps
	/// depend on the fixed timestep.
	/// </summary>
	void FixedUpdate () 
	{
		SceneUpdate();
	}
	
	void SceneUpdate()
	{
		// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the timer counts
		// physics time.
		_sceneTimer += Time.deltaTime;
		Vector3 euler = Vector3.zero;
		
		// The music source follows the active camera.
		_musicManager.transform.position = Cameras[_scene].transform.position;
		
		switch (_scene) 
		{
			case 0:
				// Volume rises 0.01 per step and is clamped at 0.75; from 0 it takes 75 steps.
				if(_asource.volume < 1f)
				{
					Debug.Log ("Increasing volume!");
					_asource.volume += 0.01f;
					if(_asource.volume > 0.75f)
						_asource.volume = 0.75f;
				}
				//Update
				if(_sceneTimer >= 2.5f)
				{
					foreach(GameObject go in Cows)
						go.GetComponent<CharacterController>().SimpleMove(go.transform.TransformDirection(Vector3.forward) * 2f);
				
					//Scene camera get up
					if(Mathf.DeltaAngle(Cameras[_scene].transform.rotation.eulerAngles.x, _startingCameraRotation.x) > 0)
					{
						Cameras[_scene].transform.Rotate(new Vector3(1,0,0) * Time.deltaTime * 12.5f);
					}
					
					StaceyNormal.GetComponent<CharacterController>().SimpleMove(
						StaceyNormal.transform.TransformDirection(Vector3.forward) * 2.5f);
					Cat.GetComponent<CharacterController>().SimpleMove(
						Cat.transform.TransformDirection(Vector3.forward) * 2.5f);
				}
				//Fading out the title name!
				if(_sceneTimer >= 3f && NameFenvavel.gameObject.activeSelf)
				{
					// Both titles take the first title's color and lose 0.05 alpha per step, about
					// 20 steps from full alpha.
					float fadeConst = 0.05f;
					Color newColor = NameFenvavel.color;
					newColor.a -= fadeConst;
					NameFenvavel.color = newColor;
					NamePresents.color = newColor;
					
					if(newColor.a <= 0.01)
					{
						
						NameFenvavel.gameObject.SetActive(false);
						NamePresents.gameObject.SetActive(false);
					}
				}
				// Shot 0 lasts 10 seconds.
				if(_sceneTimer >= 10)
				{
					SceneChange();
					SceneStart();
				}
				
				break;
				
			case 1:
				if(_sceneTimer <= 1.75f)
				{
					StaceyNormal.GetComponent<CharacterController>().SimpleMove(
								StaceyNormal.transform.TransformDirection(Vector3.forward) * 2.5f);
				}
				else
				{
					if(!_switchAction)
					{
						PlayAnimation(StaceyNormal, AnimState.Idle);
						_switchAction = true;
					}
					if(_sceneTimer >= 3f)
					{
						SceneChange();
						SceneStart();
					}
				}
				break;
		
			case 2:
				if(_sceneTimer <= 1.5f)
				{
					// Speed is 0.75 times the remaining offset, so Stacey slows as she nears the
					// sparkle; SimpleMove ignores the vertical part.
					_distance = WandSparkle.transform.position - StaceyNormal.transform.position;
					StaceyNormal.GetComponent<CharacterController>().SimpleMove( _distance * .75f);
				}
				else
				{
					if(!_switchAction)
					{
						PlayAnimation(StaceyNormal, AnimState.Idle);
						_switchAction = true;
					}
					if(_sceneTimer >= 2.25f)
					{
						SceneChange();
						SceneStart();
					}
				}
				break;
			case 3:
				if(_sceneTimer >= 1.5f)
				{
					SceneChange();
					SceneStart();
				}
				else
				{
					Cameras[_scene].transform.position += Cameras[_scene].transform.TransformDirection(Vector3.forward) * .005f;
				}
				break;
			case 4:
				foreach(GameObject go in Cows)
					go.GetComponent<CharacterController>().SimpleMove(go.transform.TransformDirection(Vector3.forward) * 15f);
				
				// Timeline: spine tilt up to 1.5 s, head turn to 2.5 s, wolves charge at 22 up to
				// 3.5 s, then the camera creeps in, the wolves turn 1.25 degrees per step until 5
				// s and then walk, and the shot ends at 6 s.
				if(_sceneTimer <= 1.5f)
				{
					euler = Spine.transform.rotation.eulerAngles;
					euler = euler + new Vector3(0,0,-.05f);
					Spine.transform.rotation = Quaternion.Euler(euler);
				}
				else
				{
					if(_sceneTimer <= 2.5f)
					{
						// Bones are looked up by name on every step, so both child names must
						// exist under Spine.
						euler = Spine.transform.FindChild("Bip001 Neck").FindChild("Bip001 Head").rotation.eulerAngles;
						euler = euler + new Vector3(-.01f,-1.5f,0.8f);
						Spine.transform.FindChild("Bip001 Neck").FindChild("Bip001 Head").rotation = Quaternion.Euler(euler);
					}
					
					if(_sceneTimer <= 3.5f)
					{
						foreach(GameObject go in Wolves)
						{
							if(!go.activeSelf)
								go.SetActive(true);
							go.GetComponent<CharacterController>().SimpleMove(go.transform.TransformDirection(Vector3.forward) * 22f);
						}
					}
					else
					{
						//Pan around!
						Cameras[_scene].transform.position += Cameras[_scene].transform.TransformDirection(Vector3.forward) * .005f;
						if(_sceneTimer <= 5f)
						{
							foreach(GameObject go in Wolves)
								go.transform.Rotate(0,-1.25f,0);
						}
						else
						{
							foreach(GameObject go in Wolves)
								go.GetComponent<CharacterController>().SimpleMove(go.transform.TransformDirection(Vector3.forward) * 2.5f);
						}
					}
					
					//End Scene
					if(_sceneTimer >= 6f)
					{
						SceneChange();
						SceneStart();
					}
				}
				break;
			case 5:
				if(_sceneTimer >= 1)
				{
					SceneChange();
					SceneStart();
				}
				else
				{
					Cameras[_scene].transform.position += Cameras[_scene].transform.TransformDirection(Vector3.forward) * .02f;
				}
				break;
			case 6:
				if(_sceneTimer <= 1)
				{
					euler = Spine.transform.rotation.eulerAngles;
					euler = euler + new Vector3(0,0,-.5f);
					Spine.transform.rotation = Quaternion.Euler(euler);
					foreach(GameObject go in Wolves)
					{
						go.GetComponent<CharacterController>().SimpleMove(go.transform.TransformDirection(Vector3.forward) * 2.5f);
					}
				}
				// The fade to white starts at 0.75 s. Starting from alpha 0 at 0.1 per step, alpha
				// is 1-0.9^n and passes 0.95 after about 29 steps; it is then snapped to solid
				// white.
				if(_sceneTimer >= .75f)
				{
					_fadeSpeed = .1f;
					FadeToWhite();
					if(WhiteGuiTexture.color.a >= .95f)
					{
						WhiteGuiTexture.color = Color.white;
						SceneChange();
						SceneStart();
					}
				}
				break;
			case 7:
				_fadeSpeed = .05f;
				// Clears the overlay left from shot 6 and disables it once it is nearly
				// transparent.
				FadeToClear();
				if(WhiteGuiTexture.color.a <= .005f)
				{
					WhiteGuiTexture.color = Color.clear;
					WhiteGuiTexture.enabled = false;
				}
				
				Vector3 pathDirectionVector = FlyingPath[_pathIndex].position - StaceyFlying.transform.position;
				Debug.Log(pathDirectionVector.magnitude.ToString());
				
				//Scene 7 -> Scene 8
				if(pathDirectionVector.magnitude < .5f && !StaceyMagical.activeSelf)
				{
					// At the last waypoint Stacey spins, the star cone starts and resets the
					// timer, and 1.75 s later the explosions fire and the flying model is swapped
					// for the magical one.
					if(_pathIndex == FlyingPath.Length-1 && !TransformAura.gameObject.activeSelf)
					{
						StaceyFlying.transform.Rotate(new Vector3(0,-_spinSpeed,0));
						if(!StarCone.gameObject.activeSelf)
						{
							StarCone.gameObject.SetActive(true);
							_sceneTimer = 0;
						}
						if(_sceneTimer >= 1.75f)
						{
							if(!StarExplosion.gameObject.activeSelf)
								StarExplosion.gameObject.SetActive(true);
							if(!TransformExplosion.gameObject.activeSelf)
								TransformExplosion.gameObject.SetActive(true);
							if(!TransformAura.gameObject.activeSelf)
								TransformAura.gameObject.SetActive(true);
							foreach (ParticleSystem p in TranformationBGParticles) 
							{
								// Stops the background particles from looping so they die out
								// after the transformation.
								p.loop = false;	
							}
							StaceyFlying.SetActive(false);
							StaceyMagical.transform.position = StaceyFlying.transform.position;
							StaceyMagical.SetActive(true);
						}
					}
					else if(_pathIndex == 1 && _sceneTimer <= 4)
					{
						_switchAction = true;
					}
					else
					{
						_switchAction = false;
						// Otherwise she targets the next waypoint and moves faster, for example
						// 2.5, then 4.5, then 6.5.
						if(_pathIndex < FlyingPath.Length-1)
						{
							_pathIndex ++;
							_spinSpeed += 2f;
							Debug.Log("Path Change to: " + _pathIndex.ToString());
						}
					}
				}
				else if(!_switchAction)
				{
					StaceyFlying.GetComponent<CharacterController>().Move(
						pathDirectionVector.normalized * _spinSpeed * Time.deltaTime);
					// From waypoint 2 onward she also turns toward her direction of travel.
					if(_pathIndex > 1)
					{
						StaceyFlying.transform.rotation = 
							Quaternion.Slerp(StaceyFlying.transform.rotation, 
							Quaternion.LookRotation(pathDirectionVector.normalized), 2.5f * Time.deltaTime);
					}
				}
				
				//Scene 8
				if(StaceyMagical.activeSelf)
				{
					// The timer here counts from the star cone reset, so the attack plays 3 s
					// after it and the white fade begins at 5.5 s.
					if(_sceneTimer >= 3f && !_switchAction)
					{
						PlayAnimation(StaceyMagical, AnimState.Attack);
						_switchAction = true;
					}
					else if(_sceneTimer >= 5.5f)
					{
						
						
						
						// The overlay is re-enabled once as transparent white, then faded in.
						if(!WhiteGuiTexture.enabled)
						{
							Debug.Log ("Enable White GUI Texture");
							_fadeSpeed = .1f;
							WhiteGuiTexture.enabled = true;
							Color newColor = Color.white;
							newColor.a = 0f;
							WhiteGuiTexture.color = newColor;
							WhiteGuiTexture.gameObject.SetActive(true);
						}
						
						
						Debug.Log ("Fade to White!: " + WhiteGuiTexture.color.a.ToString());
						FadeToWhite();
						if(WhiteGuiTexture.gameObject.activeSelf)
						{
							// At 0.1 per step from alpha 0, 0.45 is passed after 6 steps, and the
							// overlay is snapped to white so shot 8 opens fully white.
							if(WhiteGuiTexture.color.a >= .45f)
							{
								Debug.Log ("Finished Fade!");
								WhiteGuiTexture.color = Color.white;
								SceneChange();
								SceneStart();
							}
						}
					}
				}
						
				break;
			case 8:
				// _fadeSpeed is still 0.1 from shot 7, so the overlay clears quickly; the shot
				// lasts 3 s.
				FadeToClear();
				if(WhiteGuiTexture.color.a <= .005f)
				{
					WhiteGuiTexture.color = Color.clear;
					WhiteGuiTexture.enabled = false;
				}
				if(_sceneTimer >= 3)
				{
					SceneChange();
					SceneStart();
				}
				break;
				
			case 9:
				if(_sceneTimer < 2)
				{
					// The tank rises 0.04 per step for 2 s, and Stacey follows from 0.5 s.
					Tank.transform.position = Tank.transform.position + Vector3.up * .04f;
					if(_sceneTimer >= .5f)
					{
						StaceyMagical2.transform.position = StaceyMagical2.transform.position + Vector3.up * .04f;
					}
				}
				else
				{
					SceneChange();
					SceneStart();
				}
				break;
				
			case 10:
				
				// After 0.5 s the cat visits the three spawn waypoints at 4 units per second,
				// advancing when within 0.25 of each.
				if(_sceneTimer > .5f)
				{
					
					
					if(_pathIndex < FlyingPath.Length)
					{
						//Go to next path point
						Vector3 pathToPoint = FlyingPath[_pathIndex].position - Cat.transform.position;
						if(pathToPoint.magnitude < .25f)
						{
							_pathIndex ++;
							
						}
						//Move toward point
						else
						{
							if(_pathIndex < FlyingPath.Length)
								Cat.GetComponent<CharacterController>().Move(pathToPoint.normalized * 4f * Time.deltaTime);
						}
					}//Shrink Cat
					else
					{
						// Once past the last waypoint the cat shrinks by 0.025 per step, 30 steps
						// from scale 1, before the next shot.
						if(Cat.transform.localScale.x > .25f)
						{
							Cat.transform.localScale -= Vector3.one * .025f;
						}
						else
						{
							SceneChange();
							SceneStart();
						}
					}
				}
				break;
			
			case 11:
				Vector3 wolfDistance = Wolves[1].transform.position - Cat.transform.position;
				// The cat flies at 15 units per second toward the second wolf and ends the shot
				// within 2 units of it.
				if(wolfDistance.magnitude > 2)
				{
					wolfDistance = Wolves[1].transform.position - Cat.transform.position;
					Cat.GetComponent<CharacterController>().Move(wolfDistance.normalized * 15f * Time.deltaTime);
				}
				else
				{
					SceneChange();
					SceneStart();
				}
				break;
				
			case 12: //Evil Farmer Grabs Wolves!
				if(_sceneTimer > 2f)
				{
					SceneChange();
					SceneStart();
				}
				break;
			
			case 13: //Evil Farmer Magical Tansform & Throws wolves at gramp farmer
				
				if(_sceneTimer < 1.25)
				{
					// For 1.25 s both wolves are pulled toward the magical farmer's position,
					// which can be read while that object is inactive.
					Vector3 distFromGramp = EvilFarmerMagical.transform.position - Wolves[0].transform.position;
					Wolves[0].GetComponent<CharacterController>().Move(distFromGramp.normalized * 2f * Time.deltaTime);
					distFromGramp = EvilFarmerMagical.transform.position - Wolves[1].transform.position;
					Wolves[1].GetComponent<CharacterController>().Move(distFromGramp.normalized * 2f * Time.deltaTime);
				}
				
				// Between 0.5 s and 1 s the attack and particles start once; after 1 s the normal
				// farmer is swapped for the magical one, and the check on its activeSelf keeps the
				// swap to a single time.
				if(_sceneTimer > .5f && !EvilTransformParticles.gameObject.activeSelf && _sceneTimer < 1)
				{
					PlayAnimation(EvilFarmerNormal, AnimState.Attack);
					EvilTransformParticles.gameObject.SetActive(true);
				}//Transform into Magical Male Evil Farmer!
				else if(_sceneTimer >= 1 && EvilTransformParticles.gameObject.activeSelf && !EvilFarmerMagical.activeSelf)
				{
					EvilFarmerMagical.SetActive(true);
					EvilFarmerNormal.SetActive(false);
					PlayAnimation(EvilFarmerMagical, AnimState.Run, true);
					PlayAnimation(Wolves[0], AnimState.Idle);
					PlayAnimation(Wolves[1], AnimState.Idle);
				}
				
				if(_sceneTimer >= 2)
				{
					SceneChange();
					SceneStart();
				}
				break;
				
			case 14: //Evil chases wolves away & then camera pans out, fade to black and logo!
				
				if(_sceneTimer > .5f)
				{
					if(!_switchAction)
					{
						// W01 and barn are found by name on every step. The farmer runs at 30
						// units per second to W01 until within 0.5 units, then heads for the barn.
						Vector3 footDistance = GameObject.Find("W01").transform.position - EvilFarmerMagical.transform.position;
						EvilFarmerMagical.GetComponent<CharacterController>().Move(footDistance.normalized * 30f * Time.deltaTime);
						if(footDistance.magnitude <= .5f)
						{
							_switchAction = true;
						}
					}
					else
					{
						Vector3 barnDistance = GameObject.Find("barn").transform.position - EvilFarmerMagical.transform.position;
						EvilFarmerMagical.GetComponent<CharacterController>().Move(barnDistance.normalized * 30f * Time.deltaTime);
					}
				}
				
				// The camera tilts down 12.5 degrees per second from 1 s to 4 s, 37.5 degrees in
				// all.
				if(_sceneTimer >= 1 && _sceneTimer <= 4)
				{
					Cameras[_scene].transform.Rotate(new Vector3(-1,0,0) * Time.deltaTime * 12.5f);
				}
				else if(_sceneTimer > 5)
				{
					// After 5 s the music fades by 0.01 per step, and EndScene is called on every
					// step.
					_asource.volume -= 0.01f;
					GameObject.Find("ScreenFader").GetComponent<SceneFadeInOut>().EndScene();
				}
				
				if(_sceneTimer > 2.5f && _logoColor != Logo.color)
				{
					// Logo alpha rises 0.01 per step from 2.5 s; with an authored alpha of 1 it
					// stops after about 99 steps, when it comes within 0.01 of the target.
					float fadeConst = .01f;
					Color newColor = Logo.color;
					newColor.a = newColor.a + fadeConst;
					Logo.color = newColor;

					if(newColor.a >= _logoColor.a - .01f)
					{
						_logoColor = Logo.color;
					}	
					
				}
				break;
				
			default:
				break;
		}
	}
	
	/// <summary>
	/// Fades to white.
	/// </summary>
	void FadeToWhite()
	{
		// Lerp only approaches white, so callers test a threshold and then snap the color.
		WhiteGuiTexture.color = Color.Lerp(WhiteGuiTexture.color, Color.white, _fadeSpeed);
	}
	
	
	/// <summary>
	/// Fades to clear.
	/// </summary>
	void FadeToClear()
	{
		// Like FadeToWhite, alpha only nears 0, so callers snap to clear under 0.005.
		WhiteGuiTexture.color = Color.Lerp(WhiteGuiTexture.color, Color.clear, _fadeSpeed);
	}
		
	private void PlayAnimation(GameObject character, AnimState state)
	{
		// Not queued by default.
		PlayAnimation(character, state, false);
	}

	private void PlayAnimation(GameObject character, AnimState state, bool queue)
	{
		// An Animator on the object or on a child takes priority. The enum value is written to its
		// "state" integer, and the queue flag is not used on that path.
		Animator anim = character.GetComponent<Animator>();
		if(anim == null)
		{
			anim = character.GetComponentInChildren<Animator>();
		}
		if(anim != null)
		{
			Debug.Log ("Found Animation!: " + character.name + ", " + state.ToString());
			//Animator state machines will handle the queing/crossfade.
			anim.SetInteger("state", (int)state);	
			return;
		}

		
		bool found = false;
		string foundAnim = string.Empty;
		string animName = string.Empty;
		string searchFor = state.ToString();
		// Without an Animator, the first legacy clip whose lowercased name contains the state name
		// is used. For example, Idle would also match a clip named IdleNoLoop if that clip comes
		// first.
		foreach (AnimationState a in character.animation) 
		{
			animName = a.name.ToLower();
			if(animName.Contains(searchFor.ToLower()))
			{
				found = true;
				foundAnim = a.name;
				break;
			}
		}
		
		if(!found)
			Debug.LogError("Can't Find Animation containing (" + state.ToString() + ") in " + 
						   character.name);
		else
		{
			if(!queue)
				character.animation.CrossFade(foundAnim);
			else
				character.animation.CrossFadeQueued(foundAnim);
		}
	}
}
