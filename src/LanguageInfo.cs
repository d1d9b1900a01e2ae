/*
 * One entry in the settings language list; clicking an inactive entry makes its language current,
 * and any click returns to the settings menu.
 */
using UnityEngine;

public class LanguageInfo : MonoBehaviour 
{
    public Color inactiveColor;
    public Color activeColor;
    public UISprite buttonSprite;
    public UILabel buttonTitle;
    public UISprite flag1, flag2;
    public string languageName;
    public SettingsManager settingsScript;
    public bool currentlyUsedLanguage = false;

    void OnClick()
    {
        if (!currentlyUsedLanguage)
        {
            ChangeToThisLanguage();
        }
        // Runs even when this language is already current; after a change, ShowSettingsMenu runs
        // twice, once here and once in ChangeToThisLanguage.
        settingsScript.ShowSettingsMenu();
    }

    /// <summary>
    /// Unhighlights the previous entry through SettingsManager.currentlyUsedLanguage before
    /// replacing it, so only one entry stays highlighted. That field must already be set, as
    /// PopulateLanguageElements does for the starting language.
    /// </summary>
    public void ChangeToThisLanguage()
    {
        buttonSprite.color = activeColor;
        currentlyUsedLanguage = true;
        Localization.language = languageName;
        settingsScript.currentlyUsedLanguage.DisableCurrentlyUsed();
        settingsScript.languageButtonLabel1.text = languageName;
        settingsScript.languageButtonLabel2.text = languageName;
        settingsScript.currentlyUsedLanguage = this;
        settingsScript.ShowSettingsMenu();
    }

    public void DisableCurrentlyUsed()
    {
        buttonSprite.color = inactiveColor;
        currentlyUsedLanguage = false;
    }
}
