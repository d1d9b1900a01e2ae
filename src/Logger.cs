/*
 * Static logger for value changes: each Log call first raises the Logged event, then, at Info
 * level, records a timestamped line saying id was changed by or to value. Begin sets the level,
 * starts a fresh cache and must run before Save or Clear. Save appends the cache to the named file
 * under persistentDataPath without emptying it; Clear empties it.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class Logger
{
	public delegate void LogEventHandler(string id, int value, ValueLoggingType loggingType);

	public static event LogEventHandler Logged;

	#region Enums

	/// <summary>
	/// Defines how detailed a Logger should be.
	/// </summary>
	public enum LoggingLevel
	{
		/// <summary>
		/// No logging.
		/// </summary>
		None,

		/// <summary>
		/// Simple information transmitting.
		/// </summary>
		Info
	}

	public enum ValueLoggingType
	{
		Relative,

		Absolute
	}
	#endregion
	#region Delegates

	#endregion
	#region Variables

	private static List<KeyValuePair<System.DateTime, string>> cache;
	/// <summary>
	/// Defaults to None, so before Begin, Log only raises the event and never touches the null
	/// cache.
	/// </summary>
	private static LoggingLevel level;

	#endregion
	#region Constructors

	#endregion
	#region Functions

	#endregion
	#region Static Functions

	public static void Begin(LoggingLevel loggingLevel)
	{
		level = loggingLevel;
		cache = new List<KeyValuePair<System.DateTime, string>>();
	}

	public static void Log(string id, int value, ValueLoggingType loggingType)
	{
		if (Logged != null)
		{
			Logged(id, value, loggingType);
		}
		switch (level)
		{
			case LoggingLevel.Info:

				switch (loggingType)
				{
					case ValueLoggingType.Relative:
                        // Relative records an amount of change, e.g. "Coins modified by 5";
                        // Absolute records the new value, e.g. "Coins modified to 5".
                        cache.Add(new KeyValuePair<System.DateTime, string>(System.DateTime.Now, string.Format("{0} modified by {1}", id, value.ToString())));
						break;
					case ValueLoggingType.Absolute:
                        cache.Add(new KeyValuePair<System.DateTime, string>(System.DateTime.Now, string.Format("{0} modified to {1}", id, value.ToString())));
						break;
				}
				break;
		}
	}

	public static void End()
	{
		return;
	}

	public static void Save(string filename)
	{
        StreamWriter sw = new StreamWriter(UnityEngine.Application.persistentDataPath + "/" + filename, true, Encoding.UTF8);
        
        for (int i = 0; i < cache.Count; i++)
        {
			sw.WriteLine(string.Format("{0}: {1}", cache[i].Key, cache[i].Value));
        }

        sw.Close();
	}

	public static void Clear()
	{
		cache.Clear();
	}

	#endregion
}
