/*
 * On click, plays the shop purchase sound. If the player is not logged in to Facebook, it shows a
 * message box offering a Facebook connect button. Otherwise it sends one like request for each
 * flag that is set.
 */
using UnityEngine;
using System.Security.Cryptography;

public class LikeUsButton : MonoBehaviour{
    public bool likeSeldeTra = false;
    public bool likeJalroniaGames = false;
    public bool likeJalvaNia = false;

    void OnClick(){
        AudioManager.instance.PlayShopitemBuy();
        if (!Facebook.Unity.FB.IsLoggedIn) {
            UIUtil.ShowMessageBox (Localization.Get ("OUPS_KEY"), Localization.Get ("LOGIN_TO_FACEBOOK_FIRST"), MessageBox.MessageBoxButton.connectFB, null, null);
        } else {
            if (likeSeldeTra)
            LikeUsOnFacebookManager.Instance.LikeSeldeTra();
        if (likeJalroniaGames)
            LikeUsOnFacebookManager.Instance.LikeJalroniaGames();
        if (likeJalvaNia)
            LikeUsOnFacebookManager.Instance.LikeJalvaNia();
        }
        
    }
    

}
