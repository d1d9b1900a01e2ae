/*
 * Moves a missile with seek steering: each frame it aims a desired velocity at a target, adds a
 * clamped steering force, clamps speed and moves. Until SeekTarget locks onto an enemy, it wanders
 * between random points in a box around its parent, choosing a new one once within
 * positionThreshold. Locking switches to the higher locked speed and force limits and aims at the
 * enemy's sphere collider centre. Start and OnPoolRelease reset it to unlocked at a random offset
 * from the parent.
 */
using UnityEngine;
using Beebyte.Obfuscator;

public class ChaosMissileSteering : MonoBehaviour 
{
    public float maxSpeed = 6,
                maxLockedSpeed = 12;
   public float maxForce = 0.6f,
                maxLockedForce = 4;
   public float positionThreshold = 0.1f;

    public float xDim = 0.3f,
                yDim = 0.3f,
                zDim = 0.3f;


   private bool targetLocked = false;
   private Vector3 randomizedTarget,
                   seekTarget,
                   velocity = Vector3.zero,
                   acceleration = Vector3.zero,
                   enemyColliderCenter = Vector3.zero;
   private Transform enemyTarget;
   private TrailRenderer trail;

   // Use this for initialization
   void Start() {
        trail = GetComponent<TrailRenderer>();
        ResetMissile();
   }

    [SkipAttribute]
    void OnPoolCreate() {
        if(trail != null) {
            trail.Clear();
        }
    }

    [SkipAttribute]
    void OnPoolRelease() {
        ResetMissile();
    }
	
	// Update is called once per frame
	void Update () {
        if(targetLocked) {
            seekTarget = enemyTarget.TransformPoint(enemyColliderCenter);
        } else {
            seekTarget = transform.parent.position + randomizedTarget;
        }
        Seek(seekTarget);
        velocity += acceleration;
        velocity = Vector3.ClampMagnitude(velocity, targetLocked?maxLockedSpeed:maxSpeed);
        transform.position += velocity * Time.deltaTime;
        // Unlocked, acceleration is cleared so only this frame's steer counts; locked, it keeps
        // accumulating, so velocity grows until the speed clamp stops it.
        if(!targetLocked) {
            acceleration = Vector3.zero;
        }

        if(!targetLocked) {
            if((transform.position - seekTarget).magnitude <= positionThreshold) {
                RandomSeek();
            }
        }
	}

    void ApplyForce(Vector3 force) {
        acceleration += force;
    }

    void Seek(Vector3 target) {
       Vector3 desired = target - transform.position;
       desired.Normalize();
       desired *= targetLocked?maxLockedSpeed:maxSpeed;
       // Example: unlocked, velocity zero, target straight ahead gives desired length 6, steer 6,
       // clamped to force 0.6.
       Vector3 steer = desired - velocity;
       steer = Vector3.ClampMagnitude(steer, targetLocked?maxLockedForce:maxForce);
       ApplyForce(steer);
    }

    void RandomSeek() {
        // Each axis is drawn independently within plus or minus its dimension, so the point lies
        // in a box around the parent.
        randomizedTarget = new Vector3(Random.Range(-xDim, xDim), Random.Range(-yDim, yDim), Random.Range(-zDim, zDim));
    }

    public void SeekTarget(Transform target) {
        enemyTarget = target;
        targetLocked = true;
        // The target must carry a SphereCollider, or reading its centre fails.
        enemyColliderCenter = target.GetComponent<SphereCollider>().center;
    }

    void ResetMissile() {
        targetLocked = false;
        RandomSeek();
        transform.position = transform.parent.position + randomizedTarget;
        enemyTarget = null;
        enemyColliderCenter = Vector3.zero;
    }
}
