using System;
using UnityEngine;

/// <summary>
/// Base of the video ad providers: one full-screen video, whose watched end is reported through
/// onWatchComplete.
/// </summary>
public abstract class IVideoAds : MonoBehaviour
{
    protected Action<bool> onWatchComplete;

    public abstract bool IsAdReady();

    public abstract void ShowFullScreenAd(Action<bool> onCompleteCallback = null);
}
