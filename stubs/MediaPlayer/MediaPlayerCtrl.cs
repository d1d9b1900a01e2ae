// Small working replacement for the Easy Movie Texture video player, written from its callers: the play position runs with time.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    float seekMs;

    void Update() { seekMs += Time.deltaTime * 1000f; }

    /// <summary>The play position in milliseconds.</summary>
    public int GetSeekPosition() { return (int)seekMs; }
}
