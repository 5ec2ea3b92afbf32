/*
 * Moves a pooled box left at 5 units per second until x passes -12. It then moves it to (-24,4),
 * turns its physics on and sends it right at 5 until x passes 11, when it goes back to the pool.
 */
using UnityEngine;

public class DeadBox : MonoBehaviour {

	Transform _transform;
	Rigidbody2D _rigidbody2D;
	/// <summary>
	/// 0 means the leftward pass, 1 the rightward pass.
	/// </summary>
	int visto = 0;

	public Sprite box1;
	public Sprite box2;
	SpriteRenderer _spriteRenderer;

	// Use this for initialization
	void Awake () {
		_transform = transform;
		_rigidbody2D = _transform.GetComponent<Rigidbody2D> ();
		_spriteRenderer = GetComponent<SpriteRenderer> ();
	}

	void FixedUpdate () {
		if(visto == 0)
			_rigidbody2D.velocity = new Vector2 (-5, _rigidbody2D.velocity.y);
		else
			_rigidbody2D.velocity = new Vector2 (5, _rigidbody2D.velocity.y);
	}

	void Update(){
		if(_transform.position.x < -12 && visto == 0) {
			_transform.position = new Vector2 (-24,4);
			_rigidbody2D.isKinematic = false;
			visto = 1;
		} else if (_transform.position.x> 11) {
			// Cleared before Despawn, so a reused box starts on the leftward pass.
			visto = 0;
			PoolBoss.Despawn(_transform);
			_rigidbody2D.isKinematic = true;
		}
	}

	void OnSpawned() {
		// The integer Range excludes 2, so each sprite has an even chance.
		int idx = Random.Range(0,2);
		if(idx == 0) {
			_spriteRenderer.sprite = box1;
		} else {
			_spriteRenderer.sprite = box2;		
		}
	} 
}
