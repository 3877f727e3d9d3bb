/*
 * Plays the collision sound when the body hits an object whose name does not start with "Drop"
 * while its vertical velocity is at or below minVelocity. With the default of -1, that means
 * falling at 1 unit per second or faster.
 */
using UnityEngine;

public class HG_CheckCollisionForSound : MonoBehaviour {
    Rigidbody2D rb;
    public float minVelocity = -1;

	void Start () 
    {
        rb = GetComponent<Rigidbody2D>();
        // Looks on this object first and then on its parents; if neither has a body, the component
        // removes itself.
        if (rb == null)
            rb = GetComponentInParent<Rigidbody2D>();
        if (rb == null)
        {
            Debug.LogError("rb == null");
            Destroy(this);
        }
	}

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (!coll.gameObject.name.StartsWith("Drop"))
            if (rb.velocity.y <= minVelocity)
            {
                HG_Controller.Instance.PlaySoundCollision();
            }
    }
}
