/*
 * Carries out the hero's gameplay actions on state owned by others. It switches HeroStatus values
 * and the PigSkin status, reapplies the resulting skin on the Spine skeleton, plays sounds and
 * particles, and reacts to collisions its caller passes in. Input and physics are split:
 * OnCharging, fed by the gesture event, only raises the jump and doubleJump flags, and
 * MoveHeroFixed turns them into forces and clears them. Temporary effects such as the helmet save
 * the previous status in the tmp fields, and ResetStatus copies that back.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Plain class, not a MonoBehaviour, so Unity never calls its OnDisable; Hero calls it when it is
/// destroyed, so the gesture handler added in the constructor does not outlive its hero.
/// </summary>
public class HeroAction
{
	/// <summary>
	/// True only between a press and its release as reported by OnPress; OnCharging ignores any
	/// charge while it is false.
	/// </summary>
	private bool nguiPass;
	private bool _jump;
	private bool _doubleJump;

	private HeroStatus heroStatus;
	public bool jump {get{return _jump;} set {_jump = value;}}
	public bool doubleJump {get{return _doubleJump;} set {_doubleJump = value;}}
	
	private ParticleSystem psFartLauncher;
	private ParticleSystem psBurpLauncher, psFireLauncher;
	
	/// <summary>
	/// Burp and Fire switch these walls on; MoveHero moves them each frame and switches them off
	/// once their particles stop.
	/// </summary>
	private GameObject burpWall;
	private GameObject fireWall;
	private GameObject redWarning, yellowWarning;

	private SkeletonAnimation skeletonAnimation;
	private PigSkin skinManager;
	
	private AudioClip sndFart;
	private AudioClip sndDie;
	
	/// <summary>
	/// Subscribes OnCharging to the static gesture event, which stays subscribed until OnDisable
	/// runs. It also caches the fire wall's BoxCollider2D, which Fire resets and MoveHero widens.
	/// </summary>
	public HeroAction(GameObject yellowWarning, GameObject redWarning, GameObject fireWall, GameObject burpWall, ParticleSystem fartLauncher, ParticleSystem burpLauncher, ParticleSystem fireLauncher, AudioClip sndFart, AudioClip sndDie, PigSkin skinManager, SkeletonAnimation skel, HeroStatus heroStatus)
	{
		skeletonAnimation = skel;
		this.skinManager = skinManager;
		this.heroStatus = heroStatus;
		psFartLauncher = fartLauncher;
		psBurpLauncher = burpLauncher;
		psFireLauncher = fireLauncher;
		
		IT_Gesture.onChargingE += OnCharging;
		
		this.burpWall = burpWall;
		this.yellowWarning = yellowWarning;
		this.redWarning = redWarning;

		this.sndFart = sndFart;
		this.sndDie = sndDie;
		
		this.fireWall = fireWall;
		colliderFire = fireWall.GetComponent<BoxCollider2D>();
	}

	public void GetScared()
	{
		// Only a hero with no effect looks scared, and only the skin changes; status stays None.
		if (heroStatus.status == HeroStatus.StatusEffect.None)
		{
			skinManager.statusType = PigSkin.statusTypes.scared;
			skeletonAnimation.skeleton.SetSkin(skinManager.GetSkin());
		}
	}
	
	public void CallSaw(Transform psSaw)
	{
		// A running saw found in the scene has its timer reset instead of another being spawned;
		// otherwise a new one appears at the fixed point (2.07, 5).
		var saw = GameObject.FindObjectOfType<SawBehaviour>();
		if (saw != null && saw.isRunning)
		{
			saw.ResetTime();
		}
		else
		{
			Transform tmpSaw = (Transform) Object.Instantiate(psSaw);
			tmpSaw.position = new Vector2(2.07f,5);
		}
	}
	
	public void PutHelmetOn(AudioClip sndPutHelmet)
	{
		// Saves what ResetStatus should return to: None and the normal skin, or the current effect
		// and its skin. Under an existing helmet the saved state is left alone, so a second helmet
		// cannot replace it with Football. Example: a PreBurp hero takes a helmet, tmp becomes
		// PreBurp and preBurping, and ResetStatus later restores the pre-burp.
		if (heroStatus.status == HeroStatus.StatusEffect.None)
		{
			heroStatus.tmpStatusType = HeroStatus.StatusEffect.None;
			skinManager.tmpStatusType = PigSkin.statusTypes.normal;
		}
		else if (heroStatus.status != HeroStatus.StatusEffect.Football)
		{
			heroStatus.tmpStatusType = heroStatus.status;
			skinManager.tmpStatusType = skinManager.statusType;
		}
		
		AudioManager.instance.PlaySfx(sndPutHelmet);
		heroStatus.status = HeroStatus.StatusEffect.Football;
		
		skinManager.statusType = PigSkin.statusTypes.helmet;
		
		skeletonAnimation.skeleton.SetSkin(skinManager.GetSkin());
		skeletonAnimation.skeleton.SetSlotsToSetupPose();
	}

	public void ResetStatus()
	{
		// Copies both saved fields back, then puts the slots into their setup pose under the newly
		// set skin.
		heroStatus.status = heroStatus.tmpStatusType;
		skinManager.statusType = skinManager.tmpStatusType;
		skeletonAnimation.skeleton.SetSkin(skinManager.GetSkin());
		skeletonAnimation.skeleton.SetSlotsToSetupPose();
	}
	
	public void Die()
	{
		// The guard stops a dead hero, or a run already lost, from dying twice. Clearing
		// isGrounded also fails the grounded check in OnCharging.
		if (!heroStatus.isDead && !IA.instance.youLoose)
		{
			heroStatus.isGrounded = false;
			heroStatus.isDead = true;
			skinManager.statusType = PigSkin.statusTypes.scared;
			skeletonAnimation.skeleton.SetSkin(skinManager.GetSkin());
			skeletonAnimation.skeleton.SetSlotsToSetupPose();
			skeletonAnimation.state.SetAnimation(0, "die", false);
			InGameGUI.instance.DisablePowerButtons();
			AudioManager.instance.PlaySfx(sndDie);
		}
	}	
	
	public void PreBurp()
	{
		// With no effect or an earlier burp state, the hero enters PreBurp now and nothing is
		// saved. Scared, the only other declared value that reaches the middle branch, is kept in
		// tmp. Under the helmet, PreBurp is saved so it shows once ResetStatus removes the helmet.
		if (heroStatus.status == HeroStatus.StatusEffect.None ||
		    heroStatus.status == HeroStatus.StatusEffect.PreBurp ||
		    heroStatus.status == HeroStatus.StatusEffect.Burping)
		{
			heroStatus.tmpStatusType = HeroStatus.StatusEffect.None;
			skinManager.tmpStatusType = PigSkin.statusTypes.normal;
			
			heroStatus.status = HeroStatus.StatusEffect.PreBurp;
			skinManager.statusType = PigSkin.statusTypes.preBurping;
			
			skeletonAnimation.skeleton.SetSkin(skinManager.GetSkin());
		}
		else if (heroStatus.status != HeroStatus.StatusEffect.Football)
		{
			heroStatus.tmpStatusType = heroStatus.status;
			skinManager.tmpStatusType = skinManager.statusType;
		}
		else
		{
			heroStatus.tmpStatusType = HeroStatus.StatusEffect.PreBurp;
			skinManager.tmpStatusType = PigSkin.statusTypes.preBurping;
		}
	}
	
	public void Burp(AudioClip sndBurp)
	{
		// Clearing tmp first makes ResetStatus return the hero to None and the normal skin,
		// whatever effect was showing.
		heroStatus.tmpStatusType = HeroStatus.StatusEffect.None;
		skinManager.tmpStatusType = PigSkin.statusTypes.normal;
		ResetStatus();
		burpWall.SetActive(true);
		// Each burp restarts the wall at the same local point, and MoveHero pushes it forward
		// while the particles play.
		burpWall.transform.localPosition = new Vector2(2.54f,1.38f);
		psBurpLauncher.Play();
		IA.instance.TakeScreenshot(25);
		
		AudioManager.instance.PlaySfx(sndBurp);
	}	
	
	private BoxCollider2D colliderFire;
	public void Fire(AudioClip sndBurp, AudioClip sndFire)
	{
		heroStatus.tmpStatusType = HeroStatus.StatusEffect.None;
		skinManager.tmpStatusType = PigSkin.statusTypes.normal;
		ResetStatus();
		fireWall.SetActive(true);
		// The size is reset because MoveHero widens the collider while the flames live; without
		// this, each fire would start as wide as the previous one ended.
		colliderFire.size = new Vector2(0.45f,1.22f);
		fireWall.transform.localPosition = new Vector2(2.54f,1.38f);
		psFireLauncher.Play();
		
		AudioManager.instance.PlaySfx(sndBurp);
		AudioManager.instance.PlaySfx(sndFire);
	}
	
	
	public void SetDefaultSkin()
	{
		// A saved PreBurp is shown once and then cleared; in every other case the normal skin is
		// used. Status itself is not changed here.
		if (heroStatus.tmpStatusType != HeroStatus.StatusEffect.PreBurp)
		{
			skinManager.statusType = PigSkin.statusTypes.normal;
		}
		else
		{
			skinManager.statusType = PigSkin.statusTypes.preBurping;
			heroStatus.tmpStatusType = HeroStatus.StatusEffect.None;
		}
		
		skeletonAnimation.skeleton.SetSkin(skinManager.GetSkin());
		skeletonAnimation.skeleton.SetSlotsToSetupPose();
	}
	
	public void Run()
	{
		skeletonAnimation.state.SetAnimation(0, "run", true);
		skeletonAnimation.skeleton.SetSlotsToSetupPose();
	}

	public void OnDisable()
	{
		IT_Gesture.onChargingE -= OnCharging;
	}

	public void OnPress(bool isPressed)
	{
		if(isPressed)
		{
			this.nguiPass = true;
		}else{
			this.nguiPass = false;
		}
	}

	public void OnCharging(ChargedInfo  cInfo)
	{
		// No input is taken while dead or during the countdown.
		if (!heroStatus.isDead && !IA.instance.countDown)
		{
			// The charge is a fraction: 0.5 gives 50, which is below 80 and starts a ground jump,
			// while 0.9 gives 90 and starts a double jump. The two branches cannot both fire, and
			// exactly 80 matches neither. Clearing isGrounded keeps further charges from queuing
			// another ground jump.
			if(cInfo.percent*100 >= 0 && cInfo.percent* 100 < 80 && heroStatus.isGrounded && this.nguiPass)
			{
				heroStatus.isGrounded = false;
				jump = true;
			}
			// isDoubleJumping allows one double jump until something else clears it.
			if(cInfo.percent*100 > 80 && !heroStatus.isDoubleJumping && this.nguiPass)
			{
				doubleJump = true;
				heroStatus.isDoubleJumping = true;
				AudioManager.instance.PlaySfx(sndFart);
				// Counts double jumps only while logged in and below 50. Example: a stored 49
				// becomes 50, the achievement is given and 50 is saved, so later jumps stop
				// counting.
				if (PlayerPrefs.GetInt("GasLeak") < 50 && FacebookWrapper.instance.isLoggedIn)
				{
					int gasTmp = PlayerPrefs.GetInt("GasLeak") + 1;
					if (gasTmp == 50)
					{
						FacebookWrapper.instance.GiveAchievement(FacebookWrapper.achievementName.GasLeak);
					}
					PlayerPrefs.SetInt("GasLeak", gasTmp);
					PlayerPrefs.Save();		
				}
			}
		}
	}

	public void MoveHeroFixed(Rigidbody2D _rigidbody2D)
	{			
		// Upward speed is capped at 8 before this step's forces are added, so a fresh jump can
		// exceed it until the next call.
		if (_rigidbody2D.velocity.y > 8)
		{
			_rigidbody2D.velocity = new Vector2(_rigidbody2D.velocity.x, 8);
		}
		if(jump) {
			// Each flag gives one push: the force is applied and the flag cleared in the same
			// call.
			_rigidbody2D.AddForce(new Vector2(0, 380));
			skeletonAnimation.skeleton.SetSlotsToSetupPose();
			skeletonAnimation.state.SetAnimation(0, "jump", false);
			jump = false;
		}
		
		if(doubleJump) {
			_rigidbody2D.AddForce(new Vector2(0, 190));
			psFartLauncher.Play();
			IA.instance.TakeScreenshot(5);
			doubleJump = false;
		}
	}
	
	public void MoveHero(Transform _transform, float fixedPosition)
	{	
		// Keeps the hero at or below y = -0.5 and forces z to 0.
		if(_transform.position.y > -0.5f)
		{
			_transform.position = new Vector3(_transform.position.x,-0.5f,0);
		}
		
		Vector3 vect = _transform.position;
		
		// A fixedPosition of 0 means no pin, and a dead hero is never pinned, so its x can change.
		if (fixedPosition != 0 && !heroStatus.isDead)
		{
			vect.x = fixedPosition;
		}
		_transform.position = vect;
		
		
		// Only the wall of the equipped range power is updated.
		if (PowerUpsManager.instance.currentRangePower == PowerUpsManager.RangePower.Burp)
		{
			// The wall hides as soon as its particles stop; while they play it drifts 0.9 units
			// per second along local x.
			if(!psBurpLauncher.isPlaying && burpWall.activeInHierarchy)
			{
				burpWall.gameObject.SetActive(false);
			}
			else if(psBurpLauncher.isPlaying && burpWall.activeInHierarchy)
			{
				burpWall.transform.localPosition = new Vector2(burpWall.transform.localPosition.x + 0.9f*Time.deltaTime,burpWall.transform.localPosition.y);
			}
		}
		if (PowerUpsManager.instance.currentRangePower == PowerUpsManager.RangePower.Fire)
		{
			if(!psFireLauncher.isPlaying && fireWall.activeInHierarchy)
			{
				fireWall.SetActive(false);
			}
			else if(psFireLauncher.IsAlive() && fireWall.activeInHierarchy)
			{
				colliderFire.size = new Vector2(colliderFire.size.x + 0.8f*Time.deltaTime,colliderFire.size.y);
				fireWall.transform.localPosition = new Vector2(fireWall.transform.localPosition.x + 1.6f*Time.deltaTime,fireWall.transform.localPosition.y);
			}
		}
	}

	public void CleanWarning()
	{
		redWarning.SetActive(false);
		yellowWarning.SetActive(false);
	}

	public void ShowRedWarning()
	{
		redWarning.SetActive(true);
	}

	public void ShowYellowWarning()
	{
		yellowWarning.SetActive(true);
	}
	
	public void HelmetSlap(Collision2D collisionObject, AudioClip sndSlap)
	{
		// Only victims explode, at a point 1.3 units above the hit object. Each slap also raises
		// two lifetime counters, ThatsGottaHurt up to 50 and HeadAche up to 150. Each grants its
		// achievement on the slap that reaches its limit, and neither checks login as GasLeak
		// does.
		if (collisionObject.collider.CompareTag("victima") || collisionObject.collider.CompareTag("victima_loca"))
		{
			var ex = collisionObject.collider.GetComponentInParent(typeof(IExploitable)) as IExploitable;
			if (ex != null)
			{
				ex.Explode(new Vector2(collisionObject.transform.position.x,(collisionObject.transform.position.y+1.3f)));
			}
			InGameGUI.instance.ShowBlood(25);
			IA.instance.TakeScreenshot(25);
			IA.instance.checkCantidades();
			
			if (PlayerPrefs.GetInt("ThatsGottaHurt") < 50)
			{
				int tghTmp = PlayerPrefs.GetInt("ThatsGottaHurt") + 1;
				if (tghTmp == 50)
				{
					FacebookWrapper.instance.GiveAchievement(FacebookWrapper.achievementName.ThatsGottaHurt);
				}
				PlayerPrefs.SetInt("ThatsGottaHurt", tghTmp);
				PlayerPrefs.Save();
			
			}
		
			if (PlayerPrefs.GetInt("HeadAche") < 150)
			{
				int tmpHeadAche = PlayerPrefs.GetInt("HeadAche") + 1;
				if (tmpHeadAche == 150)
				{
					FacebookWrapper.instance.GiveAchievement(FacebookWrapper.achievementName.Headache);
				}
				PlayerPrefs.SetInt("HeadAche", tmpHeadAche);
				PlayerPrefs.Save();
			}

		}
		else if (collisionObject.collider.CompareTag("butcher"))
		{
			var butcher = collisionObject.collider.GetComponent<Butcher>();
			butcher.Hit();
		}

	}

	public void HelmetPickup(Collision2D collisionObject, AudioClip sndHelmetPickup ,ParticleSystem psBoxPickUp)
	{
		AudioManager.instance.PlaySfx(sndHelmetPickup);
		// The box goes back to the pool instead of being destroyed.
		PoolBoss.Despawn(collisionObject.transform);
		psBoxPickUp.Play();
		
		InGameGUI.instance.ActivateHelmetButton();
		IA.instance.checkCantidades();
	}

	public void BurpBoxPickUp(Collision2D collisionObject, AudioClip sndBurpBoxPickUp, ParticleSystem psBoxPickUp)
	{
		AudioManager.instance.PlaySfx(sndBurpBoxPickUp);
		// Goes through the Hero singleton instead of calling this instance's PreBurp.
		Hero.instance.PreBurp();
		PoolBoss.Despawn(collisionObject.transform);
		psBoxPickUp.Play();
		
		InGameGUI.instance.ActivateBurpButton();
		IA.instance.checkCantidades();
	}
	
}
