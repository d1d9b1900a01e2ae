using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Beebyte.Obfuscator.Skip]
public class ChunkManager : MonoBehaviour
{
	#region Static/const

	/// <summary>
	/// Random seed length for the chunk manager
	/// </summary>
	private const int RANDOM_SEED = 3452;
	/// <summary>
	/// How many chunks will we have at the same time?
	/// </summary>
	private const int LIVING_CHUNKS = 3;
	/// <summary>
	/// How many props to create per frame
	/// </summary>
	private const int MAX_PROPADVANCE = 2;
	/// <summary>
	/// How far behind the character should we destroy props?
	/// </summary>
	private const float DESTROYER_OFFSET = 20f;

	// Tutorial must be ID#:Map#swop:Respawn Lane
	public const string CHUNK_TUTORIALCHUNK = "TutorialChunk";
	public const string CHUNK_TUTORIALCHUNK1 = "TutorialChunk1";
	public const string CHUNK_TUTORIALCHUNK2 = "TutorialChunk2";
	public const string CHUNK_T06_TUTORIAL = "T06_Tutorial";
	// Chunk ID list
	public const string CHUNK_FRONT = "mainScreenFront";
	public const string CHUNK_NULL = "nullChunk";
	public const string CHUNK_CHECKPOINT = "CheckPointChunk";
	public const string CHUNK_PARTICLE_TESTING = "ParticleTestingChunk";

	public const string DEFAULT_CHUNK = "E_6";
	public const string CHUNK_T1 = "T01";
	public const string CHUNK_T3 = "T03";
	public const string CHUNK_T5 = "T05";
	public const string CHUNK_T7 = "T07";

	public static ChunkManager Instance { get { return instance; } }
	private static ChunkManager instance;

	#endregion

	#region Public Vars

	[HideInInspector]
	public List<Transform> tubeChunks;

	[HideInInspector]
	public Transform currentChunk;
	
	[HideInInspector]
	public ChunkInfo currentChunkInfo;

	private static int currentChunkPos;

	[HideInInspector]
	public Transform nextChunk;

	public Transform characterRotator;

	public Transform tip;

	public Quaternion CurrentChunkRotation { get { return currentChunkRotation; } }

	#endregion

	#region Private
	/// <summary>
	/// Chunks not to check
	/// </summary>
	BetterList<string> ignoreChunks;
	/// <summary>
	/// Chunks not to check in air
	/// </summary>
	BetterList<string> ignoreChunksAir;
	/// <summary>
	/// The chunk that we are currently decorating
	/// </summary>
	private int propGeneratorChunkIndex;
	/// <summary>
	/// The prop that we are decorating with
	/// </summary>
	private int propGeneratorMapPos;
	private ChunkMap previousMap;
	private ChunkMap theRealCurrentMap;
	/// <summary>
	/// The current map that we are spawning on
	/// </summary>
	private ChunkMap currentMap;
	private InstanceManager instanceManager;
	private GameStateManager gameStateManager;

	private List<ChunkMap> mapList;
	private Queue<ChunkMap> mapQueue;
	private int tutorialChunkIndex;
	
	public string[] tutorial;

	private Quaternion currentChunkRotation;
	private string[] tutorialData;
	private string tutorialChunkName;
	private int tutorialMapIndex;
	private int[] tutorialMapRespawnLane;
	/// <summary>
	/// The running prop loops, stopped before a new one starts
	/// </summary>
	private Coroutine propCreation;
	private Coroutine propDestruction;
	#endregion
	
    public ChunkInfo PropGeneratorChunkInfo
    {
        get
        {
            if (this.propGeneratorChunkIndex >= this.tubeChunks.Count)
            {
                return null;
            }
            return this.tubeChunks[this.propGeneratorChunkIndex].GetComponent<ChunkInfo>();
        }
    }

	/// <summary>
	/// Caches the shared managers and builds both skip lists before any track is placed. The
	/// tutorial starts at index 0 only while the TutorialDone stat is 0; otherwise the index is
	/// pushed past the end so AddToTrack never picks a tutorial chunk.
	/// </summary>
	private void Awake ()
	{
		instance = this;

		instanceManager = InstanceManager.Instance;
		gameStateManager = GameStateManager.Instance;

		ignoreChunks = new BetterList<string>();
		ignoreChunks.Add(CHUNK_TUTORIALCHUNK);
		ignoreChunks.Add(CHUNK_TUTORIALCHUNK1);
		ignoreChunks.Add(CHUNK_TUTORIALCHUNK2);
		ignoreChunks.Add(CHUNK_T06_TUTORIAL);
		ignoreChunks.Add(CHUNK_FRONT);
		ignoreChunks.Add(CHUNK_NULL);
		ignoreChunks.Add(CHUNK_CHECKPOINT);
		ignoreChunks.Add(CHUNK_PARTICLE_TESTING);

		// The air list is the ground list plus the T01/T03/T05/T07 chunks, so those are only
		// picked while the character is not in the flying state.
		ignoreChunksAir = new BetterList<string>();
		ignoreChunksAir.Add(CHUNK_TUTORIALCHUNK);
		ignoreChunksAir.Add(CHUNK_TUTORIALCHUNK1);
		ignoreChunksAir.Add(CHUNK_TUTORIALCHUNK2);
		ignoreChunksAir.Add(CHUNK_T06_TUTORIAL);
		ignoreChunksAir.Add(CHUNK_FRONT);
		ignoreChunksAir.Add(CHUNK_NULL);
		ignoreChunksAir.Add(CHUNK_CHECKPOINT);
		ignoreChunksAir.Add(CHUNK_T1);
		ignoreChunksAir.Add(CHUNK_T3);
		ignoreChunksAir.Add(CHUNK_T5);
		ignoreChunksAir.Add(CHUNK_T7);
		ignoreChunksAir.Add(CHUNK_PARTICLE_TESTING);
		
		tubeChunks = new List<Transform>();
		SetRandomSeed(0, 5000);
		previousMap = null;
		mapList = new List<ChunkMap>();
		// Sized to the full tutorial so RespawnLane can be read by tutorial index; slots stay 0
		// until that tutorial chunk has been placed.
		tutorialMapRespawnLane = new int[tutorial.Length];

		if (StatsManager.GetStat("TutorialDone") == 0)
		{
			tutorialChunkIndex = 0;
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("tutorial:begin");
		}
		else
		{
			tutorialChunkIndex = tutorial.Length;
		}
	}

	void SetRandomSeed (int min, int max)
	{
		UnityEngine.Random.seed = UnityEngine.Random.Range(min, max);
	}
	
	/// <summary>
	/// Places one chunk at the tip, textures it, recycles the oldest chunk once more than
	/// LIVING_CHUNKS exist, and moves the tip to the new chunk's last child. With a null name it
	/// follows the tutorial first, then picks a random map. With includeMap false no map is queued,
	/// so the prop generator index moves past this chunk.
	/// </summary>
	public void AddToTrack (string chunkName = null, bool includeMap = true)
	{
		ChunkMap map = null;
		float zAngle = 0;
		// The map being decorated is recorded before any new map is chosen, so mapList trails the
		// placement by one chunk.
		mapList.Add(currentMap);
		
		if (chunkName == null)
		{
			if (tutorialChunkIndex < tutorial.Length && StatsManager.GetStat("TutorialDone") == 0)
			{
				// Each tutorial entry is "chunk:mapIndex:respawnLane"; int.Parse throws if either
				// number field is missing or not an integer.
				tutorialData = tutorial[tutorialChunkIndex].Split(':');
				tutorialChunkName = tutorialData[0];
				tutorialMapIndex = int.Parse(tutorialData[1]);
				tutorialMapRespawnLane[tutorialChunkIndex] = int.Parse(tutorialData[2]);

				nextChunk = instanceManager.PlaceChunkInstance(tutorialChunkName.StableHashCode(), tip.position, Quaternion.AngleAxis(zAngle, tip.forward) * tip.rotation);
				map = instanceManager.GetChunkMap(tutorialChunkName, tutorialMapIndex); // Tutorial map

				GameAnalyticsSDK.GameAnalytics.NewDesignEvent(string.Format("tutorial:stage:{0}", map.name));

				tutorialChunkIndex++;
			}
			else
			{
				//We generate a random zAngle to spin the chunks by:
				zAngle = (360 / 3) * UnityEngine.Random.Range(0, 3);
				BetterList<string> ignore = null;

				if (CharacterController.Instance.HasState("CharacterFlyingState"))
				{
					ignore = ignoreChunksAir;
				}
				else
				{
					ignore = ignoreChunks;
				}

				if (includeMap)
				{
					map = instanceManager.GetRandomMap(DifficultyManager.Instance.FuzzyDifficulty, ignore);
					//We build a new chunk part, placing it where the last one ended:
					nextChunk = instanceManager.PlaceChunkForMap(map, tip.position, Quaternion.AngleAxis(zAngle, tip.forward) * tip.rotation);

					// A null chunk from PlaceChunkForMap falls back to DEFAULT_CHUNK with a random
					// map of that chunk.
					if (nextChunk == null)
					{
						// Special chunk
						nextChunk = instanceManager.PlaceChunkInstance(DEFAULT_CHUNK.StableHashCode(), tip.position, Quaternion.AngleAxis(zAngle, tip.forward) * tip.rotation);
						map = instanceManager.GetRandomMap(nextChunk.name.StableHashCode());
					}
				}
				else
				{
					nextChunk = instanceManager.PlaceChunkInstance(DEFAULT_CHUNK.StableHashCode(), tip.position, Quaternion.AngleAxis(zAngle, tip.forward) * tip.rotation);
				}
			}
		}
		else
		{
			nextChunk = instanceManager.PlaceChunkInstance(chunkName.StableHashCode(), tip.position, Quaternion.AngleAxis(zAngle, tip.forward) * tip.rotation);

			if (includeMap)
			{
				map = instanceManager.GetRandomMap(nextChunk.name.StableHashCode());
			}
		}
		
		nextChunk.GetComponent<ChunkInfo>().zAngle = zAngle;

		//When we spawn a new chunk we really want to unjustify the texture coordinates
		Renderer chunkRenderer = nextChunk.GetComponent<Renderer>();

		if (chunkRenderer != null)
		{
			// Six repeats around the tube and one repeat per 8 strip sections along it; a strip
			// length of 40 gives a scale of (6, 5).
			Vector2 textureRepeats = new Vector3(6, nextChunk.GetComponent<ChunkInfo>().meshStripLength / 8.0f);
			chunkRenderer.material.SetTextureScale("_MainTex", textureRepeats);
			chunkRenderer.material.SetTextureScale("_SecondTex", textureRepeats);
		}

		instanceManager.RegisterChunkForTriggers(nextChunk.GetInstanceID());

		//Then we reposition the tip at the end of our latest chunk:
		tip.position = nextChunk.GetChild(nextChunk.childCount - 1).position;
		tip.rotation = nextChunk.GetChild(nextChunk.childCount - 1).rotation;

		// When includeMap is true the chunk must have a Renderer, since chunkRenderer is used here
		// without a null check.
		if (includeMap)
		{
			//We then get the right texture for the chunk:
			Texture terrainTexture = instanceManager.GetTerrainByHash(map.textureHash);
			
			//We paint the texture onto the chunk:
			chunkRenderer.material.SetTexture("_MainTex", terrainTexture);
	
			//We paint the secondary chunk onto the end of the old chunk, and it's children:
			if (nextChunk.GetChild(0).childCount > 0)
			{
				nextChunk.GetChild(0).GetChild(0).GetComponent<Renderer>().material.SetTexture("_BlueTex", terrainTexture);
			}
			// The previous chunk's second texture takes the new terrain, so its far end blends
			// into the new chunk.
			if (tubeChunks.Count - 1 >= 0 && tubeChunks[tubeChunks.Count -1].GetComponent<Renderer>() != null)
			{
				tubeChunks[tubeChunks.Count-1].GetComponent<Renderer>().material.SetTexture("_SecondTex", terrainTexture);
			}

            ApplyAOToChunk(nextChunk, map);

			// Mist particles
			EnableMist(nextChunk, map);
	
			// mapQueue is created in Reset, so Reset must run before the first AddToTrack.
			mapQueue.Enqueue(map);
		}
		else
		{
			propGeneratorChunkIndex++;
		}

		//we add it to our tube list
		tubeChunks.Add(nextChunk);

        // When the prop generator has caught up to the newest chunk, decoration starts on the next
        // queued map.
        if (this.propGeneratorChunkIndex >= this.tubeChunks.Count - 1 && this.mapQueue.Count > 0)
        {
            this.StartApplyingNextMap();
        }

		// Removing the oldest chunk shifts every index down by one, so the prop generator index
		// drops with it and may become -1.
		if (tubeChunks.Count > LIVING_CHUNKS)
		{
			instanceManager.UnregisterChunkForTriggers(tubeChunks[0].GetInstanceID());
			GameObjectPool.GetPool(tubeChunks[0].name.StableHashCode()).ReleaseInstance(tubeChunks[0]);
			tubeChunks.RemoveAt(0);
			propGeneratorChunkIndex--;
		}

		if (tubeChunks.Count > 1)
		{
			// Index 1 is the chunk the player is on; index 0 is the one behind. The z spin of each
			// new current chunk adds onto the running rotation.
			currentChunk = tubeChunks[1];
			currentChunkInfo = currentChunk.GetComponent<ChunkInfo>();
			currentChunkRotation = Quaternion.Euler(0, 0, currentChunkInfo.zAngle) * currentChunkRotation;
		}

		// Keeps at most two maps; index 0 is the previous map and index 1 the current one.
		if (mapList.Count == LIVING_CHUNKS)
		{
			mapList.RemoveAt(0);
		}

		if (mapList.Count == 1)
		{
			theRealCurrentMap = mapList[0];
		}
		else
		{
			previousMap = mapList[0];
			theRealCurrentMap = mapList[1];
		}

		if (this.CurrentMapDebugText != null)
		{
			// Get the chunkname for last chunk skin
			ChunkmapAnalytics.Add(this.CurrentMapDebugText);
		}

        // A -1 index means the chunk being decorated was recycled, so decoration restarts at the
        // oldest chunk with the next queued map.
        if (this.propGeneratorChunkIndex < 0)
        {
            this.propGeneratorChunkIndex = 0;
            this.propGeneratorMapPos = 0;

            this.StartApplyingNextMap();
        }
	}

    /// <summary>
    /// Dequeue throws on an empty queue, so callers check the count or rely on a map already being
    /// queued.
    /// </summary>
    private void StartApplyingNextMap()
    {
		currentMap = this.mapQueue.Dequeue();
		InstanceManager.Instance.PlaceTriggersAndSpawners(this.tubeChunks[this.propGeneratorChunkIndex], currentMap);
    }

	private void EnableMist(Transform nextChunk, ChunkMap nextMap)
	{
		ChunkInfo chunkInfo = nextChunk.GetComponent<ChunkInfo>();
		
		// Mist is shown only when the Metal setting is on; otherwise it is always hidden.
		if (chunkInfo.mistParticles == null) return;

		bool metalSettingsOn = AdjustQualitySettings.Instance.MetalEnabled;

		if (metalSettingsOn)
		{
			chunkInfo.mistParticles.startColor = nextMap.mistColor;
			chunkInfo.mistParticles.gameObject.SetActive(nextMap.mist);
		}
		else
		{
			chunkInfo.mistParticles.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Rebuilds the track from scratch.
	/// </summary>
	public void Reset ()
	{
		tip.localPosition = Vector3.zero;
		tip.localRotation = Quaternion.identity;
		propGeneratorChunkIndex = 0;
		propGeneratorMapPos = 0;
		mapQueue = new Queue<ChunkMap>();
		mapList = new List<ChunkMap>();
		currentChunk = null;
		currentChunkRotation = Quaternion.identity;
		bool tutorialNotDone = StatsManager.GetStat("TutorialDone") == 0;

		while (tubeChunks.Count > 0)
		{
			instanceManager.UnregisterChunkForTriggers(tubeChunks[0].GetInstanceID());
			GameObjectPool.GetPool(tubeChunks[0].name.StableHashCode()).ReleaseInstance(tubeChunks[0]);
			tubeChunks.RemoveAt(0);
		}

		if (ForwardMovement.Instance.TutorialProgress >= 0 && tutorialNotDone)
		{
			SetTutorialChunkIndex();
			AddToTrack(CHUNK_FRONT, false);
			AddToTrack(null, true);
		}
		else
		{
			tutorialChunkIndex = 0;
			AddToTrack(CHUNK_NULL, false);
			AddToTrack(CHUNK_FRONT, false);
			// The front chunk must contain a HeroSelection child.
			tubeChunks[tubeChunks.Count - 1].GetComponentInChildren<HeroSelection>().SetSingleton();

			int propMapIndex = tutorialNotDone ? 1 : 0;

			// tubeChunks[1] is the front chunk, since the null chunk sits at index 0.
			PlaceProps(tubeChunks[tubeChunks.Count - 1], instanceManager.GetMapForChunk(tubeChunks[1].name.StableHashCode(), propMapIndex));
		}

		if (tutorialNotDone)
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("tutorial:begin");

		// First chunk after front chunk
		AddToTrack(null, true);
		SetRandomSeed(0, 5000);
		instanceManager.StopAllCoroutines();
	}

	public void StartPropCreation ()
	{
		if (propCreation != null)
			this.StopCoroutine(propCreation);
		propCreation = StartCoroutine(CreateProps());
	}

	public void StartPropDestruction ()
	{
		if (propDestruction != null)
			this.StopCoroutine(propDestruction);
		propDestruction = StartCoroutine(DestroyProps());
	}

	public static void PutTransformOnChunk (Transform target, Transform chunk, float percent)
	{
		// A chunk's children are section markers; n children give n - 1 sections, and percent 0..1
		// maps across them.
		int numSections = chunk.childCount - 1;
		// With 11 markers and percent 0.35, the position is section 3, 50% of the way to marker 4.
		// Percent 1 would ask for a marker past the end.
		int chunkPos = Mathf.FloorToInt(percent * numSections);
		
		//We put the character on the position and rotation of the front face of the specific chunk:
		target.position = InterpLinearChunkPos(chunk, percent, chunkPos, numSections);
		target.rotation = InterpLinearChunkRot(chunk, percent, chunkPos, numSections);
	}
	
	public static void PutPlayerOnChunk (Transform target, Transform chunk, float percent)
	{
		int numSections = chunk.childCount - 1;
		// Also records the section in a static field, which ChunkCast starts scanning from.
		currentChunkPos = Mathf.FloorToInt(percent * numSections);
		
		//We put the character on the position and rotation of the front face of the specific chunk:
		target.position = InterpLinearChunkPos(chunk, percent, currentChunkPos, numSections);
		target.rotation = InterpLinearChunkRot(chunk, percent, currentChunkPos, numSections);
	}
	
	private static Quaternion InterpLinearChunkRot (Transform chunk, float t, int pos, int numSections)
	{
		float percent = t * numSections - pos;
		return Quaternion.Lerp(chunk.GetChild(pos).rotation, chunk.GetChild(pos + 1).rotation, percent);
	}

	private static Vector3 InterpLinearChunkPos (Transform chunk, float t, int pos, int numSections)
	{
		float percent = t * numSections - pos;
		return Vector3.Lerp(chunk.GetChild(pos).position, chunk.GetChild(pos + 1).position, percent);
	}
	
	/// <summary>
	/// Places up to two props per call from the current map, moving to the next chunk and map when
	/// the map's props run out.
	/// </summary>
	private void AdvanceProps ()
	{
		if (this.currentMap == null)
		{
			this.propGeneratorMapPos = 0;
			this.propGeneratorChunkIndex++;
			this.StartApplyingNextMap();
			return;
		}
		// First loop through the chunks
		if (this.propGeneratorChunkIndex >= this.tubeChunks.Count)
			return;

		// Start creating props
		for (int i = 0; i < MAX_PROPADVANCE; i++)
		{
			if (this.propGeneratorMapPos >= this.currentMap.props.Length)
			{
				this.propGeneratorMapPos = 0;
				this.propGeneratorChunkIndex++;

				if (this.propGeneratorChunkIndex >= this.tubeChunks.Count)
					break;
				this.StartApplyingNextMap();
			}

			this.PlaceProp(this.tubeChunks[this.propGeneratorChunkIndex], ref this.currentMap.props[this.propGeneratorMapPos], this.currentMap);
			this.propGeneratorMapPos++;
		}
	}

    //Prop events
    public void PlaceProp(Transform chunk, ref PropInfo propInfo, ChunkMap map)
    {
        // A prop with chance 1 is always placed; one with chance 0 is placed only when
        // Random.value returns exactly 0.
        float rand = UnityEngine.Random.value;
		if (rand <= propInfo.chance)
		{
			instanceManager.PlacePropInstance (ref propInfo, chunk, map);
		}
    }

    public void PlaceProps(Transform chunk, ChunkMap map)
    {
		if (map != null)
		{
	        for (int i = 0; i < map.props.Length; i++)
	        {
				this.PlaceProp(chunk, ref map.props[i], map);
	        }
		}
    }

    public void PlacePropInEditor(Transform chunk, ref PropInfo propInfo)
    {
        InstanceManager.Instance.PlacePropInstanceInEditor(ref propInfo, chunk);
    }

    public void PlacePropsInEditor(Transform chunk, ChunkMap map)
    {
        for (int i = 0; i < map.props.Length; i++)
        {
            this.PlacePropInEditor(chunk, ref map.props[i]);
        }
    }

	IEnumerator CreateProps ()
	{
		while (true)
		{
			//If there's room in the pool:
			if (instanceManager.IsNotFull)
			{
				// An exception is logged by message only, so the loop keeps running after it.
				try
				{
					AdvanceProps();
				}
				catch (System.Exception exc)
				{
					Debug.LogError(exc.Message);
				}
			}

			yield return new WaitForEndOfFrame();
		}
	}

	IEnumerator DestroyProps ()
	{
		while (true)
		{
			// Props more than DESTROYER_OFFSET units behind the character are removed every frame.
			instanceManager.DestroyPropsBehindPlane(new Plane(characterRotator.forward, characterRotator.position - characterRotator.forward * DESTROYER_OFFSET), false, false, false);

			yield return null;
		}
	}

	public void DestroyProps(float offset, bool useIgnoreList = false, bool rewardMultiKill = false)
	{
		instanceManager.DestroyPropsBehindPlane(new Plane(characterRotator.forward, characterRotator.position - characterRotator.forward * offset), true, useIgnoreList, rewardMultiKill);
	}

	public void ApplyAOToChunk(Transform chunk, ChunkMap map)
	{
		if (map.aoData != null)
		{
			// aoData is applied to the mesh's vertex colours, so it must decode to one colour per
			// vertex.
			chunk.GetComponent<MeshFilter>().mesh.colors32 = ChunkMap.ByteArrayToColor32Array(map.aoData);
		}
	}

    public void ApplyAOToChunkInEditor(Transform chunk, ChunkMap map)
    {
        Color32[] colors = new Color32[map.aoData.Length];

        for (int i = 0; i < colors.Length; i++)
        {
            // Ambient occlusion is stored in alpha only; the RGB channels are zero.
            colors[i] = new Color32(0, 0, 0, map.aoData[i]);
        }

        chunk.GetComponent<MeshFilter>().sharedMesh.colors32 = colors;
    }

    public void ClearAOInEditor(Transform chunk)
    {
        chunk.GetComponent<MeshFilter>().sharedMesh.colors32 = null;
    }

	/// <summary>
	/// Casts a ray ahead of the character using the current chunk walls
	/// </summary>
	/// <param name="start">Start of ray</param>
	/// <param name="distance">Distance to from the start to check</param>
	/// <param name="hit">The closest hit</param>
	public void ChunkCast (Vector3 start, int distance, out RaycastHit hit, int step)
	{
		ChunkInfo info = currentChunk.GetComponent<ChunkInfo>();

        //Start this from the current chunk position + 1 chunk
        int chunkPos = currentChunkPos + 1;
			
		//Assume we are not hitting anything:
		hit = new RaycastHit();
		
		//Initial starting point:
		Vector3 prevPoint = start;
		Vector3 endPoint;
		
		//Scan ahead until we hit the distance:
		distance = chunkPos + distance;

		// Cancels the track's running spin and applies the lane angle, so the normal points toward
		// the character's lane.
		Quaternion normalized = Quaternion.Euler(0, 0, -currentChunkRotation.eulerAngles.z);
		Quaternion angle = Quaternion.Euler(0, 0, CharacterController.Instance.CurrentLaneAngle);

		// Scan the chunk
		do
		{
			chunkPos += step;

			//We never go beyond the end of the chunk:
			if (chunkPos >= info.meshStripLength) { chunkPos = info.meshStripLength - 1; }
			
			//Let's pull the current chunk segment:
			Transform chunkSegment = currentChunk.GetChild(chunkPos);

			Vector3 normal = chunkSegment.rotation * normalized * angle * Vector3.up;
			
			//We want to trace ahead a little way:
			endPoint = chunkSegment.position + normal * 5.2f;
			
			//We scan to see if we hit anything in that direction:
			Physics.Linecast(prevPoint, endPoint, out hit);
			Debug.DrawLine(prevPoint, endPoint, Color.red, 60);
			
				//Store the up position for the next test:
			prevPoint = endPoint;

		//While we are not hitting anything, and we aren't at distance, and we aren't at the end of our current chunk we keep scanning:
		} while (hit.transform == null && (chunkPos <= distance && chunkPos != info.meshStripLength - 1));
	}

	public string CurrentMapDebugText { get { return theRealCurrentMap == null ? null : theRealCurrentMap.name; } }

	public string PreviousMapDebugText { get { return previousMap == null ? null : string.Format("{0}", previousMap.name); } }

	public string CurrentPlayerMap { get { return previousMap == null ? string.Empty : previousMap.name; } }

	public void SetTutorialChunkIndex ()
	{
		// The tutorial index is clamped to the valid range of the tutorial array.
		tutorialChunkIndex = NGUIMath.ClampIndex(ForwardMovement.Instance.TutorialProgress, tutorial.Length);
	}

    public int RespawnLane(int index)
    {
        return tutorialMapRespawnLane[index];
    }

	public Transform SpawnObjectOnChunk(int propHash, ref PropInfo propInfo, Transform chunk, float position01, Quaternion? rotation = null, Space space = Space.Self, bool useObjectPool = false)
	{
		 // The object is always spawned on currentChunk; the chunk argument is not used.
		 Transform spawnedObject = instanceManager.SpawnPropInstance(propHash, ref propInfo, currentChunk, useObjectPool, true);
		SpawnedObject spawn = spawnedObject.GetComponent<SpawnedObject>();
		spawn.enabled = true;
		spawn.chunk = currentChunk;
		spawn.position01 = position01;
		spawn.Initialize();
		PutTransformOnChunk(spawnedObject, spawn.chunk, spawn.position01);
		
		if(rotation != null){
			switch (space){
			case Space.World:
				// Rotation is applied to the first child, so the spawned prop must have at least
				// one child.
				spawnedObject.GetChild(0).rotation = rotation.Value;
				break;
			case Space.Self:
				spawnedObject.GetChild(0).localRotation = rotation.Value;
				break;
			}
		}


		return spawnedObject;
	}
}
