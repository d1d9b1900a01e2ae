/*
 * On enable, replaces {0} in the label with the app version; later enables find no placeholder
 * left to fill.
 */
using UnityEngine;

public class SetVersionUI : MonoBehaviour {
    public UILabel label;

    void OnEnable()
    {
        if (label.text.Contains("{0}") ) {
            label.text = string.Format(label.text, Application.version); 
        }
    }
}
