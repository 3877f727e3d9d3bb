/*
 * Runs one level of a two-ball drawing puzzle. It loads a level prefab from resources, resets both
 * balls and the drawing tool, and each frame checks whether the balls have come within touching
 * distance or the countdown has run out. A win disables ball physics, plays effects, may show an
 * interstitial after a real-time pause, then opens the reward panel. A loss fades the screen to
 * black, resets the same level and fades back. The level reached, the hint count and the random
 * level used past maxLevel are kept in PlayerPrefs, and the first finished curve switches on
 * physics and starts the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pet;

public class HG_Controller : MonoBehaviour
{       
    /// <summary>
    /// Set in Awake. Other scripts reach the controller through this single reference, so only one
    /// instance should be live in a scene.
    /// </summary>
    public static HG_Controller Instance;    

    [Header("IsStart")]
    public bool isStart;

    [Header("Balls Settings")]
    public HG_Ball ball;
    public HG_Ball ball2;
    /// <summary>
    /// Compared with the squared distance between the two ball centres, so a touch distance of 0.5
    /// needs a value of 0.25.
    /// </summary>
    public float ballSqrRadius;

    [Header("Level")]
    public int currentLevel;
    public int maxLevel;
    public HG_Level curLevel;
    public UILabel currentLevelLabelUI;

    [Header("Game Timer")]
    public bool isTimer;
    public float timeGame;
    /// <summary>
    /// Seconds left in the current attempt. ResetTimer sets it back to timeGame, and it counts down
    /// only while isTimer is set.
    /// </summary>
    float timerGame;
    public GameObject timer;
    public UILabel timerUI;

    [Header("Black Screen")]
    public SpriteRenderer blackScreen;
    public float bsSpeed;
    /// <summary>
    /// Current black-screen opacity, kept between 0 and 1 by the fade coroutines. It persists
    /// between fades, so an interrupted fade resumes from its last value.
    /// </summary>
    float bsValue;

    [Header("Particles")]
    public ParticleSystem[] fireworksParticles;    
    public AudioSource fireworksSound;
    public ParticleSystem particleLove2Balls;

    [Header("GameOver")]
    public GameObject containerWin;
    public GameObject btnIncreaseReward;

    public UILabel rewardMoneyUI;
    public UILabel rewardCrytsalUI;
    public UILabel levelPassedlUI;
    public BoxCollider btnNExtLevel;

    public UILabel rewardIncreaseMoneyUI;
    public UILabel rewardIncreaseCrystalsUI;
    /// <summary>
    /// Reward amounts shown on the win panel and paid out in BtnNextLevelAfterWin. They are
    /// recomputed on each win.
    /// </summary>
    int curRewardMoney;
    int curRewardCrytsal;
    /// <summary>
    /// Guards IncreaseReward_x3 so the multiplier is applied only once per win.
    /// </summary>
    bool isRewardIncreased;

    [Header("Hints")]
    int __countHints;
    /// <summary>
    /// Every assignment, including the one in Start, writes the value to PlayerPrefs and refreshes
    /// the label, so countHintsUI must be assigned before Start runs.
    /// </summary>
    public int countHints
    {
        get
        {
            return __countHints;
        }
        set
        {
            __countHints = value;
            PlayerPrefs.SetInt("HG_Controller_CountHits", __countHints);
            countHintsUI.text = countHints + "";
        }
    }
    public UILabel countHintsUI;    
    public GameObject btnHint;

    [Header("GameOver")]
    public int countLoses;

    private Color tempClr;

    [Header("Cameras For Resize Level")]
    public Camera[] camerasForResize;

    [Header("Collision Sound")]
    public AudioSource soundCollision;

    [Header("Type Settings (Basic/Neon)")]
    public HG_Controller_Sprites[] typeSprites;

    [Header("BackGround")]
    public SpriteRenderer gameBackground;
    public string[] backGroundsNames;

    [Header("Type")]
    public HG_Controller_Type hg_Controller_Type;

    void Awake()
    {
        Instance = this;

        // Makes the physics step run 200 times per second of game time.
        Time.fixedDeltaTime = 0.005f;
    }

    void Start()
    {
        currentLevel = PlayerPrefs.GetInt("HG_Controller_CurrentLevel", 1);
        // A first launch starts at level 1 with two hints.
        countHints = PlayerPrefs.GetInt("HG_Controller_CountHits", 2);
    }

    void Update()
    {
        // The coroutine clears isStart before its first yield, so a touch starts it only once even
        // though this check runs every frame.
        if (isStart && IsBallsTouched())
        {
            StartCoroutine(GameOver_Win_Cor());
        }

        UpdateTimer();
    }

    public void BtnGame()
    {        
        Init();

        if (RateDialog.Instance != null)
        {
            RateDialog.Instance.canShowInRuntime = false;
        }
    }

    /// <summary>
    /// Called both from the start button and after each win. It destroys the previous level
    /// instance, instantiates the prefab for currentLevel and resets balls, drawing and timer.
    /// </summary>
    public void Init()
    {
        currentLevelLabelUI.text = currentLevel + "";

        UnLoadLevel();
        LoadLevel(currentLevel);
        ResetLevel(true);

        containerWin.SetActive(false);

        btnHint.SetActive(true);

        // On level 1 the hint is free. The count is raised by one and ShowHint takes it back, e.g.
        // 2 → 3 → 2, while the hint is still displayed and the hint button hidden.
        if(currentLevel == 1)
        {            
            countHints++;

            ShowHint();
        }

        if(AchieveManager.Instance != null)
        {
            AchieveManager.Instance.SetLevel(AchieveManager.TypeAchive.GameHG_LevelReached, currentLevel);
        }        
    }

    /// <summary>
    /// Resets the loaded level without reloading its prefab. Reset_Cor uses it for retries after a
    /// loss.
    /// </summary>
    public void ResetLevel(bool firstInitLevel = false)
    {
        isStart = true;
        HG_Draw.Instance.ResetDraw();
        // The timer stays off until FirstCurveWasCreated starts it, so time only runs once the
        // player has drawn.
        ResetTimer(false);

        if(curLevel!=null)
        {            
            curLevel.ResetLevel();
            SetLevelSize(curLevel.levelSize);
        }      
        
        ball.ResetBall(curLevel.ball);
        ball2.ResetBall(curLevel.ball2);
    }

    [ContextMenu("BtnReset")]
    public void BtnReset()
    {
        if (isStart)
        {
            // Stops any running win or fade coroutine before forcing a loss. A manual reset
            // therefore counts as a loss and clears this level's first-attempt flag.
            StopAllCoroutines();
            GameOver(false);
        }
    }

    IEnumerator GameOver_Win_Cor()
    {
        if (isStart == false)
        {
            yield return null;
        }

        isStart = false;

        ball.SetEnablePhysics(false);
        ball2.SetEnablePhysics(false);

        // Places the effect halfway between the two balls, shifted 0.99 along negative z.
        particleLove2Balls.transform.position = (ball.transform.position + (ball2.transform.position - ball.transform.position) / 2 + Vector3.back * 0.99f);
        particleLove2Balls.Play();
        ShowFireworks();

        // Real-time wait, so the pause lasts 1.6 seconds whatever Time.timeScale is.
        yield return new WaitForSecondsRealtime(1.6f);
        
        if(IsNeedShowIntBanner() && AdMob.Instance != null)
        {
            AdMob.Instance.ShowInterstitial();            
        }

        GameOver(true);
    }

    public void GameOver(bool isWin)
    {
        // A loss is ignored once the round has already ended, e.g. a timer expiry after a win. A
        // win is always processed.
        if (isWin == false && isStart == false)
        {
            return;
        }        

        isStart = false;
        HG_Draw.Instance.DrawSetEnable(false);

        if (isWin)
        {
            ResetTimer(false);

            if (LanguageTexts.Instance != null)
            {
                levelPassedlUI.text = LanguageTexts.Instance.GetText("LevelPassed_01") + "  " + currentLevel + "  " + LanguageTexts.Instance.GetText("LevelPassed_02");
            }
            else
            {
                levelPassedlUI.text = "Level  " + currentLevel + "  Passed";
            }

            containerWin.SetActive(true);
            btnIncreaseReward.SetActive(true);

            // The reward grows with unused ink. GetPercent is an integer, so 45% left gives 50 +
            // 22 = 72 coins.
            curRewardMoney = 50 + (HG_Draw.Instance.GetPercent()/2);                  
            curRewardCrytsal = 1;
            isRewardIncreased = false;

            UpdateContainerWin();            

            // Clearing the stored random level makes the next level beyond maxLevel pick a fresh
            // random prefab.
            PlayerPrefs.SetInt("HG_Controller_CurrentRandomLevel", -1);

            btnNExtLevel.enabled = true;
        }
        else
        {
            // Marks this level as not cleared at the first try. BtnNextLevelAfterWin reads it with
            // a default of 1.
            PlayerPrefs.SetInt("HG_Controller_IsFirstAttempt_" + currentLevel, 0);

            StartCoroutine(Reset_Cor(true));
        }
    }

    void UpdateContainerWin()
    {
        rewardMoneyUI.text = string.Empty + curRewardMoney;
        rewardCrytsalUI.text = string.Empty + curRewardCrytsal;
        // These labels show twice the current amounts.
        rewardIncreaseMoneyUI.text = "+ " + curRewardMoney * 2;
        rewardIncreaseCrystalsUI.text = "+ " + curRewardCrytsal * 2;
    }    

    public void BtnNextLevelAfterWin()
    {
        // Disabling the button's collider stops it taking further presses until the next win
        // re-enables it.
        btnNExtLevel.enabled = false;

        if (PlayerPrefs.GetInt("HG_Controller_IsFirstAttempt_" + currentLevel, 1)==1 && AchieveManager.Instance != null)
        {
            AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.Daily_GameHG_FirstAttempt,1);
        }
        
        if (RewardedVideoController.Instance != null)
        {
            RewardedVideoController.Instance.AddCurrency(curRewardMoney, true);
        }

        if (CustomCurrencyData.Instance != null)
        {
            CustomCurrencyData.Instance.AddCustomCurrency(curRewardCrytsal, true);
        }

        if (AchieveManager.Instance != null)
        {
            AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.Daily_GameHG_LevelReached, 1);
        }

        StartCoroutine(NextLevel_Cor());
    }

    /// <summary>
    /// Fades to black, applies the loss count when isCheckLoseAds is true, resets the level while
    /// the screen is fully black, then fades back.
    /// </summary>
    IEnumerator Reset_Cor(bool isCheckLoseAds=false)
    {
        if (isStart == false)
        {
            yield return null;
        }

        yield return BlackScreen_Show();

        if (isCheckLoseAds)
        {
            countLoses++;

            if (countLoses >= 10)
            {
                countLoses = 0;
                if (AdMob.Instance != null)
                {
                    AdMob.Instance.ShowInterstitial();
                }
            }
        }

        ResetLevel();

        yield return BlackScreen_Hide();
    }

    IEnumerator NextLevel_Cor()
    {
        // The new level number is saved before the fade, so quitting during the transition still
        // resumes at the next level.
        currentLevel++;
        
        PlayerPrefs.SetInt("HG_Controller_CurrentLevel", currentLevel);

        yield return BlackScreen_Show();

        Init();

        yield return BlackScreen_Hide();
    }

    public void LoadLevel(int _level)
    {
        // Past maxLevel a random prefab is used. The int overload of Random.Range excludes its
        // upper bound, so it picks from 2 to maxLevel - 1, e.g. 2..19 for maxLevel 20. The choice
        // is stored so later loads reuse it until a win clears it.
        if(_level > maxLevel)
        {        
            if(PlayerPrefs.GetInt("HG_Controller_CurrentRandomLevel", -1) == -1)
            {
                 _level = Random.Range(2, maxLevel);
                PlayerPrefs.SetInt("HG_Controller_CurrentRandomLevel", _level);
            }
            else
            {
                _level = PlayerPrefs.GetInt("HG_Controller_CurrentRandomLevel");
            }
                        
        }        

        GameObject tempPrefab = ResourcesLoader.LoadGameObject("HG_Level_" + _level);
        // If no prefab is found, curLevel is not reassigned.
        if (tempPrefab != null)
        {
            curLevel = Instantiate(tempPrefab).GetComponent<HG_Level>();            
            UpdateSprites();
        }
    }

    public void UnLoadLevel()
    {
        if (curLevel != null)
        {
            Destroy(curLevel.gameObject);
        }
    }

    public bool IsBallsTouched()
    {
        // Squared distance avoids a square root, and a distance exactly equal to ballSqrRadius
        // counts as touching.
        if ((ball.transform.position - ball2.transform.position).sqrMagnitude <= ballSqrRadius)
        {
            return true;
        }

        return false;
    }

    public void ShowIntBanner()
    {
        Debug.Log("TryShowInt");
        if (AdMob.Instance)
        {
            AdMob.Instance.ShowInterstitialBanner();            
        }
    }

    [ContextMenu("Clear Player Prefs")]
    public void ClearPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
    }

    [ContextMenu("Check All Levels")]
    public void CheckAllLevels()
    {
        // Loads every level prefab from 1 to maxLevel and discards each result, so this only
        // exercises the loading of each one.
        for (int i = 1; i <= maxLevel; i++)
        {
            ResourcesLoader.LoadGameObject("HG_Level_" + i);
        }
    }

    IEnumerator BlackScreen_Show()
    {
        // bsSpeed is opacity per second of scaled time, so a speed of 2 fades fully in about half
        // a second.
        while(bsValue < 1)
        {
            bsValue += Time.deltaTime * bsSpeed;
            UpdateBlackScreen();

            yield return new WaitForEndOfFrame();
        }

        bsValue = 1;
        UpdateBlackScreen();
    }

    IEnumerator BlackScreen_Hide()
    {
        while (bsValue > 0)
        {
            bsValue -= Time.deltaTime * bsSpeed;
            UpdateBlackScreen();

            yield return new WaitForEndOfFrame();
        }

        bsValue = 0;
        UpdateBlackScreen();
    }

    /// <summary>
    /// Only the alpha changes; the sprite's colour channels are kept.
    /// </summary>
    void UpdateBlackScreen()
    {
        tempClr = blackScreen.color;
        tempClr.a = bsValue;
        blackScreen.color = tempClr;
    }

    /// <summary>
    /// Called by HG_Draw when the first curve is completed. It switches on physics for both balls
    /// and the level and starts the countdown.
    /// </summary>
    public void FirstCurveWasCreated()
    {
        if(HG_Tutorial.Instance != null)
        {
            HG_Tutorial.Instance.Off();
        }

        ball.SetEnablePhysics(true);
        ball2.SetEnablePhysics(true);
        curLevel.SetEnablePhysics(true);
        ResetTimer(true);
    }

    void ResetTimer(bool _active)
    {
        isTimer = _active;
        // The countdown display is hidden on every reset and shown again only near the end, by
        // UpdateTimer.
        timer.SetActive(false);
        timerGame = timeGame;
    }

    void UpdateTimer()
    {
        if (isTimer)
        {
            timerGame -= Time.deltaTime;

            // The label appears only in the last three seconds and shows truncated whole seconds,
            // e.g. 2.7 remaining displays 2.
            if (timerGame < 3)
            {
                if(timer.activeSelf == false)
                {
                    timer.SetActive(true);
                }
                timerUI.text = string.Empty + (int)timerGame;
            }
            // GameOver(false) runs before isTimer is cleared and ends the round, so this fires
            // once per attempt.
            if(timerGame <= 0)
            {
                GameOver(false);
                isTimer = false;
            }
        }
    }

    /// <summary>
    /// Up to level 6, ads follow wins on levels 3 and 6. Beyond that they follow every even level,
    /// e.g. 8, 10, 12.
    /// </summary>
    bool IsNeedShowIntBanner()
    {
         if(currentLevel <= 6)
        {
            if(currentLevel % 3 == 0)
            {
                return true;
            }

            return false;
        }

        if(currentLevel %2 == 0)
        {
            return true;
        }

       return false;
    }

    public void ShowFireworks()
    {
        for (int i = 0; i < fireworksParticles.Length; i++)
        {
            fireworksParticles[i].Play();
        }

        fireworksSound.Play();
    }

    public void HideFireworks()
    {
        for (int i = 0; i < fireworksParticles.Length; i++)
        {
            // Clear(true) also clears child particle systems.
            fireworksParticles[i].Clear(true);
        }
    }

     public void ShowHint()
    {
        // Spends one hint, hides the hint button and lets the level display its hint.
        countHints--;

        btnHint.SetActive(false);

        curLevel.ShowHint();
    }

    public void IncreaseReward_x3()
    {
        // A second call for the same win does nothing. The first call triples both amounts, e.g.
        // 72 coins become 216.
        if(isRewardIncreased == false)
        {
            isRewardIncreased = true;

            curRewardMoney *= 3;
            curRewardCrytsal *=3;

            UpdateContainerWin();

            btnIncreaseReward.SetActive(false);
        }        
    }

    /// <summary>
    /// value is the orthographic half-height, and the drawing area gets the full extent, e.g. 5
    /// makes worldSize (10, 10).
    /// </summary>
    public void SetLevelSize(float value)
    {
        for (int i = 0; i < camerasForResize.Length; i++)
        {
            camerasForResize[i].orthographicSize = value;
        }

        HG_Draw.Instance.worldSize = Vector2.one * value * 2;
    }

    public void PlaySoundCollision()
    {
        // A collision sound still playing is not restarted, so rapid collisions play it once.
        if(soundCollision.isPlaying == false)
        {
            soundCollision.Play();
        }
    }

    public void SetBackGround(int _index)
    {
        // The index must be below backGroundsNames.Length; a larger one only logs an error.
        if(_index < backGroundsNames.Length)
        {
            gameBackground.sprite = ResourcesLoader.LoadSprite(backGroundsNames[_index]);
        }
        else
        {
            Debug.LogError("_index >= backGroundsNames.Length");
        }
    }

    [ContextMenu("Editor_CheckBackgrounds")]
    public void Editor_CheckBackgrounds()
    {
        for (int i = 0; i < backGroundsNames.Length; i++)
        {
            ResourcesLoader.LoadSprite(backGroundsNames[i]);
        }
    }

    public void SetType(HG_Controller_Type _hg_Controller_Type)
    {
        hg_Controller_Type = _hg_Controller_Type;
        UpdateSprites();
    }

    /// <summary>
    /// Swaps every sprite in the current level to the same-index sprite of the chosen style.
    /// typeSprites holds one array per HG_Controller_Type value, and these arrays must list
    /// matching sprites in the same order. For Neon (index 1), a sprite found at
    /// typeSprites[0].sprites[4] becomes typeSprites[1].sprites[4].
    /// </summary>
    public void UpdateSprites()
    {
        int typeIndex = (int)hg_Controller_Type;

        if(curLevel == null)
        {
            return;
        }

        // Skips the work when the level's recorded style already matches.
        if(curLevel.curType == hg_Controller_Type)
        {
            return;
        }

        curLevel.curType = hg_Controller_Type;
        SpriteRenderer[] sprites = curLevel.transform.GetComponentsInChildren<SpriteRenderer>();

        for (int j = 0; j < sprites.Length; j++)
        {
            for (int i = 0; i < typeSprites.Length; i++)
            {
                // The target style's own array is not searched, so sprites already in that style
                // are left alone.
                if (i == typeIndex)
                {
                    continue;
                }
                for (int i2 = 0; i2 < typeSprites[i].sprites.Length; i2++)
                {
                    if (sprites[j].sprite == typeSprites[i].sprites[i2])
                    {
                        sprites[j].sprite = typeSprites[typeIndex].sprites[i2];

                    }
                }
            }
        }
    }
}

[System.Serializable]
public class HG_Controller_Sprites
{    
   /// <summary>
   /// One style's sprites. Positions in this array correspond across styles.
   /// </summary>
   public Sprite[] sprites;
}

/// <summary>
/// The numeric value is the index into typeSprites: Basic is 0, Neon is 1.
/// </summary>
public enum HG_Controller_Type
{
    Basic,
    Neon
}
