/*
 * A projectile that, once initialized, emits waveLength pieces one after another, cycling through
 * wavePiece with a pause between pieces scaled by game speed. In object mode it spawns props at
 * the pivot; in projectile mode it spawns projectiles at the player's current position on the
 * current chunk. Either loop stops early if the character is dead or its chunk is inactive, then
 * ReadyForDestruction is called. Initialize also plays an impact sound and starts any attached
 * looping audio at the effects volume.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beebyte.Obfuscator;

public class Wave : Projectile
{
	[SkipAttribute]
	public enum WaveType
	{
		SpawnObjectsAtProjectile,
		SpawnProjectilesAtProjectile
	}


	public int waveLength;
	int currentWaveLength;

	public float initialDelay;
	public float delay;
	public GameObject[] wavePiece;

	public Transform pivot;
	public WaveType waveType;

	List<GameObject> spawnedPieces;
	int wavePieceIndex;

	public float loopAudioVolume = 1;
	public bool playImpactOnAwake = true;

	void Start()
	{
	}

	public override void Initialize()
	{
		base.Initialize();
		
		wavePieceIndex = 0;
		spawnedPieces = new List<GameObject>();
		
		switch(waveType)
		{
			case WaveType.SpawnObjectsAtProjectile:
				StartCoroutine(AdvanceWaveOfObjects());
				break;
			case WaveType.SpawnProjectilesAtProjectile:
				StartCoroutine(AdvanceWaveOfProjectiles());
				break;
		}

		if (playImpactOnAwake)
		{
			AudioManager.instance.PlayProjectileImpact (GetComponent<ProjectileInfo>(), ObjectMaterial.MaterialTypes.Unknown);
		}

		if(GetComponent<AudioSource>())
		{
			// The effects volume runs 0 to 100, so a loop volume of 0.8 at effects 50 plays at
			// 0.4.
			GetComponent<AudioSource>().volume = loopAudioVolume * (AudioManager.instance.GetEffectsVolume() / 100f);
			GetComponent<AudioSource>().Play();
		}
	}

	IEnumerator AdvanceWaveOfObjects()
	{
		currentWaveLength = waveLength;
		
		yield return new WaitForSeconds(initialDelay);
		
		while(currentWaveLength > 0 && !CharacterController.Instance.HasState("CharacterDeadState"))
		{
			currentWaveLength--;

			// In this mode an inactive chunk ends the wave immediately, skipping the audio fade
			// below.
			if (!chunk.gameObject.activeSelf)
			{
				ReadyForDestruction();
				yield break;
			}
			spawnedPieces.Add(InstanceManager.Instance.SpawnPropInstance(wavePiece[wavePieceIndex].name.StableHashCode(), pivot.position, pivot.rotation, true, false).gameObject);
			// The modulo wraps the index, so with three pieces the order is 0, 1, 2, 0.
			wavePieceIndex = (wavePieceIndex + 1) % wavePiece.Length;
			
			// Higher game speed shortens the gap: a delay of 0.5 at speed 2 waits 0.25 s.
			yield return new WaitForSeconds(delay / DifficultyManager.instance.GameSpeed);
		}
		
		if(GetComponent<AudioSource>())
		{
			// Fades the loop to silence over 0.2 s, but ReadyForDestruction is called right away
			// without waiting for the fade.
			LeanTween.value(gameObject, (float x) =>
			{
				GetComponent<AudioSource>().volume = x;
			}, GetComponent<AudioSource>().volume, 0f, 0.2f);
		}

		ReadyForDestruction();
	}

	IEnumerator AdvanceWaveOfProjectiles()
	{
		currentWaveLength = waveLength;
		
		yield return new WaitForSeconds(initialDelay);
		
		while(currentWaveLength > 0 && !CharacterController.Instance.HasState("CharacterDeadState"))
		{
			// Unlike object mode, this break still reaches ReadyForDestruction.
			if (!chunk.gameObject.activeSelf)
				break;
			
			currentWaveLength--;

			// Placement ignores the pivot and uses the player's chunk, position and camera
			// rotation; propInfo is passed by ref from the prefab's Projectile component.
			ChunkManager.Instance.SpawnObjectOnChunk(wavePiece[wavePieceIndex].name.StableHashCode(), ref wavePiece[wavePieceIndex].GetComponent<Projectile>().propInfo, 
				ChunkManager.Instance.currentChunk, ForwardMovement.Instance.CurrentPosition01, CharacterController.Instance.cameraRotator.rotation, Space.World, true);
			wavePieceIndex = (wavePieceIndex + 1) % wavePiece.Length;
			
			yield return new WaitForSeconds(delay / DifficultyManager.instance.GameSpeed);
		}
		
		ReadyForDestruction();
	}
}
