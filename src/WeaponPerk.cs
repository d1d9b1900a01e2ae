/*
 * Base for weapon perks. Once subscribed, changes to the watched stat, counted only after at least
 * one weapon swing, fill a streak. Each time the streak reaches streakCount, ApplyPerk may run.
 */
using System;
using UnityEngine;


public class WeaponPerk : MonoBehaviour
{	
	public string stat = String.Empty;
	
	public int streakCount = 3;
	private int currentStreak;
	public float activationProb = 1.0f;
	
	public Color tint;
	
	public void SubscribeToStat ()
	{
		StatsManager.StatModified += new StatsManager.StatEventHandler (ObserveStat);
		currentStreak = 0;
	}
	
	public void Unsubscribe ()
	{
		StatsManager.StatModified -= new StatsManager.StatEventHandler (ObserveStat);
	}
	
	public void ObserveStat (string statId)
	{
		if (stat != statId)
			return;
		if (StatsManager.GetStat ("WeaponSwings") < 1)
			return;
		// With streakCount 3, the third counted change resets the streak and applies the perk with
		// probability activationProb, so 0.5 applies it about half of the time.
		currentStreak++;
		 if (currentStreak >= streakCount) {
			currentStreak = 0;
			float value = UnityEngine.Random.Range (0.0f, 1.0f);
			if (value < activationProb) {
				ApplyPerk ();
			}
		}
	}
	public virtual void ApplyPerk ()
	{
	}
}
