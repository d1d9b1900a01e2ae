/*
 * Scene-wide list of leaderboard profiles, reached through the static Instance that Awake sets.
 * CreateGcLeaderboard starts a new empty list and AddToGC appends to it. The index-based getters
 * and SetPicture read or change entries by position, so an index outside 0 to count minus one
 * throws.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class AllLeaderboardsManager : MonoBehaviour
{
	public Texture2D defaultPic;

	private List<LeaderboardProfile> gcProfiles = new List<LeaderboardProfile>();

	private static AllLeaderboardsManager instance;

	public static AllLeaderboardsManager Instance => instance;

	private void Awake()
	{
		instance = this;
	}

	public void CreateGcLeaderboard()
	{
		// Any list handed out earlier by GetGcProfiles keeps its old entries, because the field
		// now points to a new list.
		gcProfiles = new List<LeaderboardProfile>();
		gcProfiles.Clear();
	}

	public void AddToGC(LeaderboardProfile profile)
	{
		gcProfiles.Add(profile);
	}

	public void ShowLog()
	{
		Debug.Log(" ###########        Leaderboard       #### " + gcProfiles.Count + " profiles ####");
		foreach (LeaderboardProfile gcProfile in gcProfiles)
		{
			Debug.Log(gcProfile.userName + "   " + gcProfile.score);
		}
	}

	public List<LeaderboardProfile> GetGcProfiles()
	{
		return gcProfiles;
	}

	public LeaderboardProfile GetProfile(int i)
	{
		return gcProfiles[i];
	}

	public int GetGcProfilesCount()
	{
		return gcProfiles.Count;
	}

	public void SetPicture(int cursor, Texture2D tex)
	{
		gcProfiles[cursor].pic = tex;
	}

	public Texture2D GetProfilePicture(int i)
	{
		return gcProfiles[i].pic;
	}
}
