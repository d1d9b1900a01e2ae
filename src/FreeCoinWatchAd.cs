using UnityEngine;

/// <summary>
/// The free-coin video ad button of the main menu.
/// </summary>
public class FreeCoinWatchAd : MonoBehaviour
{
}
