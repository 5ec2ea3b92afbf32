/*
 * Handles contacts with the hero's head. Hazards kill a hero without the helmet, and a helmeted
 * hero slaps them instead. Boxes are picked up, and trigger contacts are collected when they carry
 * an ICollectable. Every action goes through the Hero singleton.
 */
using UnityEngine;

/// <summary>
/// Hero head actions.
/// </summary>
public class HeroHead : MonoBehaviour
{	
	public ParticleSystem psBonusGet;
	public ParticleSystem psBloodEmitter;
	public AudioClip helmetPickup;
	public AudioClip helmetSlap;
	public Transform particleMeat;
	
	void OnCollisionEnter2D(Collision2D theCollision)
	{
		Transform myObject = theCollision.transform;

		if (myObject.CompareTag("victima") || myObject.CompareTag("victima_loca") || myObject.CompareTag("butcherKnife") || myObject.CompareTag("butcher"))
		{
			if (Hero.instance.heroStatus.status != HeroStatus.StatusEffect.Football)
			{
				if (!Hero.instance.heroStatus.isDead)
				{
					Hero.instance.heroAction.Die();
					// Contact with the butcher or its knife also makes the butcher win and blows
					// the hero up.
					if (myObject.CompareTag("butcher") || myObject.CompareTag("butcherKnife"))
					{
						var butcher = FindObjectOfType<Butcher>();
						butcher.Win();
						Hero.instance.Explode();
					}
				}
			}
			else if (Hero.instance.heroStatus.status == HeroStatus.StatusEffect.Football)
			{
				Hero.instance.HelmetSlap(theCollision);
			}

		}
		
		else if (myObject.CompareTag("meleeBox"))
		{
			Hero.instance.HelmetPickUp(theCollision);
		}
		
		else if (myObject.CompareTag("rangeBox"))
		{
			Hero.instance.BurpBoxPickUp(theCollision);
		}

	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		// Colliders without an ICollectable component are ignored.
		var collectable = other.GetComponent (typeof(ICollectable)) as ICollectable;
		if (collectable != null) {
			collectable.Collect();
		}
	}



}
