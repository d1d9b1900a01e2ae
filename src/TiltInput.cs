/*
 * Abstracts the horizontal tilt source. The accelerometer version returns the raw x acceleration
 * with magnitude 1. The keyboard version halves the horizontal axis and clamps it to ±0.33, so
 * full right gives 0.5, clamped to 0.33, which is also its reported magnitude.
 */
using UnityEngine;

public abstract class TiltInput {
     public abstract float GetTilt ();
     public abstract float GetMagnitude ();
}

public class TiltInputAccelerometer : TiltInput {

    public TiltInputAccelerometer () {

    }

    public override float GetTilt () {
        return Input.acceleration.x;
    }

    public override float GetMagnitude () {
        return 1;
    }


}
public class TiltInputKeyboard : TiltInput {
    
    private float maxTiltValue = 0.33f;

    public TiltInputKeyboard () {}

    public override float GetTilt () {
        return Mathf.Clamp (Input.GetAxis("Horizontal") / 2, -maxTiltValue, maxTiltValue);
    }

    public override float GetMagnitude () {
        return maxTiltValue;
    }
    
}
