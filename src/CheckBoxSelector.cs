/*
 * On every enable, shows the android object and hides the ios one, whatever the platform.
 */
using UnityEngine;

public class CheckBoxSelector : MonoBehaviour
{
    public GameObject ios;
    public GameObject android;

    #region MonoBehaviours

    private void OnEnable()
    {
        ios.SetActive(false);
        android.SetActive(true);
    }

    #endregion

}
