using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Live race against the friends' leaderboard scores: the label shows the next friend to beat,
/// and each friend passed during the run is reported.
/// </summary>
public class ScoreCompetition : MonoBehaviour
{
    public UILabel friendLabel;

    List<LeaderboardProfile> friends = new List<LeaderboardProfile>();
    int next;

    public void EnableScoreCompetition(bool enable)
    {
        friendLabel.gameObject.SetActive(enable && next < friends.Count);
    }

    /// <summary>
    /// Keeps the other players' scores, lowest first, so they are passed in order.
    /// </summary>
    public void LoadData(List<LeaderboardProfile> scorers)
    {
        string userId = SocialManager.Instance.facebookManager.GetUserId();
        friends = scorers.FindAll(x => x.id != userId);
        friends.Sort((a, b) => a.score.CompareTo(b.score));
        next = 0;
        ShowNextFriend();
    }

    public void CheckForBetterPlayer(int score)
    {
        if (next >= friends.Count || score <= friends[next].score)
        {
            return;
        }

        while (next < friends.Count && score > friends[next].score)
        {
            Debug.Log("You beat " + friends[next].userName + " (" + friends[next].score + ")");
            next++;
        }
        ShowNextFriend();
    }

    void ShowNextFriend()
    {
        if (next < friends.Count)
        {
            friendLabel.text = friends[next].userName + " " + friends[next].score;
        }
        else
        {
            friendLabel.gameObject.SetActive(false);
        }
    }
}
