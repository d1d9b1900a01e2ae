/*
 * Handles the play touch through TouchEventHandler while the component is enabled. If the current
 * hero is unlocked, it starts a preparation state and plays the charge sound.
 */
using UnityEngine;

[Beebyte.Obfuscator.Skip]
public class PlayButton : MonoBehaviour {
    public TouchEventHandler touchHndlr;
    public GameObject unlockInfo;

    void OnEnable()
    {
        touchHndlr.OnClicked += DoAction;
    }
    void OnDisable() {
        touchHndlr.OnClicked -= DoAction;
    }

    void DoAction()
    {
        UnlockableObjectInfo item = HeroManager.Instance.GetItemByHash(StatsManager.GetStat("CurrentHero"));
        if (!item.IsLocked) {
            GameStateManager.Instance.SwitchState(new PreparationState(true, false));
            AudioManager.instance.PlayCharge();
        } else {
            // With a locked hero, the unlock info opens only when GiftedPotions is positive;
            // otherwise the tap does nothing.
            if (StatsManager.GetStat( "GiftedPotions" ) > 0) {
                unlockInfo.SetActive(true);
            }
        }
    }
}
