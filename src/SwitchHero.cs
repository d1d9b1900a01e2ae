/*
 * On click, asks the hero selection to act as if swiped in this direction.
 */
using UnityEngine;

public class SwitchHero : MonoBehaviour
{
	public HeroSelection.Direction direction;
	
	void OnClick ()
	{
		HeroSelection.Instance.DoActionForSwipe (direction);
	}
}
