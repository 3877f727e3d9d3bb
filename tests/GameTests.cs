/*
 * Drives the drawing puzzle end to end through the Play base class. Each test clears PlayerPrefs,
 * seeds any saved ints, and builds a fresh Scene. It then feeds the scene scripted input lines
 * (clicks, pointer down/drag/up at screen pixels, object moves, waits and menu commands) and
 * checks the controller C, the drawing component D, PlayerPrefs and the shop. Strokes are given in
 * world units and turned into pixels by At, so coordinates assume a level of size 5. Tests that
 * call Scene.Build() directly keep PlayerPrefs, which is how persistence across a restart is
 * checked. Parallel runs are disabled because PlayerPrefs, Time.timeScale and the LANG variable
 * are process-wide.
 */
using System;
using System.Linq;
using Pet;
using UnityEngine;
using Xunit;

/// <summary>One test for each thing the game does, then the rules those rest on.</summary>
public class GameTests : Play
{
    [Fact]
    public void Play_LoadsTheSavedLevel_AndShowsLevel1sHintAtOnce()
    {
        Start();
        Run("click Play", "wait 2");
        HG_Level level = C.curLevel;
        // A fresh start lands on level 1, whose prefab is instantiated and so carries the
        // "(Clone)" suffix.
        Assert.Equal("1", C.currentLevelLabelUI.text);
        Assert.Equal("HG_Level_1(Clone)", level.name);
        // Each named piece must have a child sprite whose name starts with "shadow_"; the check
        // goes through the renderer's parent, so the shadow sits one level below the piece.
        foreach (string piece in new[] { "Circle", "Triangle", "Cube_1", "Plat_Left" })
            Assert.Contains(level.GetComponentsInChildren<SpriteRenderer>(), r => r.transform.parent.name == piece && r.sprite.name.StartsWith("shadow_"));
        // Both balls are expected at the level's stored start positions before any drawing.
        Assert.Equal(level.ball.position, C.ball.transform.position);
        Assert.Equal(level.ball2.position, C.ball2.transform.position);
        Assert.Equal("100%", D.percentLabel.text);
        Assert.False(C.containerWin.activeSelf);
        Assert.True(level.hintObject.activeSelf);
        // Level 1 shows its hint at once, so the hint button is hidden and the saved hint count
        // stays at its starting 2.
        Assert.False(C.btnHint.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("HG_Controller_CountHits"));
        Assert.False(RateDialog.Instance.canShowInRuntime);
        Assert.Equal(1, PlayerPrefs.GetInt("Achieve_GameHG_LevelReached"));
    }

    [Fact]
    public void Draw_KeepsACurveThatUsesInk_AndStartsTheRound()
    {
        Start();
        Run("click Play");
        // Length 3.9 at 0.2 per step gives ceil(19.5) = 20 drags, ending at pixel (904.8, 768);
        // the pointer is kept down so the pen and drawing sound can be checked mid-stroke.
        Stroke(-2, -1, 1.9f, -1, false);
        Assert.Equal(new Vector2(1.9f, -1), (Vector2)D.pen.position);
        Assert.True(D.pen.gameObject.activeSelf && D.soundMel.isPlaying);
        // Ink is reported as the share left, so after 3.9 units it has dropped from 100% to 80%.
        Assert.Equal("80%", D.percentLabel.text);
        // Releasing turns the 20 drag steps into 20 segments, and the waits let the round start.
        Run("up " + At(1.9f, -1), "wait 40");
        GameObject curve = Assert.Single(D.curves);
        Assert.Equal("HG_Curve", curve.tag);
        HG_Mel[] segments = curve.GetComponentsInChildren<HG_Mel>();
        Assert.Equal(20, segments.Length);
        // With no colour chosen in the shop, segments take colours from preset 0.
        Assert.All(segments, m => Assert.Contains(m.parts[0].color, D.colorsPresets[0].colors));
        Assert.Equal(RigidbodyType2D.Dynamic, C.ball.rb.bodyType);
        // The ball and every listed rigid piece switch from their pre-round state to Dynamic once
        // a curve exists.
        Assert.All(C.curLevel.rbItems, i => Assert.Equal(RigidbodyType2D.Dynamic, i.rb.bodyType));
        Assert.True(C.isTimer);
        Assert.True(HG_Tutorial.Instance == null);
    }

    [Fact]
    public void DrawingRules_RefusePieces_ShortSteps_TheTop_AndAnEmptyInkPot()
    {
        Start();
        // A budget of 3 units makes the fourth stroke run dry partway.
        D.maxDistance = 3;
        Run("click Play");
        // Length 0.2 gives ceil(1 − 1e‑4) = 1 drag; the epsilon keeps exact multiples of 0.2 from
        // adding a step.
        Stroke(-1.5f, 0, -1.5f, 0.2f, false);
        Run("drag " + At(-1.5f, 1));
        Assert.True(D.grayLine.gameObject.activeSelf);
        // Dragging over a piece shows the grey line instead of adding points, so after the pointer
        // returns the stroke still holds only 2 points.
        Run("drag " + At(-1.5f, 0.15f));
        Assert.Equal(2, D.curPoints.Count);
        Run("up " + At(-1.5f, 0.15f));
        // A stroke started here is refused, so the curve count stays at one.
        Stroke(-0.3f, -2, -0.3f, -1.8f);
        Assert.Single(D.curves);
        // Length 0.8 gives 4 drags, yet only 2 segments are kept, because points near the top edge
        // are not accepted.
        Stroke(1, 4, 1, 4.8f);
        Assert.Equal(2, D.curves[1].GetComponentsInChildren<HG_Mel>().Length);
        // The 4-unit stroke meets the 3-unit budget, so ink reads 0% and only 12 or 13 of its 20
        // steps become segments.
        Stroke(-2, -1, 2, -1);
        Assert.Equal("0%", D.percentLabel.text);
        Assert.InRange(D.curves[2].GetComponentsInChildren<HG_Mel>().Length, 12, 13);
        // With the pot empty a new stroke adds no curve.
        Stroke(-2, -2, 2, -2);
        Assert.Equal(3, D.curves.Count);
    }

    [Fact]
    public void AStrokeThatCrossesAnOlderCurve_JoinsIt_WhichStaysInPlace()
    {
        Start();
        Run("click Play");
        // Length 2 gives 10 drags and 10 segments on the older curve.
        Stroke(-1, -1, 1, -1);
        GameObject older = D.curves[0];
        // Length 1.6 gives 8 drags, crossing the older curve at y = −1.
        Stroke(0, 1.2f, 0, -0.4f, false);
        // Moving the older curve before release checks that joining does not snap it back.
        Run("move curve 0 -0.2");
        Vector2 oldSegment = older.GetComponentsInChildren<HG_Mel>()[0].transform.position;
        Run("up " + At(0, -0.4f));
        HG_Mel[] segments = older.GetComponentsInChildren<HG_Mel>();
        // After the join the older curve holds 10 + 8 = 18 segments, and its first segment has not
        // moved.
        Assert.Equal(18, segments.Length);
        Assert.Equal(oldSegment, (Vector2)segments[0].transform.position);
    }

    [Fact]
    public void Win_StopsThePhysics_AndShowsTheRewardAfter1_6s()
    {
        Start();
        Run("click Play");
        Stroke(-2, -1, 1.9f, -1);
        // Putting ball2 at (−1.2, 0.8), next to the ball, triggers the win at once.
        Run("move ball2 -1.2 0.8");
        Assert.False(C.isStart);
        // On a win the round stops and ball2 is frozen as Static.
        Assert.Equal(RigidbodyType2D.Static, C.ball2.rb.bodyType);
        Assert.True(C.particleLove2Balls.isPlaying && C.fireworksSound.isPlaying && C.fireworksParticles[1].isPlaying);
        // The win panel is still hidden after 90 waits and shown after 100, which the Win helper
        // relies on.
        Run("wait 90");
        Assert.False(C.containerWin.activeSelf);
        Run("wait 10");
        Assert.Equal("Level  1  Passed", C.levelPassedlUI.text);
        // Order is money, crystals, then the two increase labels, as shown on the level 1 win
        // panel.
        Assert.Equal(new[] { "90", "1", "+ 180", "+ 2" },
            new[] { C.rewardMoneyUI.text, C.rewardCrytsalUI.text, C.rewardIncreaseMoneyUI.text, C.rewardIncreaseCrystalsUI.text });
    }

    [Fact]
    public void Interstitials_FollowAWinOnLevels3And6_ThenOnEvenLevels()
    {
        // Each pass calls Start, which clears PlayerPrefs, so every level is tested from a clean
        // save.
        for (int level = 1; level <= 8; level++)
        {
            Start(("HG_Controller_CurrentLevel", level));
            Run("click Play");
            string log = Log(Win);
            // Of levels 1 to 8, only 3, 6 and 8 log an interstitial request after the win.
            Assert.Equal(level == 3 || level == 6 || level == 8, log.Contains("interstitial asked for"));
        }
    }

    [Fact]
    public void TripleReward_TriplesOnce()
    {
        Start();
        Run("click Play");
        Win();
        // The button and a second direct call together check that the reward is tripled only once:
        // 100 becomes 300 and 1 becomes 3, not 900 and 9.
        Run("click X3");
        C.IncreaseReward_x3();
        Assert.Equal("300", C.rewardMoneyUI.text);
        Assert.Equal("3", C.rewardCrytsalUI.text);
        Assert.False(C.btnIncreaseReward.activeSelf);
    }

    [Fact]
    public void NextLevel_PaysTheReward_AndFadesToTheNextLevel()
    {
        Start();
        Run("click Play");
        Win();
        Run("click Next");
        // Next stores level 2 and pays the untripled reward of 100 money and 1 crystal into their
        // saved currencies.
        Assert.Equal(2, PlayerPrefs.GetInt("HG_Controller_CurrentLevel"));
        Assert.Equal(100, PlayerPrefs.GetInt("RewardedVideoController_Currency"));
        Assert.Equal(1, PlayerPrefs.GetInt("CustomCurrencyData_CustomCurrency"));
        // Level 1 was won on the first try, so the daily first-attempt achievement counts 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Achieve_Daily_GameHG_FirstAttempt"));
        Assert.Equal(1, PlayerPrefs.GetInt("Achieve_Daily_GameHG_LevelReached"));
        Run("wait 10");
        // Ten waits into the change the black screen is partly faded; thirty more bring it back to
        // clear on level 2.
        Assert.InRange(C.blackScreen.color.a, 0.5f, 0.9f);
        Run("wait 30");
        Assert.Equal(0, C.blackScreen.color.a);
        Assert.Equal("2", C.currentLevelLabelUI.text);
        Assert.Equal("HG_Level_2(Clone)", C.curLevel.name);
    }

    [Fact]
    public void Lose_PastTheBorder_PutsTheLevelBack()
    {
        Start();
        Run("click Play");
        Stroke(-2, -1, 1.9f, -1);
        RigidBodyItem piece = C.curLevel.rbItems[0];
        // The piece is moved by hand to check that a loss puts it back at its stored position too.
        piece.rb.transform.position = new Vector3(2, 3, 0);
        // Dropping the ball 20 units below passes the level border and counts as a loss.
        Run("move ball 0 -20");
        // The default of 1 tells a missing key from a stored 0, so this proves the first-attempt
        // flag for level 1 was written as 0.
        Assert.Equal(0, PlayerPrefs.GetInt("HG_Controller_IsFirstAttempt_1", 1));
        Run("wait 40");
        Assert.Equal(C.curLevel.ball.position, C.ball.transform.position);
        Assert.Equal(piece.position, piece.rb.transform.position);
        Assert.Empty(D.curves);
        Assert.Equal("100%", D.percentLabel.text);
        Assert.True(C.isStart);
    }

    [Fact]
    public void Lose_WhenTheTimerRunsOut_ShowingTheLast3Seconds()
    {
        Start();
        Run("click Play");
        Stroke(-2, -1, 1.9f, -1);
        // After 1000 waits the countdown is still hidden; 30 more show "2", so the timer only
        // appears for its last seconds.
        Run("wait 1000");
        Assert.False(C.timer.activeSelf);
        Run("wait 30");
        Assert.Equal("2", C.timerUI.text);
        // When the time runs out the level is lost, clearing curves and hiding the timer again.
        Run("wait 260");
        Assert.Equal(0, PlayerPrefs.GetInt("HG_Controller_IsFirstAttempt_1", 1));
        Assert.Empty(D.curves);
        Assert.False(C.timer.activeSelf);
    }

    [Fact]
    public void EveryTenthLoss_ShowsAnInterstitial()
    {
        Start();
        Run("click Play");
        for (int i = 1; i <= 10; i++)
            Assert.Equal(i == 10, Log(() => Run("click Reset", "wait 40")).Contains("interstitial"));
    }

    [Fact]
    public void Reset_WhilePlayingIsALoss_AfterTheRoundNothing()
    {
        Start();
        Run("click Play");
        Stroke(-2, -1, 1.9f, -1);
        // Resetting mid-round clears the drawn curve as a loss would.
        Run("click Reset", "wait 40");
        Assert.Empty(D.curves);
        Win();
        // A Reset after the win changes nothing: the win panel stays and ball2 stays where the win
        // left it.
        Run("click Reset", "wait 40");
        Assert.True(C.containerWin.activeSelf);
        Assert.Equal(new Vector3(-1.2f, 0.8f, 0), C.ball2.transform.position);
        Run("click Next");
        // The level was lost once before the win, so the daily first-attempt achievement stays 0.
        Assert.Equal(0, PlayerPrefs.GetInt("Achieve_Daily_GameHG_FirstAttempt"));
    }

    [Fact]
    public void Hint_UsesOne_AndShowsTheLevelsHint()
    {
        // Level 2 has no hint shown by default, unlike level 1.
        Start(("HG_Controller_CurrentLevel", 2));
        Run("click Play");
        Assert.True(C.btnHint.activeSelf);
        Assert.False(C.curLevel.hintObject.activeSelf);
        Run("click Hint");
        // The saved count of 2 drops to 1, and the button hides while the hint object shows.
        Assert.Equal(1, PlayerPrefs.GetInt("HG_Controller_CountHits"));
        Assert.Equal("1", C.countHintsUI.text);
        Assert.False(C.btnHint.activeSelf);
        Assert.True(C.curLevel.hintObject.activeSelf);
    }

    [Fact]
    public void Progress_SurvivesARestart()
    {
        Start(("HG_Controller_CurrentLevel", 2));
        // Buys a hint and chooses ball set 1 before winning level 2, so the save carries level 3,
        // 1 hint, the ball choice and the reward.
        Run("click Play", "click Hint", "click Shop", "click HG_Balls_1", "click Close");
        Win();
        Run("click Next", "wait 40");
        // Scene.Build() is called directly rather than Start, so PlayerPrefs survive the rebuild.
        scene = Scene.Build();
        Run("click Play");
        Assert.Equal("3", C.currentLevelLabelUI.text);
        Assert.Equal("1", C.countHintsUI.text);
        Assert.Equal("ball_1", C.ball.spriteRendererBall.sprite.name);
        Assert.Contains(C.curLevel.GetComponentsInChildren<SpriteRenderer>(), r => r.sprite.name == "cube_neon");
        Assert.Equal(100, RewardedVideoController.Instance.currency);
        // Two different ball sets were selected over the session (the default and set 1), so the
        // daily count is 2.
        Assert.Equal(2, PlayerPrefs.GetInt("Achieve_Daily_GameHG_DifferentBalls"));
    }

    [Fact]
    public void PastTheLastLevel_ARandomLevelFrom2ToMaxLevelMinus1_KeptUntilWon()
    {
        string kept = null;
        for (int i = 0; i < 10; i++)
        {
            // Level 5 is beyond the last level; each clean start picks level 2 or 3 at random.
            Start(("HG_Controller_CurrentLevel", 5));
            Run("click Play");
            Assert.Contains(C.curLevel.name, new[] { "HG_Level_2(Clone)", "HG_Level_3(Clone)" });
            kept = C.curLevel.name;
        }
        // Rebuilding without clearing PlayerPrefs must bring back the same random level saved on
        // the last pass.
        scene = Scene.Build();
        Run("click Play");
        Assert.Equal(kept, C.curLevel.name);
        Win();
        // Winning the random level resets its saved index to −1.
        Assert.Equal(-1, PlayerPrefs.GetInt("HG_Controller_CurrentRandomLevel"));
    }

    [Fact]
    public void LevelSize_ResizesTheCamerasAndTheDrawArea()
    {
        Start(("HG_Controller_CurrentLevel", 3));
        Run("click Play");
        // Level 3 has size 6, so every resize camera gets orthographic size 6 and the draw area is
        // 2 × 6 = 12 units square.
        Assert.All(C.camerasForResize, c => Assert.Equal(6, c.orthographicSize));
        Assert.Equal(new Vector2(12, 12), D.worldSize);
    }

    [Fact]
    public void Shop_PausesTheGame_AndGivesBackWhatWasRunning()
    {
        // The shop opens on the tab index remembered in PlayerPrefs, here the third.
        Start(("HG_Shop_LastShopIndex", 2));
        Run("click Play", "click Shop");
        Assert.True(scene.shop.shopsInfos[2].objectShop.activeInHierarchy);
        Assert.Equal(0, Time.timeScale);
        // Opening the shop pauses time and turns off both the round and drawing.
        Assert.False(C.isStart || D.isDrawEnabled);
        Run("click Close");
        Assert.True(C.isStart && D.isDrawEnabled);
        Assert.Equal(1, Time.timeScale);
        Win();
        Run("click Shop", "click Close");
        // After a win the shop restores what was running, which was nothing, so both flags stay
        // off.
        Assert.False(C.isStart || D.isDrawEnabled);
    }

    [Fact]
    public void ShopTabs_ShowTheirPage_SwapTheSprites_AndAreRemembered()
    {
        Start();
        Run("click Shop", "click Tab_BackGround");
        HG_Shop_Info[] infos = scene.shop.shopsInfos;
        Assert.True(infos[1].objectShop.activeSelf);
        Assert.False(infos[0].objectShop.activeSelf);
        // The selected tab swaps both its shown sprite and its button's normal sprite to the "_on"
        // variant, and the other tabs get "_off".
        Assert.Equal("tab_BackGround_on", infos[1].tab.GetComponent<UI2DSprite>().sprite2D.name);
        Assert.Equal("tab_BackGround_on", infos[1].tab.GetComponent<UIButton>().normalSprite2D.name);
        Assert.Equal("tab_Balls_off", infos[0].tab.GetComponent<UIButton>().normalSprite2D.name);
        // Reopening the shop shows the last chosen tab again.
        Run("click Close", "click Shop");
        Assert.True(infos[1].objectShop.activeSelf);
    }

    [Fact]
    public void Balls_SetBothSprites_AndTheNeonSet_CountedAndMarked()
    {
        Start();
        Run("click Play", "click Shop", "click HG_Balls_1");
        SpriteRenderer[] sprites = C.curLevel.GetComponentsInChildren<SpriteRenderer>();
        // Choosing a ball set changes the sprite of both balls.
        Assert.Equal("ball_1", C.ball2.spriteRendererBall.sprite.name);
        // Ball set 1 also swaps the level's cube sprites to the neon set, and going back to set 0
        // removes every "_neon" sprite.
        Assert.Contains(sprites, r => r.sprite.name == "cube_neon");
        Run("click HG_Balls_0");
        Assert.Equal("ball_0", C.ball.spriteRendererBall.sprite.name);
        Assert.DoesNotContain(sprites, r => r.sprite.name.EndsWith("_neon"));
        Assert.Equal(2, PlayerPrefs.GetInt("Achieve_Daily_GameHG_DifferentBalls"));
        // Only the selected item shows its selection marker.
        Assert.True(scene.shop.shopsInfos[0].items[0].selectedObj.activeSelf);
        Assert.False(scene.shop.shopsInfos[0].items[1].selectedObj.activeSelf);
    }

    [Fact]
    public void Backgrounds_LoadTheirSpriteByName()
    {
        Start();
        Run("click Shop", "click Tab_BackGround", "click HG_BackGround_2");
        Assert.Equal("bg_2", C.gameBackground.sprite.name);
    }

    [Fact]
    public void LineColours_ColourTheNextCurves()
    {
        Start();
        Run("click Play", "click Shop", "click Tab_ColorLine", "click HG_ColorLine_1", "click Close");
        Stroke(-2, -1, 1.9f, -1);
        // The colour chosen in the shop, preset 1, is used for curves drawn afterwards.
        Assert.All(D.curves[0].GetComponentsInChildren<HG_Mel>(), m => Assert.Contains(m.parts[0].color, D.colorsPresets[1].colors));
    }

    [Fact]
    public void LockedItem_CannotBeSelectedBeforeItsLevel()
    {
        Start();
        Run("click Shop", "click HG_Balls_2");
        HG_SelectItem item = scene.shop.shopsInfos[0].items[2];
        // Ball set 2 is locked on level 1: it is greyed with the locked colour and the ball keeps
        // "ball_0".
        Assert.Equal(item.colorLocked, item.spriteBall.color);
        Assert.Equal("ball_0", C.ball.spriteRendererBall.sprite.name);
        // Restarting on level 3 unlocks set 2, so the same click selects it.
        Start(("HG_Controller_CurrentLevel", 3));
        Run("click Shop", "click HG_Balls_2");
        item = scene.shop.shopsInfos[0].items[2];
        Assert.Equal(item.colorUnlocked, item.spriteBall.color);
        Assert.Equal("ball_2", C.ball.spriteRendererBall.sprite.name);
    }

    [Theory]
    [InlineData("ru_RU.UTF-8", false, true)]
    [InlineData("en_US.UTF-8", false, false)]
    [InlineData("en_US.UTF-8", true, true)]
    public void Language_FollowsTheSystem_AndTheDebugSwap(string _lang, bool _inverse, bool _russian)
    {
        Environment.SetEnvironmentVariable("LANG", _lang);
        Start();
        LanguageChanger changer = Engine.Live<LanguageChanger>().Single();
        changer.IsDebugInverseLanguages = _inverse;
        changer.ApplyCurrentlanguage();
        Assert.Equal(_russian ? "logo_ru" : "logo_en", changer.spritesLanguageInfo[0].ui2dSprite.sprite2D.name);
        // These expected strings are the on-screen text in each language.
        Assert.Equal(_russian ? "Соедини шарики линией" : "Draw a line to bring the balls together", changer.labelsLanguageInfo[0].uiLabel.text);
        // GetText follows only the system language and ignores the debug swap, so for "en_US" with
        // the swap the labels are Russian while this text stays "Level".
        Assert.Equal(_lang.StartsWith("ru") ? "Уровень" : "Level", LanguageTexts.Instance.GetText("LevelPassed_01"));
    }

    [Fact]
    public void CollisionSound_OnAFastFallOntoAnythingButDrop_AndNoBodyDropsTheSensor()
    {
        Start();
        Run("click Play", "wait 1");
        Rigidbody2D cube = C.curLevel.rbItems.Single(i => i.rb.name == "Cube_1").rb;
        GameObject plat = C.curLevel.transform.GetComponentsInChildren<BoxCollider2D>().First(b => b.name == "Plat_Left").gameObject;
        // At a fall speed of 0.5 hitting the platform makes no sound, and at speed 1 hitting an
        // object named "DropZone" makes none either.
        cube.velocity = new Vector2(0, -0.5f);
        Engine.SendMessage(cube.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = plat });
        cube.velocity = new Vector2(0, -1);
        Engine.SendMessage(cube.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = new GameObject("DropZone") });
        Assert.False(C.soundCollision.isPlaying);
        // Only a fast enough fall onto something other than "DropZone" plays the collision sound.
        Engine.SendMessage(cube.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = plat });
        Assert.True(C.soundCollision.isPlaying);
        // The platform has no rigid body, so the sensor added to it is removed after a wait.
        plat.AddComponent<HG_CheckCollisionForSound>();
        Run("wait 1");
        Assert.True(plat.GetComponent<HG_CheckCollisionForSound>() == null);
    }

    [Fact]
    public void EditorMenu_LogsWhatIsMissing_AndFixesLevelsAndItems()
    {
        Start();
        Run("click Play");
        // Setting maxLevel to 5 asks for a level prefab that is not there, giving one error; the
        // missing background name gives the other.
        C.maxLevel = 5;
        C.backGroundsNames[1] = "bg_missing";
        string log = Log(() => Run("menu Check All Levels", "menu Editor_CheckBackgrounds"));
        Assert.Equal(2, log.Split('\n').Count(l => l.StartsWith("Error")));
        Assert.Contains("HG_Level_5", log);
        Assert.Contains("bg_missing", log);
        // With the hint cleared, the per-level check reports "Hint==null".
        C.curLevel.hintObject = null;
        Assert.Contains("Hint==null", Log(() => Run("menu Check")));
        Transform cube = C.curLevel.rbItems.Single(i => i.rb.name == "Cube_1").rb.transform;
        cube.position = new Vector3(1, 1, 0);
        // Save stores the moved cube as its new start position, so the reset after it keeps (1, 1,
        // 0).
        Run("menu Save", "click Reset", "wait 40");
        Assert.Equal(new Vector3(1, 1, 0), cube.position);
        scene.shop.shopsInfos[0].items[0].name = "item";
        scene.levelPrefabs[0].name = "level";
        // The three fix menus restore the item and prefab names from their index and reset prefab
        // cubes to the dynamic sprite, scale 0.2 and a tiled size of 3 × 5.12.
        Run("menu FixSHopItems", "menu Rename", "menu FixTriangles");
        Assert.Equal("HG_Balls_0", scene.shop.shopsInfos[0].items[0].name);
        Assert.Equal("HG_Level_1", scene.levelPrefabs[0].name);
        SpriteRenderer prefabCube = scene.levelPrefabs[1].GetComponentsInChildren<SpriteRenderer>().First(r => r.name == "Cube_1");
        Assert.Equal("cube_dynamic", prefabCube.sprite.name);
        Assert.Equal(Vector3.one * 0.2f, prefabCube.transform.localScale);
        Assert.Equal(new Vector2(3 * 5.12f, 3 * 5.12f), prefabCube.size);
        Run("menu Clear Player Prefs");
        // After clearing, the key is gone, so the −7 default comes back.
        Assert.Equal(-7, PlayerPrefs.GetInt("HG_Shop_Balls_CurrentItemNum", -7));
    }

    [Fact]
    public void DebugObject_WhenActive_ForcesTheStartLevel()
    {
        // Start is skipped here, so prefs are cleared by hand before building a scene whose debug
        // object forces level 4.
        PlayerPrefs.DeleteAll();
        scene = Scene.Build(4);
        Run("click Play");
        Assert.Equal("4", C.currentLevelLabelUI.text);
    }
}
