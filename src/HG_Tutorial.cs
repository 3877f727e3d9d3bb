/*
 * Off plays the alpha tween from its start, stops this component, and destroys the object once the
 * tween's duration has passed.
 */
using UnityEngine;

public class HG_Tutorial : MonoBehaviour {


    public static HG_Tutorial Instance;

    public TweenAlpha tween;

    private void Awake()
    {
        Instance = this;
    }

    public void Off()
    {
        tween.ResetToBeginning();
        tween.PlayForward();
        Destroy(gameObject, tween.duration);
        enabled = false;
    }
}
