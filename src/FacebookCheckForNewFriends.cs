/*
 * Detects invited friends who newly appear on a loaded leaderboard and raises Accepted with their
 * picture and name. Two id lists persist through PlayerPrefsX: the ids from the last leaderboard
 * load and the ids collected from invite responses. Each load builds the current id list, compares
 * it with both stored lists, then saves it as the new previous list.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

//check if  a friend that is new on the leaderboards is a provided invited  list.
public class FacebookCheckForNewFriends : MonoBehaviour {

	public delegate void FriendAccept(Texture pic, string name);
    public static event FriendAccept Accepted;
    private const string F_LIST = "f_list";
	private const  string F_INVITED= "f_invited";
    public List<string> previousFriendsList;
    public List<string> updatedFriendsList;
    public List<string> invitedFriendsList;

    private List<LeaderboardProfile> friends;

    void OnEnable(){
        
        SocialManager.Instance.facebookManager.OnAddedFriend += AddNewInvitedPlayersToList;
        SocialManager.Instance.facebookManager.OnLoadedScoresProfiles += OnLoadedFriends;
        updatedFriendsList = new List<string>();
        ReadFromPrefs();
    	
    }

    private void ReadFromPrefs()
    {
        previousFriendsList = new List<string>(PlayerPrefsX.GetStringArray (F_LIST));
        invitedFriendsList = new List<string>(PlayerPrefsX.GetStringArray (F_INVITED));
    	
    }
    
	private void SaveListToPrefs(string[] l, string name)
	{
		PlayerPrefsX.SetStringArray(name, l );
		
	}

    private void OnLoadedFriends(List<LeaderboardProfile> scorers)
    {
        friends = scorers;
        updatedFriendsList = new List<string>();
        for (int i = 0; i < friends.Count; i++)
        {
            updatedFriendsList.Add(friends[i].id);
        }
        CheckForNewFriends();
    }

    /// <summary>
    /// An id fires Accepted only when it is absent from the last load and present in the invited
    /// list. With previous {a}, invited {b, c} and updated {a, b}, only b fires. The saved list is
    /// then replaced, so b does not fire again unless it drops out and returns.
    /// </summary>
    private void CheckForNewFriends()
    {
        foreach (string s in updatedFriendsList)
        {
            if (!previousFriendsList.Contains(s) && invitedFriendsList.Contains(s))
            {
                Debug.Log ("reward player");
                if (Accepted != null)
                    Accepted(GetPicFromID(s), GetNameFromID(s));
            }
        }

        SaveListToPrefs(updatedFriendsList.ToArray(), F_LIST);
        // Rereads the saved list so the in-memory copy matches what was stored.
        previousFriendsList = new List<string>(PlayerPrefsX.GetStringArray (F_LIST));
    }

    private string GetNameFromID(string id)
    {
        for (int i = 0; i < friends.Count; i++)
        {
            if (friends[i].id == id)
            {
                return friends[i].userName;
            }
        }
        return string.Empty;
    }

    private Texture2D GetPicFromID(string id)
    {
        for (int i = 0; i < friends.Count; i++)
        {
            if (friends[i].id == id)
            {
                return friends[i].pic;
            }
        }
        return null;
    }

    /// <summary>
    /// Expects JSON with a "to" array of ids. Each id is added only once, and the whole invited
    /// list is written back to prefs.
    /// </summary>
    public void AddNewInvitedPlayersToList(string text)
	{
		var inviteResponse = JSON.Parse(text);
        for (int i = 0; i < inviteResponse["to"].Count; i++)
        {
			if (!invitedFriendsList.Contains((string)inviteResponse["to"][i]))
            {
				invitedFriendsList.Add((string)inviteResponse["to"][i]);
            }
		}
        SaveListToPrefs(invitedFriendsList.ToArray(), F_INVITED);
		
	}

    void OnDisable()
    {
        SocialManager.Instance.facebookManager.OnLoadedScoresProfiles -= OnLoadedFriends;
        SocialManager.Instance.facebookManager.OnAddedFriend -= AddNewInvitedPlayersToList;
    }

}
