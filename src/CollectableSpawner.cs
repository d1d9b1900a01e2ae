/*
 * Chooses one collectable name for its chunk in Start and spawns it through the base Spawner. A
 * silver chest wins if the session has none yet, the session distance exceeds the player's average
 * distance per earlier session (1500 with no earlier session), and 30 seconds have passed since
 * any spawner last chose a chest. Otherwise it draws weighted random entries, up to MAX_ITERATIONS
 * times, until InstanceManager allows one; after the fifth refusal the last draw is used anyway.
 */
using UnityEngine;
using System;
using Beebyte.Obfuscator;

public class CollectableSpawner : Spawner {

    public const int MAX_ITERATIONS = 5;

    public CollectableProbabilityPair[] collectables;

	private WeightedObjectPool<CollectableProbabilityPair> collectablePool;

	public int maxVal = 1000;
	public string emptyCollectibleName = "EmptyCollectable";

	void Start () {
				
		collectablePool = new WeightedObjectPool<CollectableProbabilityPair> (collectables);
		
		if (chunk != null)
		{
			Spawn(GetCollectible());
		}
	}

	/// <summary>
	/// Sets the Chance of one array entry; an out-of-range index throws.
	/// </summary>
	public void ChangeProbabibility(int index, int val)
	{
		collectables[index].Chance = val;
	}

    string GetCollectible()
    {
        // Spawn at most one chest per session
        const int DEFAULT_CHEST_SPAWN_DISTANCE = 1500;
        const float CHEST_SPAWN_COOLDOWN = 30f;

        // Subtracting 1 leaves out the current session: 5 sessions and 8000 total distance give 4
        // and a spawn distance of 2000.
        int numberOfSessions = StatsManager.GetStat("NumberOfSessions") - 1;
        bool playerHasSilverChest = StatsManager.GetStat("SilverChests-SESSION") >= 1;
        int travelDistanceStat = StatsManager.GetStat("TravelDistance");
        int travelDistanceSession = StatsManager.GetStat("TravelDistance-SESSION");
        int spawnDistance = numberOfSessions >= 1 ? travelDistanceStat / numberOfSessions : DEFAULT_CHEST_SPAWN_DISTANCE;

        // Check for Chest
        if (!playerHasSilverChest && travelDistanceSession > spawnDistance && UnityEngine.Time.time - lastSpawn > CHEST_SPAWN_COOLDOWN)
        {
            lastSpawn = UnityEngine.Time.time;
            return chestCollectibleName;
        }

        // Get object from pool
        string collectible = string.Empty;
        int iterationCount = 0;
		do
		{
            iterationCount++;
			collectible = collectablePool.ExtractRandomObject().Identifier;
        } while (!InstanceManager.Instance.CanSpawnCollectible(collectible) && iterationCount < MAX_ITERATIONS);

        // The empty placeholder is not recorded as spawned.
        if (collectible != emptyCollectibleName)
            InstanceManager.Instance.MarkSpawnedCollectible(collectible);

        return collectible;
    }
    public string chestCollectibleName = "SilverChestCrater";
    /// <summary>
    /// Static, so the chest cooldown is shared by every spawner.
    /// </summary>
    private static float lastSpawn = 0;
}

[System.Serializable]
[SkipAttribute]
public class CollectableProbabilityPair : IWeightedRepositoryItem
{
	public string collectable;
	public float probabibility;

    public string Identifier
    {
        get { return collectable; }
        set { collectable = value; }
    }

    public float Chance
    {
        get { return probabibility; }
        set { probabibility = value; }
    }
}
