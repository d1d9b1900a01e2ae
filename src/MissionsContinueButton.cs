/*
 * Closes the missions panel and sets Time.timeScale to timeScaleForSpeedingUp. This happens on
 * click or, with simulateTouch, automatically after delayUntilSimulatedTouch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionsContinueButton : MonoBehaviour {
    DataForMissionsPanel dataForMissions;
    public bool simulateTouch;
    public float timeScaleForSpeedingUp = 3.0f;
    public float delayUntilSimulatedTouch = 1.0f;

    void OnEnable()
    {
		dataForMissions = DataForMissionsPanel.Instance;

        if(simulateTouch) {
            StartCoroutine(SimulateTouch());
        }
    }

    IEnumerator SimulateTouch()
    {
        // WaitForSeconds counts scaled time, so this delay stretches or shrinks with the current
        // Time.timeScale.
        yield return new WaitForSeconds(delayUntilSimulatedTouch);

        OnClick();
    }

    void OnClick()
    {
        Time.timeScale = timeScaleForSpeedingUp;
        DataForMissionsPanel.Instance.ClosePanel();
    }
}
