/*
 * Implements ICloudService without a backing store: GetValue returns null, CommitString and
 * ResetData do nothing, and only KeyChanged has an effect, passing the changed keys on to
 * keyChangedEvent subscribers.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Beebyte.Obfuscator;



    public class AppleCloudService : ICloudService {

        #region ICloudService Members

        public event KeyChangedDelegate keyChangedEvent;

        public object GetValue(string key) {
            return null;
        }

        public void CommitString(string key, string value) {

        }

        public void KeyChanged(List<object> keys) {

            Debug.Log("this was triggered");
            // Cast throws InvalidCastException if any element is not a string; the event is raised
            // only when something has subscribed.
            var list = keys.Cast<string>().ToList<string>();
            if (keyChangedEvent != null)
                keyChangedEvent(list);
        }

        #endregion
        #region ICloudService Members


        public void ResetData() {
            
        }

        #endregion
    }
