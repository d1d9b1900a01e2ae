using System.Collections;
using UnityEngine;

/// <summary>
/// The hero's effects for one particle type: a one-shot active effect, and a passive effect that
/// runs for a given time.
/// </summary>
public class ParticleBatch : MonoBehaviour
{
    public ObjectMaterial.ParticleTypes type;
    public ParticleSystem activeEffect;
    public ParticleSystem passiveEffect;

    /// <summary>
    /// A new call restarts the time.
    /// </summary>
    public void ActivatePassive(float time)
    {
        StopAllCoroutines();
        passiveEffect.gameObject.SetActive(true);
        passiveEffect.Play();
        StartCoroutine(StopPassiveAfter(time));
    }

    public void StopPassive()
    {
        StopAllCoroutines();
        passiveEffect.gameObject.SetActive(false);
    }

    private IEnumerator StopPassiveAfter(float time)
    {
        yield return new WaitForSeconds(time);
        StopPassive();
    }
}
