/*
 * Lays a trail of soulgem pickups ahead along the tube by moving a spawner from the player's
 * current chunk position through successive chunks. Each frame it advances that position, drops a
 * soulgem every soulgemSpacing of travelled distance, and randomly rolls left or right by
 * LANE_ANGLE so the trail weaves between lanes. StartCoinTrail must run before Update does
 * anything, because travelDistance stays 0 until then. This object's transform is the laner, which
 * only rolls; its parent is the pivot, which is placed on the chunk. When no next chunk exists the
 * spawner pauses, and Reset ends the trail once the requested distance is covered.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinTrailSpawner : MonoBehaviour
{
	public const float LANE_ANGLE_MIN = 10.0f;
	public const float LANE_ANGLE = 30.0f;
	
	public GameObject soulgemPefab;
	public Transform spawner;

	public float spawnerSpeed = 20;
	public float laneTransitionTime = 1.0f;
	public float minStayOnLaneDuration = 0.5f;
	public float maxStayOnLaneDuration = 1.0f;
	public float soulgemSpacing = 1.0f;
	public LeanTweenType trailEase;

	int[] direction = { -1, 1 };
	float travelDistance = 0;
	float currentTraveledDistance = 0;
	float lastSpawnedSoulgemDistance = 0;
	bool waitingForNewChunk = false;
	Transform spawnerPivot;
	Transform spawnerLaner;
	Transform travelChunk;
	float travelChunkProgress = 0;
	bool onNewChunk = false;
	float stayOnLaneDuration = 0;
	float currentLaneDuration = 0;
	Vector3 currentRotationTarget;
	
	static CoinTrailSpawner instance = null;
	public static CoinTrailSpawner Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
		spawnerLaner = transform;
		spawnerPivot = spawnerLaner.parent;
	}
	
	public void StartCoinTrail(float distance)
	{
		// Reset runs first so counters, the dwell timer and any running lane tween from an earlier
		// trail are cleared before the new distance is set.
		Reset();
		travelDistance = distance;
		
		travelChunk = ChunkManager.Instance.currentChunk;
		travelChunkProgress = ForwardMovement.Instance.CurrentPosition01;
		
		ChunkManager.PutTransformOnChunk(spawnerPivot, travelChunk, travelChunkProgress);
		SyncronizeSpawnerWithPlayer();
	}

	void Update()
	{
		if (!(GameStateManager.Instance.State is GameRunningState))
			return;

		if(!waitingForNewChunk && travelDistance > 0 && currentTraveledDistance < travelDistance)
		{
			// Progress is a 0..1 fraction of the chunk, and each child counts as one unit of
			// length, so with speed 20, 10 children and a 0.05 s frame, progress gains 0.1 while
			// distance gains 1.
			travelChunkProgress += ((spawnerSpeed/travelChunk.childCount) * Time.deltaTime);
			currentTraveledDistance += spawnerSpeed * Time.deltaTime;
			
			if(travelChunkProgress > 1.0f)
			{
				onNewChunk = true;
				// Subtracting 1 rather than zeroing keeps the overshoot, so 1.05 carries over as
				// 0.05 into the next chunk.
				travelChunkProgress--;
				List<Transform> chunkList = ChunkManager.Instance.tubeChunks;
				int chunkIndex = chunkList.IndexOf(travelChunk);
				chunkIndex++;
				
				if(chunkIndex < chunkList.Count)
				{
					travelChunk = chunkList[chunkIndex];
				}
				else
				{
					// No later chunk is loaded yet, so advancing stops until the check further
					// down finds one; progress has already wrapped.
					waitingForNewChunk = true;
					return;
				}
			}
			
			ChunkManager.PutPlayerOnChunk(spawnerPivot, travelChunk, travelChunkProgress);
			
			if(onNewChunk)
			{
				onNewChunk = false;
				// Entering a chunk counter-rotates the laner about its own forward axis by that
				// chunk's zAngle.
				float zAngle = travelChunk.GetComponent<ChunkInfo>().zAngle;
				spawnerLaner.rotation = Quaternion.AngleAxis(-zAngle, spawnerLaner.forward) * spawnerLaner.rotation;
			}

			Laner();
			CheckSpacingSpawn();
		}

		if(waitingForNewChunk)
		{
			int chunkIndex = ChunkManager.Instance.tubeChunks.IndexOf(travelChunk);
			chunkIndex++;
			if(chunkIndex < ChunkManager.Instance.tubeChunks.Count)
			{
				travelChunk = ChunkManager.Instance.tubeChunks[chunkIndex];
				waitingForNewChunk = false;
			}
		}
		
		if(travelDistance > 0 && currentTraveledDistance >= travelDistance)
		{
			Reset();
		}
	}
	
	public void Reset()
	{
		travelDistance = 0;
		currentTraveledDistance = 0;
		lastSpawnedSoulgemDistance = 0;
		waitingForNewChunk = false;
		stayOnLaneDuration = UnityEngine.Random.Range(minStayOnLaneDuration, maxStayOnLaneDuration);
		currentLaneDuration = 0;
		StopLanerTween();
		spawnerLaner.localRotation = Quaternion.identity;
	}

	void CheckSpacingSpawn()
	{
		// Spawns at most one gem per frame; with spacing 1, travelled 3.2 and last 2.1, a gem is
		// placed and the mark moves to 3.2.
		if(currentTraveledDistance - lastSpawnedSoulgemDistance >= soulgemSpacing)
		{
			GameObject newSoulgem = Instantiate(soulgemPefab, spawner.position, spawner.rotation);
			InstanceManager.Instance.QueueInstantiatedPropForCollecting(newSoulgem.transform);
			lastSpawnedSoulgemDistance = currentTraveledDistance;
		}
	}

	void StopLanerTween()
	{
		LeanTween.cancel(spawnerLaner.gameObject);
	}

	void TweenLanerToTarget(Vector3 targetRotation)
	{
		LeanTween.rotateLocal(spawnerLaner.gameObject, targetRotation, laneTransitionTime).
			setEase(trailEase).setOnComplete(OnLaneSwitchFinised);
	}

	void Laner()
	{
		// Estimates the chunk progress at the end of a lane switch; with progress 0.7, speed 20,
		// 40 children and a 1 s transition it is 1.2, so no switch starts this close to the
		// chunk's end.
		float tweenRatio = travelChunkProgress + ((spawnerSpeed/travelChunk.childCount) * laneTransitionTime);
		
		if(!LeanTween.isTweening(spawnerLaner.gameObject) && tweenRatio < 1.0f)
		{
            // Dwell time only accumulates while the laner is idle and a switch could still finish
            // on this chunk.
            currentLaneDuration += Time.deltaTime;
			if(currentLaneDuration > stayOnLaneDuration)
			{
				// Random.Range with int bounds 0 and 2 yields index 0 or 1, so the target adds -30
				// or +30 degrees to the current local roll.
				currentRotationTarget = new Vector3(0,0,LANE_ANGLE*direction[UnityEngine.Random.Range(0,2)]) + spawnerLaner.localEulerAngles;
				TweenLanerToTarget(currentRotationTarget);
			}
		}
	}
	
	void OnLaneSwitchFinised()
	{
		stayOnLaneDuration = UnityEngine.Random.Range(minStayOnLaneDuration, maxStayOnLaneDuration);
		currentLaneDuration = 0;
	}

    void SyncronizeSpawnerWithPlayer()
    {
        // Matches the laner roll to the player's lane angle relative to the current chunk's own z
        // rotation.
        spawnerLaner.localRotation = Quaternion.Euler(new Vector3(0, 0, CharacterController.Instance.CurrentLaneAngle - ChunkManager.Instance.CurrentChunkRotation.eulerAngles.z));
    }
}
