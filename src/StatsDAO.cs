/*
 * Reads and writes integer stats in ObscuredPrefs while reconciling the keys listed in syncedStats
 * with an ICloudService, which here is always a CloudServiceDummy. Cloud entries are stored under
 * encrypted keys, with values encrypted against the plain key. SaveStat merges a conflicting cloud
 * value into the new value before writing locally and committing upstream; LoadStat prefers a
 * readable cloud value and copies it locally. Keys reported changed by the cloud wait in
 * changedStats until ResolvePendingChanges applies them through StatsManager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Beebyte.Obfuscator;
using CodeStage.AntiCheat.ObscuredTypes;

public class StatsDAO {

    protected ICloudService cloudService;
    protected HashSet<string> changedStats;
    protected HashSet<string> syncedStats;

    public StatsDAO(List<string> syncedStats) {
        cloudService = new CloudServiceDummy();
        changedStats = new HashSet<string>();
        this.syncedStats = new HashSet<string>(syncedStats);

        // Cloud key-change notifications arrive with encrypted keys and are queued by
        // OnStatsSynced.
        cloudService.keyChangedEvent += new KeyChangedDelegate(OnStatsSynced);
    }

    #region Saving

    /// <summary>
    /// Saves the stat.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="value">The value.</param>
    public void SaveStat(string key, int value) {
        // An unchanged value returns before any cloud lookup or commit.
        if (ObscuredPrefs.GetInt(key) == value) {
            return;
        }

        if (CheckForConflict(key, value)) {
            // The key leaves changedStats because this merge has already taken in the cloud
            // change.
            value = ResolveConflict(key, value);
            StatsManager.SetStat(key, value, false);
            changedStats.Remove(key);
        }
        ObscuredPrefs.SetInt(key, value);

        string encKey = EncryptKey(key);
        // A missing cloud value decrypts as 0, so saving 0 for a key absent from the cloud commits
        // nothing.
        if (syncedStats.Contains(key) && value != DecryptValue(key, cloudService.GetValue(encKey))) {
            string encValue = EncryptValue(key, value);
            cloudService.CommitString(encKey, encValue);
        }
    }

    /// <summary>
    /// Resolves the conflict.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="value">The value.</param>
    protected virtual int ResolveConflict(string key, int value) {
        string encKey = EncryptKey(key);
        int cloudValue = DecryptValue(key, cloudService.GetValue(encKey));
        int localValue = ObscuredPrefs.GetInt(key, 0);
        // Applies the cloud's drift on top of the new value: local 10, cloud 15 and new 12 give 12
        // + 5 = 17.
        int delta = cloudValue - localValue;
        return value + delta;
    }

    /// <summary>
    /// Checks for conflict.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="value">The value.</param>
    protected bool CheckForConflict(string key, int value) {
        string encKey = EncryptKey(key);
        object cloudValue = cloudService.GetValue(encKey);
        if (cloudValue == null) {
            return false;
        }

        return (DecryptValue(key, cloudValue) != value);
    }

    /// <summary>
    /// Decrypts the value.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="p">The p.</param>
    protected int DecryptValue(string key, object p) {
        if (p == null)
            return 0;
        // Convert.ToInt32 throws on text that is not a number, which LoadStat catches.
        return Convert.ToInt32(ObscuredPrefs.DecryptValue(p.ToString(), key));
    }
    /// <summary>
    /// Decrypts the key.
    /// </summary>
    /// <param name="key">The key.</param>
    protected string DecryptKey( string key) {
        return ObscuredPrefs.DecryptKey(key);
    }
    /// <summary>
    /// Encrypts the value.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="p">The p.</param>
    protected string EncryptValue(string key, object p) {
        return ObscuredPrefs.EncryptValue(p.ToString(), key);
    }
    /// <summary>
    /// Encrypts the key.
    /// </summary>
    /// <param name="key">The key.</param>
    protected string EncryptKey(string key) {
        return ObscuredPrefs.EncryptKey(key);
    }

    #endregion

    #region Loading

    public int LoadStat(string key, int defaultValue) {

        if (!syncedStats.Contains(key)) {
            return ObscuredPrefs.GetInt(key, defaultValue);
        }


        string encKey = EncryptKey(key);

        // Falls back to the default only when neither store has the key; otherwise LoadStat(key)
        // decides.
        if (!ObscuredPrefs.HasKey(key) && cloudService.GetValue(encKey) == null) {
            return defaultValue;
        }

        return LoadStat(key);
    }

    /// <summary>
    /// Loads the stat.
    /// </summary>
    /// <param name="key">The key.</param>
    public int LoadStat(string key) {

        string encKey = EncryptKey(key);
        object p = cloudService.GetValue(encKey);
        if (p != null) {
            try {
                int progress = DecryptValue(key, p);

                // Copies the cloud value into local prefs so later local reads agree with it.
                if ( progress != ObscuredPrefs.GetInt(key)) {
                    ObscuredPrefs.SetInt(key, progress);
                }

                return progress;


            }
            catch (Exception) {
                // A cloud value that fails to decrypt or parse is ignored in favour of the local
                // value.
                return ObscuredPrefs.GetInt(key);
            }

        }
        return ObscuredPrefs.GetInt(key);
    }

    #endregion

    #region Status

    /// <summary>
    /// Called when [stats synced].
    /// </summary>
    /// <param name="keys">The key.</param>
    private void OnStatsSynced(List<string> keys) {

        for (int i = 0; i < keys.Count; i++) {
            string decKey = DecryptKey(keys[i]);
            if (syncedStats.Contains(decKey) && !changedStats.Contains(decKey)) {
                changedStats.Add(decKey);
            }
        }
    }

    #endregion

    public void ResolvePendingChanges() {
        Debug.Log(changedStats.Count);
        // Iterates a copy because the loop removes keys from changedStats, and changing a HashSet
        // during foreach throws.
        HashSet<string> cachedChanges = new HashSet<string>(changedStats);
        foreach (string key in cachedChanges) {
            int value = ObscuredPrefs.GetInt(key);
            // Passing the local value makes ResolveConflict return the cloud value: local 8 and
            // cloud 11 give 8 + 3 = 11.
            value = ResolveConflict(key, value);
            StatsManager.SetStat(key, value, false);
            changedStats.Remove(key);
        }
    }

    public void ResetCloudData() {
        cloudService.ResetData();
    }
}
