/*
 * Achievement entry whose SetComplete marks it done, moves the frame and icon to the colored atlas
 * and tints the background with completeColor.
 */
using UnityEngine;

public class JalvaNiaAchievement : MonoBehaviour
{
	public UIAtlas coloredAtlas;
	public UIAtlas grayscaleAtlas;
	public UISprite backgroundProgress;
	public UILabel title;
	public UILabel description;
	public UISprite frame;
	public UISprite icon;
	public UISprite background;
	public bool isComplete = false;

	public Color completeColor;

	public void SetComplete()
	{
		isComplete = true;
		frame.atlas = coloredAtlas;
		icon.atlas = coloredAtlas;
		background.color = completeColor;
	}
	
}
