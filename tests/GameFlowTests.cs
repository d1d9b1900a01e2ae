/*
 * Drives the whole game through script lines and frames, and checks the boot, the menus, the
 * tutorial, pausing and the end of a run by the game state, the panels shown, the stats and the
 * analytics events. The shared Runs helpers bring the game to a known point. ToMenu marks the
 * first run as played before booting, and StartRun goes on into a running game. Put places a prop
 * in the hero's way, and Meet waits for one the track lays. Meet keeps the hero unharmed while it
 * waits and lets him come to harm again before it returns, so a test's next step meets the prop
 * with harm back on.
 */
using System;
using System.IO;
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;
using Xunit;

/// <summary>Steps the flow and gameplay tests share.</summary>
static class Runs
{
    /// <summary>Marks the first run as played before the main scene's first frame, so the boot shows the full menu.</summary>
    public static void ToMenu()
    {
        // Both stats are set before any frame runs, so the boot already sees them. The tutorial
        // test leaves them unset and gets the tutorial instead of the full menu.
        StatsManager.SetStat("TutorialDone", 1);
        StatsManager.SetStat("InitialExperienceState", 4);
        // Six seconds covers the intro; callers then expect MainMenuState.
        Program.RunLine("wait 6");
    }

    /// <summary>
    /// ThePlayButtonStartsARun shows that the four seconds after the tap take the game from
    /// GameIntroState to GameRunningState.
    /// </summary>
    public static void StartRun()
    {
        ToMenu();
        Program.RunLine("tap PlayButton");
        Program.RunLine("wait 4");
    }

    /// <summary>
    /// Steps one frame at a time until the distance is reached, capped at 9000 frames so a stopped
    /// hero cannot hang the test. Callers usually turn on god mode first so nothing ends the run on
    /// the way.
    /// </summary>
    public static void RunTo(float distance)
    {
        for (int i = 0; i < 9000 && ForwardMovement.Instance.GetDistance() < distance; i++) Program.Frames(1);
    }

    /// <summary>
    /// Places a prop of the track (by its prefab name) in the hero's lane, as the game places them: a map prop on
    /// the floor, a pooled mob on the tube's axis (its model hangs at the lane).
    /// </summary>
    public static Transform Put(string prop, float ahead = 0f, bool pooled = false)
    {
        Transform at = pooled ? CharacterController.Instance.transform : CharacterController.Instance.height.transform;
        // Looks the prefab up by the StableHashCode of its name and sets it ahead units along the
        // chosen transform's forward. With ahead 0 it sits right on the hero, so one or two frames
        // bring the contact.
        return InstanceManager.Instance.SpawnPropInstance(prop.StableHashCode(), at.position + at.forward * ahead, at.rotation, pooled);
    }

    /// <summary>
    /// Plays on, the hero unharmed (the game's god mode) and in an odd lane, where no map lays a power-up (no wings lift
    /// him), until the track lays a collider that pick takes well ahead in his lane (a strafe at speed stops short of
    /// its lane); given lanesAway, one in any lane, and he strafes to that many lanes round the tube from it. Runs on
    /// until it is that far ahead and lets the hero come to harm again. Returns the prop.
    /// </summary>
    public static Transform Meet(Func<Collider, bool> pick, float ahead, int lanesAway = 0)
    {
        Transform hero = CharacterController.Instance.transform, prop = null;
        // Projects the offset onto the hero's forward, so a prop behind him gives a negative
        // distance.
        Func<Transform, float> distance = p => Vector3.Dot(p.position - hero.position, hero.forward);
        // Gives the lane offset round the tube. Atan2 gives the signed angle from the laner's up
        // to the prop, about the hero's forward, in radians, and times 3/π that becomes sixths of
        // a turn, one per 60-degree lane. A prop 120 degrees round gives 2.09 × 3 / 3.14 ≈ 2
        // lanes; results run from -3 to 3.
        Func<Transform, int> lanes = p =>
        {
            Vector3 up = CharacterController.Instance.laner.transform.up, to = p.position - hero.position;
            return (int)Math.Round(Math.Atan2(Vector3.Dot(Vector3.Cross(up, to), hero.forward), Vector3.Dot(up, to)) * 3 / Math.PI);
        };
        CollisionManager.instance.SetGodModeStatus(true);
        // An even lane cursor means an even lane. One left strafe moves the hero to an odd one
        // (SwipesMoveTheHeroBetweenLanes shows lane 0 going to 1), and the wait lets the strafe
        // finish.
        if (CharacterController.Instance.laneCursor % 2 == 0)
        {
            Program.RunLine("left");
            Program.RunLine("wait 0.3");
        }
        // Checks every frame, for at most 90000 frames, every collider the pick accepts. It keeps
        // the first one more than 30 units ahead that is also in the hero's lane, unless lanesAway
        // is given.
        for (int i = 0; i < 90000 && prop == null; i++)
        {
            Program.Frames(1);
            prop = UnityEngine.Object.FindObjectsOfType<Collider>().Where(pick).Select(c => c.transform).FirstOrDefault(p => distance(p) > 30f && (lanesAway != 0 || lanes(p) == 0));
        }
        // Brings the sum into 0 to 5 even when it is negative. Lanes -2 with lanesAway 3 gives 1,
        // and lanes -2 alone gives ((-2 % 6) + 6) % 6 = 4.
        int strafes = ((lanes(prop) + lanesAway) % 6 + 6) % 6;
        // Goes the shorter way round the six lanes. A count of 1 or 2 means that many strafes
        // left, 4 or 5 become 2 or 1 strafes right, 3 means three lefts, and 0 means none.
        for (int i = 0; i < Math.Min(strafes, 6 - strafes); i++)
        {
            Program.RunLine(strafes < 3 ? "left" : "right");
            Program.RunLine("wait 0.3");
        }
        while (distance(prop) > ahead) Program.Frames(1);
        CollisionManager.instance.SetGodModeStatus(false);
        return prop;
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so a panel counts as shown only while it is
    /// active in the hierarchy.
    /// </summary>
    public static bool Shown(string panel) { return GameObject.Find(panel) != null; }
}

public class GameFlowTests : GameTest
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test here starts with no recorded events.
    /// </summary>
    public GameFlowTests() { GameAnalytics.EventsForTest.Clear(); }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheStartChecksForNewContentThenLoadsTheMainScene(bool server)
    {
        if (server) GameServer.Start();
        // Without the saved manifest the boot must request it again and write a new file, which
        // the File.Exists check proves. The game server running or not, the outcome is expected to
        // be the same.
        File.Delete(Path.Combine(data, "manifest.data"));
        StringWriter log = new StringWriter();
        TextWriter old = Console.Out;
        // Captures console output during the boot to find the manifest request. The finally
        // restores the old writer even if Restart throws.
        Console.SetOut(log);
        try { Restart(); }
        finally { Console.SetOut(old); }

        Assert.Contains("/assets/manifests/content?gameSku=", log.ToString());
        Assert.Equal(PlatformType.Android, AssetBundleLoader.Instance.CurrentPlatform);
        Assert.Equal(PlatformType.Android, LocalManifest.Instance.GetLocalManifest().Platform);
        Assert.True(File.Exists(Path.Combine(data, "manifest.data")));
        Assert.True(AssetBundleLoader.Instance.Finished);
        Assert.False(Runs.Shown("LoadingScreen"));
        Play("wait 6");
        Assert.IsType<MainMenuState>(State);
    }

    [Fact]
    public void TheDeviceCheckIsNotPassedOffAndroid()
    {
        Restart();

        // Off Android no device ID is stored, the game is reported as not cracked, and the
        // starting 100 gems stay as they are.
        Assert.Equal("", PlayerPrefs.GetString("DEVICE_ID"));
        Assert.False(AppProtection.appIsCracked);
        Assert.Contains("dimension01:not_cracked", GameAnalytics.EventsForTest);
        Assert.Equal(100, StatsManager.GetStat("Soulgems"));
    }

    [Fact]
    public void BootingPlaysTheIntroIntoTheMainMenu()
    {
        Runs.ToMenu();

        Assert.IsType<MainMenuState>(State);
        Assert.True(Runs.Shown("MenuPanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("IS_FIRST_ENTER"));
        Assert.True(UIUtil.Instance.mainMenu.noUIHolder.activeSelf);
    }

    [Fact]
    public void AnUnsupportedDeviceIsWarnedOnceAtTheMainMenu()
    {
        // Set before ToMenu's boot, so the warning comes up with the menu.
        // ShowedPerformanceWarning records that it was shown.
        AdjustQualitySettings.Instance.UnsupportedDevice = true;
        Runs.ToMenu();

        Assert.IsType<MainMenuState>(State);
        Assert.True(Runs.Shown("MessageBoxPanel"));
        Assert.Equal(Localization.Get("OLD_DEVICE_MESSAGE"), Scene.Objects["UI/Anchor/MessageBoxPanel/Message"].GetComponent<UILabel>().text);
        Play("tap Ok", "wait 1");
        Assert.False(Runs.Shown("MessageBoxPanel"));
        Assert.IsType<MainMenuState>(State);
        Assert.Equal(1, StatsManager.GetStat("ShowedPerformanceWarning"));
    }

    [Theory]
    [InlineData("HeroesButton", typeof(HeroesState), "CharacterSelPanel")]
    [InlineData("ShopButton", typeof(ShopState), "ShopPanel")]
    [InlineData("MissionsButton", typeof(MissionsState), "MissionsPanel")]
    [InlineData("SocialButton", typeof(SocialState), "SocialPanel")]
    [InlineData("SettingsButton", typeof(SettingsState), "OptionsPanel")]
    public void MenuButtonsOpenTheirScreenAndBackReturns(string button, Type state, string panel)
    {
        Runs.ToMenu();
        Play("tap " + button, "wait 1");

        Assert.IsType(state, State);
        Assert.True(Runs.Shown(panel));
        Assert.False(Runs.Shown("MenuPanel"));

        Play("tap Back", "wait 1");
        Assert.IsType<MainMenuState>(State);
        Assert.True(Runs.Shown("MenuPanel"));
    }

    [Fact]
    public void TheFirstRunIsTheTutorialWhosePotionGiftAndFlagOpenTheDailyGift()
    {
        // With no stats set this boot is a first run: the shop button and the no-UI holder are
        // hidden, and PlayButton leads to the tutorial.
        Play("wait 6");
        Assert.False(UIUtil.Instance.mainMenu.noUIHolder.activeSelf);
        Assert.False(Runs.Shown("ShopButton"));
        Assert.Equal(0, StatsManager.GetStat("TutorialDone"));

        Play("tap PlayButton", "wait 4");
        Assert.True(Runs.Shown("TutorialPanel"));
        // The tutorial lays its lessons by distance: the swipe hint by 47 and the safeguard popup
        // by 74. The double tap after closing the popup drinks the gifted potion.
        Runs.RunTo(47);
        Assert.True(Player.Find<Hint>("SwipeHint").panel.alpha > 0f);
        Play("left");
        Runs.RunTo(74);
        Assert.True(Runs.Shown("SafeguardPopup"));
        Play("tap ClosePopup", "doubletap");
        Assert.Equal(1, StatsManager.GetStat("PotionsUsed"));
        Runs.RunTo(80);

        Assert.IsType<GameRunningState>(State);
        Assert.Equal(1, StatsManager.GetStat("TutorialDone"));
        Assert.Contains("design:tutorial:end", GameAnalytics.EventsForTest);
        // Finishing the tutorial leaves InitialExperienceState at 1, where skipping it from pause
        // keeps 4.
        Assert.Equal(1, StatsManager.GetStat("InitialExperienceState"));
        Assert.True(UIUtil.Instance.mainMenu.noUIHolder.activeSelf);
        Assert.Equal(1, StatsManager.GetStat("GiftedPotions"));

        // The second boot knows server time, so the daily gift comes up instead of the menu.
        Restart();
        Player.ServerTimeKnown();
        Play("wait 6");
        Assert.IsType<DailyRewardState>(State);
    }

    [Fact]
    public void AfterATutorialFlashbackTheRunMusicCrossfadesToTheNextStageOnce()
    {
        Play("wait 6", "tap PlayButton", "wait 4");
        // The rock placed on the hero in the tutorial run is met within the two empty lines, and
        // after 5.5 seconds the run is expected to be going again.
        Runs.Put("Rock");
        Play("", "", "wait 5.5");
        Assert.IsType<GameRunningState>(State);
        CollisionManager.instance.SetGodModeStatus(true);
        Runs.RunTo(1000);

        AudioSource[] layers = AudioManager.instance.instrumentsLayer.ToArray();
        // For 600 frames after 1000 units, no frame may have every instrument layer playing the
        // same clip above zero volume.
        for (int i = 0; i < 600; i++)
        {
            Program.Frames(1);
            Assert.False(layers.All(l => l.isPlaying && l.volume > 0f && l.clip == layers[0].clip), "the stage's track plays twice");
        }
    }

    [Fact]
    public void SkippingTheTutorialFromPauseGoesToTheFullMenu()
    {
        // Home and Yes from the tutorial's pause skip the tutorial.
        Play("wait 6", "tap PlayButton", "wait 4", "tap PauseButton", "tap Home", "tap Yes", "wait 1");

        Assert.IsType<MainMenuState>(State);
        Assert.Equal(1, StatsManager.GetStat("TutorialDone"));
        Assert.Equal(4, StatsManager.GetStat("InitialExperienceState"));
        Assert.True(UIUtil.Instance.mainMenu.noUIHolder.activeSelf);
    }

    [Fact]
    public void ThePlayButtonStartsARun()
    {
        Runs.ToMenu();
        Play("tap PlayButton");
        Assert.IsType<GameIntroState>(State);
        Play("wait 4");

        Assert.IsType<GameRunningState>(State);
        Assert.True(ForwardMovement.Instance.GetDistance() > 0);
        Assert.True(Runs.Shown("HUDPanel"));
        Assert.Equal(1, StatsManager.GetStat("NumberOfSessions"));
        Assert.Contains("design:runsession:start", GameAnalytics.EventsForTest);
    }

    [Fact]
    public void PauseStopsTheRunAndResumeCountsDownBackToIt()
    {
        Runs.StartRun();
        Play("tap PauseButton");
        // Read right after pausing; two seconds later the distance must not have changed.
        float distance = ForwardMovement.Instance.GetDistance();
        Play("wait 2");

        Assert.IsType<GamePausedState>(State);
        Assert.True(Runs.Shown("PausePanel"));
        Assert.Equal(distance, ForwardMovement.Instance.GetDistance());

        // Resume first enters GameDelayedState with its DelayPanel countdown; only 1.5 seconds
        // later do the run and a time scale of 1 return.
        Play("tap Resume", "wait 2");
        Assert.IsType<GameDelayedState>(State);
        Assert.True(Runs.Shown("DelayPanel"));
        Play("wait 1.5");
        Assert.IsType<GameRunningState>(State);
        Assert.Equal(1f, Time.timeScale);

        // After more resumes one prop builder still lays the track: a frame gets at most a map's
        // triggers and spawners and two of its props.
        CollisionManager.instance.SetGodModeStatus(true);
        Play("tap PauseButton", "tap Resume", "wait 4", "tap PauseButton", "tap Resume", "wait 4");
        Transform props = GameObject.Find("PropsHolder").transform;
        // count holds the child count from before each frame and is refreshed after the check, so
        // each pass measures one frame's growth against the limit of 6.
        for (int i = 0, count = props.childCount; i < 300; i++, count = props.childCount)
        {
            Program.Frames(1);
            Assert.True(props.childCount - count <= 6);
        }
    }

    [Fact]
    public void LosingFocusPausesTheRun()
    {
        Runs.StartRun();
        Play("focus off");

        Assert.IsType<GamePausedState>(State);
        Assert.True(Runs.Shown("PausePanel"));
    }

    [Fact]
    public void HomeFromPauseEndsTheRunAndANewRunStillMoves()
    {
        Runs.StartRun();
        Play("tap PauseButton", "tap Home", "wait 1");

        Assert.IsType<MainMenuState>(State);
        Assert.Contains("design:runsession:exit", GameAnalytics.EventsForTest);
        Play("tap PlayButton", "wait 5");
        Assert.IsType<GameRunningState>(State);
        // More than 10 units in five seconds shows the second run really moves.
        Assert.True(ForwardMovement.Instance.GetDistance() > 10);
    }

    [Fact]
    public void TheTrackIsBuiltFromTheChunkMapsAndSpeedsUp()
    {
        Runs.StartRun();
        CollisionManager.instance.SetGodModeStatus(true);
        Runs.RunTo(300);

        // At 300 units the current map must be one of the first stage's maps.
        Assert.Contains(ChunkManager.Instance.CurrentMapDebugText, new[] { "E_6_Easy", "E_6_Medium", "T01_Easy", "T01_Medium", "CheckPoint_0" });
        Assert.True(GameObject.Find("PropsHolder").transform.childCount > 0);
        Assert.True(DifficultyManager.Instance.GameSpeed > 1f);
    }

    [Fact]
    public void PastTheFirstStageTheTrackGetsMediumMaps()
    {
        Runs.StartRun();
        CollisionManager.instance.SetGodModeStatus(true);
        // 1300 units lies past the first stage: the difficulty is Medium, and its unbreakable mobs
        // include WreckingBall.
        Runs.RunTo(1300);

        Assert.Equal(Difficulty.Medium, DifficultyManager.Instance.CurrentDifficulty);
        Assert.Contains("WreckingBall", DifficultyManager.Instance.CurrentMobsStage.GetRandomName(ChunkMap.MobsType.Unbreakable));
    }

    [Fact]
    public void DyingGoesThroughTheEndOfRunScreensToTheDeadPanel()
    {
        // A high score no run here reaches keeps the flow away from the high score screen, and the
        // end check proves it stayed unchanged.
        StatsManager.SetStat("Highscore", 100000);
        Runs.StartRun();
        Runs.Put("Rock");
        Play("");
        Play("");

        Assert.IsType<EndGameDelayState>(State);
        Assert.Equal(1, StatsManager.GetStat("DeathsEnvironmentNature"));
        // After 3.2 seconds of EndGameDelayState the revive offer shows, and Cancel declines it.
        Play("wait 3.2");
        Assert.IsType<ReviveState>(State);
        Assert.True(Runs.Shown("RevivePanel"));

        Play("tap CancelButton", "wait 1");
        Assert.IsType<GameEndedState>(State);
        Assert.True(Runs.Shown("DeadPanel"));
        Assert.Equal(100000, StatsManager.GetStat("Highscore"));
        Play("tap Home", "wait 1");
        Assert.IsType<MainMenuState>(State);
    }

    [Fact]
    public void ABetterScoreBecomesTheHighScore()
    {
        Runs.StartRun();
        Runs.Put("Rock");
        // With no high score set, any score beats it, so declining the revive leads to
        // HighScoreState.
        Play("wait 3.5", "tap CancelButton");

        Assert.IsType<HighScoreState>(State);
        Assert.True(Runs.Shown("HighScorePanel"));
        Assert.True(StatsManager.GetStat("Highscore") > 0);
        Assert.Equal(StatsManager.GetStat("Score"), StatsManager.GetStat("Highscore"));

        Play("wait 3.5");
        UILabel label = Scene.Objects["UI/Anchor/HighScorePanel/HighscoreLabel"].GetComponent<UILabel>();
        Assert.True(label.gameObject.activeInHierarchy);
        Assert.Equal(StatsManager.GetStat("Highscore").ToString(), label.text);
        Play("tap TapToContinue", "wait 1");
        Assert.IsType<GameEndedState>(State);
    }

    [Fact]
    public void LeavingTheDeathScreenReportsTheRunsScore()
    {
        Runs.StartRun();
        Runs.Put("Rock");
        // The score read on the death screen must appear in the analytics event once Home leaves
        // that screen.
        Play("wait 3.5", "tap CancelButton", "wait 2.5", "tap TapToContinue", "wait 1");
        int score = StatsManager.GetStat("Score");
        Assert.True(score > 0);

        Play("tap Home", "wait 1");
        Assert.Contains("design:runsession:score:" + score, GameAnalytics.EventsForTest);
    }
}
