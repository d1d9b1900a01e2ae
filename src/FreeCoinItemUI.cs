/*
 * Holds only references: a description label and a drag-camera script.
 */
using UnityEngine;

public class FreeCoinItemUI : MonoBehaviour {
	public UILabel Description;
	public UIDragCamera dragCameraScript;
}
