/*
 * Logs the soulgem earning rate during a run to a CSV file under the persistent data path. Update
 * starts tracking when the game state becomes GameRunningState and advances the session clock
 * every frame while it stays there. Tracking stops once HighScoreState is reached. Track samples
 * the session soulgem stat once per second and keeps a rolling 60-second window. From that window
 * it appends the per-minute rate, the session time and the distance to the file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class SoulgemsTracker : MonoBehaviour
{
	public bool verbose;

	private List<SoulgemDatapoint> currentData;

	private bool isTracking;

	private string fileName;

	private float currentTime;

	private Coroutine trackingCoroutine;

	private void Start()
	{
		this.isTracking = false;
		this.ConsoleLog(Application.persistentDataPath);
	}

	public void StartTracking()
	{
		this.currentData = new List<SoulgemDatapoint>();
		this.isTracking = true;
		this.fileName = string.Format("SoulgemDatapoints_{0}.csv", DateTime.Now.ToString("ddMMHmmss"));
		this.currentTime = 0f;
		// A seed point at time zero gives the window a baseline, so the first rates are measured
		// from the start of the session.
		this.currentData.Add(new SoulgemDatapoint
		{
			Amount = 0,
			Timestamp = 0f
		});
		this.trackingCoroutine = base.StartCoroutine(this.Track());
	}

	public void StopTracking()
	{
		this.isTracking = false;
		base.StopCoroutine(this.trackingCoroutine);
		this.ConsoleLog("stoppedTracking");
	}

	private IEnumerator Track()
	{
		string path = Application.persistentDataPath + "/" + this.fileName;
		this.ConsoleLog(path);
		if (!File.Exists(path))
		{
			using (StreamWriter sw = File.CreateText(path))
			{
				sw.WriteLine("Sgpm,Session Time,Distance");
			}
		}
		for (;;)
		{
			yield return new WaitForSeconds(1f);
			this.currentData.Add(new SoulgemDatapoint
			{
				Amount = StatsManager.GetStat("Soulgems-SESSION"),
				Timestamp = this.currentTime
			});
			List<SoulgemDatapoint> toBeRemoved = new List<SoulgemDatapoint>();
			foreach (SoulgemDatapoint point in this.currentData)
			{
				// Points more than 60 seconds older than the current session time fall out of the
				// window.
				if (this.currentTime - point.Timestamp > 60f)
				{
					toBeRemoved.Add(point);
				}
			}
			// Sorting by timestamp keeps the oldest point first and the newest last, which the
			// rate calculation relies on.
			this.currentData = (from x in this.currentData.Except(toBeRemoved)
			orderby x.Timestamp
			select x).ToList<SoulgemDatapoint>();
			// Before a full minute has passed, the code divides by the elapsed time so early rates
			// are not understated: 10 gems in 30 s gives 10 / 30 * 60 = 20 per minute.
			float timeSpan = (this.currentTime <= 60f) ? this.currentTime : 60f;
			float soulGemDifference = this.currentData[this.currentData.Count - 1].Amount - this.currentData[0].Amount;
			float sgpm = soulGemDifference / timeSpan * 60f;
			int distance = StatsManager.GetStat("TravelDistance-SESSION");
			// The file is reopened for each row, so every row is written out before the next
			// one-second wait.
			using (StreamWriter sw = File.AppendText(path))
			{
				string line = string.Format("{0},{1},{2}", sgpm, this.currentTime, distance);
				this.ConsoleLog(line);
				sw.WriteLine(line);
			}
		}
	}

	private void ConsoleLog(string message)
	{
		if (this.verbose)
		{
			Debug.Log(message);
		}
	}

	private void Update()
	{
		if (GameStateManager.Instance.State is GameRunningState)
		{
			if (!this.isTracking)
			{
				this.StartTracking();
			}
			this.currentTime += Time.deltaTime;
		}
		if (GameStateManager.Instance.State is HighScoreState && this.isTracking)
		{
			this.StopTracking();
		}
	}
}
