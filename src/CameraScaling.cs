using UnityEngine;

public class CameraScaling : MonoBehaviour 
{
    public static CameraScaling instance;

    public float aspectMultiplier;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Height over width compared with 4:3, clamped to [1,3]; e.g. 1080x1920 gives 1.78/1.333 =
        // 1.33.
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;
        float currentElementsAspect = screenHeight / screenWidth;

        //in legacyToNewAspratio we compute ration between 4:3 and 16:9 resolution
        float legacyToNewAspratio = currentElementsAspect / 1.33333f; //4:3 beacuse our elements positions are scaled on 4:3 aspect ratio
        aspectMultiplier = Mathf.Clamp(legacyToNewAspratio, 1, 3);
    }
}
