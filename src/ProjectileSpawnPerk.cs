/*
 * At most once per cooldownTime, waits delay seconds, then spawns projectileSource on the current
 * chunk at the character's forward position with the camera's rotation. It plays the spawned
 * object's audio if it has any.
 */
using UnityEngine;
using System.Collections;
public class ProjectileSpawnPerk : WeaponPerk
{
	public GameObject projectileSource;
	private float timePreviouslyUsed;
	public float cooldownTime;
	
	public float delay;

	public override void ApplyPerk ()
	{
		// timePreviouslyUsed starts at 0, so the first use is blocked only while Time.time is
		// under cooldownTime.
		if (Time.time - timePreviouslyUsed < cooldownTime)
			return;
				
		timePreviouslyUsed = Time.time;
		StartCoroutine (Throw());
	}
	
	IEnumerator Throw()
	{
		yield return new WaitForSeconds (delay);
	  Transform tr = ChunkManager.Instance.SpawnObjectOnChunk (projectileSource.name.StableHashCode (), 
		                                    ref projectileSource.GetComponent<Projectile> ().propInfo,
		                                    ChunkManager.Instance.currentChunk,
		                                    ForwardMovement.Instance.CurrentPosition01,
		                                    CharacterController.Instance.cameraRotator.rotation); //Acho que é melhor que use a rotacao da camera para nao buggar nas descidas
		
		AudioSource aSrc = tr.GetComponent<AudioSource> ();
		if (aSrc != null)
		{
			aSrc.Play ();
		}
	}
}
