using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class FileDebug
{
    const int CACHE_SIZE = 5;
    /// <summary>
    /// Keyed by the current time, so messages in the same clock tick are joined into one entry.
    /// </summary>
    public static Dictionary<System.DateTime, string> debugCache;

    public static void Log(string logMessage)
    {
        if (debugCache == null)
        {
            debugCache = new Dictionary<System.DateTime, string>();
        }

        if (debugCache.ContainsKey(System.DateTime.Now))
        {
            debugCache[System.DateTime.Now] += string.Format("\n {0}",logMessage);
        }
        else
        {
            debugCache.Add(System.DateTime.Now, logMessage);
        }

        // Written out once more than five distinct timestamps are held, then started fresh.
        if (debugCache.Values.Count > CACHE_SIZE)
        {
            WriteCacheToFile();
            debugCache = new Dictionary<System.DateTime, string>();
        }
    }

    static void WriteCacheToFile()
    {        
        // Appends to DebugLog under persistentDataPath; the cache must not be null here.
        StreamWriter sw = new StreamWriter(Application.persistentDataPath + "/DebugLog", true, Encoding.UTF8);
        foreach (KeyValuePair<System.DateTime, string> log in debugCache)
        {
            sw.WriteLine(string.Format("{0}: {1}", log.Key, log.Value));
        }

        sw.Close();
    }

    public static void Flush()
    {
        WriteCacheToFile();
        debugCache = new Dictionary<System.DateTime,string>();    
    }
}
