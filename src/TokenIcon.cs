/*
 * Tags an icon object with the stat name that TokenIconController matches.
 */
using UnityEngine;

public class TokenIcon : MonoBehaviour
{
	public string IconStat = string.Empty;
}
