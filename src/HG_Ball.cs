/*
 * Shows the chosen ball sprite, ends the game when the ball leaves a box, and puts the ball back
 * at a start pose. While HG_Controller.isStart is set, Update calls GameOver(false) once either
 * coordinate's absolute value reaches the matching border component. ResetBall clears all motion,
 * makes the body Static and moves it to the given transform.
 */
using UnityEngine;

public class HG_Ball : MonoBehaviour {

    public Rigidbody2D rb;

    [Header("Sprite")]
    public SpriteRenderer spriteRendererBall;
    public Sprite[] spritesBalls;

    [Header("Border")]
    public Vector2 border;
    HG_Controller hg_controller;

    [Header("Particle Love")]
    public ParticleSystem particleLove;


    void Start()
    {
        hg_controller = HG_Controller.Instance;
    }

    public void SetBall(int _index)
    {
        // An index past the sprite list falls back to sprite 0 and logs an error; a negative index
        // still throws.
        if(_index >= spritesBalls.Length)
        {
            _index = 0;
            Debug.LogError("_index >= spritesBalls.Length");
        }
        spriteRendererBall.sprite = spritesBalls[_index];
    }

    void Update()
    {
        if (hg_controller.isStart)
        {
            if (Mathf.Abs(transform.position.x) >= border.x || Mathf.Abs(transform.position.y) >= border.y)
            {
                hg_controller.GameOver(false);
            }
        }
    }

    public void ResetBall(Transform _tr)
    {
        rb.velocity = Vector2.zero;
        rb.angularVelocity = 0;
        SetEnablePhysics(false);
        transform.position = _tr.position;
        transform.rotation = _tr.rotation;

        particleLove.Play();
    }

    public void SetEnablePhysics(bool _enable)
    {
        if (_enable)
        {
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        }
        else
        {
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        }
    }
}
