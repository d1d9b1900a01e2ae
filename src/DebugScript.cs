/*
 * On start, logs the device manufacturer and model, then subscribes to system network availability
 * changes. Each change is re-queried, logged and relayed through the static
 * NetworkAvailabilityChanged event. A helper also opens files under the persistent data path.
 */
using UnityEngine;
using System;
using System.IO;
using System.Net.NetworkInformation;

public class DebugScript : MonoBehaviour
{
    public static event Action<bool> NetworkAvailabilityChanged;

    private static void NetworkChangeOnNetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs networkAvailabilityEventArgs)
    {
        OnNetworkAvailabilityChanged(NetworkInterface.GetIsNetworkAvailable());
    }

    private static void OnNetworkAvailabilityChanged(bool isNetworkAvailable)
    {
        Debug.Log("LOG: network reachability - " + isNetworkAvailable);
        if (NetworkAvailabilityChanged != null)
        {
            NetworkAvailabilityChanged(isNetworkAvailable);
        }
    }

    private void Start()
    {
        string model = SystemInfo.deviceModel;
        // Splits at the first space only: "A B C" logs manufacturer "A" and model "B C"; a
        // one-word model logs an empty model.
        string[] parts = model.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        Debug.Log("LOG: device manufacturer - " + parts[0]);
        Debug.Log("LOG: device model - " + (parts.Length > 1 ? parts[1] : string.Empty));

        NetworkChange.NetworkAvailabilityChanged += NetworkChangeOnNetworkAvailabilityChanged;
    }

    private void Update()
    {
    }
    
    /// <summary>
    /// Rejects paths without a file name and creates missing folders under persistentDataPath. It
    /// opens the file for exclusive read and write, creating it if absent; the caller must dispose
    /// the stream.
    /// </summary>
    private FileStream OpenFileStorageStream(string storageFileRelativePath)
    {
        string fileName = Path.GetFileName(storageFileRelativePath);
        if (string.IsNullOrEmpty(fileName))
        {
            throw new ArgumentException("Missing file name.", "storageFileRelativePath");
        }

        string fullPath = Path.Combine(Application.persistentDataPath, storageFileRelativePath);

        string directory = Path.GetDirectoryName(fullPath);
        if (!string.IsNullOrEmpty(directory))
        {
            Directory.CreateDirectory(directory);
        }

        return new FileStream(fullPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
    }
}
