/*
 * On click, hands the rating action to RateAppManager's RateButtonClicked.
 */
using UnityEngine;

public class RateButton : MonoBehaviour 
{
    void OnClick()
    {
        RateAppManager.Instance.RateButtonClicked();
    }
}
