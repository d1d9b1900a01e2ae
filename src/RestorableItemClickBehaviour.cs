/*
 * Extends the expanding shop row so the restore button's collider is enabled while the tab is open
 * and disabled again on close or reset.
 */
using UnityEngine;

public class RestorableItemClickBehaviour : ShopItemClickBehaviour {
    public Collider restoreButtonCollider;

    protected override void OpenTab () {
        base.OpenTab();
        restoreButtonCollider.enabled = true;
    }

    protected override void CloseTab () {
        base.CloseTab();
        restoreButtonCollider.enabled = false;
    }

    public override void ResetTab () {
        base.ResetTab();
        restoreButtonCollider.enabled = false;
    }
}
