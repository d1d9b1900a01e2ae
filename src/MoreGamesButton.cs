/*
 * On click, opens a fixed developer page of the app store in the browser.
 */
using UnityEngine;

public class MoreGamesButton : MonoBehaviour 
{
    void OnClick()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Jalronia+Games");
    }
}
