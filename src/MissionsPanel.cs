/*
 * Switches the missions screen between its missions and daily views and fits the buttons, camera
 * and description holders to the game state. On enable it resolves cloud stat changes and opens
 * the view chosen by initialActivePanel. In MissionsState it then shows the normal button, the
 * default camera position and the descriptions. In any other state it shows the continue button,
 * moves the camera to cameraSpecialPosition and hides the descriptions.
 */
using UnityEngine;

public class MissionsPanel : MonoBehaviour
{
    public enum ActivePanel
    {
        Missions,
        Daily
    }

    /// <summary>
    /// Set in Awake; MissionsButton reaches the panel through Instance.
    /// </summary>
    private static MissionsPanel instance;

    public GameObject MissionsHolder;
    public GameObject DailyHolder;
    public GameObject missionsTitle;
    public GameObject dailyTitle;

    public GameObject continueButton, normalButton;

    public GameObject missionsCamera;
    public GameObject[] descriptionHOlders;
    public Vector3 cameraSpecialPosition;
    /// <summary>
    /// Captured in Awake so OnEnable can put the camera back after it was moved to the special
    /// position.
    /// </summary>
    private Vector3 defaultCameraPosition;

    /// <summary>
    /// Chooses which view OnEnable opens each time the panel is shown.
    /// </summary>
    public ActivePanel initialActivePanel;

    public static MissionsPanel Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        defaultCameraPosition = missionsCamera.transform.localPosition;
        instance = this;
    }

    void OnEnable()
    {
        StatsManager.ResolveCloudChanges();
        if (initialActivePanel == ActivePanel.Missions)
        {
            ShowMissions();
        }
        else
        {
            ShowDaily();
        }

        if (GameStateManager.Instance.State is MissionsState)
        {
            ShowDefaultButtons();
            missionsCamera.transform.localPosition = defaultCameraPosition;
            for (int i = 0; i < descriptionHOlders.Length; i++)
            {
                NGUITools.SetActive(descriptionHOlders[i], true);
            }
        }
        else
        {
            ShowContinueButton();
            missionsCamera.transform.localPosition = cameraSpecialPosition;
            for (int i = 0; i < descriptionHOlders.Length; i++)
            {
                NGUITools.SetActive(descriptionHOlders[i], false);
            }
        }
    }

    public void ShowMissions()
    {
        // DailyHolder may be left unassigned when only the missions view is used.
        if (DailyHolder != null)
        {
            DailyHolder.SetActive(false);
        }
        MissionsHolder.SetActive(true);
        missionsTitle.SetActive(true);
        dailyTitle.SetActive(false);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ui:missions:missions");
    }

    public void ShowDaily()
    {
        NGUITools.SetActive(DailyHolder, true);
        NGUITools.SetActive(MissionsHolder, false);
        DailyHolder.SetActive(true);
        if (MissionsHolder != null)
        {
            MissionsHolder.SetActive(false);
        }
        missionsTitle.SetActive(false);
        dailyTitle.SetActive(true);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ui:missions:dailyd");
    }

    public void ShowDefaultButtons()
    {
        NGUITools.SetActive(normalButton, true);
        NGUITools.SetActive(continueButton, false);
    }
    
    public void ShowContinueButton()
    {
        NGUITools.SetActive(normalButton, false);
        NGUITools.SetActive(continueButton, true);
    }
}
