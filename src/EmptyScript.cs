using UnityEngine;

/// <summary>
/// Holds no behaviour; it only serves as a component to attach.
/// </summary>
public class EmptyScript : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
