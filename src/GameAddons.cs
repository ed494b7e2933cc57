/*
 * Runs the scene's staged effects: character transformation, cannon shots, villain attack and
 * death, and season changes of sky, ground and particles. Public methods only set flags or start
 * one-shot effects. Update then polls each flag and calls a step method once per frame until that
 * step clears its own flag. Season changes and the super cannon share SeasonTransition, which also
 * lays out the scene once from Start and again after SeasonReset. Animation state, an Animator
 * parameter, iTween moves and alpha thresholds decide when each multi-frame sequence ends.
 */
using UnityEngine;

public class GameAddons : MonoBehaviour {

	public GameObject MagicalStaceyChan;
	public GameObject StaceyChan;
	public GameObject ViChan;
	public GameObject Tank;
	public GameObject Cat;
	public GameObject SpecialAttackParticles;
	/// <summary>
	/// Environment3D and Environment2D are indexed by season value, so each needs an entry per
	/// season; the active state of VillainAttackParticles[0] stands for its whole group.
	/// </summary>
	public ParticleSystem[] VillainBoomParticles, VillainAttackParticles, Environment3D, Environment2D;
	public GameObject Ground,Sky;
	public Material[] GroundMaterials;
	
	public GameObject MainGame;

	/// <summary>
	/// Needs at least five entries: 0 to 2 start with the powerup, 4 plays during the enraged
	/// state, and 3 plays once that state is past a quarter.
	/// </summary>
	public ParticleSystem[] StaceyChanTransformation;
	/// <summary>
	/// Index 1 is also played on its own by StarPower.
	/// </summary>
	public ParticleSystem[] TankSuperBlast;
	public ParticleSystem[] TankRegularBlast;

	/// <summary>
	/// Fire(0) is used for the regular cannon and Fire(1) for the super cannon.
	/// </summary>
	public GameObject CatMissile;

	/// <summary>
	/// Cast to int to index _skyColors, the ground materials and the environment arrays; only
	/// SeasonChange advances it.
	/// </summary>
	private Seasons _currentSeason;
	/// <summary>
	/// One sky color per season, in the order of the season values; SeasonTransition lerps the sky
	/// toward the current entry.
	/// </summary>
	private Color[] _skyColors = {new Color(73.0f/255.0f,246.0f/255.0f,1.0f,1.0f),
									new Color(167.0f/255.0f,237.0f/255.0f,1.0f,1.0f),
									new Color(1.0f,197/255.0f,73.0f/255.0f,1.0f),
									new Color(163.0f/255.0f,194.0f/255.0f,1.0f,1.0f)};
	/// <summary>
	/// Fraction per second, multiplied by Time.deltaTime, used as the lerp factor for sky and
	/// ground fades; larger values finish sooner.
	/// </summary>
	public float Smooth = 1.0f;

	public ParticleSystem StarLevel;
	
	/// <summary>
	/// Set by SeasonChange and SeasonReset; while true, Update calls SeasonTransition each frame
	/// and SeasonChange ignores new requests.
	/// </summary>
	private bool 	_updateSeasons;
	
	public Transform DeadLocation;
	
	private bool 	_startTransformation,
					_startStaceyCannon,
					_startStaceySuperCannon;
	
	/// <summary>
	/// Starts true so the call from Start lays out the scene instead of animating a change.
	/// </summary>
	private bool 	_startup = true;
	
	private int StaceyChanSM;
	
	private Vector3 _viChanStartPosition;

	/// <summary>
	/// _killedVillain keeps VillainKilled running through both its phases, _vDying marks the first
	/// phase and blocks VillainAttack, and _activatedSCannon keeps the super cannon from firing
	/// twice in one change.
	/// </summary>
	private bool 	_killedVillain,
					_vDying,
					_activatedSCannon;

	/// <summary>
	/// _springCheck limits spring's copy of material 0 to once per season change; both flags are
	/// cleared when the change completes.
	/// </summary>
	private bool	_groundCheck,
					_springCheck;


	void Start () {
		// Recorded before anything moves, as the point VillainKilled returns the villain to.
		_viChanStartPosition = this.ViChan.transform.position;
		// _startup is still true here, so this call runs the one-time layout branch.
		SeasonTransition();
	}
	/// <summary>
	/// Within one frame the season step can clear the super cannon flag before StaceyCannon checks
	/// it, so a pending regular shot may start in the same frame.
	/// </summary>
	void Update () {
		
		if(_updateSeasons)
		{
			SeasonTransition();
		}
		if(_startTransformation)
		{
			StartTranformation();
		}
		
		if(_startStaceyCannon)
		{
			StaceyCannon();
		}
		
		// Enemy attack stuff
		if(_killedVillain)
		{
			VillainKilled();
		}
	}
	
	// Public Commands
	public void StaceyTransform()
	{
		// Only sets the flag; StartTranformation does the work over the following frames.
		_startTransformation = true;
	}
	public void CatPanic()
	{
		if(this.Cat.activeSelf)
		{
			this.Cat.animation.Play("hit");
			// Queues a second hit and then idle, so the cat ends back in its idle loop.
			this.Cat.animation.PlayQueued("hit");
			this.Cat.animation.PlayQueued("idle");
		}
	}
	public void StarPower()
	{
		// Skipped while either cannon runs so this attack does not cut into a cannon animation;
		// the star effect below plays regardless.
		if(!_startStaceySuperCannon && !_startStaceyCannon)
		{
			this.MagicalStaceyChan.animation.Play("attack1");
			this.MagicalStaceyChan.animation.PlayQueued("idle1");
			this.TankSuperBlast[1].gameObject.SetActive(true);
			this.TankSuperBlast[1].Play();
		}
		this.StarLevel.gameObject.SetActive(true);
		this.StarLevel.Play();
	}
	public void VillainAttack()
	{
		if(!_vDying)
		{
			// The first system's active state stands for the group, so the systems are switched on
			// and played only when that first one is inactive.
			if(!this.VillainAttackParticles[0].gameObject.activeSelf)
			{
				foreach(ParticleSystem ps in this.VillainAttackParticles)
				{
					ps.gameObject.SetActive(true);
					ps.Play();
				}
			}
			this.ViChan.animation.Play("attack");
			this.ViChan.animation.PlayQueued("attack");
			// Two attack cycles, then a cross-fade back to run.
			this.ViChan.animation.CrossFadeQueued("run");
		}
	}
	private void VillainKilled()
	{
		// First phase: while more than 0.5 units from DeadLocation, a 5 second move and spin is
		// issued again on every frame.
		if(Vector3.Distance(this.ViChan.transform.position, DeadLocation.position) > .5f && this._vDying)
		{
			Debug.Log("Villain moving!");
			iTween.MoveTo(this.ViChan, DeadLocation.position, 5.0f);
			iTween.RotateBy(this.ViChan, new Vector3(2.0f, 0, 0), 5.0f);
		}
		else if(this._vDying)
		{
			// On arrival the tween stops, the villain faces a fixed angle, and the second phase
			// starts in this same frame.
			Debug.Log("Villain stopped (end point)");
			iTween.Stop(this.ViChan);
			this.ViChan.transform.rotation = Quaternion.Euler(new Vector3(0, -140.0f, 0));
			this._vDying = false;
		}
		
		// Second phase: move back to the spot recorded in Start; within 0.1 units the sequence
		// ends by clearing _killedVillain.
		if(!_vDying)
		{
			Debug.Log("Move back to original spot!");
			if(Vector3.Distance(this.ViChan.transform.position, _viChanStartPosition) > .1f)
			{
				Debug.Log("Villain moving back!");
				iTween.MoveTo(this.ViChan, _viChanStartPosition, 6.0f);
			}
			else
			{
				iTween.Stop(this.ViChan);
				this._killedVillain = false;
			}
		}
	}
	private void StaceyCannon()
	{
		// Waits while the super cannon or the transformation runs; the flag stays set, so the shot
		// fires once they finish.
		if(!_startStaceySuperCannon && !_startTransformation)
		{
			// First pass: attack isn't playing, so the tank replaces the cat, the regular blast
			// and missile fire, and attack, attack, idle1 are queued.
			if(!this.MagicalStaceyChan.animation.IsPlaying("attack"))
			{
				this.Cat.SetActive(false);
				this.Tank.SetActive(true);
				foreach(ParticleSystem ps in TankRegularBlast)
				{
					ps.gameObject.SetActive(true);
					ps.Play();
				}
				
				CatMissile.SetActive(true);
				CatMissile.GetComponent<CatMissile>().Fire(0);
				
				this.MagicalStaceyChan.animation.Play("attack");
				this.MagicalStaceyChan.animation.CrossFadeQueued("attack");
				this.MagicalStaceyChan.animation.CrossFadeQueued("idle1");
			}
			else
			{
				// This branch runs only while attack still plays, so the swap back happens during
				// the cross-fade into idle1, when both report playing.
				if(this.MagicalStaceyChan.animation.IsPlaying("idle1"))
				{
				this.Tank.SetActive(false);
				this.Cat.SetActive(true);
				_startStaceyCannon = false;
				}
			}
		}
	}
	public void StartStaceyCannon()
	{
		// A request made while either cannon runs is dropped, not queued.
		if(!_startStaceyCannon && !_startStaceySuperCannon)
		{
			_startStaceyCannon = true;
		}
	}	
	private void StartTranformation()
	{
		Debug.Log("Begin Stacey transformation!");
		// First call sets the Animator parameter and starts effects 0 to 2; the parameter then
		// stays true until the end, so this block runs once per transformation.
		if(!this.StaceyChan.GetComponent<Animator>().GetBool("startPowerup"))
		{
			Debug.Log("Begin Startup!");
			this.StaceyChan.GetComponent<Animator>().SetBool("startPowerup", true);
			this.StaceyChanTransformation[0].gameObject.SetActive(true);
			this.StaceyChanTransformation[0].Play();
			this.StaceyChanTransformation[1].gameObject.SetActive(true);
			this.StaceyChanTransformation[1].Play();
			this.StaceyChanTransformation[2].gameObject.SetActive(true);
			this.StaceyChanTransformation[2].Play();
		}
		
		// While the Animator is in its enraged state, effect 4 is restarted whenever it has
		// stopped.
		if(this.StaceyChan.GetComponent<Animator>().GetBool("startPowerup"))
		{
			// start particles
			if(this.StaceyChan.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("enraged"))
			{
				if(!StaceyChanTransformation[4].isPlaying)
				{	
					Debug.Log("Enraged!! light");
					this.StaceyChanTransformation[4].gameObject.SetActive(true);
					this.StaceyChanTransformation[4].Play();
				}
			}
			
		}
		if(this.StaceyChan.GetComponent<Animator>().GetBool("startPowerup"))
		{
			// start particles
			if(this.StaceyChan.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("enraged"))
			{
				// normalizedTime is the fraction of the enraged state played so far: past 0.25
				// effect 3 starts, past 0.75 the transformation ends.
				if(this.StaceyChan.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime > 0.25f)
				{
					if(!StaceyChanTransformation[3].isPlaying)
					{
						this.StaceyChanTransformation[3].gameObject.SetActive(true);
						this.StaceyChanTransformation[3].Play();
					}
					
				}
				if(this.StaceyChan.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime > 0.75f)
				{
					// Ending clears the parameter and swaps the plain model for the magical one,
					// which then idles.
					_startTransformation = false;
					this.StaceyChan.GetComponent<Animator>().SetBool("startPowerup", false);
					
					this.MagicalStaceyChan.SetActive(true);
					this.StaceyChan.SetActive(false);

					this.MagicalStaceyChan.animation.CrossFadeQueued("idle1");
					
				}
			}
		}
	}

	// Play the funny, goofy, dead part of the villain
	public void VillainExplosion()
	{
		foreach(ParticleSystem ps in VillainBoomParticles)
		{
			ps.gameObject.SetActive(true);
			ps.Play();
		}
		
		Debug.Log("Setting Villain variables");
		// Update now runs VillainKilled: first toward DeadLocation while _vDying holds, then back
		// to the start.
		_killedVillain = true;
		_vDying = true;
		
	}
	
	// Loop
	private void SeasonTransition()
	{
		if(!_startup)
		{
			// Super cannon, started by SeasonChange: the first frame in which skill isn't playing
			// fires it once, turning Stacey and the tank to 35 degrees; once idle1 plays, both
			// turn back to 150 and the cat returns.
			if(this._startStaceySuperCannon)
			{
				if(!this.MagicalStaceyChan.animation.IsPlaying("skill") && !this._activatedSCannon)
				{
					Debug.Log("Fire Super Cannon!(Trans to: " + _currentSeason.ToString() +")");
					this.MagicalStaceyChan.animation.Play("skill");
					this.MagicalStaceyChan.animation.PlayQueued("skill");
					this.MagicalStaceyChan.animation.PlayQueued("idle1");
					this.MagicalStaceyChan.transform.rotation = Quaternion.Euler(new Vector3(0,35.0f,0));
					this.Tank.SetActive(true);
					this.Tank.transform.rotation = Quaternion.Euler(new Vector3(0,35.0f,0));
					this.Cat.SetActive(false);
					foreach(ParticleSystem ps in TankSuperBlast)
					{
						ps.gameObject.SetActive(true);
						ps.Play();
					}
					
					CatMissile.SetActive(true);
					CatMissile.GetComponent<CatMissile>().Fire(1);
					_activatedSCannon = true;
				}
				else if(this.MagicalStaceyChan.animation.IsPlaying("idle1"))
				{
					this.MagicalStaceyChan.transform.rotation = Quaternion.Euler(new Vector3(0,150.0f,0));
					this.Tank.transform.rotation = Quaternion.Euler(new Vector3(0,150.0f,0));
					this.Tank.SetActive(false);
					this.Cat.SetActive(true);
					_startStaceySuperCannon = false;
					_activatedSCannon = false;
				}
			}
			
			Debug.Log("Outside Super");
			// The sky closes Smooth*deltaTime of the remaining gap to the season color each frame,
			// so it approaches the target gradually rather than on a fixed timer.
			if(this.Sky.renderer.material.color != this._skyColors[(int)this._currentSeason])
			{
				Sky.renderer.material.color = Color.Lerp(Sky.renderer.material.color, _skyColors[(int)this._currentSeason], Smooth*Time.deltaTime);
			}
			
			
			// Ground
			if(this._currentSeason != Seasons.Spring)
			{
				// Lerps the current season's ground material alpha toward 1 on every frame of the
				// change.
				if(this.Ground.renderer.materials[(int)this._currentSeason].color.a <= 1.0f)
				{
					Color c = Ground.renderer.materials[(int)this._currentSeason].color;
					c.a = 1.0f;
					Ground.renderer.materials[(int)this._currentSeason].color = Color.Lerp(Ground.renderer.materials[(int)this._currentSeason].color, c, Smooth*Time.deltaTime);
					Debug.Log("Groundcheck ready!");
					this._groundCheck = true;
				}
				
			}
			else
			{
				// In spring, the base material 0 is forced opaque once per change (_springCheck),
				// while winter's layer fades out instead.
				if(this.Ground.renderer.materials[0].color.a != 1.0f)
				{
					if(!this._springCheck)
					{
						Ground.renderer.materials[(int)this._currentSeason].color = new Color(this.Ground.renderer.materials[0].color.r, this.Ground.renderer.materials[0].color.g, this.Ground.renderer.materials[0].color.b, 1.0f);
						this._springCheck = true;
					}
					
				}
				
				if(this.Ground.renderer.materials[(int)Seasons.Winter].color.a > 0.0f)
				{
					Color c = Ground.renderer.materials[(int)Seasons.Winter].color;
					c.a = 0.0f;
					Ground.renderer.materials[(int)Seasons.Winter].color = Color.Lerp(Ground.renderer.materials[(int)Seasons.Winter].color, c, Smooth*Time.deltaTime);
					Debug.Log("Groundcheck ready!");
					this._groundCheck = true;
				}
			}
			
			// Enable Particles
			if(!this.Environment3D[(int)this._currentSeason].isPlaying || !this.Environment3D[(int)this._currentSeason].gameObject.activeSelf)
			{
				// Runs whenever the current season's 3D system is stopped or inactive, which
				// includes the first frame of a change.
				Debug.Log("Environment Check");
				// Index of the previous season, wrapping Spring to Winter. Its particles stop
				// looping so they die out instead of being cut off.
				int i = (int)this._currentSeason - 1;
				if(this._currentSeason == Seasons.Spring)
				{
					i = (int)Seasons.Winter;
				}
				
				if(this.Environment3D[i].gameObject.activeSelf)
				{
					this.Environment3D[i].loop = false;
					
					if(Environment3D[i].transform.childCount > 0)
					{
						foreach(Transform child in this.Environment3D[i].gameObject.transform)
						{
							if(child.gameObject.GetComponent<ParticleSystem>())
							{
								child.gameObject.GetComponent<ParticleSystem>().loop = false;
							}
						}
					}
				}
				
				if(this.Environment2D[i].gameObject.activeSelf)
				{
					this.Environment2D[i].loop = false;
					
					if(Environment2D[i].transform.childCount > 0)
					{
						foreach(Transform child in this.Environment2D[i].gameObject.transform)
						{
							if(child.gameObject.GetComponent<ParticleSystem>())
							{
								child.gameObject.GetComponent<ParticleSystem>().loop = false;
							}
						}
					}
				}
				
				
				// The new season's systems and their child systems are activated, set to loop and
				// played, the same way for 3D and 2D.
				this.Environment3D[(int)this._currentSeason].gameObject.SetActive(true);
				this.Environment3D[(int)this._currentSeason].Play(true);
				this.Environment3D[(int)this._currentSeason].loop = true;
				foreach(Transform child in this.Environment3D[(int)this._currentSeason].transform)
				{
					if(child.gameObject.GetComponent<ParticleSystem>())
					{
						child.gameObject.GetComponent<ParticleSystem>().loop = true;
						child.gameObject.GetComponent<ParticleSystem>().Play();
					}
					
				}
				
				
				this.Environment2D[(int)this._currentSeason].gameObject.SetActive(true);
				this.Environment2D[(int)this._currentSeason].Play(true);
				this.Environment2D[(int)this._currentSeason].loop = true;
				foreach(Transform child in this.Environment2D[(int)this._currentSeason].transform)
				{
					if(child.gameObject.GetComponent<ParticleSystem>())
					{
						child.gameObject.GetComponent<ParticleSystem>().loop = true;
						child.gameObject.GetComponent<ParticleSystem>().Play();
					}
					
				}
			}
			

			// Set only once the ground fade is close enough to snap; the change cannot finish
			// without it.
			bool exitCheck = false;
			
			// Clean up groundcheck
			Debug.Log("Checking Ground Texture");
			if(this._currentSeason != Seasons.Spring)
			{
				Debug.Log(this.Ground.renderer.materials[(int)this._currentSeason].color.a +" >= 0.9f");
				// With Smooth 1 at 60 frames per second each frame closes about 1.7% of the gap,
				// so alpha goes from 0 to 0.9 in about 137 frames, roughly 2.3 seconds, then snaps
				// to 1.
				if(Ground.renderer.materials[(int)this._currentSeason].color.a >= .9f )
				{
					Color c = Ground.renderer.materials[(int)this._currentSeason].color;
					c.a = 1.0f;
					Ground.renderer.materials[(int)this._currentSeason].color = c;
					// The layer below is covered now. It is cleared so that spring, which only fades
					// out winter's layer, shows the base material 0.
					if(this._currentSeason > Seasons.Summer)
					{
						c = Ground.renderer.materials[(int)this._currentSeason - 1].color;
						c.a = 0.0f;
						Ground.renderer.materials[(int)this._currentSeason - 1].color = c;
					}
					Debug.Log("Ground Alpha Complete!");
					exitCheck = true;
				}
			}
			else
			{
				// Spring finishes when winter's layer is nearly transparent, at alpha 0.1 or
				// below, and it is then snapped to 0.
				if(Ground.renderer.materials[(int)Seasons.Winter].color.a <= .1f)
				{
					Color c = Ground.renderer.materials[(int)Seasons.Winter].color;
					c.a = 0.0f;
					Ground.renderer.materials[(int)Seasons.Winter].color = c;
					Debug.Log("Ground Alpha Complete!");
					exitCheck = true;
				}
			}
			

			// The super cannon only advances inside this loop, so the change also waits for it.
			if(exitCheck == true && !this._startStaceySuperCannon)
			{
				Debug.Log("Update Seasons complete!");
				// Clearing these stops Update from calling this method and lets SeasonChange
				// accept the next change.
				this._updateSeasons = false;
				this._groundCheck = false;
				this._springCheck = false;
			}
		}
		else	//	Startup
		{			
			// Switch to stacey
			this.MagicalStaceyChan.SetActive(false);
			this.StaceyChan.SetActive(true);
			// Resets the powerup parameter so a later transformation starts from its first step.
			this.StaceyChan.GetComponent<Animator>().SetBool("startPowerup", false);
			
			this.Cat.SetActive(true);
			
			// Assumes exactly four seasons. Only the current season's effects stay active, the sky
			// is set at once, and every ground material except 0 turns transparent but the current
			// season's, which turns opaque.
			for(int i = 0; i < 4; i++)
			{
				if(i != (int)this._currentSeason)
				{
					this.Environment2D[i].gameObject.SetActive(false);
					this.Environment3D[i].gameObject.SetActive(false);
					
					Debug.Log("Disabling FX for: " + this._currentSeason.ToString());
				}
				else
				{
					this.Environment2D[i].gameObject.SetActive(true);
					this.Environment3D[i].gameObject.SetActive(true);
					
					Sky.renderer.material.color = this._skyColors[(int)this._currentSeason];
					for(int j = 0; j < 4; j++)
					{
						if(j != 0)
						{
							Color c = Ground.renderer.materials[j].color;
							c.a = j == (int)this._currentSeason ? 1.0f : 0.0f;
							Ground.renderer.materials[j].color = c;
						}
					}
				}
			}
			
			// Clearing _updateSeasons here stops the per-frame calls, so the layout runs once per
			// Start or SeasonReset.
			this._startup = false;
			this._updateSeasons = false;
			this._groundCheck = false;
		}

	}
	
	public void SeasonChange()
	{
		if(!_updateSeasons)
		{			
			// Winter wraps to Spring; any other season steps to the next enum value.
			if(this._currentSeason == Seasons.Winter)
			{
				this._currentSeason = Seasons.Spring;
			}
			else
			{
				this._currentSeason++;
				Debug.Log("Current Season: " + this._currentSeason.ToString());
			}
			// Each change also fires the super cannon, which SeasonTransition runs alongside the
			// fades.
			this._updateSeasons = true;
			this._groundCheck = false;
			_startStaceySuperCannon = true;
			_activatedSCannon = false;
		}
		
	}
	
	public void SeasonReset()
	{
		// Both flags are needed: _updateSeasons makes Update call SeasonTransition, and _startup
		// routes that call to the layout branch for the current season.
		this._startup = true;
		this._updateSeasons = true;
	}
}
