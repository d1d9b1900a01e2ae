/*
 * On click, asks the settings manager to slide to the language menu.
 */
using UnityEngine;

public class LanguageButton : MonoBehaviour 
{
    public SettingsManager settingsScript;

    void OnClick()
    {
        settingsScript.ShowLanguageMenu();
    }
}
