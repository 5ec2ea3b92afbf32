/*
 * Handles whatever the mincer touches. A victima pig brings screams, blood, a pooled box at floor
 * height, a scared hero, the pig's despawn, achievement counts and a blood overlay. A chanchito
 * hides its parent and starts the loss once. Melee and range boxes return to the pool. Every
 * contact ends with checkCantidades, even when no tag matched.
 */
using UnityEngine;

public class Mincer : MonoBehaviour {

	public AudioClip pigScream;
	public AudioClip sfxSaw;
	public ParticleSystem psBloodEmitter;
	public Transform pfBox;

	void OnCollisionEnter2D(Collision2D theCollision) {
		Transform victim = theCollision.transform;
		if (victim.CompareTag ("victima")) {
			AudioManager.instance.PlaySfx (pigScream);
			AudioManager.instance.PlaySfx (sfxSaw);
			// Stopping first restarts the burst even if it is still running.
			psBloodEmitter.Stop();
			psBloodEmitter.GetComponent<ParticleSystem> ().Play();
			// One unit left of the victim, at a fixed y of -3.49.
			PoolBoss.SpawnInPool (pfBox,new Vector3(victim.position.x-1,-3.49f,0),Quaternion.identity);
			Hero.instance.GetScared();
			// The pig's tag and Pig component are still read after this call.
			PoolBoss.Despawn(victim);
			if(victim.CompareTag("victima")){
				// Pink pigs count under TooSlowForMe and yellow (jumping) pigs under KangarooPig,
				// only while logged in. Each counter stops at 50.
				if (PlayerPrefs.GetInt ("TooSlowForMe") < 50 && FacebookWrapper.instance.isLoggedIn && victim.GetComponent<Pig>().pigType == PigSkin.pigsTypes.pink) {
					int temp = PlayerPrefs.GetInt ("TooSlowForMe")+1;
					// The achievement call comes before the count is saved.
					if(temp>=50){
						FacebookWrapper.instance.GiveAchievement(FacebookWrapper.achievementName.TooSlowForMe);
					}
					PlayerPrefs.SetInt ("TooSlowForMe",temp);
					PlayerPrefs.Save();
				}
				else if (PlayerPrefs.GetInt ("KangarooPig") < 50 && FacebookWrapper.instance.isLoggedIn && victim.GetComponent<Pig>().pigType == PigSkin.pigsTypes.yellow) {
					int temp = PlayerPrefs.GetInt ("KangarooPig")+1;
					if(temp>=50){
						FacebookWrapper.instance.GiveAchievement(FacebookWrapper.achievementName.KangarooPig);
					}
					PlayerPrefs.SetInt ("KangarooPig",temp);
					PlayerPrefs.Save();
				}
			}
			// The argument 10 is passed as it stands.
			InGameGUI.instance.ShowBlood(10);
		} else if(victim.CompareTag("chanchito")) {
			// Hides the parent of the collider that was hit, not the collider's own object.
			theCollision.collider.transform.parent.gameObject.SetActive(false);
			
			// youLoose keeps Die from running on a second contact.
			if(!IA.instance.youLoose) {
				IA.instance.youLoose = true;
				Hero.instance.heroAction.Die();	
			}	
		} else if(victim.CompareTag("meleeBox") || victim.CompareTag("rangeBox")) { 
			PoolBoss.Despawn(victim);
		}
		IA.instance.checkCantidades();
	}
}
