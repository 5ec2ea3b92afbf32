/*
 * Pooled box moving at a set horizontal speed. When it appears it asks for the range tutorial, and
 * it shows the sprite of the current range power. Explode plays pooled particles, returns the box
 * to the pool and plays a crash sound.
 */
using UnityEngine;

public class RangeBox : MonoBehaviour, IExploitable {

	Transform _transform;
	Rigidbody2D _rigidbody2D;
	SpriteRenderer _spriteRenderer;

	/// <summary>
	/// Zero until setVelocidad is called, so a new box has no push on x.
	/// </summary>
	float velocidad;
	public Transform psExplosion;
	public AudioClip sndBoxCrash;

	public Sprite sprtBurpBox;
	public Sprite sprtChiliBox;
	
	void Awake () {
		_transform = transform;
		_rigidbody2D = _transform.GetComponent<Rigidbody2D> ();
		_spriteRenderer = _transform.GetComponent<SpriteRenderer> ();
	}
	
	void FixedUpdate () {
		// Only x is forced; y keeps its physics value.
		_rigidbody2D.velocity = new Vector2 (velocidad, _rigidbody2D.velocity.y);
	}
	
	public void setVelocidad (float nuevaVelocidad){
		velocidad = nuevaVelocidad;
	}

	void OnBecameVisible () {
		IA.instance.NeedRangeTutorial();
	}

	public void SetBoxSprite() {
		// Unlike MeleeBox, no boss case overrides the sprite; powers other than Burp and Fire
		// leave it as it was.
		switch (PowerUpsManager.instance.currentRangePower) {
		case PowerUpsManager.RangePower.Burp:
			_spriteRenderer.sprite = sprtBurpBox;
			break;
		case PowerUpsManager.RangePower.Fire:
			_spriteRenderer.sprite = sprtChiliBox;
			break;
		}
	}

	public void Explode(Vector2 position) {
		// Uses the prefab's rotation, not the box's.
		Transform explosion = PoolBoss.SpawnInPool (psExplosion,position,psExplosion.localRotation);
		explosion.GetComponent<ParticleSystem> ().Play();
		// Despawned before the sound plays; the sound goes through AudioManager, not this object.
		PoolBoss.Despawn(_transform);
		AudioManager.instance.PlaySfx(sndBoxCrash);
	}
}
