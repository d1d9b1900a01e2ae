/*
 * On the first run, stores the Android device ID in PlayerPrefs. On later runs it compares the
 * stored value with the current ID, and a mismatch sets the static appIsCracked flag for other
 * code to read.
 */
using UnityEngine;

public class AppProtection : MonoBehaviour {

	public static bool appIsCracked;
	static string device_id = "DEVICE_ID";
	static string notAndroidDeviceID = "notandroidevice";


	void Awake ()
	{
		DontDestroyOnLoad (this);
		if (FindObjectsOfType (GetType ()).Length > 1) {
			Destroy (gameObject);
		}
		
		string deviceIDtest = PlayerPrefs.GetString (device_id);
		Debug.Log ("DEVICE ID IS =" + deviceIDtest);
		if (deviceIDtest.Equals (string.Empty)) {
			Debug.Log ("SAVING DEViCE ID");
			deviceIDtest = GetDeviceID ();
			PlayerPrefs.SetString (device_id, deviceIDtest);
			return;
		} else if (!deviceIDtest.Equals ((GetDeviceID ()))) {
			Debug.Log ("APP IS CRACKED");
			SetAppAsCracked ();
		}

	
	}

	string GetDeviceID ()
	{
		// Reads Settings.Secure "android_id" through the current activity's content resolver,
		// using JNI calls.
		AndroidJavaClass clsUnity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject objActivity = clsUnity.GetStatic<AndroidJavaObject> ("currentActivity");
		AndroidJavaObject objResolver = objActivity.Call<AndroidJavaObject> ("getContentResolver");
		AndroidJavaClass clsSecure = new AndroidJavaClass ("android.provider.Settings$Secure");
		string android_id = clsSecure.CallStatic<string> ("getString", objResolver, "android_id");
		return android_id;
	}
	void SetAppAsCracked ()
	{
		appIsCracked = true;
	}


	void WipeData ()
	{
		// Deletes every PlayerPrefs key, including the stored device ID.
		PlayerPrefs.DeleteAll ();
	}
}
