/*
 * Receives the OnClick message and does nothing with it.
 */
using UnityEngine;

public class DoNothingOnClick : MonoBehaviour {
    void OnClick() { }
}
