/*
 * Implements ICloudStatsSaveService with no storage behind it: saves are discarded, LoadFromFile
 * and FileNames give null, dates are a default DateTime, DeleteFiles and the sync calls do
 * nothing, and StatusChanged is never raised.
 */
using UnityEngine;
using System.Collections;
using Beebyte.Obfuscator;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

    public  class CloudSaveServiceDummy : ICloudStatsSaveService {
        #region ICloudService Members

        public event System.Action StatusChanged;

        public IEnumerable<string> FileNames {
            get {
                return null;
            }
        }

        public string GetDeviceName(string fileName) {
            return string.Empty;
        }

        public  void SaveToFile(Dictionary<string, ObscuredInt> collection) {
        }

        public  Dictionary<string, ObscuredInt> LoadFromFile(string fileName) {
			return null;
        }

        public  void DeleteFiles() {
			
		}

        public  DateTime GetSaveGameDate(string fileName) {
			return new DateTime();
		}
        #endregion

        #region ICloudService Members


        /// <summary>
        /// Returns a fresh empty list on each call, so a caller adding to it does not affect later
        /// calls.
        /// </summary>
        public List<KeyValuePair<string, string>> GetDetails(string filename, IEnumerable<string> stats) {
            return new List<KeyValuePair<string,string>>();
        }

        #endregion

        #region ICloudService Members


        public CloudSyncStatus Status {
            // Fixed at NotAvailable; the status never changes.
            get { return CloudSyncStatus.NotAvailable; }
        }

        #endregion


        #region ICloudService Members


        public void StopSyncing() {
        }

        public void StartSyncing() {
        }

        #endregion
    }
