/*
 * Saves and loads the stat dictionary as a Google Play Games snapshot through the Prime31
 * wrappers. The constructor fixes a per-install snapshot name from a hash kept in ObscuredPrefs
 * and hooks the GPGManager events. SaveToFile encrypts every entry, binary-serializes the pairs
 * and uploads them with a readable description. Loading is event driven: the user's snapshot
 * choice reaches ShowLoadMessage, a confirmation calls Load, and a successful load reaches
 * PlayGamesLoadedCallback, which rebuilds the dictionary and raises OnLoadedSave. The other
 * ICloudStatsSaveService members return fixed values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using CodeStage.AntiCheat.ObscuredTypes;
using Prime31;

public class CloudSaveGooglePlay : ICloudStatsSaveService {
    private static string SAVE_HASH_NAME = "SaveHash";
    #region ICloudService Members

    public event System.Action StatusChanged;
    public event System.Action<Dictionary<string, ObscuredInt>> OnLoadedSave;

	int saveHash;
	GPGSnapshotMetadata lastFileMetadata;
    public CloudSaveGooglePlay()
    {
        // 0 is the default for a missing entry, so it stands for no hash saved yet.
        saveHash = ObscuredPrefs.GetInt(SAVE_HASH_NAME, 0);
	
        if(saveHash  == 0)
        {
            // Derived from the current date and time text and then stored, so later constructions
            // read back the same value.
            saveHash = System.DateTime.Now.ToString().GetHashCode();
            ObscuredPrefs.SetInt(SAVE_HASH_NAME, saveHash);
        }
		
		GPGManager.snapshotListUserSelectedSnapshotEvent +=(str)=>{
			ShowLoadMessage(str);
		};
		GPGManager.loadSnapshotSucceededEvent+= (snapshot)=>{
			PlayGamesLoadedCallback(snapshot);
		};
		GPGManager.saveSnapshotFailedEvent+= (error)=>{
			ErrorDebug(error);
		};
		GPGManager.saveSnapshotSucceededEvent+= ()=>{
			SaveSuccessDebug();
		};
		GPGManager.loadSnapshotFailedEvent+= (error)=>{
			ErrorDebug(error);
			// Hides the loading panel that Load turned on before reporting the failure.
			UIUtil.SetPanelActive("GenericLoading", false);
			UIUtil.ShowMessageBox(Localization.Get("OUPS_KEY"), Localization.Get("SAVE_LOADED_FAIL"), MessageBox.MessageBoxButton.okButton);
		};
    }

    void ErrorDebug(string message)
    {
        Debug.Log("Snapshot issue " + message);
    }

    void SaveSuccessDebug()
    {
    }

    public IEnumerable<string> FileNames
    {
        get
        {
            return null;
        }
    }

    public string GetDeviceName(string fileName)
    {
        return string.Empty;
    }

    public void SaveToFile(Dictionary<string, ObscuredInt> collection)
    {
        List<KeyValuePair<string, string>> dict = new List<KeyValuePair<string, string>>();
        foreach (string key in collection.Keys)
        {
            string og_key = ObscuredPrefs.EncryptKey(key);
            // Each value is encrypted with its plain key, so decryption needs that key first;
            // PlayGamesLoadedCallback decrypts the key before the value.
            string value = ObscuredPrefs.EncryptValue(collection[key].ToString(), key);
            dict.Add(new KeyValuePair<string, string>(og_key, value));
        }

        byte[] bytesToWrite;
        // A list of string pairs is serialized instead of the dictionary, matching the types
        // SaveDataBinder accepts on load.
        System.Runtime.Serialization.IFormatter formatter = new BinaryFormatter();
        MemoryStream memStream = new MemoryStream();
        try
        {
            formatter.Serialize(memStream, dict);
            bytesToWrite = memStream.ToArray();
        }
        finally
        {
            if (memStream != null)
                memStream.Dispose();
        }

        // The collection must hold PlayerLevel and the five unlock stats; a missing one throws
        // KeyNotFoundException before anything is uploaded.
        int playerLevel = (int)collection["PlayerLevel"];
        int unlockedCharacters = (int)collection["AstridUnlocked"] 
                               + (int)collection["BjornUnlocked"] 
                               + (int)collection["FrejaUnlocked"] 
                               + (int)collection["ShamanUnlocked"] 
                               + (int)collection["SvenUnlocked"];
        // E.g. level 12 and unlock stats summing to 3 give "<device model>, Level: 12, Unlocked
        // characters: 3".
        string description = string.Format("{0}, Level: {1}, Unlocked characters: {2}", 
                                                SystemInfo.deviceModel, 
                                                playerLevel.ToString(), 
                                                unlockedCharacters.ToString());
        // The snapshot name is this install's saveHash, so every save from this install targets
        // the same snapshot, with conflicts settled by MostRecentlyModified.
        PlayGameServices.saveSnapshot(this.saveHash.ToString(), true, bytesToWrite, description, GPGSnapshotConflictPolicy.MostRecentlyModified);
    }

    public void ShowLoadMessage(GPGSnapshotMetadata fileMetadata)
    {
        // Kept so that Load, called later from the message box, knows which snapshot to fetch.
        lastFileMetadata = fileMetadata;
        Debug.Log("SnapshotDebug: Trying to load " + fileMetadata.name);
        UIUtil.ShowMessageBox(Localization.Get("SELECT_DEVICE_KEY"), Localization.Get("SAVE_GAME_CONFIRMATION"), MessageBox.MessageBoxButton.YesNo, Load);
    }

    public void Load()
    {
        UIUtil.SetPanelActive("GenericLoading", true);
        PlayGameServices.loadSnapshot(lastFileMetadata.name);
    }
	private void PlayGamesLoadedCallback(GPGSnapshot snap)
    {
        Debug.Log("managed to get the snapshot, now loading");
        List<KeyValuePair<string, string>> deserializeData = new List<KeyValuePair<string, string>>();
        try
        {
            byte[] bytesFromFile = snap.snapshotData;
            BinaryFormatter clientFormatter = new BinaryFormatter();
            // The binder limits deserialization to the string-pair types SaveToFile writes.
            clientFormatter.Binder = new SaveDataBinder();
            using (MemoryStream memStream = new MemoryStream(bytesFromFile))
                deserializeData = (List<KeyValuePair<string, string>>)clientFormatter.Deserialize(memStream);

            Dictionary<string, ObscuredInt> loadedSave = new Dictionary<string, ObscuredInt>();


            foreach (KeyValuePair<string, string> kvp in deserializeData)
            {
                // Handled per entry: an entry that fails to decrypt or parse, or that repeats a
                // key so Add throws, is logged and skipped while the rest still load.
                try
                {
                    string key = ObscuredPrefs.DecryptKey(kvp.Key);
                    string value = ObscuredPrefs.DecryptValue(kvp.Value, key);
                    int valueAsInt = System.Convert.ToInt32(value);

                    loadedSave.Add(key, valueAsInt);
                }
                catch (System.Exception ex)
                {
                    Debug.Log("Decryption error: " + ex.Message);
                }
            }
            // Raised only when the whole payload deserialized; a failure there is logged and no
            // event fires.
            if (OnLoadedSave != null)
                OnLoadedSave(loadedSave);
        }
        catch (System.Exception ex)
        {
            Debug.Log("Serialization error: " + ex.Message);
        }
    }

	public Dictionary<string, ObscuredInt> LoadFromFile(string fileName)
    {
		return null;	
    }

    public void DeleteFiles()
    {
		
    }

    public System.DateTime GetSaveGameDate(string fileName)
    {
        return new System.DateTime();
    }

    public List<KeyValuePair<string, string>> GetDetails(string filename, IEnumerable<string> stats)
    {
        return new List<KeyValuePair<string, string>>();
    }

    public CloudSyncStatus Status
    {
        get
        {
            return CloudSyncStatus.NotAvailable;
        }
    }



    public void StopSyncing()
    {
    }

    public void StartSyncing()
    {
    }
    #endregion

    private sealed class SaveDataBinder : System.Runtime.Serialization.SerializationBinder
    {
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
            // Type.GetType returns null for a name it cannot resolve, which matches none of the
            // three types and so also ends in the exception.
            if (type == typeof(List<KeyValuePair<string, string>>)
                || type == typeof(KeyValuePair<string, string>)
                || type == typeof(KeyValuePair<string, string>[]))
                return type;
            throw new System.Runtime.Serialization.SerializationException("Unexpected type in save data: " + typeName);
        }
    }
}
