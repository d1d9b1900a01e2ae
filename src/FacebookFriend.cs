/*
 * Leaderboard row that sets and reads back its name and score label text and sets its background
 * alpha; callers handle the picture, invite button and loading icon.
 */
using UnityEngine;

//entry in leaderboard

public class FacebookFriend : MonoBehaviour {

	public UISprite background;
	public UILabel nameGO;
	public UITexture picMaterial;
	public UILabel score;
	public GameObject inviteButton;
	public GameObject loadingIcon;

	public void SetName(string s){
		nameGO.text = s;
	}
	
	public void SetScore(string s){
		score.text = s;
	}
    
    public void SetBackgroundAlpha(float val)
    {
        background.alpha = val;
    }

    public string GetUserName()
    {
        return nameGO.text;
    }

    public string GetScore()
    {
        return score.text;
    }

}
