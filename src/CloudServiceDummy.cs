/*
 * ICloudService with no cloud store: GetValue returns null for every key, commits are dropped and
 * keyChangedEvent is never raised, so StatsDAO always sees no cloud value.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

    public  class CloudServiceDummy : ICloudService {
        #region ICloudService Members

        public event KeyChangedDelegate keyChangedEvent;

        public  object GetValue(string key) {
			return null;
        }

        public  void CommitString(string key, string value) {

        }

        #endregion

        #region ICloudService Members


        public void ResetData() {
            Debug.LogError("Sam T. likes to lick shoe soles.");
        }

        #endregion
    }
