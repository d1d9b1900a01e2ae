/*
 * Drives the settings and info screens through scripted taps to check sound, music, language,
 * checkboxes, the info pages, store links, the rate prompt and recovery from a tampered save.
 * Several tests restart the game or its player loop to show that a setting, or a reset, holds
 * across a new start. Navigation and visibility checks reuse the static helpers of ServicesTests,
 * so both classes move through the game the same way.
 */
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>
/// Settings and misc UI: sound, language, toggles, info, rate prompt, corrupted save.
/// </summary>
public class SettingsTests : GameTest
{
    /// <summary>
    /// Forwards to ServicesTests so both classes judge visibility the same way.
    /// </summary>
    static bool Shown(string path) { return ServicesTests.Shown(path); }

    [Fact]
    public void MutingTheSoundSilencesTheGameAndStaysMutedAfterARestart()
    {
        Runs.ToMenu();
        Play("tap SettingsButton");

        Play("tap AudioButton");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(0, StatsManager.GetStat("AudioOnOff"));

        // After the restart and the 6 second boot, the stored flag alone must mute the game before
        // any tap. The next tap unmutes it to full volume.
        Restart();
        Play("wait 6");
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(AudioOnOff.Instance.isMute);

        Play("tap SettingsButton", "tap AudioButton");
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void DraggingTheMusicSliderSetsTheVolumeUnmutesAndStaysAfterARestart()
    {
        Runs.ToMenu();
        // AudioButton mutes first, so the test can check that dragging the slider unmutes.
        // MusicVolume stores the slider as a whole percentage, so 0.3 becomes 30.
        Play("tap SettingsButton", "tap AudioButton", "wait 1", "slide MusicSlider 0.3");

        Assert.Equal(30, StatsManager.GetStat("MusicVolume"));
        Assert.False(AudioOnOff.Instance.isMute);
        Assert.Equal(1f, AudioListener.volume);

        Restart();
        Play("wait 6", "tap SettingsButton");
        Assert.Equal(0.3f, ServicesTests.Obj("UI/Anchor/OptionsPanel/Holder/MusicSlider").GetComponent<UISlider>().value);
    }

    [Fact]
    public void ChoosingALanguageTranslatesTheSettings()
    {
        Runs.ToMenu();
        Play("tap SettingsButton", "tap LanguageButton", "wait 1");

        LanguageInfo german = Object.FindObjectsOfType<LanguageInfo>().Single(l => l.languageName == "Deutsch");
        // The entry is found by type and language name rather than by a fixed path, and OnClick is
        // sent to it directly; Single fails if Deutsch is missing or listed twice.
        german.SendMessage("OnClick");
        Play("wait 1");

        Assert.Equal("Deutsch", Localization.language);
        Assert.Equal("Einstellungen", ServicesTests.Obj("UI/Anchor/OptionsPanel/Title").GetComponent<UILabel>().text);
        Assert.Equal("Deutsch", ServicesTests.Obj("UI/Anchor/OptionsPanel/Holder/LanguageButton").GetComponent<UILabel>().text);
    }

    [Theory]
    [InlineData("Notifications", "LocalNotificationsEnabled")]
    [InlineData("Haptics", "HapticFeedbackEnabled")]
    public void ACheckboxSwitchesItsSettingOffAndOn(string checkbox, string stat)
    {
        Runs.ToMenu();
        Play("tap SettingsButton");

        // Each tap toggles the stat. The test expects it to start at 1, so the first tap stores 0.
        Play("tap " + checkbox);
        Assert.Equal(0, StatsManager.GetStat(stat));

        Play("tap " + checkbox);
        Assert.Equal(1, StatsManager.GetStat(stat));
    }

    [Fact]
    public void InfoOpensOnAboutAndThePrivacyButtonShowsThePolicy()
    {
        Runs.ToMenu();
        Play("tap SettingsButton");

        Play("tap InfoButton");
        Assert.IsType<InfoState>(State);
        Assert.True(Shown("UI/Anchor/InfoPanel/AboutInfo"));
        Assert.False(Shown("UI/Anchor/InfoPanel/PrivacyInfo"));
        Assert.Equal("Version " + Application.version, ServicesTests.Obj("UI/Anchor/InfoPanel/AboutInfo/Version").GetComponent<UILabel>().text);

        Play("tap PrivacyButton");
        Assert.True(Shown("UI/Anchor/InfoPanel/PrivacyInfo"));
        Assert.False(Shown("UI/Anchor/InfoPanel/AboutInfo"));
    }

    [Fact]
    public void MoreGamesOpensTheStorePageAndBackFromInfoReturnsToTheMenu()
    {
        Runs.ToMenu();
        Play("tap SettingsButton", "tap InfoButton");
        StringWriter log = new StringWriter();
        // Console output is captured around the tap and put back in finally, so a failing tap
        // cannot leave the output redirected.
        TextWriter old = System.Console.Out;
        System.Console.SetOut(log);
        try { Play("tap MoreGamesButton"); }
        finally { System.Console.SetOut(old); }
        Assert.Contains("OpenURL: https://play.google.com/store/apps/developer", log.ToString());

        Play("tap Back", "wait 1");
        Assert.IsType<MainMenuState>(State);
        Assert.True(Shown("UI/Anchor/MenuPanel"));
        Assert.False(Shown("UI/Anchor/OptionsPanel"));
    }

    [Fact]
    public void AfterAFewRunsWithARecordThePlayerIsAskedToRateAndRatingStopsTheAsking()
    {
        ServicesTests.SkipTutorialToMenu();
        Restart();
        Play("wait 6");
        // Four runs are played, and the last one is left on its death screen.
        for (int run = 0; run < 4; run++)
        {
            ServicesTests.RunToDeathScreen();
            if (run < 3) ServicesTests.BackToMenu();
        }
        while (Time.time < 181) Play("wait 1");
        // The loop above waits until play time passes 181 seconds, so leaving the death screen now
        // is expected to land on the rate prompt.
        ServicesTests.BackToMenu();
        Assert.IsType<RateAppState>(State);

        string log = Log(() => Play("tap Rate", "wait 1"));
        Assert.Contains("OpenURL: http://play.google.com/store/apps/details?id=", log);
        Assert.IsType<MainMenuState>(State);
        // Rating opens the store page and sets RateAppDisabled to 1.
        Assert.Equal(1, StatsManager.GetStat("RateAppDisabled"));
    }

    [Theory]
    [InlineData("T_JUMPS_10")]
    [InlineData("Soulgems")]
    public void ATamperedSaveIsResetAfterTheWarning(string key)
    {
        ServicesTests.SkipTutorialToMenu();
        PlayerLoop.Quit();
        PlayerLoop.Reset();
        // The value for key is overwritten under its encrypted name with data that fails the
        // check. The fresh start below must then flag SaveCorrupted and show the warning.
        PlayerPrefs.SetString(ObscuredPrefs.EncryptKey(key), "AAAA");
        ObscuredPrefs.onAlterationDetected = null; // as a new process starts
        Program.Start();
        Play("wait 6");
        Assert.True(StatsManager.SaveCorrupted);
        Assert.True(Shown("UI/Anchor/MessageBoxPanel"));

        Play("tap Ok", "wait 1");

        // Ok resets the save: the flag clears and TutorialDone is back to 0.
        Assert.False(StatsManager.SaveCorrupted);
        Assert.Equal(0, StatsManager.GetStat("TutorialDone"));
    }
}
