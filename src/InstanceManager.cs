/*
 * Singleton MonoBehaviour that indexes chunk prefabs, prop prefabs, terrain textures and chunk
 * maps by the StableHashCode of their names, then places chunk and prop instances from that data
 * and removes them later. Awake, Load or Refresh builds the lookup tables and loads the map text
 * assets from an asset bundle or from Resources, grouping maps by chunk hash and by difficulty.
 * Chunks come from GameObjectPool, while props are either pooled or instantiated, and spawned
 * props are tracked in propsCollector so that plane sweeps or a full clear can release or destroy
 * them. A chunk must be registered for triggers before its triggers and spawners are placed, and a
 * spawner only links to triggers already placed. Random map picks drop ignored chunks and avoid
 * the names of recently returned maps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

[Beebyte.Obfuscator.Skip]
public class InstanceManager : MonoBehaviour
{
	/// <summary>
	/// Cap that IsNotFull compares against propsCollector.Count; the add methods here do not check
	/// it themselves.
	/// </summary>
	public const int LIVING_PROPS = 500;

	/// <summary>
	/// Type codes compared with PropInfo.type by PlacePropInstance and PlaceTriggersAndSpawners.
	/// </summary>
	public const byte TYPE_NONE = 0;
	public const byte TYPE_SPAWNER = 1;
	public const byte TYPE_TRIGGER = 2;
	public const byte TYPE_AIRCOIN = 3;

	/// <summary>
	/// Set in Awake or Refresh; Load and Refresh act on this reference rather than on the object
	/// they are called on.
	/// </summary>
	private static InstanceManager instance;

	public GameObject debugBall;
	public GameObject debugBallBlue;

	public Transform props;
	public Transform chunks;

	public Transform propsHolder;
	public Transform chunksHolder;
	public Transform secretSpotPrefab;

	/// <summary>
	/// Overwritten by Load, but LoadMaps reads AssetBundleManager.Instance.fileType directly when
	/// choosing where to load from.
	/// </summary>
	public RepositoryTypes.FileType mapLoadingSource;
	/// <summary>
	/// When set, GenRandomChunkHash returns the hash of chunkOverride instead of drawing a chunk.
	/// </summary>
	public bool overrideChunk;
	/// <summary>
	/// When set, GetChunkmapCandidates returns loadedMapsOverride: the maps of chunkOverride whose
	/// names appear in mapsOverride.
	/// </summary>
	public bool overrideChunkMaps;

	public string chunkOverride;
	public List<string> mapsOverride;

	/// <summary>
	/// Built only by LoadMaps when overrideChunkMaps is on, and stays null otherwise.
	/// </summary>
	private List<ChunkMap> loadedMapsOverride;

	/// <summary>
	/// Prop hash that SearchForProp looks for across allMaps.
	/// </summary>
	public int propToSearchForInContextMenu;

	//	pentru fiecare tip de chunk avem o lista de hash-uri a tuturor prop-urilor din chunk
	private Dictionary<int, List<ChunkMap>> maps;
	/// <summary>
	/// Holds one list for each Difficulty value, filled in LoadMaps, so a lookup by any defined
	/// difficulty finds a list even when it is empty.
	/// </summary>
	private Dictionary<Difficulty, List<ChunkMap>> mapsByDifficulty;
	/// <summary>
	/// Props tracked for later removal, in the order they were added; DestroyPropsBehindPlane
	/// relies on that order when it stops at the first prop it keeps.
	/// </summary>
	private List<Transform> propsCollector = null;

	//	-------------------------	Dictionaries for repository stuff	-------------------------	//
	private Dictionary<int, Transform> chunksDictionary;
	/// <summary>
	/// Keyed by the StableHashCode of each child name under props; when two children share a name,
	/// the first one is kept.
	/// </summary>
	private Dictionary<int, Transform> propsDictionary;
	/// <summary>
	/// Keyed by texture name hash, filled from terrains; GetTerrainByHash reads it.
	/// </summary>
	private Dictionary<int, Texture> terrainDictionary;

	//	-------------------------	Textures	-------------------------	//
	public Texture[] terrains;

	//	-------------------------	Queue for recently loaded maps	-------------------------	//
	private Queue<string> mapHistory = new Queue<string>();
	/// <summary>
	/// Maximum number of base names kept in recentCollectibles.
	/// </summary>
	private int noRecentCollectibles = 2;

	//	-------------------------	Ignore lists	-------------------------	//
	private List<string> ignoreList;

	/// <summary>
	/// Passed to ChunkMap.CreateFromFile for each map loaded.
	/// </summary>
	private bool loadAO;

	/// <summary>
	/// Reciprocal of the SecretSpotChance stat; a stat of 20 gives 0.05, so roughly one
	/// instantiated prop in twenty rolls a secret spot, and a stat of 0 gives infinity, so every
	/// roll passes.
	/// </summary>
	private float secretSpawnChance;
	/// <summary>
	/// Base names of the most recently spawned collectibles, oldest first.
	/// </summary>
	private List<string> recentCollectibles;

	/// <summary>
	/// Main camera transform, used as the player position for the 50 unit distance check in
	/// DestroyPropsBehindPlane.
	/// </summary>
	private Transform player;
	
	private FXManager fxManager;
	private CollisionManager collisionManager;

	/// <summary>
	/// Kills counted during the current one second multikill window.
	/// </summary>
	private int enemyMultiKill;
	/// <summary>
	/// True while RewardMultipleKills is waiting, so a second sweep does not start another window.
	/// </summary>
	private bool isCheckingMultikill;

	/// <summary>
	/// mapHistory is trimmed back to this many names after each recorded pick.
	/// </summary>
	private static int MAX_HISTORY = 5;

	public List<ChunkMap> allMaps;

	public Shader dissolveShader;

	public Texture2D sliceGuide;

	/// <summary>
	/// Chunk instance id mapped to a table of trigger behaviours keyed by the trigger's tile value.
	/// </summary>
	private Dictionary<int, Dictionary<int, EnemyTriggerBehaviour>> triggers;

	/// <summary>
	/// Read by InitProps, which turns off particle objects on the prop prefabs themselves, so later
	/// instances copy that state.
	/// </summary>
	public bool disableParticles;

	//	-------------------------	Singleton methods	-------------------------	//
	public static InstanceManager Instance
	{
		get
		{
			return instance;
		}
	}

	/// <summary>
	/// Rebuilds the lookup tables of the singleton in the given order and replaces propsCollector
	/// with an empty list without destroying the props it tracked. The triggers, ignore list and
	/// recent collectibles keep their current contents, and instance must already be set.
	/// </summary>
	public void Load()
	{
		Debug.Log ("UNITY_EDITOR: got InstanceManager");
		instance.loadAO = true;
		instance.mapLoadingSource = AssetBundleManager.Instance.fileType;
		instance.InitChunks ();
		instance.InitProps ();
		instance.LoadMaps ();
		instance.InitTerrain ();
		instance.propsCollector = new List<Transform>(1024);
	}

	void Awake()
	{
		instance = this;

		loadAO = true;

		// Read once here, so changes to the stat later on do not change the chance.
		secretSpawnChance = 1.0f / StatsManager.GetStat("SecretSpotChance");

		InitChunks();
		InitProps();
		InitTerrain();

		// LoadMaps is independent of the prefab and terrain tables, so its place in this order
		// does not matter.
		LoadMaps();

		propsCollector = new List<Transform>(1024);
		triggers = new Dictionary<int, Dictionary<int, EnemyTriggerBehaviour>>();
		// Tags of props that a sweep leaves alone when useIgnoreList is set.
		ignoreList = new List<string>() {"Fall", "Trigger", "Collectable"};
		recentCollectibles = new List<string>();

		// Needs a camera tagged MainCamera to exist when Awake runs.
		player = Camera.main.transform;
	}

	void Start()
	{
		// Fetched in Start rather than Awake because Unity runs every Awake in a loaded scene
		// before any Start, so the other singletons have already set themselves.
		fxManager = FXManager.Instance;
		collisionManager = CollisionManager.instance;
	}

	//	-------------------------	Start initialization methods	-------------------------	//
	private void LoadMaps() 
	{
		// Rebuilt on each call, so a reload drops maps that were added by AddChunkMap.
		allMaps = new List<ChunkMap>();

		UnityEngine.Object[] unmanagedMaps;
		if (AssetBundleManager.Instance.fileType == RepositoryTypes.FileType.Bundle)
		{
			unmanagedMaps = AssetBundleManager.GetAssetsFromBundle("chunkMaps", typeof(TextAsset));
			Debug.Log("Loaded maps from file");
		}
		else
		{
			unmanagedMaps = Resources.LoadAll("Files/ChunkMaps/", typeof(TextAsset));
		}

		// The "as" cast yields null for any asset that is not a TextAsset; both loads ask for
		// TextAsset only.
		TextAsset[] mapAssets = new TextAsset[unmanagedMaps.Length];
		for(int i = 0; i < unmanagedMaps.Length; i++)
		{
			mapAssets[i] = unmanagedMaps[i] as TextAsset;
		}

		maps = new Dictionary<int, List<ChunkMap>>();
		mapsByDifficulty = new Dictionary<Difficulty, List<ChunkMap>>();

		Array a = Enum.GetValues(typeof(Difficulty));
		// Iterating as int relies on Difficulty using int as its underlying type.
		foreach(int difOption in a)
		{
			mapsByDifficulty.Add((Difficulty)difOption, new List<ChunkMap>());
		}

		for(int i = 0; i < mapAssets.Length; i++)
		{
			// Each map ends up in three places: allMaps, its chunk's list in maps, and its
			// difficulty's list.
			ChunkMap map = ChunkMap.CreateFromFile(mapAssets[i], loadAO);

			allMaps.Add(map);

			if(maps.ContainsKey(map.chunkHash))
			{
				maps[map.chunkHash].Add(map);
			}
			else
			{
				maps.Add(map.chunkHash, new List<ChunkMap>() { map } );
			}

			mapsByDifficulty[map.mapDifficulty].Add(map);
		}

		if(overrideChunkMaps)
		{
			loadedMapsOverride = new List<ChunkMap>();

			Debug.Log (chunkOverride);

			// chunkOverride has to name a chunk that has loaded maps, or this indexer throws.
			List<ChunkMap> overChunkMap = maps[chunkOverride.StableHashCode()];
			for(int i = 0; i < overChunkMap.Count; i++)
			{
				for(int j = 0; j < mapsOverride.Count; j++)
				{
					Debug.Log(overChunkMap[i].name  + "::::" + mapsOverride[j]);
					// Every pair of map and name is compared, so a name listed twice in
					// mapsOverride adds the same map twice and doubles its chance of being picked.
					if(overChunkMap[i].name == mapsOverride[j])
					{
						loadedMapsOverride.Add(overChunkMap[i]);
					}
				}
			}
		}
	}
	
	void InitChunks()
	{
		// One GameObjectPool component on the chunks object for each chunk prefab.
		GameObjectPool[] chunkPrefabs = chunks.GetComponents<GameObjectPool>();
		int nbOfChunks = chunkPrefabs.Length;
		
		chunksDictionary = new Dictionary<int, Transform>(nbOfChunks);
		for(int i=0; i < nbOfChunks; i++)
		{
			Transform chunkPrefab = chunkPrefabs[i].Prefab;
			// Dictionary.Add throws if two pooled prefabs share a name.
			chunksDictionary.Add(chunkPrefab.name.StableHashCode(), chunkPrefab);
		}
	}
	
	void InitProps()
	{
		int nbOfProps = props.childCount;
		propsDictionary = new Dictionary<int, Transform>(nbOfProps);
		
		for(int i = 0; i < nbOfProps; i++)
		{
			Transform prop = props.GetChild(i);
			
			if(!propsDictionary.ContainsKey(prop.name.StableHashCode()))
			{
				propsDictionary.Add(prop.name.StableHashCode(), prop);
				if(disableParticles)
				{
					ParticleSystem[] particles = prop.GetComponentsInChildren<ParticleSystem>();
					
					for(int j = 0; j < particles.Length; j++)
						particles[j].gameObject.SetActive(false);
				}
			}
			else
			{
				// The duplicate child is only logged; lookups keep using the first child with that
				// name.
				Debug.LogError(string.Format("{0} already present in prop dictionary", prop.name));
			}
		}
	}

	private void InitTerrain()
	{
		terrainDictionary = new Dictionary<int, Texture>();

		for(int i = 0; i < terrains.Length; i++)
		{
			// Duplicate texture names are skipped without a log, and the first texture wins.
			if(!terrainDictionary.ContainsKey(terrains[i].name.StableHashCode()))
				terrainDictionary.Add(terrains[i].name.StableHashCode(), terrains[i]);
		}
	}

	//	-------------------------	Methods	-------------------------	//
	public Transform PlaceChunkForMap(ChunkMap map, Vector3 position, Quaternion rotation)
	{
		// Any exception raised while placing is logged together with the map name, and the caller
		// gets null instead of a chunk.
		try
		{
			return PlaceChunkInstance(map.chunkHash, position, rotation);
		}
		catch(Exception e)
		{
			Debug.LogError(map.name + ":::" + e.Message); return null;
		}
	}

	public Transform PlaceChunkInstance (
		int chunkHash, Vector3 position, Quaternion rotation)
	{
		// The pool is looked up with the same hash that keys chunksDictionary.
		Transform chunkInstance = GameObjectPool.GetPool (chunkHash)
			.GetInstance(position, rotation, null);
		// Giving the instance the prefab's name means that hashing its name gives chunkHash again.
		chunkInstance.name = chunksDictionary[chunkHash].name;
		chunkInstance.parent = chunksHolder;

		return chunkInstance;
	}

	/// <summary>
	/// A single pass in array order, so a spawner listed before its trigger finds no entry for it
	/// and is left unconnected.
	/// </summary>
	public void PlaceTriggersAndSpawners (Transform chunk, ChunkMap Map)
	{
		for (int i = 0; i < Map.props.Length; i++)
		{
			if (Map.props[i].type == InstanceManager.TYPE_SPAWNER)
			{
				PlaceSpawnerInstance (ref Map.props[i], chunk, Map);
			}
			else if (Map.props[i].type == InstanceManager.TYPE_TRIGGER) 
			{
				PlaceTriggerInstance (ref Map.props[i], chunk, Map);
			}
		}
	}

	/// <summary>
	/// Uses Instantiate directly, so there is no secret spot roll, but the instance is still
	/// parented under propsHolder and tracked.
	/// </summary>
	public void PlacePropInstanceInEditor(ref PropInfo propInfo, Transform chunk)
	{
		if (propsDictionary.ContainsKey (propInfo.hash))
		{
			Transform instance = Instantiate (propsDictionary [propInfo.hash],
						chunk.TransformPoint (new Vector3 (propInfo.px, propInfo.py, propInfo.pz)),
						chunk.rotation * new Quaternion (propInfo.qx, propInfo.qy, propInfo.qz, propInfo.qw));
			instance.parent = propsHolder;
			propsCollector.Add (instance); 
		}
		else
		{
			Debug.LogError(string.Format("Prefab {0} not found.", propInfo.hash));
		}
	}

	public void PlacePropInstance(ref PropInfo propInfo, Transform chunk, ChunkMap map)
	{
		if(propsDictionary.ContainsKey (propInfo.hash))
		{
			// Only TYPE_NONE props are created here; spawners and triggers are placed by
			// PlaceTriggersAndSpawners, and air coins produce nothing in this method.
			switch(propInfo.type)
			{
				case TYPE_NONE:
					InstantiateProp (ref propInfo, chunk);
				break;
				case TYPE_SPAWNER:
				break;
				case TYPE_TRIGGER:
				break;
				case TYPE_AIRCOIN:
				break;
				default:
					Debug.LogError ("Invalid type read");
				break;
			}
		}
		else
		{
			// Hashes that are not in propsDictionary are logged and skipped.
			Debug.LogError (string.Format ("Obsolete prop {0}", propInfo.hash));
		}
	}

	/// <summary>
	/// Links a TriggeredSpawner to the triggers of the same chunk, which must already be registered
	/// and placed.
	/// </summary>
	public void PlaceSpawnerInstance(ref PropInfo propInfo, Transform chunk, ChunkMap map)
	{
		Transform p = InstantiateProp (ref propInfo, chunk);
		Spawner spawner = p.GetComponent<Spawner>();
		spawner.chunk = chunk;
		spawner.propInfo = propInfo;

		if (spawner is TriggeredSpawner)
		{
			// customData layout: byte 0 holds the connection count, then each connection id
			// follows as a 4-byte int read by BitConverter; a count of 2 reads ids at offsets 1
			// and 5.
			byte numberOfConnections = propInfo.customData[0];
			int position = 1;

			//	here were the connection are mani-pulased 
			for(int i = 0; i < numberOfConnections; i++)
			{
				int connectionID = BitConverter.ToInt32(propInfo.customData, position);
				//	loock for the triggerBehaviour by id
				if(triggers[chunk.GetInstanceID()].ContainsKey(connectionID))
				{
					triggers[chunk.GetInstanceID()][connectionID].EnterTrigger += 
						(spawner as TriggeredSpawner).Trigger;
				}
				position += 4;
			}
		}
	}

	/// <summary>
	/// Throws if the chunk was not registered with RegisterChunkForTriggers, or if two triggers in
	/// one chunk share a tile value.
	/// </summary>
	public void PlaceTriggerInstance(ref PropInfo propInfo, Transform chunk, ChunkMap map)
	{
		Transform p = InstantiateProp(ref propInfo, chunk);
		triggers[chunk.GetInstanceID()].Add (propInfo.tile, p.GetComponent<EnemyTriggerBehaviour>());
	}

	/// <summary>
	/// Converts the chunk-local position and rotation stored in propInfo to world space before
	/// spawning; propHash is used instead of propInfo.hash.
	/// </summary>
	public Transform SpawnPropInstance(int propHash, ref PropInfo propInfo, Transform chunk, bool useObjectPool = false, bool queueForCollecting = true)
	{
		Vector3 position = chunk.TransformPoint (new Vector3 (propInfo.px, propInfo.py, propInfo.pz));
		Quaternion rotation = chunk.rotation * new Quaternion (propInfo.qx, propInfo.qy, propInfo.qz, propInfo.qw);
		return SpawnPropInstance (propHash, position, rotation, useObjectPool, queueForCollecting);
	}

	public Transform SpawnPropInstance(int propHash, Vector3 position, Quaternion rotation, bool useObjectPool = false, bool queueForCollecting = true)
	{
		// Pooled instances are not parented under propsHolder and get no secret spot roll;
		// queueForCollecting only affects this branch.
		if (useObjectPool)
		{
			Transform transform = GameObjectPool.GetPool (propHash).GetInstance (position, rotation, null);

			if (queueForCollecting) 
			{
				QueuePropForCollecting (transform);
			}

			return transform;
		}
		else
		{
			// The non-pooled path always tracks the instance, whatever queueForCollecting says.
			return InstantiateProp(propHash, position, rotation);
		}
	}

	Transform InstantiateProp(ref PropInfo propInfo, Transform chunk)
	{
		return InstantiateProp (propInfo.hash,
		                 chunk.TransformPoint (new Vector3 (propInfo.px, propInfo.py, propInfo.pz)),
		                 chunk.rotation * new Quaternion (propInfo.qx, propInfo.qy, propInfo.qz, propInfo.qw));
	}

	/// <summary>
	/// propsDictionary must contain hash, or the indexer throws.
	/// </summary>
	Transform InstantiateProp(int hash, Vector3 position, Quaternion rotation)
	{
		Transform instance = Instantiate (propsDictionary [hash], position, rotation);

		// Uniform draw in [0, 1]; a value below secretSpawnChance attaches a secret spot.
		float spawnRnd = UnityEngine.Random.Range(0.0f, 1.0f);
		if(spawnRnd < secretSpawnChance)
			AttachSecretSpot(instance, instance.position, instance.rotation);

		QueueInstantiatedPropForCollecting (instance);

		return instance;
	}

	void AttachSecretSpot(Transform target, Vector3 position, Quaternion rotation)
	{
		// Needs a ChunkObjectInfo with canBeSecret set on the target itself, and ChunkManager's
		// current chunk must not be named "mainScreenFront".
		ChunkObjectInfo coi  = target.GetComponent<ChunkObjectInfo>();
		if(coi != null && coi.canBeSecret && ChunkManager.Instance.currentChunk.name != "mainScreenFront")
		{
			// The spot is created at the prop's pose but is not its child; it is parented under
			// propsHolder and removed on its own.
			Transform secretSpot = Instantiate(secretSpotPrefab, position, rotation);

			QueueInstantiatedPropForCollecting(secretSpot); 
		}
	}

	public void QueueInstantiatedPropForCollecting(Transform prop)
	{
		// Parenting under propsHolder is what lets DestroyInstantiatedPropsEditor find the prop.
		prop.parent = propsHolder;
		QueuePropForCollecting(prop);
	}

	public void QueuePropForCollecting(Transform prop)
	{
		propsCollector.Add (prop);
	}

	//	-------------------------	Get a random chunk	-------------------------	//
	public int GenRandomChunkHash(BetterList<string> ignoreList, List<int> listOfChunks)
	{
		// The override skips both the random draw and the ignore list.
		if(overrideChunk)
			return chunkOverride.StableHashCode();

		// Keeps drawing until the pool name of the chosen chunk is not in ignoreList, so
		// listOfChunks needs at least one chunk that is not ignored.
		int rnd = UnityEngine.Random.Range(0, listOfChunks.Count);
		while(ignoreList.Contains(GameObjectPool.GetPool(listOfChunks[rnd]).PoolName))
		{
			rnd = UnityEngine.Random.Range(0, listOfChunks.Count);
		}
		
		return listOfChunks[rnd];
	}

	public List<ChunkMap> GetChunkmapCandidates(Difficulty difficulty = Difficulty.Manual)
	{
		// Precedence: the override list first, then the list for the given difficulty, with Manual
		// meaning all maps. The internal lists are returned as they are, not as copies.
		if(overrideChunkMaps)
		{
			return loadedMapsOverride;
		}

		if(difficulty != Difficulty.Manual)
		{
			return mapsByDifficulty[difficulty];
		}

		return allMaps;
	}

	//	-------------------------	Get a random map	-------------------------	//
	public ChunkMap GetRandomMap(BetterList<string> ignoreList)
	{
		// candidates must be non-empty, because Random.Range(0, 0) returns 0 and indexing an empty
		// list throws.
		List<ChunkMap> candidates = FilterIgnoredChunks(GetChunkmapCandidates(Difficulty.Manual), ignoreList);
		int idx = UnityEngine.Random.Range(0, candidates.Count);
		return candidates[idx];
	}
	
	/**
	 * 	GetRandomMap gets a random map for chunk name
	 * 
	 * 	@param chunkHash 	-	the chunkHash for which we need a random map
	 * 
	 * 	@return				-	a random map for the chunkHash passed
	 * */
	public ChunkMap GetRandomMap(int chunkHash)
	{
		// chunkHash must be a key of maps.
		List<ChunkMap> candidates = maps[chunkHash];
		int i = UnityEngine.Random.Range(0, candidates.Count);
		return candidates[i];
	}

	public ChunkMap GetRandomMap(Difficulty difficulty, BetterList<string> ignoreList)
	{
		while(mapHistory.Count > MAX_HISTORY)
			mapHistory.Dequeue();

		List<ChunkMap> candidates = FilterIgnoredChunks(GetChunkmapCandidates(difficulty), ignoreList);
		List<ChunkMap> candidatesWithoutHistory = FilterByHistory(candidates);

		// When every candidate is in the history, the pick falls back to the full list and is not
		// recorded.
		if(candidatesWithoutHistory.Count == 0)
		{
			int i = UnityEngine.Random.Range(0, candidates.Count);
			return candidates[i];
		}
		else
		{
			int i = UnityEngine.Random.Range(0, candidatesWithoutHistory.Count);
			// With MAX_HISTORY 5, recording a sixth name makes the loop below dequeue the oldest
			// one, so five names remain.
			mapHistory.Enqueue(candidatesWithoutHistory[i].name);
			
			while(mapHistory.Count > MAX_HISTORY)
				mapHistory.Dequeue();

			return candidatesWithoutHistory[i];
		}
	}

	//	-------------------------	ChunkMap filtering	-------------------------	//
	List<ChunkMap> FilterIgnoredChunks(List<ChunkMap> source, BetterList<string> ignoreList)
	{
		// Drops maps whose chunkHash equals the hash of any name in ignoreList, and keeps the
		// source order.
		List<ChunkMap> filteredList = new List<ChunkMap>();

		for(int i = 0; i < source.Count; i++)
		{
			bool add = true;
			// The loop condition stops scanning ignoreList at the first match.
			for(int j = 0; j < ignoreList.size && add; j++)
			{
				if(source[i].chunkHash == ignoreList[j].StableHashCode())
					add = false;
			}

			if(add)
				filteredList.Add(source[i]);
		}

		return filteredList;
	}

	/// <summary>
	/// Matches by map name alone, so maps with the same name on different chunks are all excluded
	/// together.
	/// </summary>
	List<ChunkMap> FilterByHistory(List<ChunkMap> source)
	{
		List<ChunkMap> filteredList = new List<ChunkMap>();

		for(int i = 0; i < source.Count; i++)
		{
			if(!mapHistory.Contains(source[i].name))
				filteredList.Add(source[i]);
		}

		return filteredList;
	}

	public ChunkMap GetMapForChunk(int chunkHash, int index)
	{
		// index is the map's position in load order within the chunk's list.
		List<ChunkMap> candidates = maps[chunkHash];
		return candidates[index];
	}
	
	//	-------------------------	Object Destruction methods	-------------------------	//
	public void DestroyPropsBehindPlane (Plane plane, bool iterateAll, bool useIgnoreList, bool rewardMultiKill)
	{
		// Opens a one second window that counts kills from this sweep and from any sweeps that
		// follow within the second.
		if(rewardMultiKill && !isCheckingMultikill)
		{
			StartCoroutine(RewardMultipleKills());
		}
		for(int i = 0; i < propsCollector.Count; i++)
		{
			// Props on the positive side of the plane are kept. Without iterateAll the first kept
			// prop ends the sweep, which assumes the list is in spawn order along the plane.
			if(plane.GetSide(propsCollector[i].position))
			{
				if(iterateAll == false)
					break;
				else
				{
					continue;
				}
			}

			// Amounts to: skip the tag check when useIgnoreList is false, otherwise skip props
			// whose tag is in ignoreList.
			if((useIgnoreList == false) || (useIgnoreList && !ignoreList.Contains(propsCollector[i].tag)))
			{
				Transform pr = propsCollector [i];
				bool mutliKill = false;
				// With rewards on, only props within 50 units of the player are removed; props
				// farther away stay tracked. With rewards off, every matching prop is removed.
				if(rewardMultiKill)
				{
					//we will nor reward him if enemy is too far
					if(Vector3.Distance(player.position, pr.position) < 50f)
					{
						mutliKill = true;
					}
				}
				else
				{
					mutliKill = true;
				}

				if(mutliKill)
				{
					ObjectInfo propInfo = pr.GetComponent<ObjectInfo>();
					
					if(propInfo != null)
					{
						// FX and rewards need a visible renderer; removal below happens either
						// way.
						if(propInfo.objRenderer != null && propInfo.objRenderer.isVisible)
						{
							if(propInfo is EnemyInfo)
							{
								EnemyInfo enemyInfo = propInfo as EnemyInfo;
								// An enemy counts toward the multikill only when its
								// killRewardPool is not empty.
								if(rewardMultiKill && !enemyInfo.killRewardPool.Equals (string.Empty))
								{
									enemyInfo.IncrementStats(1);
									collisionManager.RewardForKilledEnemy(enemyInfo);
									enemyMultiKill ++;
								}

								if(enemyInfo.particleTarget != null)
								{
									fxManager.PlayDestroyFX(propInfo.GetParticleType(), 
									                        enemyInfo.particleTarget.position, 
									                        enemyInfo.particleTarget.rotation, null);
								}
							}
							else
							{
								fxManager.PlayDestroyFX(propInfo.GetParticleType(), pr.position, pr.rotation, null);
							}
						}

						if (propInfo.isPooled)
						{
							// The pool is found from the instance name, so pooled props must keep
							// their prefab's name.
							GameObjectPool.GetPool (pr.name.StableHashCode()).ReleaseInstance (pr);
						}
						else
						{
							Destroy(pr.gameObject);
						}
					}
					else
					{
						Destroy(pr.gameObject);
					}
					propsCollector.RemoveAt (i);
					// RemoveAt shifts the next prop into slot i, so stepping back stops it from
					// being skipped.
					i--;
				}
			}
		}
	}

	/// <summary>
	/// Waits a second while sweeps add to enemyMultiKill, then reports the total and reopens the
	/// window.
	/// </summary>
	IEnumerator RewardMultipleKills()
	{
		isCheckingMultikill = true;
		yield return new WaitForSeconds(1f);
		CollisionManager.instance.RewardMultiKill(enemyMultiKill);
		enemyMultiKill = 0;
		isCheckingMultikill = false;

	}

	/// <summary>
	/// Waits t seconds, then runs a sweep with rewards turned off.
	/// </summary>
	IEnumerator DestroyWithDelay(float t, Plane plane, bool iterateAll, bool useIgnoreList)
	{
		yield return new WaitForSeconds(t);

		DestroyPropsBehindPlane(plane, iterateAll, useIgnoreList, false);
	}

	public ChunkMap GetChunkMapByHash(int chunkHash)
	{
		// Returns the first map loaded for that chunk; throws if the chunk has no maps.
		return maps[chunkHash][0];
	}

	/// <summary>
	/// Both the chunk and the map name must match; returns null when nothing does.
	/// </summary>
	public ChunkMap GetChunkMapByName(string chunkMapName, string chunkName)
	{
		int hash = chunkName.StableHashCode ();
		for(int i = 0; i < allMaps.Count; i++)
		{
			if(allMaps[i].chunkHash == hash && allMaps[i].name == chunkMapName)
				return allMaps[i];
		}
		return null;
	}

	public ChunkMap[] GetChunkMapsByHash(int chunkHash)
	{
		// Returns null both before LoadMaps has run and for unknown chunks, never an empty array.
		if (maps != null)
		{
			if (maps.ContainsKey(chunkHash))
			{
				return maps[chunkHash].ToArray();
			}
			
			return null;
		}
		
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Removal from the list takes effect at once, while Unity destroys the object at the end of
	/// the frame.
	/// </summary>
	void DestroyInstantiatedProp(Transform prop)
	{
		propsCollector.Remove(prop);
		Destroy(prop.gameObject);
	}

	public void DestroyProp(Transform prop, bool fx = false, Transform fxLocation = null, Transform fxParent = null)
	{
		ObjectInfo pi = prop.GetComponent<ObjectInfo>();

		// Props without an ObjectInfo are destroyed as well.
		if (pi == null || !pi.isPooled)
		{
			DestroyInstantiatedProp(prop);
		}
		else
		{
			GameObjectPool.GetPool(prop.name.StableHashCode()).ReleaseInstance(prop);
			propsCollector.Remove(prop);
		}

		if (fx) 
		{
			// FX need an ObjectInfo for the particle type and fall back to the prop's own
			// transform for their position. A destroyed object stays readable until the end of the
			// frame.
			if(pi != null)
			{
				if(fxLocation == null)
				{
					fxLocation = prop.transform;
				}

				if(fxParent == null)
				{
					fxManager.PlayDestroyFX(pi.GetParticleType(), fxLocation.position, fxLocation.rotation, null);
				}
				else
				{
					fxManager.PlayDestroyFX(pi.GetParticleType(), fxLocation.position, fxLocation.rotation, fxParent);
				}
			}
		}
	}

	public void DestroyInstantiatedProps()
	{
		// DestroyProp takes the first element out on each call, so the loop ends once the list is
		// empty.
		while(propsCollector.Count > 0)
		{
			DestroyProp(propsCollector[0], false, null, null);
		}
		// Clearing triggers means each chunk has to be registered again before its triggers are
		// placed.
		triggers.Clear();
	}

	public void DestroyInstantiatedPropsEditor()
	{
		// Destroys every child of propsHolder at once, including ones not tracked in
		// propsCollector.
		while (propsHolder.childCount > 0) 
		{
			DestroyImmediate(propsHolder.GetChild(0).gameObject);
		}
		propsCollector.Clear ();
	}
	
	public bool IsNotFull
	{
		get
		{
			// True while fewer than LIVING_PROPS props are tracked.
			return propsCollector.Count < LIVING_PROPS;
		}
	}

	//	editor use only
	public void AddChunkMap(ChunkMap newChunkMap, int chunkHash)
	{
		// Only maps is updated, so the new map is not in allMaps or mapsByDifficulty, and
		// difficulty or Manual picks never return it.
		if(!maps.ContainsKey(chunkHash))
			maps.Add(chunkHash, new List<ChunkMap>());

		maps[chunkHash].Add(newChunkMap);
	}

	public ChunkInfo[] GetChunkInfos()
	{
		List<ChunkInfo> infos = new List<ChunkInfo>();
		foreach(KeyValuePair<int, Transform> entry in chunksDictionary)
		{
			// Searches the children of each prefab; entries are null for prefabs without a
			// ChunkInfo.
			infos.Add(entry.Value.GetComponentInChildren<ChunkInfo>());
		}
		return infos.ToArray();
	}

	public bool ContainsChunkMap(int chunkHash, string chunkMapName)
	{
		if(maps.ContainsKey(chunkHash))
		{
			List<ChunkMap> chunkMaps = maps[chunkHash];
			for(int i = 0; i < chunkMaps.Count; i++)
			{
				// Compares names exactly; returns false for an unknown chunk.
				if(chunkMaps[i].name.Equals(chunkMapName))
				{
					return true;
				}
			}
		}

		return false;
	}

	public void Refresh()
	{
		// Relies on a GameObject named "Props" holding an InstanceManager. Unlike Load, it skips
		// InitTerrain and leaves loadAO and mapLoadingSource unchanged.
		instance = GameObject.Find("Props").GetComponent<InstanceManager>();
		Debug.Log ("UNITY_EDITOR: got InstanceManager");
		instance.InitChunks ();
		instance.InitProps ();
		instance.LoadMaps ();
		instance.propsCollector = new List<Transform>(1024);
	}

	//	-------------------------	Trigger Behaviour	-------------------------	//
	public void RegisterChunkForTriggers(int id)
	{
		// Throws if the id is already registered, so a chunk must be unregistered or triggers
		// cleared before it is registered again.
		triggers.Add (id, new Dictionary<int, EnemyTriggerBehaviour>());
	}

	public void UnregisterChunkForTriggers(int id)
	{
		// Removing an id that is not present does nothing.
		triggers.Remove (id);
	}
	//	-------------------------	Repository methods	-------------------------	//
	public Dictionary<int, Transform> PropsDictionary
	{
		get
		{
			return propsDictionary;
		}
	}

	//	--------------------	Hash to name method for chunks	-------------------------	//
	public string[] GetChunkNames()
	{
		List<string> names = new List<string>();

		foreach(KeyValuePair<int, Transform> entry in chunksDictionary)
		{
			// Order follows the dictionary's enumeration.
			names.Add (entry.Value.name);
		}

		return names.ToArray();
	}

	public ChunkInfo GetChunkInfo(string chunkName)
	{
		// Reads ChunkInfo from the prefab root only, unlike GetChunkInfos, which searches
		// children; throws for an unknown chunk.
		return chunksDictionary[chunkName.StableHashCode()].GetComponent<ChunkInfo>();
	}

	//	-------------------------	Hash to name method for maps	-------------------------	//
	public string[] GetMapNames(string chunkName)
	{
		List<string> names = new List<string>();
		
		// An unknown chunk yields an empty array rather than an error.
		if(maps.ContainsKey(chunkName.StableHashCode()))
		{
			List<ChunkMap> chunkMaps = maps[chunkName.StableHashCode()];
			for(int i = 0; i < chunkMaps.Count; i ++)
				names.Add (chunkMaps[i].name);
		}
		
		return names.ToArray();
	}
	
	//	editor use only
	public ChunkMap GetChunkMap(string chunkName, int mapIndex)
	{
		// Throws for an unknown chunk or an index out of range.
		return maps[chunkName.StableHashCode()][mapIndex];
	}

	public int MapCount(string chunkName)
	{
		// Throws for an unknown chunk, unlike GetMapNames.
		return maps[chunkName.StableHashCode()].Count;
	}

	//	-------------------------	Hash to name method for terrain	-------------------------	//
	public string[] GetTerrainNames()
	{
		List<string> names = new List<string>();

		for(int i = 0; i < terrains.Length; i++)
			names.Add (terrains[i].name);

		return names.ToArray();
	}
	
	public Texture GetTerrainByHash(int terrainHash)
	{
		// Unknown hashes fall back to the texture named "grass0", which must be in terrains or
		// this throws.
		if(terrainDictionary.ContainsKey(terrainHash))
			return terrainDictionary[terrainHash];
		else
			return terrainDictionary["grass0".StableHashCode()];
	}

	public Transform GetPropByHash(int propHash)
	{
		// Throws for hashes that are not registered.
		return propsDictionary[propHash];
	}

	//	-------------------------	Collectible spawn condition methods	-------------------------	//
	public bool CanSpawnCollectible(string collectibleName)
	{
		for(int i = 0; i < recentCollectibles.Count; i++)
		{
			// A substring test: the name is blocked if it contains any recent base name.
			if(collectibleName.Contains (recentCollectibles[i]))
				return false;
		}

		return true;
	}

	public void MarkSpawnedCollectible(string collectibleName)
	{
		// The base name is the text before the first 'X'; "CoinX3" gives "Coin", and a name with
		// no 'X' is kept whole.
		string[] splitName = collectibleName.Split(new char[] {'X'});
		string clName = splitName[0];

		// With noRecentCollectibles at 2, adding a third name first drops the oldest one.
		if(recentCollectibles.Count >= noRecentCollectibles)
		{
			recentCollectibles.Remove(recentCollectibles[0]);
		}

		recentCollectibles.Add(clName);
	}

	public void ResetRecentCollectibles()
	{
		// Replaces the list, so references to the old list keep its contents.
		recentCollectibles = new List<string>();
	}

	#region searches for prop in loaded chunks
	/// <summary>
	/// Logs a map's name once for each matching prop, so a map holding the hash three times is
	/// logged three times.
	/// </summary>
	[ContextMenu("Search Map for prop")]
	void SearchForProp()
	{
		for(int i = 0; i < allMaps.Count; i++)
		{
			for(int j = 0; j < allMaps[i].props.Length; j ++)
			{
				if(allMaps [i].props [j].hash == propToSearchForInContextMenu)
				{
					Debug.Log(allMaps[i].name);
				}
			}
		}
	}
	#endregion
}
