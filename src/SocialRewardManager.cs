/*
 * Holds references to a friend picture, name and reward-amount label.
 */
using UnityEngine;

public class SocialRewardManager : MonoBehaviour {
    public UITexture friendPic;
    public UILabel friendName;
    public UILabel rewardAmount;
}
