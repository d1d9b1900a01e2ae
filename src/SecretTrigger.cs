/*
 * A trigger that only acts during GameRunningState. It gives a reward drawn from the SecretSpot
 * pool and shows floating and congratulation labels. It also emits gold-chest particles, adds one
 * to the SecretSpots stat and hides its particle object.
 */
using GameAnalyticsSDK;

public class SecretTrigger : TriggerBehaviour
{
    public UnityEngine.GameObject particleSystem;

    #region Monobehaviour Functions

    public void Start()
    {
        if (GetComponent<UnityEngine.AudioSource>())
        {
            // Scales the clip's own volume by the effects volume divided by 100; e.g. 0.8 at an
            // effects volume of 50 gives 0.4.
            GetComponent<UnityEngine.AudioSource>().volume = GetComponent<UnityEngine.AudioSource>().volume * AudioManager.instance.GetEffectsVolume() / 100f;
        }
    }

    #endregion

    public override void Activate()
    {
        if (GameStateManager.Instance.State is GameRunningState == false)
        {
            return;
        }

        Reward reward = RewardManager.Instance.GetRewardFromPool("SecretSpot");
        reward.Give(true);
        ShowRewardLabel.Instance.ShowFloatingReward(string.Format("+{0}", reward.value), reward.iconId);
        ShowRewardLabel.Instance.ShowCongratulationsReward(Localization.Get("S_SECRET_SPOT"));

        FXManager.Instance.EmitParticles(ObjectMaterial.ParticleTypes.Goldchest, 0);

        StatsManager.IncStat("SecretSpots", 1, true);

        particleSystem.SetActive(false);
    }
}
