/*
 * Destroys its own GameObject lifetime seconds after Start, 10 by default, through a coroutine
 * wait.
 */
using UnityEngine;
using System.Collections;

public class DebugBallAutodestruct : MonoBehaviour {

    public float lifetime = 10f;

	// Use this for initialization
	void Start () {
        StartCoroutine(KillYourself());
	}

    IEnumerator KillYourself() {
        yield return new WaitForSeconds(lifetime);
        Destroy(gameObject);
    }
}
