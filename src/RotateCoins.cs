/*
 * Spins coins about their local z axis every physics step, but only while a camera can see their
 * renderer. A static counter staggers each new coin's starting yaw.
 */
using UnityEngine;

public class RotateCoins : MonoBehaviour
{
    public float rotationSpeed = 3f;

    private Transform transformObject;
    private bool canRotate = false;
    private static float nextRotation = 0;

    void Start()
    {
        // Each start adds 8°: the first coin gets 8°, the second 16°, and the 45th wraps to 0.
        nextRotation = (nextRotation + 8f) % 360f;
        this.transformObject = this.transform;
        this.transformObject.localRotation = Quaternion.Euler(270, nextRotation, 0f);
    }

    void FixedUpdate()
    {
        if (this.canRotate)
        {
            this.transformObject.Rotate(0f, 0f, this.rotationSpeed);
        }
    }

    void OnBecameVisible()
    {
        this.canRotate = true;
    }

    void OnBecameInvisible()
    {
        this.canRotate = false;
    }
}
