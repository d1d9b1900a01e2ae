/*
 * Base for abilities. Activate works only while the game is in GameRunningState: it marks the
 * ability active and on cooldown, then runs the subclass's TransitionIn alongside TransitionOut.
 * TransitionOut waits duration[Level], clears the active flag and starts the cooldown wait, so the
 * ability can be used again duration plus cooldown seconds after activation. Reset and a new
 * Activate stop all coroutines, which cancels any pending transition or cooldown.
 */
using UnityEngine;
using System.Collections;
using Beebyte.Obfuscator; 

/// <summary>
/// Base class for all ability scripts
/// </summary>
[Skip]
public abstract class Ability : MonoBehaviour {

	public string id;

	protected bool isActive = false;
	protected bool isOnCooldown = false;

	public float[] duration;
	public float cooldown;

	public AudioClip abilityActiveSound;

	protected AnimationManager animationManager;

	CharacterController characterContr;
	/// <summary>
	/// Fetches CharacterController.Instance on first use; the setter is empty, so assignments to it
	/// are ignored.
	/// </summary>
	protected CharacterController charContr {
		get{
			if(characterContr == null){
				characterContr = CharacterController.Instance;
			}
			return characterContr;
		}
		set{}
	}

    #region initialisation
	public virtual void Awake () {
		isActive = false;
		isOnCooldown = false;
	}

	public bool IsActive
	{
		get{ return isActive; }
	}

	protected virtual void Start () {
		animationManager = AnimationManager.Instance;
	}

	/// <summary>
	/// Reset state
	/// </summary>
	public virtual void Reset () {
		StopAllCoroutines ();

		isActive = false;
		isOnCooldown = false;
	}
    #endregion

	/// <summary>
	/// Activate the ability
	/// </summary>
	public virtual void Activate (bool increaseStat = true) 
	{
		if (GameStateManager.Instance.State is GameRunningState) 
		{
			StopAllCoroutines ();

			isActive = true;
			isOnCooldown = true;
			StartCoroutine (TransitionIn ());
            StartCoroutine(TransitionOut());
		}
	}
	protected abstract IEnumerator TransitionIn();

	protected virtual IEnumerator TransitionOut () 
	{
		// Level is 0 here, so duration needs at least one element; a subclass that overrides Level
		// indexes further into the array.
		yield return new WaitForSeconds (duration[Level]);

		isActive = false;
		StartCoroutine (WaitForCooldown (cooldown));
	}

	protected IEnumerator WaitForCooldown (float cooldownTime) 
	{
		yield return new WaitForSeconds (cooldownTime);
		isOnCooldown = false;
	}

	public void SetCooldown (float cooldownTime)
	{
		isOnCooldown = true;
		StartCoroutine (WaitForCooldown (cooldownTime));
	}

	protected virtual int Level
	{
		get { return 0; }
	}
}
