/*
 * Contract for saving stat dictionaries to named cloud files and loading them back, with per-file
 * device name, date and details, starting and stopping sync, and a StatusChanged event that
 * reports the sync state.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;

public interface ICloudStatsSaveService
{
	event Action StatusChanged;

	IEnumerable<string> FileNames { get; }

	CloudSyncStatus Status { get; }

	string GetDeviceName(string fileName);

	DateTime GetSaveGameDate(string fileName);

	void SaveToFile(Dictionary<string, ObscuredInt> collection);

	Dictionary<string, ObscuredInt> LoadFromFile(string fileName);

	List<KeyValuePair<string, string>> GetDetails(string filename, IEnumerable<string> stats);

	void DeleteFiles();

	void StopSyncing();

	void StartSyncing();
}
