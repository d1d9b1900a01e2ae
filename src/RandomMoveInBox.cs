/*
 * Wanders the object inside a local box by steering towards a random point and picking a new one
 * whenever it comes within positionThreshold. Each frame Seek adds a clamped steering force to
 * acceleration. Update adds that to velocity, caps speed at maxSpeed, moves by velocity times
 * deltaTime, then clears acceleration.
 */
using UnityEngine;


public class RandomMoveInBox : MonoBehaviour
{
    private Vector3 seekTarget = new Vector3();
    public float maxSpeed = 2f;
    public float maxForce = 0.1f;
    public float positionThreshold = 0.1f;

    private Vector3 velocity = Vector3.zero;
    private Vector3 acceleration = Vector3.zero;

    public float xDim = 0.3f;
    public float yDim = 0.3f;
    public float zDim = 0.3f;

    void Start()
    {
        this.RandomSeek();
			
    }

    void Update()
    {
        Seek(seekTarget);
			
        velocity += acceleration;
        velocity = Vector3.ClampMagnitude(velocity, this.maxSpeed);
        this.transform.localPosition += velocity * Time.deltaTime;
        acceleration = Vector3.zero;

        if ((this.transform.localPosition - seekTarget).magnitude <= this.positionThreshold)
        {
            RandomSeek();
        }
    }

    void ApplyForce(Vector3 force)
    {
        acceleration += force;
    }

    void Seek(Vector3 target)
    {
        Vector3 desired;
        desired = target - transform.localPosition;
        desired.Normalize();
        desired *= maxSpeed;

        Vector3 steering;
        steering = desired - velocity;
        // Example: from rest with maxSpeed 2 and maxForce 0.1, velocity grows by at most 0.1 per
        // frame, so full speed takes about 20 frames.
        steering = Vector3.ClampMagnitude(steering, maxForce);

        ApplyForce(steering);
    }

    void RandomSeek()
    {
        // Each axis is drawn from 0.1 up to its box dimension, in local space.
        seekTarget = new Vector3(Random.Range(0.1f, this.xDim), Random.Range(0.1f, this.yDim), Random.Range(0.1f, this.zDim));
    }
}
