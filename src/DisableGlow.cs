using UnityEngine;
using System.Collections;

public class DisableGlow : MonoBehaviour
{

    /// <summary>
    /// The coroutine keeps running on this component although its object has just been deactivated.
    /// </summary>
    void OnTriggerEnter()
    {
        this.gameObject.SetActive(false);
        this.StartCoroutine(this.Reactivate());
    }

    private IEnumerator Reactivate()
    {
        yield return new WaitForSeconds(2f);
        this.gameObject.SetActive(true);
    }
}
