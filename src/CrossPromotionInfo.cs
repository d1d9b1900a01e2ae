/*
 * Fills the panel from the controller's image and URL each time it is enabled. A click stores the
 * server's absolute day, opens the URL and hides the panel.
 */
using UnityEngine;

public class CrossPromotionInfo : MonoBehaviour
{

    [SerializeField]
    private UITexture uiImage;

    string redirectUrl;

    private void OnEnable()
    {
        uiImage.mainTexture = CrossPromotionController.Instance.GetImage();

        redirectUrl = CrossPromotionController.Instance.GetURL();
    }

    public void PromotionClicked()
    {
        PlayerPrefs.SetInt("LastClickedPromo", TimeManager.GetAbsoluteDay(TimeManager.Instance.ServerTime));

        Application.OpenURL(redirectUrl);

        CrossPromotionController.Instance.HidePanel();
    }
}
