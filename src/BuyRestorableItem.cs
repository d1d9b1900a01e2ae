/*
 * Shop row variant whose Lock also swaps the restore button for its locked counterpart.
 */
using UnityEngine;

public class BuyRestorableItem : BuyCoinItemUI {
	public GameObject restoreButton;
	public GameObject restoreButtonLocked;

    public override void Lock () {
       buyButton.SetActive(false);
       buyButtonLocked.SetActive(true);
	   restoreButton.SetActive(false);
	   restoreButtonLocked.SetActive(true);
    }
}
