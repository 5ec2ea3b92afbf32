/*
 * Drives a swinging saw. Contacts with anything but a box turn the blade bloody, and any
 * IExploitable it hits explodes. A 12 s timer, which ResetTime can restart, turns off chain0, and
 * isRunning reports on chain0. Leaving the screen destroys the whole rig 2 s later. Each frame the
 * shadow sits under the blade and grows as it drops.
 */
using UnityEngine;

public class SawBehaviour : MonoBehaviour {

	public Transform myShadow;
	public float shadowStart;
	public float shadowEnd;
	public Transform _transform;
	public Transform tBlade;
	public GameObject chain0;

	SpriteRenderer _spriteRenderer;
	public Sprite sprtBloodSaw;
	public GameObject psBlood;

	public AudioClip sndChains;

	void OnCollisionEnter2D(Collision2D collisionObject) {
		// Comparing against the blood sprite makes the swap and blood effect happen once.
		if (_spriteRenderer.sprite != sprtBloodSaw && !collisionObject.collider.CompareTag ("meleeBox") && !collisionObject.collider.CompareTag ("rangeBox")) {
			_spriteRenderer.sprite = sprtBloodSaw;

			psBlood.SetActive(true);
		}

		IExploitable explosionVictim = collisionObject.collider.GetComponentInParent(typeof(IExploitable)) as IExploitable;
		if(explosionVictim != null) {
			// The blast is placed 1 unit left and 0.5 up from the object that was hit.
			explosionVictim.Explode(new Vector2(collisionObject.transform.position.x-1,collisionObject.transform.position.y+0.5f));
			IA.instance.checkCantidades();
		}
	}

	void Awake(){
		_spriteRenderer = GetComponent<SpriteRenderer> ();
	}

	void Start () {
		AudioManager.instance.PlaySfx (sndChains);
		Invoke ("RemoveSaw",12f);
	}

	void RemoveSaw() {
		chain0.SetActive (false);
	}

	/// <summary>
	/// True while chain0 is active, so false once RemoveSaw has run.
	/// </summary>
	public bool isRunning {
		get { 
			if(chain0.activeInHierarchy) {
				return true;
			} else {
				return false;
			}
		}
	}
	
	public void ResetTime () {
		// Cancelling first leaves one pending timer instead of two.
		CancelInvoke ("RemoveSaw");
		Invoke ("RemoveSaw",12f);
	}

	public void Destroy(){
		// Destroys the parent object, so the whole saw rig goes; Invoke("Destroy") finds this
		// parameterless method by name.
		Destroy (transform.parent.gameObject);
	}

	void OnBecameInvisible() {
		Invoke ("Destroy",2f);
	}

	void Update() {
		// Fixed at y -4.15, following the blade's x.
		myShadow.position = new Vector2(tBlade.position.x,-4.15f);

		if(tBlade.position.y < 0) {
			// Example: blade y -1.3 gives 1.3*3.5/1.46 ≈ 3.12. The limit is checked before the
			// set, so the last value can pass 3.1.
			if(myShadow.localScale.x<3.1f)
				myShadow.localScale = new Vector2 (tBlade.position.y * -3.5f / 1.46f,myShadow.localScale.y);
		}

		// Once hidden here, the shadow is not turned back on in this class.
		if (tBlade.position.y < -3.10f) {
			myShadow.gameObject.SetActive(false);
		}


	}

}
