/*
 * Shows the child pillar that matches the current daily streak position and hides the others, each
 * time the object is enabled or created by a pool.
 */
using UnityEngine;

public class CheckpointPillarSelector : MonoBehaviour
{
	void OnEnable ()
	{
		// Example: progression 5 with max 3 gives (5-1)%3 = 1, so child 1 is shown; progression 0
		// gives -1 and leaves the children untouched.
		int index = (StatsManager.GetStat("DailyStreakProgression") - 1) % StatsManager.GetStat("DailyStreakProgressionMax");
		if (index >= 0)
		{
			if (index > this.transform.childCount)
			{
				index = this.transform.childCount;
			}

			for (int i = 0; i < this.transform.childCount; i++)
			{
				if (index == i)
				{
					this.transform.GetChild(i).gameObject.SetActive(true);
				}
				else
				{
					this.transform.GetChild(i).gameObject.SetActive(false);
				}
			}
		}
	}
	
	[Beebyte.Obfuscator.Skip]
	void OnPoolCreate()
	{
		OnEnable();
	}
}
