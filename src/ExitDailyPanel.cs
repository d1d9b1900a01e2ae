/*
 * Component whose Start and Update are empty, so it adds no behavior.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class ExitDailyPanel : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
