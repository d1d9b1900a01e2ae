using UnityEngine;

/// <summary>
/// The end-of-run score sheet: each label counts up to its stat when the sheet shows, and a tap
/// skips to the final values.
/// </summary>
public class ScoreSheetHandler : MonoBehaviour
{
    public static ScoreSheetHandler instance;

    public UILabel[] labels;
    /// <summary>
    /// The stat shown by the label of the same index.
    /// </summary>
    public string[] stats;
    public float countTime = 2f;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        AudioManager.instance.PlayScoreCounting();
        for (int i = 0; i < labels.Length; i++)
        {
            UILabel label = labels[i];
            int value = StatsManager.GetStat(stats[i]);
            Debug.Log(stats[i] + ": " + value);
            LeanTween.value(gameObject, x => label.text = ((int)x).ToString(), 0f, value, countTime);
        }
    }

    public void SkipAnimation()
    {
        LeanTween.cancel(gameObject);
        for (int i = 0; i < labels.Length; i++)
        {
            labels[i].text = StatsManager.GetStat(stats[i]).ToString();
        }
    }
}
