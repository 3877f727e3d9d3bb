using UnityEngine;

public class HG_Mel : MonoBehaviour {

    public SpriteRenderer[] parts;
    public float colorMultiplier = 0.9f;

    /*0-head
*1-eyesLeft
*2-eyesRight
*3-handLeft1
*4-handLeft2
*5-handRight1
*6-handRight2
*7-footLeft1
*8-footLeft2
*9-footRight1
*10-footRight2
*11-mouth
*12-outline*/
    public void Init(Color _color)
    {
        for (int i = 0; i < parts.Length; i++)
        {
            if (parts[i] != null)
            {
                parts[i].color = _color;
            }
        }
        // Each call shifts the stored multiplier again, so repeated Init calls drift it further.
        colorMultiplier += Random.Range(-0.1f, 0.1f);
        // The left hand, the left foot and the mouth are darkened; parts needs at least 12 entries
        // or this throws.
        parts[3].color *= colorMultiplier;
        parts[4].color *= colorMultiplier;
        parts[7].color *= colorMultiplier;
        parts[8].color *= colorMultiplier;
        parts[11].color *= colorMultiplier;
    }
}
