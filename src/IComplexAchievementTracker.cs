/// <summary>
/// Contract for a tracker that is given a stat id to track.
/// </summary>
public interface IComplexAchievementTracker
{
	void TrackStat(string id);
}
