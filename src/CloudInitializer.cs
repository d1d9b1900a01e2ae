/*
 * Finished becomes true as soon as Unity calls Start on this component.
 */
using UnityEngine;

public class CloudInitializer : MonoBehaviour {

	private float timeOut = 10f;
	
	public bool Finished{get;private set;}

    private void Start() {
        Finished = true;
    }

}
