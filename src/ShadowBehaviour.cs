/*
 * Keeps a shadow on the ground below parentObject and fades it as the parent rises above it.
 */
using UnityEngine;

public class ShadowBehaviour : MonoBehaviour {

    public float groundPosition;

    public Transform parentObject;

    public bool independientY = true;

    void Start ()
    {

        // Alpha is 1 minus 0.3 per unit the parent stands above the shadow, and a parent below
        // counts as 0; for example, 2 units above gives 0.4.
        Color objColor = GetComponent<Renderer> ().material.color;

        float dif = (parentObject.position.y - transform.position.y) * 0.3f;

        if (dif < 0) {

            dif = 0;
        }

        objColor.a = 1f - Mathf.Abs (dif);

        GetComponent<Renderer> ().material.color = objColor;

    }

    void Update () {

        if (independientY) {

            transform.position = new Vector2 (transform.position.x, groundPosition);
        }

        // The fade is recomputed only while the parent moves vertically. A parent more than about
        // 0.67 units below the shadow sets dif to 1, which hides it with alpha 0.
        if (parentObject.GetComponent<Rigidbody2D> ().velocity.y != 0) {

            Color objColor = GetComponent<Renderer> ().material.color;

            float dif = (parentObject.position.y - transform.position.y) * 0.3f;

            if (dif < -0.2) {

                dif = 1f;
            }

            objColor.a = 1f - Mathf.Abs (dif);

            GetComponent<Renderer> ().material.color = objColor;
        }
    }
}
