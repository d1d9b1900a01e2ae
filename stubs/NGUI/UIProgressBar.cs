// Small working replacement of the UI widget kit (NGUI toggle, progress bar, slider, popup list), written from its callers.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public bool value;

	/// <summary>A tap flips the toggle.</summary>
	protected virtual void OnClick() { if (enabled) value = !value; }
}

public class UIProgressBar : MonoBehaviour
{
	/// <summary>The bar whose onChange handlers are running.</summary>
	public static UIProgressBar current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float mValue = 1f;

	/// <summary>0 to 1; a change runs onChange with current set to this bar.</summary>
	public float value
	{
		get { return mValue; }
		set
		{
			value = Mathf.Clamp01(value);
			if (mValue == value) return;
			mValue = value;
			if (current != null) return;
			current = this;
			try { EventDelegate.Execute(onChange); } finally { current = null; }
		}
	}
}

public class UISlider : UIProgressBar { }

public class UIPopupList : MonoBehaviour
{
	/// <summary>The list whose onChange handlers are running.</summary>
	public static UIPopupList current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string mValue;

	public string value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			current = this;
			try { EventDelegate.Execute(onChange); } finally { current = null; }
		}
	}
}
