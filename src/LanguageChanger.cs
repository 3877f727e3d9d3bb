using UnityEngine;

public class LanguageChanger : MonoBehaviour
{
    public SpriteLanguageInfo[] spritesLanguageInfo;
    public LabelLanguageInfo[] labelsLanguageInfo;
    /// <summary>
    /// Swaps the two languages: a Russian system then gets English, any other Russian.
    /// </summary>
    public bool IsDebugInverseLanguages;

    void Start()
    {
        ApplyCurrentlanguage();
    }


    public void ApplyCurrentlanguage()
    {
        // Only a Russian system language selects Russian; every other language falls back to
        // English, unless IsDebugInverseLanguages swaps the two.
        if ((Application.systemLanguage == SystemLanguage.Russian) != IsDebugInverseLanguages)
        {
            ApplyRussianLanguage();
        }
        else
        {
            ApplyEnglishLanguage();
        }
    }

    void ApplyRussianLanguage()
    {
        foreach (var spriteLanguageInfo in spritesLanguageInfo)
        {
            spriteLanguageInfo.ApplyRussianLanguage();
        }
        foreach (var labelLanguageInfo in labelsLanguageInfo)
        {
            labelLanguageInfo.ApplyRussianLanguage();
        }
    }

    void ApplyEnglishLanguage()
    {
        foreach (var spriteLanguageInfo in spritesLanguageInfo)
        {
            spriteLanguageInfo.ApplyEnglishLanguage();
        }
        foreach (var labelLanguageInfo in labelsLanguageInfo)
        {
            labelLanguageInfo.ApplyEnglishLanguage();
        }
    }
}


[System.Serializable]
public class SpriteLanguageInfo
{
    public UI2DSprite ui2dSprite;
    public Sprite russian;
    public Sprite english;

    public void ApplyRussianLanguage()
    {
        // An entry with no target or no sprite for this language is left unchanged rather than
        // cleared.
        if (ui2dSprite == null)
            return;
        if (russian == null)
            return;

        ui2dSprite.sprite2D = russian;
    }

    public void ApplyEnglishLanguage()
    {
        if (ui2dSprite == null)
            return;
        if (english == null)
            return;

        ui2dSprite.sprite2D = english;
    }
}

[System.Serializable]
public class LabelLanguageInfo
{
    public UILabel uiLabel;
    public string russian;
    public string english;

    public void ApplyRussianLanguage()
    {
        // An entry with no target or no text for this language is left unchanged rather than
        // cleared.
        if (uiLabel == null)
            return;
        if (string.IsNullOrEmpty(russian))
            return;

        uiLabel.text = russian;
    }

    public void ApplyEnglishLanguage()
    {
        if (uiLabel == null)
            return;
        if (string.IsNullOrEmpty(english))
            return;

        uiLabel.text = english;
    }
}
