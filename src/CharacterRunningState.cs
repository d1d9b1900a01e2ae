/*
 * Keeps the character's holder on the ground while running. TransitionIn casts a ray down against
 * the Platform layer to choose the starting mode: on land starts the run animation, in air starts
 * the finish-jump animation and a short window for a rejump. Each Update casts the ray again. On
 * land, it moves the holder toward a fixed distance above the hit platform, or back to the default
 * model height. In air, it lowers the holder at fallSpeed until it would pass the default height
 * or finds a platform, then plays the landing sound and switches to on land.
 */
using System;
using System.Collections;
using UnityEngine;
using Ixviren.Animation;

/// <summary>
/// State handling the main character running on the ground.
/// </summary>
public class CharacterRunningState : StateBehaviour
{
	[Beebyte.Obfuscator.Skip]
	private enum RunningState
    {
        OnLand,
        InAir
    }

    private const float SHADOW_OFFSET = 0.1f;
    private const float RAYCAST_OFFSET = 1f;

    /// <summary>
    /// Holder height and default height are floats that rarely match exactly, so they count as
    /// equal within this margin.
    /// </summary>
    private const float errorToleration = 0.001f;

    private RunningState runningState;

	/// <summary>
	/// rch and hitPlatform hold the latest downward raycast and are refreshed in TransitionIn and
	/// in every Update.
	/// </summary>
	private RaycastHit rch;
	private bool hitPlatform;

    /// <summary>
    /// RayCast lenght to detect platform to check if Runner is on land.
    /// </summary>
    private float hitPlatformRayLenght = 1.4f;

    /// <summary>
    /// Speed of the fall to bring the character back on the ground.
    /// </summary>
    private float fallSpeed = 13f;

    /// <summary>
    /// Gets whether the character is on the ground when running state is on
    /// </summary>
    public bool HasCharacterOnLand
    {
        get
        {
            return runningState == RunningState.OnLand;
        }
    }

	public override void TransitionIn()
	{
        base.TransitionIn();

        characterController.shouldMoveChar = true;
		fxManager.ShowCharacterParticles(FXManager.CharacterParticlesType.Running);
		
		//HandleCharacterPose
		hitPlatform = Physics.Raycast(characterController.raycastStart.position, -charactersHolder.up, out rch, hitPlatformRayLenght, 1 << LayerMask.NameToLayer("Platform"));
		// The character counts as landed if its height is within 0.001 of the default or a
		// platform lies within 1.4 units below the ray start.
		if (Math.Abs(charactersHolder.localPosition.y - characterController.defaultPlayerModelY) < errorToleration || hitPlatform)
		{
            runningState = RunningState.OnLand;
			RunCommand rc = new RunCommand (0.3f);
			animationManager.ExecuteCommand (rc);
		}
		else
		{
            runningState = RunningState.InAir;
            // Stopping by name before starting prevents a repeated transition from leaving two
            // delayed rejump checks running.
            StopCoroutine("DelayJumpEnd");
            StartCoroutine("DelayJumpEnd");

			// Cleared here so that only a rejump flagged during the 0.2 s window of DelayJumpEnd
			// sends the character back into the jumping state.
			characterController.rejumpUsed = false;
		}
	}

    [Beebyte.Obfuscator.Skip]
    IEnumerator DelayJumpEnd()
    {
        FinishJumpCommand fjc = new FinishJumpCommand();
        animationManager.ExecuteCommand(fjc);

        yield return new WaitForSeconds(.2f);
        // If a rejump was flagged while waiting, it uses up rejump availability and hands control
        // to the jumping state.
        if (characterController.rejumpUsed)
        {
            characterController.SetRejumpAvailability(false);
            characterController.rejumpUsed = false;
            characterController.SwitchState("CharacterJumpingState");
        }
    }

    public override void Update()
	{
		hitPlatform = Physics.Raycast(characterController.raycastStart.position, -charactersHolder.up, out rch, hitPlatformRayLenght, 1 << LayerMask.NameToLayer("Platform"));
		switch(runningState)
		{
		case RunningState.OnLand:
			//HandleHitGround
	        if (hitPlatform)
			{
                // Moves the holder by the gap between 1 and the hit distance: a hit at 1.2 gives
                // -0.2 (down), and a hit at 0.9 gives +0.1 (up).
                float newY = 1f - rch.distance; //placeholder character distance is 1f from Platform;
                charactersHolder.Translate(0f, newY, 0f, Space.World);

				characterController.rejumpUsed = false;
			}
			else
			{
				//HandleFall
				if (charactersHolder.localPosition.y != characterController.defaultPlayerModelY)
				{
					charactersHolder.localPosition = new Vector3(0f, characterController.defaultPlayerModelY, 0f);
				}
			}
			break;
		case RunningState.InAir:
			//HandleFall
			if ((charactersHolder.localPosition.y - fallSpeed * Time.deltaTime >= characterController.defaultPlayerModelY) && !hitPlatform)
            {
                charactersHolder.Translate(new Vector3(0f, -fallSpeed * Time.deltaTime, 0f), Space.Self);
            }
            else
            {
                audioManager.PlayLand();
                runningState = RunningState.OnLand;
                // On a platform landing the height is left to the on-land branch on later frames,
                // and no queued run command is issued.
                if (!hitPlatform)
                {
                    charactersHolder.localPosition = new Vector3(0f, characterController.defaultPlayerModelY, 0f);
                    RunQueuedCommand rqc = new RunQueuedCommand(SHADOW_OFFSET);
                    animationManager.ExecuteCommand(rqc);
                }
            }
            break;
		}
	}

	public override void TransitionOut()
	{
	    base.TransitionOut();
	}
}
