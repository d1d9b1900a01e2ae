/*
 * On click, switches the missions panel singleton to its missions view.
 */
using UnityEngine;

public class MissionsButton : MonoBehaviour 
{
    void OnClick()
    {
        MissionsPanel.Instance.ShowMissions();
    }
}
