using UnityEngine;

/// <summary>
/// The end-of-run score sheet: a tap skips its labels to their stats' final values.
/// </summary>
public class ScoreSheetHandler : MonoBehaviour
{
    public static ScoreSheetHandler instance;

    public UILabel[] labels;
    /// <summary>
    /// The stat shown by the label of the same index.
    /// </summary>
    public string[] stats;

    void Awake()
    {
        instance = this;
    }

    public void SkipAnimation()
    {
        for (int i = 0; i < labels.Length; i++)
        {
            labels[i].text = StatsManager.GetStat(stats[i]).ToString();
        }
    }
}
