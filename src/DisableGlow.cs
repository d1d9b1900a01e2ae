using UnityEngine;
using System.Collections;

public class DisableGlow : MonoBehaviour
{

    /// <summary>
    /// The object is hidden for two seconds; the coroutine that shows it again runs on the game state
    /// manager, as an inactive object runs none.
    /// </summary>
    void OnTriggerEnter()
    {
        this.gameObject.SetActive(false);
        GameStateManager.Instance.StartCoroutine(this.Reactivate());
    }

    private IEnumerator Reactivate()
    {
        yield return new WaitForSeconds(2f);
        this.gameObject.SetActive(true);
    }
}
