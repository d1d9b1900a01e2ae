/*
 * Fills a fixed row of end-screen slots from a leaderboard list. SetDefaultData first shows
 * loading placeholders. ShowTop3Friends then calls SetScores to fill slots and SetInviteButtons to
 * turn leftover slots into invite prompts. SetScores stores the list and the player's index, and
 * SetUsersListItem compares against that index to pick each slot's alpha.
 */
using UnityEngine;
using System.Collections.Generic;

//behaviour for end screen list

public class EndScreenCompetitionList : MonoBehaviour {

    
    
    private const string LOADING_KEY = "LOADING_KEY";
	private const string S_INVITE_MORE_FRIENDS = "S_INVITE_MORE_FRIENDS";

    public SocialUserForDeathScreen[] usersList;
    public Texture defaultPicTexture;

    public float alphaValForFriends = 0.36f;
    public float alphaValForPlayer = 0.45f;

    private List<LeaderboardProfile> scorers;

    private int userPosition = -1;
    public void SetDefaultData()
    {
        for (int i = 0; i < usersList.Length; i++)
        {
            usersList[i].SetScore(string.Empty);
            usersList[i].SetName(Localization.Get(LOADING_KEY));
            usersList[i].picMaterial.mainTexture = defaultPicTexture;
            usersList[i].loadingIcon.SetActive(true);
            usersList[i].inviteButton.SetActive(false);
            usersList[i].picMaterial.gameObject.SetActive(true);
	        usersList[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Reads scorers, so it must run after SetScores. Every slot whose index is past the end of the
    /// list is blanked and shows an invite button; with 2 scorers and 4 slots, that is slots 2 and
    /// 3.
    /// </summary>
    private void SetInviteButtons()
    {
        for (int i = 0; i < usersList.Length; i++)
        {
            if (scorers.Count <= i)
            {

                usersList[i].SetScore(string.Empty);
                usersList[i].SetName(string.Empty);
                usersList[i].picMaterial.mainTexture = defaultPicTexture;
                usersList[i].loadingIcon.SetActive(false);
                usersList[i].inviteButton.SetActive(true);
                usersList[i].picMaterial.gameObject.SetActive(false);
            }
            
        }
    }

    public void ShowTop3Friends(List<LeaderboardProfile> leaders)
    {
        SetScores(leaders);
        SetInviteButtons();
    }

    public void SetScores(List<LeaderboardProfile> leaders)
    {
        scorers = leaders;
        
        userPosition = FindUserPositionInTop(scorers, SocialManager.Instance.facebookManager.GetUserId());
        // A position of -1 (player not in the list) also takes this branch, so the top entries
        // fill slots in order, up to the shorter of the list and the slot count.
        if (userPosition < usersList.Length)
        {
            for (int i = 0; i < usersList.Length; i++)
            {
                if (scorers.Count > i)
                {
                    SetUsersListItem(i, i);
                }
            }
        }
        else
        {
            // The player ranks at or past the slot count, so slot 0 keeps the leader and slots 1
            // to 3 show the player and neighbours; with the player at 6, that is positions 0, 5, 6
            // and 7. This writes slots 0 to 3, so at least four slots are needed.
            SetUsersListItem(0, 0);
            SetUsersListItem(1, userPosition - 1);
            SetUsersListItem(2, userPosition);
            if (scorers.Count > userPosition + 1)
            {
                SetUsersListItem(3, userPosition + 1);
            }
            else
            {
				// Nobody ranks below the player, so the last slot becomes an invite prompt.
				usersList[3].SetScore(string.Empty);
				usersList[3].SetName(Localization.Get(S_INVITE_MORE_FRIENDS));
                usersList[3].loadingIcon.SetActive(false);
                usersList[3].inviteButton.SetActive(true);
            }
        }
    }

    private void SetUsersListItem(int index, int position)
    {
	    
        usersList[index].loadingIcon.SetActive(false);
        usersList[index].SetScore(scorers[position].score.ToString());
        usersList[index].SetName(scorers[position].userName);
        usersList[index].SetPicture(scorers[position].pic);
        UITextureCropper.CropTexture(usersList[index].picMaterial, scorers[position].pic.height, scorers[position].pic.width);
        // Highlights the slot that shows the user's own leaderboard position.
        if (userPosition == position)
        {
            usersList[index].SetBackgroundAlpha(alphaValForPlayer);
        }
        else
        {
            usersList[index].SetBackgroundAlpha(alphaValForFriends);
        }
    }

    /// <summary>
    /// Linear search by id; returns -1 when the id is absent or the list is empty.
    /// </summary>
    private int FindUserPositionInTop(List<LeaderboardProfile> scorers, string userId)
    {
        for (int i = 0; i < scorers.Count; i++)
        {
            if (scorers[i].id == userId)
            {
                return i;
            }
        }
        return -1;
    }

    public void HideList()
    {
        for (int i = 0; i < usersList.Length; i++)
        {
            usersList[i].gameObject.SetActive(false);
        }
    }


}
