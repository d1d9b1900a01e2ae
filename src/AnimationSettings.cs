/*
 * On start, sets the Animation playback speed of the chosen clip.
 */
using UnityEngine;

public class AnimationSettings : MonoBehaviour {
    public AnimationClip clip;
    public float speed;

    // Use this for initialization
    void Start () {
        GetComponent<Animation>()[clip.name].speed = speed;
    }
}
