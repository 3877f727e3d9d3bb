// Stand-in for NGUI, the UI kit the scripts use: widgets that hold what the code sets, and
// TweenAlpha, which fades its alpha over its duration. No renderer.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UI2DSprite : MonoBehaviour
{
    public Sprite sprite2D;
    public Color color = Color.white;
    public float fillAmount = 1;
}

public class UIButton : MonoBehaviour
{
    public Sprite normalSprite2D;
}

public class UIScrollView : MonoBehaviour
{
    /// <summary>Back to the top of the list: no offset is kept here, so there is nothing to move.</summary>
    public void ResetPosition()
    {
    }
}

public class TweenAlpha : MonoBehaviour
{
    public float from = 1;
    public float to = 0;
    public float duration = 1;
    public float value = 1;
    float factor;
    bool isPlaying;

    public void ResetToBeginning()
    {
        factor = 0;
        value = from;
    }

    public void PlayForward()
    {
        isPlaying = true;
    }

    /// <summary>NGUI tweens run on real time, so a paused game does not stop them.</summary>
    void Update()
    {
        if (!isPlaying)
            return;
        factor = Mathf.Clamp01(factor + Time.unscaledDeltaTime / duration);
        value = from + (to - from) * factor;
        isPlaying = factor < 1;
    }
}
