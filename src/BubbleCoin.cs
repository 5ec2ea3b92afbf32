/*
 * Drifts a coin bubble leftward along a wavy path over 8 s. It is deactivated once off screen, or
 * on Collect, which plays pooled coin particles, adds 10 coins and plays a sound.
 */
using UnityEngine;

public class BubbleCoin : MonoBehaviour, ICollectable {

	public Transform tPsCoins;
	public AudioClip sndCoins;
	
	// Use this for initialization
	void Start () {
		// LeanTween reads the 16 points as four Bezier segments of four points each; each segment
		// starts where the last one ended, so the curve has no jumps.
		LeanTween.move (gameObject, new Vector3[]{new Vector3(11,-0.5f,0),new Vector3(9,-1,0),new Vector3(7,0,0),new Vector3(5,-1,0),
					new Vector3(5,-1,0),new Vector3(3,0,0),new Vector3(1,-1,0),new Vector3(-1,0,0), new Vector3(-1,0,0),new Vector3(-3,-1,0),
					new Vector3(-5,0,0),new Vector3(-7,-1,0), new Vector3(-7,-1,0),new Vector3(-9,0,0),new Vector3(-11,-1,0),new Vector3(-13,0,0)}, 8);
	}

	void OnBecameInvisible(){
		gameObject.SetActive (false);
	}

	public void Collect() {
		ParticleSystem tempParticleSystem = PoolBoss.SpawnInPool (tPsCoins, gameObject.transform.position, Quaternion.identity).GetComponent<ParticleSystem> ();
		tempParticleSystem.Play ();
		IA.instance.AddCoins (10);
		AudioManager.instance.PlaySfx (sndCoins);
		gameObject.SetActive (false);
	}
}
