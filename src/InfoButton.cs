/*
 * Each click flips whether the assigned options UIPanel component is enabled.
 */
using UnityEngine;

public class InfoButton : MonoBehaviour
{
    public UIPanel optionsPanel;
    
    void OnClick ()
    {
        if(!optionsPanel.enabled){
            optionsPanel.enabled = true;
        } else {
            optionsPanel.enabled = false;
        }
    }
}
