/*
 * On click, deactivates the MissionsPanel panel through UIUtil.
 */
using UnityEngine;

public class HideOnPlay : MonoBehaviour
{
    void OnClick()
    {
        UIUtil.SetPanelActive("MissionsPanel", false);
    }

}
