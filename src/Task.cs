/*
 * Tracks one stat's progress toward a target measured from a baseline. Activate stores the stat
 * value from the first activation under the task id in ObscuredPrefs and reuses it later, so
 * progress survives reloads; Reset deletes it so the next baseline is the current stat. IsComplete
 * compares the live stat with baseline plus TargetValue using the operation string.
 */
using UnityEngine;
using System.Xml.Serialization;
using Beebyte.Obfuscator;
using CodeStage.AntiCheat.ObscuredTypes;

[Skip]
public class Task
{
    [XmlAttribute]
    public string id;
    [XmlAttribute]
    public string stat;
    [XmlAttribute]
    public int targetValue;
    /// <summary>
    /// A nonzero altTarget overrides targetValue in TargetValue.
    /// </summary>
    [XmlAttribute]
    public int altTarget;

    //Actual target value = initial value + target value for correct challenge evaluation
    private ObscuredInt actualTargetValue;

    [XmlAttribute]
    public string operation;

    private ObscuredInt initialValue;

    public int TargetValue
    {
        get { if (this.altTarget != 0) return this.altTarget; return this.targetValue; }
    }

    private const string GRE = "EQUAL_OR_GREATER";
    private const string GR = "GREATER";
    private const string EQ = "EQUAL";
    private const string LS = "LESS";
	
	public void Reset()
	{
        ObscuredPrefs.DeleteKey(id);
		Activate ();
	}

	public void Activate()
	{
        // If the first activation sees stat 40 and TargetValue is 10, 40 is stored and the target
        // becomes 50. Later activations read the stored 40 back even when the stat has grown.
        initialValue = ObscuredPrefs.GetInt(id, StatsManager.GetStat(stat));
        ObscuredPrefs.SetInt(id, initialValue);
        actualTargetValue = initialValue + TargetValue;
	}

	public float GetProgress()
	{
		// The percentage is the progress since the baseline over the target. With baseline 40,
		// target 10 and stat 45, this shows 50.
		return Mathf.Clamp(((StatsManager.GetStat (stat) - initialValue) * 100f) / TargetValue, 0f, 100f);
	}

	public bool IsComplete
	{
		get
		{
			// With baseline 40 and target 50, EQUAL passes only at exactly 50 and LESS passes
			// below 50; an unknown operation is never complete.
			switch (operation)
			{
			case GRE:
				return StatsManager.GetStat(stat) >= actualTargetValue;
			case GR:
				return StatsManager.GetStat(stat) > actualTargetValue;
			case EQ:
				return StatsManager.GetStat(stat) == actualTargetValue;
			case LS:
				return StatsManager.GetStat(stat) < actualTargetValue;
			}
			return false;
		}
	}

	public string ProgressString
	{
		get
		{
			int value = StatsManager.GetStat(stat);
			// The remaining count is clamped at 0, so with target 50 and stat 45 it shows 5. The
			// cheat flag adds the target and current values in brackets.
			if (UIUtil.Instance.cheatsManager.showMissionProgress)
				return string.Format("{0} " + Localization.Get("LEFT_KEY") + "({1} - {2})", Mathf.Clamp((int)actualTargetValue - value, 0f, float.MaxValue), actualTargetValue, value);
			else
				return string.Format("{0} " + Localization.Get("LEFT_KEY"), Mathf.Clamp((int)actualTargetValue - value, 0f, float.MaxValue));
		}
	}

    public int GetActualTargetValue()
    {
        return actualTargetValue;
    }
}
