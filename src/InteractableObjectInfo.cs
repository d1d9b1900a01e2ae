/*
 * Base for objects that count toward a stat. IncrementStats raises the subclass's stat and, if
 * present, its AC_-prefixed twin, passing false for the twin.
 */
using UnityEngine;

public abstract class InteractableObjectInfo : ObjectInfo
{
	public abstract string GetStatId();

	public virtual void IncrementStats(int value = 1)
    {
		StatsManager.IncStat(GetStatId(), value, true);
		if(StatsManager.HasStat("AC_" + GetStatId()))
			StatsManager.IncStat("AC_" + GetStatId(), value, false);
    }
}
