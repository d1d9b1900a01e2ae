using UnityEngine;

/// <summary>
/// Debug switches; showMissionProgress adds the raw target and stat to mission progress texts.
/// </summary>
public class CheatsManager : MonoBehaviour
{
    public bool showMissionProgress;
}
