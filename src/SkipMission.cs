/*
 * On click, asks the missions data panel to skip this tab's mission.
 */
using UnityEngine;

public class SkipMission : MonoBehaviour 
{
    public MissionTabInfo missionTab;
    public DataForMissionsPanel dataCmp;

    void OnClick()
    {
        dataCmp.SkipMission(missionTab);
    }
}
