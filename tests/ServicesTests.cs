/*
 * Drives the game through scripted taps and waits to check its social, ad, cloud-save,
 * cross-promotion and analytics flows end to end. Each test first sets the SDK test hooks it
 * needs, such as a signed-in account, invitees, ad fill or a snapshot choice. It then walks the UI
 * with Play and asserts on the game state, visible objects, stats or the captured log. The static
 * navigation helpers here are also used by the settings tests, so changing how they move through
 * screens changes both classes. Dispose puts every hook back to its empty setting before the
 * GameTest cleanup, so one test's setup does not carry into the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ChartboostSDK;
using Facebook.Unity;
using GameAnalyticsSDK;
using Prime31;
using UnityEngine;
using Xunit;

/// <summary>
/// Social and services: Facebook, Play Games, ads, cloud save, cross-promotion, analytics.
/// </summary>
public class ServicesTests : GameTest, IDisposable
{
    // Stand-in accounts keep their scores between tests, so each test has its own.
    readonly string user = "u" + Guid.NewGuid().ToString("N").Substring(0, 8);

    /// <summary>
    /// Looks the object up by its full hierarchy path, such as UI/Anchor/DeadPanel, not by its bare
    /// name.
    /// </summary>
    internal static GameObject Obj(string path) { return Scene.Objects[path]; }

    /// <summary>
    /// Uses activeInHierarchy, so an object also counts as hidden when any of its parents is
    /// inactive, not only when it is switched off itself.
    /// </summary>
    internal static bool Shown(string path) { return Obj(path).activeInHierarchy; }

    /// <summary>Boots, skips the tutorial from the pause menu and waits in the main menu.</summary>
    internal static void SkipTutorialToMenu()
    {
        // The waits let the boot and the first run reach a point where the pause menu answers.
        // Home then asks to leave the run, and Yes confirms it, which lands in the main menu
        // without finishing the tutorial.
        Play("wait 6", "tap PlayButton", "wait 5", "tap PauseButton", "tap Home", "tap Yes", "wait 3");
        Assert.IsType<MainMenuState>(State);
    }

    /// <summary>Plays a run (from the menu, or the one going on) until the player dies, declines the revive and taps on to the death screen.</summary>
    internal static void RunToDeathScreen()
    {
        // From the menu a run must first be started and given time to begin. From inside a run,
        // the loop below picks up where the run is.
        if (State is MainMenuState) Play("tap PlayButton", "wait 5");
        // Polls once per simulated second for at most 120 seconds. The run counts as over either
        // on the death screen or when the cross-promotion panel takes its place, which is why the
        // final assert accepts both.
        for (int i = 0; i < 120 && !(State is GameEndedState) && !Shown("UI/Anchor/CrossPromotionPanel"); i++)
        {
            Play("wait 1");
            // The revive offer is refused so the player stays dead. The high score, mission reward
            // and chest screens are each tapped through, so any mix of them on the way still
            // reaches the end.
            if (State is ReviveState) Play("tap CancelButton");
            if (State is HighScoreState) Play("tap TapToContinue");
            if (State is DailyMissionRewardState) Play("tap Continue");
            if (State is ChestRewardState) Play("tap OpenChestButton", "wait 3");
        }
        Assert.True(State is GameEndedState || Shown("UI/Anchor/CrossPromotionPanel"));
    }

    /// <summary>Leaves the death screen for the menu, through the missions screen when a mission was done.</summary>
    internal static void BackToMenu()
    {
        // After Home, up to 10 mission or reward screens are tapped through, each with its own
        // button name. The loop stops as soon as neither state is current.
        Play("tap Home", "wait 2");
        for (int i = 0; i < 10 && (State is EndGameMissionState || State is DailyMissionRewardState); i++)
            Play(State is EndGameMissionState ? "tap ContinueButton" : "tap Continue", "wait 2");
    }

    /// <summary>
    /// Reads the score stored for id from /app/scores and returns -1 when there is no entry. The
    /// result is only seen if the callback has run before FB.API returns; otherwise -1 comes back
    /// as well.
    /// </summary>
    static int FacebookScore(string id)
    {
        int score = -1;
        FB.API("/app/scores", HttpMethod.GET, r =>
        {
            // Each data entry is a dictionary whose user dictionary holds the id; if several
            // entries match, the last one wins.
            foreach (Dictionary<string, object> e in (List<object>)r.ResultDictionary["data"])
                if ((string)((Dictionary<string, object>)e["user"])["id"] == id) score = Convert.ToInt32(e["score"]);
        });
        return score;
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void FacebookLoginFromTheSocialScreenSignsInWhenThePlayerHasAnAccount(bool hasAccount)
    {
        // With hasAccount false the sign-in hook gets a null user, so the login attempt cannot
        // succeed. The asserts below then expect the login button to stay and no invite button.
        FB.SignInForTest(hasAccount ? user : null, "Ann Lee");
        // Logging out after the hook is set starts the game signed out, so only the button can
        // sign the player in.
        FB.LogOut();
        Runs.ToMenu();
        Play("tap SocialButton", "wait 1");
        Assert.True(Shown("UI/Anchor/SocialPanel/FBLoginButton"));

        Play("tap FBLoginButton", "wait 2");

        Assert.Equal(hasAccount, FB.IsLoggedIn);
        Assert.Equal(hasAccount, Shown("UI/Anchor/SocialPanel/InviteButton"));
        Assert.Equal(!hasAccount, Shown("UI/Anchor/SocialPanel/FBLoginButton"));
    }

    [Fact]
    public void TheFacebookLoginButtonHidesAfterALoginFromThePlatformLeaderboard()
    {
        FB.SignInForTest(user, "Ann Lee");
        FB.LogOut();
        Runs.ToMenu();
        Play("tap SocialButton", "wait 1", "tap LeaderboardButton", "wait 1");
        // The login button is also reachable from the platform leaderboard view, and a login from
        // there must hide it as well.
        Assert.True(Shown("UI/Anchor/SocialPanel/FBLoginButton"));

        Play("tap FBLoginButton", "wait 2");

        Assert.True(FB.IsLoggedIn);
        Assert.False(Shown("UI/Anchor/SocialPanel/FBLoginButton"));
    }

    [Fact]
    public void ARestartRestoresTheFacebookLoginAndPostsABetterLocalHighScore()
    {
        FB.SignInForTest(user, "Ann Lee", "user_friends", "publish_actions");
        Runs.ToMenu();
        // The record is written straight into the stats after boot, so nothing posts it during
        // this session. Only the check made on the next start can send it, which the restart below
        // exercises.
        StatsManager.SetStat("Highscore", 500);

        Restart();
        Runs.ToMenu();

        Assert.Equal(500, FacebookScore(user));
    }

    [Fact]
    public void ANewHighScoreIsPostedToFacebook()
    {
        FB.SignInForTest(user, "Ann Lee", "user_friends", "publish_actions");
        SkipTutorialToMenu();

        RunToDeathScreen();

        // Requiring a record above zero keeps the equality below from passing when no run was
        // scored.
        Assert.True(StatsManager.GetStat("Highscore") > 0);
        Assert.Equal(StatsManager.GetStat("Highscore"), FacebookScore(user));
    }

    [Fact]
    public void ALowerRecordDoesNotOverwriteTheBestPostedToFacebook()
    {
        FB.SignInForTest(user, "Ann Lee", "user_friends", "publish_actions");
        Runs.ToMenu();
        RunToDeathScreen();
        BackToMenu();
        // best is what the first full run posted; the second run below must end lower than it.
        int best = FacebookScore(user);

        // An older save (a cloud load) brings back a lower high score, and a short run beats it.
        StatsManager.SetStat("Highscore", 1);
        Play("tap PlayButton", "wait 4");
        Runs.Put("Rock");
        // Runs.Put drops a Rock so the short run dies within the 3.5 second wait, and CancelButton
        // declines the revive.
        Play("wait 3.5", "tap CancelButton", "wait 1");

        // The new record beat the restored 1 but stayed under best, so the posted score must not
        // change. The range 2 to best - 1 needs best to be at least 3.
        Assert.InRange(StatsManager.GetStat("Highscore"), 2, best - 1);
        Assert.Equal(best, FacebookScore(user));
    }

    [Fact]
    public void TheDeathScreensFacebookButtonSignsIn()
    {
        FB.SignInForTest(user, "Ann Lee");
        FB.LogOut();
        // A stored record of 100000 means this short run sets no new record, so no high score
        // screen comes between the death and the Facebook button.
        StatsManager.SetStat("Highscore", 100000);
        Runs.StartRun();
        Runs.Put("Rock");
        Play("wait 3.5", "tap CancelButton", "wait 1");
        Assert.True(Shown("UI/Anchor/DeadPanel/FacebookButton"));

        Play("tap FacebookButton", "wait 2");

        Assert.True(FB.IsLoggedIn);
        Assert.False(Shown("UI/Anchor/DeadPanel/FacebookButton"));
    }

    [Fact]
    public void TheFriendsLeaderboardListsThePlayerAndTheFriendsWithTheirScores()
    {
        FB.SignInForTest(user, "Ann Lee", "user_friends", "publish_actions");
        FB.AddFriendForTest("f1", "Freya Olsen", 80);
        FB.AddFriendForTest("f2", "Bo Lind", 30);
        // The player's own 50 is posted directly, so the list holds three scores: 80, 50 and 30.
        FB.API("/me/scores", HttpMethod.POST, null, new Dictionary<string, string> { { "score", "50" } });

        Runs.ToMenu();
        Play("tap SocialButton", "wait 1");

        var rows = Obj("UI/Anchor/SocialPanel/FBLeaderboard/Grid").GetComponentsInChildren<SocialUser>();
        // Rows are expected highest score first and show first names only. Each expected string is
        // the name getter's text, a space, then the score getter's text.
        Assert.Equal(new[] { "Freya\n 80", "Ann\n 50", "Bo\n 30" }, rows.Select(r => r.GetName() + " " + r.GetScore()));

        // The death screen lists the top three of them, the fourth row invites more friends.
        Play("tap Back", "wait 1");
        RunToDeathScreen();
        Play("wait 1");
        var deathRows = Obj("UI/Anchor/DeadPanel/CompetitionList").GetComponentsInChildren<SocialUserForDeathScreen>();
        // The order of the death screen rows is not checked: the first three are sorted as strings
        // before the comparison. The player's score is read back because the run just played may
        // have raised it.
        Assert.Equal(new[] { "Ann\n " + FacebookScore(user), "Bo\n 30", "Freya\n 80" }, deathRows.Take(3).Select(r => r.GetName() + " " + r.GetScore()).OrderBy(r => r));
        Assert.True(Shown("UI/Anchor/DeadPanel/CompetitionList/User3/InviteButton"));
    }

    [Fact]
    public void RegainingFocusRefreshesTheFriendsLeaderboard()
    {
        FB.SignInForTest(user, "Ann Lee", "user_friends", "publish_actions");
        Runs.ToMenu();
        Play("tap SocialButton", "wait 1");
        // The friend is added after the list has loaded, so only a reload can bring them into it.
        FB.AddFriendForTest("f1", "Freya Olsen", 80);

        // Losing and regaining focus should trigger the reload; the 3 second wait gives it time to
        // finish.
        Play("focus off", "focus on", "wait 3");

        var rows = Obj("UI/Anchor/SocialPanel/FBLeaderboard/Grid").GetComponentsInChildren<SocialUser>();
        Assert.Contains("Freya\n 80", rows.Select(r => r.GetName() + " " + r.GetScore()));
    }

    [Fact]
    public void AnInvitedFriendWhoJoinsPaysTheFriendReward()
    {
        FB.SignInForTest(user, "Ann Lee", "user_friends", "publish_actions");
        // The invite dialog returns f1 and f2, and the game keeps them in the f_invited preference
        // array.
        FB.SetInviteesForTest("f1", "f2");
        Runs.ToMenu();
        Play("tap SocialButton", "wait 1");
        int gems = StatsManager.GetStat("Soulgems");

        Play("tap InviteButton");
        Assert.Equal(new[] { "f1", "f2" }, PlayerPrefsX.GetStringArray("f_invited"));

        FB.AddFriendForTest("f1", "Freya Olsen", 80);
        // Once f1 is a friend, reopening the social screen pays R_FRIEND_REWARD's value once. The
        // leaderboard then shows the reward panel naming that friend.
        Play("tap Back", "wait 1", "tap SocialButton", "wait 1");
        Assert.Equal(gems + RewardManager.Instance.GetRewardById("R_FRIEND_REWARD").value, StatsManager.GetStat("Soulgems"));
        Play("tap FBLeaderboardButton", "wait 1");
        Assert.True(Shown("UI/Anchor/RewardPanel"));
        Assert.StartsWith("Freya", Player.Find<UILabel>("FriendName").text);
    }

    [Fact]
    public void LikingOurPagePaysTheLikeRewardOnceBackInTheMenu()
    {
        FB.SignInForTest(user, "Ann Lee", "user_friends", "publish_actions");
        Runs.ToMenu();
        int gems = StatsManager.GetStat("Soulgems");

        // Liking and going back pays 100 gems once the menu is reached and shows a message. The
        // second pass after Ok checks that a repeat like pays nothing more.
        Play("tap SocialButton", "wait 1", "tap LikeUsButton", "tap Back", "wait 1");
        Assert.IsType<MainMenuState>(State);
        Assert.Equal(gems + 100, StatsManager.GetStat("Soulgems"));
        Assert.True(Shown("UI/Anchor/MessageBoxPanel"));

        Play("tap Ok", "tap SocialButton", "wait 1", "tap LikeUsButton", "tap Back", "wait 1");
        Assert.Equal(gems + 100, StatsManager.GetStat("Soulgems"));
    }

    [Fact]
    public void LikingWhileSignedOutOffersTheFacebookLoginFirst()
    {
        FB.SignInForTest(user, "Ann Lee");
        FB.LogOut();
        Runs.ToMenu();
        Play("tap SocialButton", "wait 1");

        Play("tap LikeUsButton");
        Assert.True(Shown("UI/Anchor/MessageBoxPanel/ButtonsHolder/connectFB"));
        // The stat staying 0 shows a like made while signed out is not recorded as waiting for its
        // reward.
        Assert.Equal(0, StatsManager.GetStat("Liked_SeldeTra_but_not_yet_rewarded"));

        Play("tap ConnectFB", "wait 2");
        Assert.True(FB.IsLoggedIn);
        Assert.False(Shown("UI/Anchor/MessageBoxPanel"));
    }

    [Fact]
    public void AHighScoreGoesToPlayGamesAndShowsOnItsLeaderboard()
    {
        // The user id is also the display name, so the leaderboard row can be found by GetName;
        // Single fails if that row is missing or appears twice.
        PlayGameServices.SignInForTest(user, user);
        SkipTutorialToMenu();
        RunToDeathScreen();
        BackToMenu();

        Play("tap SocialButton", "wait 1", "tap LeaderboardButton", "wait 1");

        SocialUser row = Obj("UI/Anchor/SocialPanel/GCLeaderboard/Grid").GetComponentsInChildren<SocialUser>().Single(u => u.GetName() == user);
        Assert.Equal(StatsManager.GetStat("Highscore").ToString(), row.GetScore());
    }

    [Fact]
    public void TheCrossPromotionShowsOnItsRunAndATapOpensItsLinkAndEndsTheRun()
    {
        // Starts the local server that the promotion's link points at.
        GameServer.Start();
        SkipTutorialToMenu();
        // The first two runs must end normally; the promotion is expected on the third run after
        // the tutorial.
        for (int run = 1; run < 3; run++)
        {
            RunToDeathScreen();
            Assert.IsType<GameEndedState>(State);
            BackToMenu();
        }
        RunToDeathScreen();
        Assert.IsType<AdvertisementState>(State);

        string log = Log(() => Play("tap CrossPromotionPanel", "wait 1"));
        Assert.Contains("OpenURL: http://127.0.0.1:8085/game", log);
        // A tap stores today as the last day the promotion was clicked, and the run then ends on
        // the normal death screen.
        Assert.Equal(Player.Today, PlayerPrefs.GetInt(StatsManager.LAST_TIME_CLICKED_PROMO));
        Assert.IsType<GameEndedState>(State);
    }

    [Fact]
    public void BraggingWithTheHighScoreAndRecommendingTheGameShareOnFacebook()
    {
        FB.SignInForTest(user, "Ann Lee", "user_friends", "publish_actions");
        Runs.StartRun();
        Runs.Put("Rock");
        Play("wait 3.5", "tap CancelButton");

        string brag = Log(() => Play("tap BragButton"));
        // Bragging shares the game link with an image whose name ends in a number, possibly
        // negative, before .png. Recommending uses the fixed image instead.
        Assert.Matches(@"Facebook: share of http://127\.0\.0\.1:8085/game \(http://127\.0\.0\.1:8085/\S*-?\d+\.png\) posted", brag);
        Play("wait 2.5", "tap TapToContinue", "wait 1");
        BackToMenu();
        string post = Log(() => Play("tap SocialButton", "wait 1", "tap RecommendButton"));
        Assert.Contains("Facebook: share of http://127.0.0.1:8085/game (http://127.0.0.1:8085/image.png) posted", post);
    }

    [Fact]
    public void AnInterstitialShowsAfterEveryNthRunAndTheRunStillEndsOnTheDeathScreen()
    {
        int shown = 0;
        // Counts closed interstitials through the close event; the handler is removed at the end
        // so later tests are not counted.
        Action<CBLocation> closed = l => shown++;
        Chartboost.didCloseInterstitial += closed;
        // With fill on, an interstitial is always available, so the run count is the only thing
        // that decides when one shows.
        Chartboost.SetFillForTest(true);
        SkipTutorialToMenu();
        // The frequency is read from the stats, so the test follows the value the save holds. For
        // example, with 3, runs 1 and 2 show nothing and run 3 shows one.
        int frequency = StatsManager.GetStat("ads_ChartboostFrequency");
        for (int run = 1; run <= frequency; run++)
        {
            RunToDeathScreen();
            Assert.True(Shown("UI/Anchor/DeadPanel"));
            Assert.Equal(run == frequency ? 1 : 0, shown);
            BackToMenu();
        }
        Assert.Equal(1, shown);
        Chartboost.didCloseInterstitial -= closed;
    }

    [Fact]
    public void TheAdChestSlidesInWhenAVideoIsReadyAndAWatchedVideoPaysItsReward()
    {
        SkipTutorialToMenu();
        StatsManager.SetStat("GiftedPotions", 1);
        Transform chest = Obj("UI/Anchor/MenuPanel/AdChest").transform;
        int gems = StatsManager.GetStat("Soulgems");

        // With the flags (true, false) the chest slides to y -500, and a tap moves it down to -700
        // without paying. The second pass with (true, true) pays R_AD_VUNGLE's value.
        Vungle.SetAdAvailableForTest(true, false);
        Play("wait 1");
        Assert.Equal(new Vector3(0, -500, 0), chest.localPosition);
        Play("tap AdChest", "wait 1");
        Assert.Equal(new Vector3(0, -700, 0), chest.localPosition);
        Assert.Equal(gems, StatsManager.GetStat("Soulgems"));

        Vungle.SetAdAvailableForTest(true, true);
        Play("wait 2", "tap AdChest", "wait 1");
        Assert.Equal(gems + RewardManager.Instance.GetRewardById("R_AD_VUNGLE").value, StatsManager.GetStat("Soulgems"));
    }

    [Fact]
    public void ACloudSaveLoadsOnAnotherDevice()
    {
        PlayGameServices.SignInForTest(user, "Ann");
        Runs.ToMenu();
        Play("tap SettingsButton", "tap AudioButton", "tap Back");
        // The audio is muted and saved first. SaveHash at that point, as a string, becomes the
        // snapshot to choose later.
        string snapshot = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("SaveHash").ToString();
        PlayerLoop.Quit();
        PlayerLoop.Reset();
        // Quitting, resetting the loop and pointing persistentDataPath at an empty folder makes
        // Load start with no local save, like a second device, so audio is back on.
        Application.persistentDataPath = System.IO.Path.Combine(data, "other-device");
        System.IO.Directory.CreateDirectory(Application.persistentDataPath);
        // A device names its snapshot by the clock's time string: the other device starts a second later.
        string now = DateTime.Now.ToString();
        while (DateTime.Now.ToString() == now) System.Threading.Thread.Sleep(50);
        Load();
        Runs.ToMenu();
        Assert.Equal(1, StatsManager.GetStat("AudioOnOff"));

        PlayGameServices.SetSnapshotChoiceForTest(snapshot);
        Play("tap SettingsButton", "tap CloudLoadButton", "tap Yes", "wait 1");

        // Loading the chosen snapshot must bring back the muted setting and report success.
        Assert.Equal(0, StatsManager.GetStat("AudioOnOff"));
        Assert.True(Shown("UI/Anchor/MessageBoxPanel"));
        Assert.Equal(Localization.Get("SAVE_LOADED_SUCCESS"), Obj("UI/Anchor/MessageBoxPanel/Message").GetComponent<UILabel>().text);
    }

    [Fact]
    public void ACloudSaveThatFailsToLoadClosesTheLoadingPanelAndSaysSo()
    {
        PlayGameServices.SignInForTest(user, "Ann");
        Runs.ToMenu();
        PlayGameServices.SetSnapshotChoiceForTest(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("SaveHash").ToString());
        Play("tap SettingsButton", "tap CloudLoadButton");
        // Signing out after the confirm box opens, but before Yes, makes the load fail, and the
        // loading panel must still close.
        PlayGameServices.SignInForTest(null, null); // signed out of Play Games while the box asks

        Play("tap Yes", "wait 1");

        Assert.False(Shown("UI/Anchor/GenericLoading"));
        Assert.Equal(Localization.Get("SAVE_LOADED_FAIL"), Obj("UI/Anchor/MessageBoxPanel/Message").GetComponent<UILabel>().text);
    }

    [Fact]
    public void LoadingACloudSaveWhileSignedOutAsksToSignIn()
    {
        // With no Play Games sign-in at all, the load button asks the player to sign in instead of
        // confirming.
        Runs.ToMenu();
        Play("tap SettingsButton");

        Play("tap CloudLoadButton");

        Assert.True(Shown("UI/Anchor/MessageBoxPanel"));
        Assert.Equal(Localization.Get("LOGIN_GOOGLE_PLAY"), Obj("UI/Anchor/MessageBoxPanel/Message").GetComponent<UILabel>().text);
    }

    [Fact]
    public void LeavingTheSocialScreenReportsTheTimeSpentThere()
    {
        Runs.ToMenu();
        // Clearing first leaves only the events from this visit.
        GameAnalytics.EventsForTest.Clear();

        Play("tap SocialButton", "wait 3", "tap Back");

        string e = GameAnalytics.EventsForTest.Single(x => x.StartsWith("design:ui:main:social:"));
        // The prefix design:ui:main:social: is 22 characters long, and what follows is the time in
        // seconds. After a 3 second wait it must fall between 2.9 and 3.2.
        Assert.InRange(float.Parse(e.Substring(22), System.Globalization.CultureInfo.InvariantCulture), 2.9f, 3.2f);
    }

    void IDisposable.Dispose()
    {
        // Resets each hook to signed out, no invitees, no fill, no snapshot choice and no ad, then
        // runs the GameTest Dispose.
        FB.SignInForTest(null, null);
        FB.SetInviteesForTest();
        PlayGameServices.SignInForTest(null, null);
        PlayGameServices.SetSnapshotChoiceForTest(null);
        Chartboost.SetFillForTest(false);
        Vungle.SetAdAvailableForTest(false);
        Dispose();
    }
}
