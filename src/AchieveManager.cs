using UnityEngine;

/// <summary>
/// The pet game's achievements. Each one's progress is kept in PlayerPrefs under "Achieve_" + its
/// type.
/// </summary>
public class AchieveManager : MonoBehaviour
{
    public static AchieveManager Instance;

    public enum TypeAchive
    {
        GameHG_LevelReached,
        Daily_GameHG_FirstAttempt,
        Daily_GameHG_LevelReached,
        Daily_GameHG_DifferentBalls
    }

    void Awake()
    {
        Instance = this;
    }

    public void SetLevel(TypeAchive _type, int _value)
    {
        PlayerPrefs.SetInt("Achieve_" + _type, _value);
    }

    public void AddLevel(TypeAchive _type, int _value)
    {
        SetLevel(_type, PlayerPrefs.GetInt("Achieve_" + _type, 0) + _value);
    }

    /// <summary>
    /// Counts the balls in the shop whose flag HG_Shop has set on selecting them.
    /// </summary>
    public void CheckAchieve_Daily_GameHG_DifferentBalls()
    {
        int count = 0;
        HG_SelectItem[] balls = HG_Shop.Instance.shopsInfos[(int)HG_SelectItem_Type.Balls].items;
        for (int i = 0; i < balls.Length; i++)
        {
            if (PlayerPrefs.GetInt("Achieve_Daily_GameHG_DifferentBalls_" + i, 0) == 1)
            {
                count++;
            }
        }
        SetLevel(TypeAchive.Daily_GameHG_DifferentBalls, count);
    }
}
