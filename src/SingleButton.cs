/*
 * Shows the active sprite while pressed and the inactive one otherwise, and resets to inactive on
 * enable. Either sprite may be left unassigned.
 */
using UnityEngine;

public class SingleButton : MonoBehaviour {
    public GameObject activeSprite;
    public GameObject inactiveSprite;

    void OnEnable()
    {
        if (activeSprite != null) {
            activeSprite.SetActive(false);
        }
        if (inactiveSprite != null) {
            inactiveSprite.SetActive(true);
        }
    }
    void OnPress(bool pressed)
    {
        if (activeSprite != null) {
            activeSprite.SetActive(pressed);
        }
        if (inactiveSprite != null) {
            inactiveSprite.SetActive(!pressed);      
        }
    }
}
