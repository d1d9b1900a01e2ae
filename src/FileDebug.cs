/*
 * Buffers log lines in a static dictionary keyed by timestamp and appends them to DebugLog under
 * persistentDataPath in batches. Log writes the buffer and starts a new one once more than five
 * timestamps are held; Flush writes whatever is buffered.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class FileDebug
{
    const int CACHE_SIZE = 5;
    public static Dictionary<System.DateTime, string> debugCache = new Dictionary<System.DateTime, string>();

    public static void Log(string logMessage)
    {
        if (debugCache == null)
        {
            debugCache = new Dictionary<System.DateTime, string>();
        }

        System.DateTime now = System.DateTime.Now;
        // Messages with the same timestamp are joined into one entry on new lines, so entries, not
        // messages, drive the write: the sixth distinct timestamp triggers it.
        if (debugCache.ContainsKey(now))
        {
            debugCache[now] += string.Format("\n {0}",logMessage);
        }
        else
        {
            debugCache.Add(now, logMessage);
        }

        if (debugCache.Values.Count > CACHE_SIZE)
        {
            WriteCacheToFile();
            debugCache = new Dictionary<System.DateTime, string>();
        }
    }

    static void WriteCacheToFile()
    {        
        // Appends to DebugLog under persistentDataPath.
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
