/*
 * Sets the NGUI Localization language to the value just chosen in the popup list that raised the
 * current callback.
 */
using UnityEngine;

public class ChangeLanguage : MonoBehaviour
{
    #region Methods

    public void LocalizeToNewLanguage()
    {
        Debug.Log("Selection: " + UIPopupList.current.value);
        Localization.language = UIPopupList.current.value;
    }

    #endregion

}
