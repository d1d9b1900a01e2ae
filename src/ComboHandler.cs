using UnityEngine;

/// <summary>
/// Accumulates swipe inputs that arrive within comboTime seconds of each other into a bit history.
/// </summary>
public class ComboHandler {

	public static float comboTime = 0.3f;

	private static float startTime;
	
	/// <summary>
	/// 0xFFFFFF matches ActionType.None and means no combo has started.
	/// </summary>
	private static uint comboFlags = 0xFFFFFF;
	
	public static Control.ActionType GetCombo(Control.ActionType input)
	{
		uint inputBits = (uint)input;
		Control.ActionType retResult = input;
		
		if (input != Control.ActionType.None)
		{
			if (comboFlags == 0xFFFFFF)
			{
				comboFlags = inputBits;
				startTime = Time.time;
			}
			else if (Time.time - startTime > comboTime)
			{
				startTime = Time.time;
				comboFlags = inputBits;
			}
			else
			{
				// Each input moves the history left by three bits, as input values run up to 6. After a
				// left swipe then a right swipe the value is (0<<3)|1 = 1.
				comboFlags = (comboFlags << 3) | inputBits;
				startTime = Time.time;
			}
		}
		// The input is returned unchanged; the combo history is only recorded.
		return retResult;
	}
}
