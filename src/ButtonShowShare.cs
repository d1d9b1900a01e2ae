/*
 * On click, shows the achievements panel and sets the panel title to the localized achievements
 * text.
 */
using UnityEngine;

public class ButtonShowShare : MonoBehaviour
{
    public UILabel panelTitle;

    private void OnClick()
    {
        SocialPanel.Instance().ShowAchievementsPanel();
        panelTitle.text = Localization.Get("S_ACHIEVEMENTS");
    }
}
