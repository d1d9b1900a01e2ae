/*
 * Holds static button objects shared across the program; the class only declares them and never
 * changes them.
 */
using UnityEngine;
using System.Collections.Generic;

	public class MultitouchHandler : MonoBehaviour
	{
		static public List<GameObject> pushedButtons = new List<GameObject>();
        static public GameObject lastPushedButton = null;
	}
