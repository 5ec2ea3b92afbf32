/*
 * Aims this gun at a randomly picked Pig and fires a laser beam rigidbody at it. GetEnemy picks
 * the target, puts the beam back under the gun and clears the firing flags. FixedUpdate then turns
 * the gun toward the target, schedules Shoot once after 0.2 s, and on the next step that finds
 * shootNow set it detaches the beam and gives it a velocity. ResetGun puts the beam back under the
 * gun after a hit. With no target, or the target off screen, the gun eases back to zero rotation.
 */
using UnityEngine;

public class AlienGun : MonoBehaviour {

	public static AlienGun _instance;
	/// <summary>
	/// Null until GetEnemy runs, which keeps the gun in its resting branch.
	/// </summary>
	Transform target;
	public Rigidbody2D _rigibody2DlaserBeam;
	Transform _transformLaserBeam;

	AnimationState _animationAlien;

	/// <summary>
	/// Stays true after firing, so Shoot is not scheduled again until GetEnemy clears it.
	/// </summary>
	bool shooting;
	bool shootNow;

	public AudioClip sndShoot;

	public static AlienGun instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<AlienGun>();
			}
			return _instance;
		}
	}
	

	Transform _transform;

	// Use this for initialization
	void Awake () {
		_transform = transform;
		_transformLaserBeam =  _rigibody2DlaserBeam.transform;
		// The parent must carry an Animation with an "alienShip" state; its speed is set to 0
		// while the shot is set up.
		_animationAlien = _transform.parent.GetComponent<Animation> () ["alienShip"];
	}
	
	void FixedUpdate () {
		if (target != null && target.GetComponent<Renderer>().isVisible) {
			Vector3 vectorToTarget = target.position - _transform.position;
			vectorToTarget.Normalize();
			// Example: a target straight below gives (0,-1), so -90 degrees, and -20 after the +70
			// offset.
			float angle = Mathf.Atan2(vectorToTarget.y,vectorToTarget.x) * Mathf.Rad2Deg;
			Quaternion q = Quaternion.Euler(0,0,angle+70);
			transform.rotation = Quaternion.Slerp(_transform.rotation, q, Time.deltaTime*5);
			if(!shooting){
				shooting = true;
				this.Invoke("Shoot", 0.2f);
			}
			if(shootNow && target.gameObject.activeInHierarchy){
				_animationAlien.speed = 0;
				AudioManager.instance.PlaySfx(sndShoot);
				// Detached so the beam flies in world space instead of turning with the gun.
				_transformLaserBeam.parent = null;
				Vector2 direction = (new Vector3(target.localPosition.x-0.5f,target.localPosition.y-0.2f,0) - _transformLaserBeam.position).normalized;
				// Example: speed 5 with a 0.02 s step gives 5*300*0.02 = 30 units per second.
				float tempSpeed = IA.instance.GetCurrentSpeed() * 300 * Time.deltaTime;
				_rigibody2DlaserBeam.velocity = new Vector2(direction.x * tempSpeed,direction.y * tempSpeed);
				shootNow = false;
				_animationAlien.speed = 1;
			}
		}else{
			transform.rotation = Quaternion.Slerp(_transform.rotation, Quaternion.Euler(0,0,0), Time.deltaTime*5);
		}
	}

	public void Shoot(){
		shootNow = true;
	}

	/// <summary>
	/// Needs at least one Pig in the scene; with none, index 0 is out of range.
	/// </summary>
	public void GetEnemy(){
		_rigibody2DlaserBeam.transform.parent = _transform;
		shooting = false;
		Pig[] allPigsObjects = FindObjectsOfType<Pig>();
		target = allPigsObjects[Random.Range(0,allPigsObjects.Length)].transform;
		// Same resting spot as in ResetGun.
		_transformLaserBeam.localPosition = new Vector2(0,-1.17f);
		_rigibody2DlaserBeam.velocity = new Vector2(0,0);
		shootNow = false;
	}

	public void ResetGun(){
		_rigibody2DlaserBeam.transform.parent = _transform;	
		_rigibody2DlaserBeam.transform.localPosition = new Vector2(0,-1.17f);
		_rigibody2DlaserBeam.velocity = new Vector2(0,0);
		shootNow = false;
	}

}
