/*
 * Drives the settings screen: one holder slides horizontally between the settings position and the
 * language position, and the title text changes to match. The language grid is built once, on
 * first enable, from Localization.knownLanguages. Each entry gets a back-reference so LanguageInfo
 * can update the shared labels and currentlyUsedLanguage. The grid sits under the scroll view
 * while the language menu is shown and under the holder for settings. The device selector opens
 * the saved-games list only when the player is logged in to the social network.
 */
using UnityEngine;
using Prime31;
using System;

public class SettingsManager : MonoBehaviour
{
    public UILabel languageButtonLabel1;
    public UILabel languageButtonLabel2;
    [HideInInspector]
    public LanguageInfo currentlyUsedLanguage;

    public GameObject deviceSelectorPanel;
    public GameObject settingsButtonsHolder;

    public GameObject languageItemPrefab;
    public GameObject languagesScrollView;
    public UIScrollView scrollViewScript;
    public GameObject languagesGrid;

    public GameObject holder;
    public UILabel title;
    public float xPosForSettings;
    public float xPosForLanguage = -1150;
    public float tweenTime = 1;
    public LeanTweenType easeType;

    /// <summary>
    /// Keeps re-enabling the panel from adding the language entries a second time.
    /// </summary>
    bool languageGridHasBeenPopulated = false;

    public GameObject cheatsButton;
    public GameObject infoButton;

    void OnEnable()
    {
        // Each enable resets the holder to the settings position, so the panel always opens on
        // settings.
        holder.transform.localPosition = new Vector3(xPosForSettings, holder.transform.localPosition.y,
            holder.transform.localPosition.z);
        bool showInfo = GameStateManager.Instance.showInfoNotCheats;

        // Exactly one of the info and cheats buttons is visible, chosen by the game state
        // manager's flag.
        infoButton.SetActive(showInfo);
        cheatsButton.SetActive(!showInfo);

        if (!languageGridHasBeenPopulated)
        {
            PopulateLanguageElements();
        }
    }

    public void ShowLanguageMenu()
    {
        LeanTween.moveLocalX(holder, xPosForLanguage, tweenTime).setEase(easeType);
        title.text = Localization.Get("LANGUAGE_KEY");


        ReparentGrid(languagesScrollView.transform);
    }

    public void ShowSettingsMenu()
    {
        ReparentGrid(holder.transform);
        title.text = Localization.Get("SETTINGS_KEY");
        LeanTween.moveLocalX(holder, xPosForSettings, tweenTime).setEase(easeType);
    }

    public void ShowDeviceSelector()
    {
        if (SocialManager.Instance.socialNetwork.IsLoggedIn())
        {
            PlayGameServices.showSnapshotList(100, "Saved Games", false, true);
        }
        else
        {
            // When not logged in, a message box asks the player to log in to Google Play.
            UIUtil.ShowMessageBox(Localization.Get("OUPS_KEY"), Localization.Get("LOGIN_GOOGLE_PLAY"), MessageBox.MessageBoxButton.okButton, null, null);
        }
    }

    public void ReparentGrid(Transform newParent)
    {
        languagesGrid.transform.parent = newParent;
    }

    void PopulateLanguageElements()
    {
        string[] langNames = Localization.knownLanguages;

        for (int i = 0; i < langNames.Length; i++)
        {
            var newLang = NGUITools.AddChild(languagesGrid, languageItemPrefab);
            newLang.GetComponent<UIDragScrollView>().scrollView = scrollViewScript;
            var newLanguageInfo = newLang.GetComponent<LanguageInfo>();
            newLanguageInfo.languageName = langNames[i];
            newLanguageInfo.buttonTitle.text = newLanguageInfo.languageName;
            newLanguageInfo.settingsScript = this;
            // Flag sprite names are the first two characters of the language name, so each name
            // needs at least two characters and a sprite with that name.
            newLanguageInfo.flag1.spriteName = langNames[i].Substring(0, 2);
            newLanguageInfo.flag2.spriteName = langNames[i].Substring(0, 2);
            // The entry that matches Localization.language starts highlighted and fills both
            // language labels; if no entry matches, currentlyUsedLanguage keeps its previous
            // value.
            if (Localization.language.Equals(newLanguageInfo.languageName))
            {
                newLanguageInfo.currentlyUsedLanguage = true;
                newLanguageInfo.buttonSprite.color = newLanguageInfo.activeColor;
                currentlyUsedLanguage = newLanguageInfo;
                languageButtonLabel1.text = newLanguageInfo.languageName;
                languageButtonLabel2.text = newLanguageInfo.languageName;
            }

            languagesGrid.GetComponent<UIGrid>().Reposition();
        }
        languageGridHasBeenPopulated = true;
    }
}
