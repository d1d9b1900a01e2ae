/*
 * On start, picks a random tip key TIP_n based on the localized tip count and shows it after the
 * localized TIP_KEY prefix.
 */
using UnityEngine;

public class RandomizeTip : MonoBehaviour 
{
    private int nrOfTips;
    private int randomTipInt;
    private string randomTipString;
	
	public UILabel tipLabel;

	void Start () 
    {
        if(int.TryParse(Localization.Get("NR_OF_TIPS"), out nrOfTips))
        {
            randomTipInt = Random.Range(0, nrOfTips - 1);

            randomTipString = "TIP_" + randomTipInt.ToString();
        }

        tipLabel.text = Localization.Get("TIP_KEY") + Localization.Get(randomTipString);
	}
}
