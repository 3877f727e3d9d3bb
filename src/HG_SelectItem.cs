/*
 * A shop entry. Each time it is enabled, its lock state is worked out again and shown by tinting
 * spriteBall. A click on an unlocked entry passes it to HG_Shop.SelectItem, and selectedObj marks
 * the entry chosen in its tab.
 */
using UnityEngine;

public class HG_SelectItem : MonoBehaviour {

    [Header("Item Type")]
    public HG_SelectItem_Type itemType;

    [Header("Type")]
    public HG_Controller_Type hg_Controller_Type;

    [Header("Settings")]
    public int itemIndex;
    public Color color;

    [Header("UI")]
    public Color colorUnlocked;
    public Color colorLocked;
    public UI2DSprite spriteBall;

    [Header("Unlock Settings")]
    public HG_SelectItem_LockType type;
    bool isLocked;
    public float unlockValue;

    [Header("Is Select Item Sprite")]
    public GameObject selectedObj;

    public void SetIsSelected(bool _isSelected)
    {
        selectedObj.SetActive(_isSelected);
    }

    public void SelectThis()
    {
        if(!isLocked)
        {
            HG_Shop.Instance.SelectItem(this);
        }
        else
        {
            ShowLockText();
        }
    }

    void OnEnable () 
    {
        // Checked again on every enable, so reaching the needed level unlocks the item the next
        // time it is shown.
        isLocked = CheckIsLock();
        spriteBall.color = isLocked ? colorLocked : colorUnlocked;

    }

    /// <summary>
    /// LevelReached locks the item while the saved current level is below unlockValue.
    /// </summary>
    bool CheckIsLock()
    {
        switch (type)
        {
            case HG_SelectItem_LockType.None:
                return false;

            case HG_SelectItem_LockType.LevelReached:
                // For example, with saved level 2 and unlockValue 3, 2 < 3 keeps the item locked;
                // when no level is saved, the default of 1 is used.
                return PlayerPrefs.GetInt("HG_Controller_CurrentLevel", 1) < unlockValue;

        }
        return false;
    }

    public void ShowLockText()
    {
        switch (type)
        {
            case HG_SelectItem_LockType.None:
                break;

            case HG_SelectItem_LockType.LevelReached:
                break;
        }
    }



}

/// <summary>
/// These values also serve as indexes into HG_Shop.shopsInfos and as parts of shop item names.
/// </summary>
public enum HG_SelectItem_Type
{
    Balls,
    BackGround,
    ColorLine
}

public enum HG_SelectItem_LockType
{
    None,
    LevelReached
}
