/*
 * One leaderboard row with player name, score, player ID and an optional picture, which defaults
 * to null.
 */
using UnityEngine;

public class LeaderboardProfile
{
	public string userName;

	public long score;

	public Texture2D pic;

	public string id;

	public LeaderboardProfile(string userName, long score, string id, Texture2D pic = null)
	{
		this.userName = userName;
		this.score = score;
		this.pic = pic;
		this.id = id;
	}
}
