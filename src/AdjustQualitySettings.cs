/*
 * Picks a quality level, frame-rate target and possibly a halved resolution once at startup from
 * the device's graphics memory, CPU frequency and screen size. It keeps one persistent instance
 * reachable through Instance, and later copies destroy themselves.
 */
using UnityEngine;

public class AdjustQualitySettings : MonoBehaviour
{
    private static AdjustQualitySettings instance;

    /// <summary>
    /// Thresholds compared with SystemInfo, which reports graphics memory in megabytes and
    /// processor frequency in megahertz; both checks are strict, so exactly 1000 MB still gets low
    /// quality.
    /// </summary>
    private int androidMinimumGraphicsMemorySizeForHQ = 1000;
    private int androidMinimumCPUFreqencyForHQ = 1400;
    private int androidMaxResolution = 2000;

    public static AdjustQualitySettings Instance
    {
        get { return instance; }
    }

    public bool MetalEnabled
    {
        get;
        private set;
    }

    public bool UnsupportedDevice
    {
        get;
        set;
    }

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this);
            // Default target; only the low-quality branch below lowers it to 40.
            Application.targetFrameRate = 60;

            Debug.Log("-----------------------------------------------");
            Debug.Log("graphics memory size:  " + SystemInfo.graphicsMemorySize);
            Debug.Log("CPU frequency:  " + SystemInfo.processorFrequency);
            Debug.Log("Screen size:  " + Screen.currentResolution.height + " " + Screen.currentResolution.width);
            Debug.Log("-----------------------------------------------");

            if (SystemInfo.graphicsMemorySize > androidMinimumGraphicsMemorySizeForHQ
                && SystemInfo.processorFrequency > androidMinimumCPUFreqencyForHQ)
            {
                // Android high quality
                QualitySettings.SetQualityLevel(1);
            }
            else
            {
                // Android low quality
                Application.targetFrameRate = 40;
                QualitySettings.SetQualityLevel(0);
            }

            if (Screen.currentResolution.height > androidMaxResolution || Screen.currentResolution.width > androidMaxResolution)
            {
                // Halves the current window size: a 2560x1440 screen exceeds 2000 in width and
                // becomes 1280x720 full screen.
                Screen.SetResolution(Screen.width / 2, Screen.height / 2, true);
            }
        }
    }
}
