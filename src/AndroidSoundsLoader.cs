/*
 * A context-menu action appends every asset under the Resources path Sounds/Characters to
 * characterSounds. Assets that aren't AudioClips are added as null, and each run appends the
 * assets again.
 */
using UnityEngine;
using System.Collections.Generic;

public class AndroidSoundsLoader : MonoBehaviour
{
	public List<AudioClip> characterSounds = new List<AudioClip>();

	[ContextMenu("Load All Sounds")]
	public void LoadSounds()
	{
		Object[] clips = Resources.LoadAll("Sounds/Characters");
		Debug.Log (clips.Length);
		foreach(Object clip in clips)
		{
			characterSounds.Add(clip as AudioClip);
		}
	}
}
