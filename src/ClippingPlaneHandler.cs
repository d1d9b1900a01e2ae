/*
 * Sets the assigned camera's far clipping distance each time this component is enabled.
 */
using UnityEngine;


public class ClippingPlaneHandler : MonoBehaviour
{
    public Camera mainCam;

    public int farClipPlaneOnMetal = 65;


    private void OnEnable()
    {
        // mainCam must be set before enabling, or this line throws.
        this.mainCam.farClipPlane = this.farClipPlaneOnMetal;

    }
        
}
