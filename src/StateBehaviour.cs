/*
 * Base for character states. TransitionIn enables the component and fills any unassigned manager
 * reference from its singleton, and TransitionOut disables it. Unity calls Update only on enabled
 * behaviours, so the enabled flag decides whether a state's per-frame work runs.
 */
using UnityEngine;

/// <summary>
/// Base state behaviour, triggered to activate the character actions and behaviours.
/// </summary>
public abstract class StateBehaviour : MonoBehaviour
{
    public AudioManager audioManager;

    public CharacterController characterController;

    public GameStateManager gameStateManager;

    public Transform charactersHolder;

    public AnimationManager animationManager;

    public FXManager fxManager;

    public CollisionManager collisionManager;

	public virtual void TransitionIn()
	{
		enabled = true;
        // References set in the Inspector are kept and only null ones fall back to singletons, so
        // subclasses must call base.TransitionIn before using them.
        if (audioManager == null)
        {
            audioManager = AudioManager.instance;
        }

        if (characterController == null)
        {
            characterController = CharacterController.Instance;
        }

        if (gameStateManager == null)
        {
            gameStateManager = GameStateManager.Instance;
        }

        if (charactersHolder == null)
        {
            charactersHolder = HeroManager.Instance.charactersHolder.transform;
        }

        if (animationManager == null)
        {
            animationManager = AnimationManager.Instance;
        }

        if (fxManager == null)
        {
            fxManager = FXManager.Instance;
        }

        if (collisionManager == null)
        {
            collisionManager = CollisionManager.instance;
        }
	}

	public virtual void TransitionOut()
	{
		enabled = false;
	}

    public virtual void Update()
    {
    }
}
