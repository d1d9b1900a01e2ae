using UnityEngine;

public class AdjustInitializer : MonoBehaviour {
	public Adjust adjustComponent;
    public string iOSToken, androidToken;
    
	void Awake()
	{
        // Must come before the launch call below, which reads appToken back from the component.
        adjustComponent.appToken = androidToken;
       

		// Awake runs before any Start method, so the launch happens early.
		Adjust.appDidLaunch(adjustComponent.appToken, adjustComponent.environment,
		adjustComponent.logLevel, adjustComponent.eventBuffering);
	}
}
