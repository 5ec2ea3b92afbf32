/*
 * Puts the particle renderer on the "delante" sorting layer with sortingOrder taken from
 * layerOrder, also while editing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Particulas : MonoBehaviour {

	[Range(0,10)]
	public int layerOrder = 5;

	void Start () {
		GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "delante";
		// Both branches set sortingOrder to layerOrder's value.
		if(layerOrder!=5){
			GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder=layerOrder;
		} else{
			GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder=5;
		}
	}
}
