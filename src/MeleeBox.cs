/*
 * Pooled box that moves at a set horizontal speed and pulses in size. When it appears it asks for
 * the melee tutorial, and it shows the sprite of the current melee power. Explode plays pooled
 * particles, returns the box to the pool and plays a crash sound.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class MeleeBox : MonoBehaviour, IExploitable {

	Transform _transform;
	Rigidbody2D _rigidbody2D;
	SpriteRenderer _spriteRenderer;

	/// <summary>
	/// Zero until setVelocidad is called, so a new box only falls.
	/// </summary>
	float velocidad;
	public Transform psExplosion;
	public AudioClip sndBoxCrash;

	public Sprite sprtHelmetBox;
	public Sprite sprtSawBox;

	void Awake () {
		_transform = transform;
		_rigidbody2D = _transform.GetComponent<Rigidbody2D> ();
		_spriteRenderer = _transform.GetComponent<SpriteRenderer> ();
	}

	void Start () {
		// Ping-pongs scale to 0.6 and back, 0.5 s each way, without end.
		LeanTween.scale(gameObject,new Vector3(0.6f,0.6f,0.6f),0.5f).setLoopPingPong();
	}

	void FixedUpdate () {
		// Only x is forced each step, so gravity still acts on y.
		_rigidbody2D.velocity = new Vector2 (velocidad, _rigidbody2D.velocity.y);
	}

	public void setVelocidad (float nuevaVelocidad){
			velocidad = nuevaVelocidad;
	}

	void OnBecameVisible () {
		IA.instance.NeedMeleeTutorial();
	}

	public void SetBoxSprite() {
		// Powers other than Helmet and Saw leave the sprite as it was.
		switch (PowerUpsManager.instance.currentMeleePower) {
			case PowerUpsManager.MeleePower.Helmet:
				_spriteRenderer.sprite = sprtHelmetBox;
				break;
			case PowerUpsManager.MeleePower.Saw:
				_spriteRenderer.sprite = sprtSawBox;
				break;
		}
		// Checked after the switch, so during the butcher boss the helmet sprite wins even with
		// Saw equipped.
		if (IA.instance.butcherBoss) {
			_spriteRenderer.sprite = sprtHelmetBox;
		}
	}

	public void Explode(Vector2 position) {
		// Uses the prefab's rotation, not the box's.
		Transform explosion = PoolBoss.SpawnInPool (psExplosion,position,psExplosion.localRotation);
		explosion.GetComponent<ParticleSystem> ().Play();
		PoolBoss.Despawn(_transform);
		AudioManager.instance.PlaySfx(sndBoxCrash);
	}
}
