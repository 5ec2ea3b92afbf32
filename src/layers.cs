using UnityEngine;

public class layers : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Draws in the "delante" sorting layer at order 2, above lower orders in that layer.
		transform.GetComponent<Renderer>().sortingLayerName = "delante";
		transform.GetComponent<Renderer>().sortingOrder = 2;

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
