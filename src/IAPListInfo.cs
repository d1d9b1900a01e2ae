using UnityEngine;

//this script holds information on when we last got a response from the IAP item list.
//holds only the time of the last order, but can be enhanced to hold the exact same orders that the server needs to reply back before the client can
//utilize/give them to the users.
public class IAPListInfo : MonoBehaviour
{
	public static IAPListInfo instance;

	public float lastListReceivedTime;
	public float listAvailabilityTime = 10f;
	
	void Awake()
	{
		instance = this;
		// Awake counts as a fresh list, so the list is treated as valid for the first 10 seconds.
		lastListReceivedTime = Time.time;
	}

	public bool CheckForListValidity() 
	{
		// -1 marks no list as received; otherwise the list is valid for listAvailabilityTime
		// seconds, e.g. received at 100 stays valid until just before 110.
		return lastListReceivedTime == -1f ? false : lastListReceivedTime + listAvailabilityTime > Time.time;
	}
}
