/*
 * Keeps an estimate of server time. It fetches a date string from URLBuilders.TimeURL at Start or
 * on UpdateTime, then moves forward from that fetch using real time since startup.
 * onTimeInitialized is raised after each successful parse.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Text;
using System.Xml.Serialization;
using System.Globalization;

public class TimeManager : MonoBehaviour
{
	public static TimeManager Instance{ get; private set; }

	public delegate void ServerTimeInitializedCallback ();
	public event ServerTimeInitializedCallback onTimeInitialized;

	float lastTimeUpdate;
	DateTime serverTime;
	public DateTime ServerTime{
		get
		{
			if(PlayerPrefs.GetInt("USE_LOCAL_TIME")== 1)
				return DateTime.Now;
			// Example: a fetch of 12:00:00 at realtimeSinceStartup 100 gives 12:00:30 at 130.
			return serverTime.AddSeconds(Time.realtimeSinceStartup - lastTimeUpdate);
		}
	}
	public bool SuccessfullyUpdatedTime {
		get;
		set;
	}

	void Awake ()
	{
		// Clears the local-time override at each launch.
		PlayerPrefs.SetInt ("USE_LOCAL_TIME", 0);
		Instance = this;
		SuccessfullyUpdatedTime = false;
		serverTime = DateTime.Now;
	}

	void Start ()
	{
		StartCoroutine (GetServerTime ());
	}

	IEnumerator GetServerTime ()
	{
		WWW wwwGET = new WWW (URLBuilders.TimeURL);
		yield return wwwGET;

		if(wwwGET.error == null)
		{
			// An error or an empty body keeps the old serverTime and leaves the flag false.
			if (wwwGET.bytes.Length != 0) {
				string stringDate = System.Text.Encoding.UTF8.GetString (wwwGET.bytes, 0, wwwGET.bytes.Length).Trim(new char[] {'"'});
				serverTime = DateTime.Parse (stringDate, System.Globalization.CultureInfo.CreateSpecificCulture ("en-US"));
				lastTimeUpdate = Time.realtimeSinceStartup;
				SuccessfullyUpdatedTime = true;
				if (onTimeInitialized != null) {
					onTimeInitialized ();
				}
			}
		}
		else
		{
			Debug.Log (wwwGET.error);
		}
	}

	public TimeSpan TimeToMidnight (){
		// Uses the device's date for midnight and the live ServerTime.
		return DateTime.Today.AddDays(1).Subtract(ServerTime);
	}

	public void UpdateTime()
	{
		SuccessfullyUpdatedTime = false;
		StartCoroutine (GetServerTime ());
	}

	public static int GetAbsoluteDay(DateTime dateTime)
	{
		// Floors the whole days since DateTime.MinValue; 1.5 days of ticks gives day 1.
		double totalDays = TimeSpan.FromTicks (dateTime.Ticks).TotalDays;
		return (int)System.Math.Floor (totalDays);
	}
}
