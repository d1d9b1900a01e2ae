/*
 * Fills one day slot of the daily-reward strip from ChallengeManager and StatsManager each time it
 * is enabled, and again whenever ChallengeManager raises OnRefreshedDaily. The slot's reward is
 * the special daily reward if that reward is still unclaimed and names this day, otherwise the
 * day's challenge SignificantReward. Slots flagged thisIsDay5 show the reward's localized title
 * and a multiplier; other slots show the amount and highlight today's slot.
 */
using UnityEngine;
using Beebyte.Obfuscator;

using System;

    public class DailyInfo : MonoBehaviour {		
        public int dayNumber;
        public GameObject multiplier;
        public UILabel title;
        public UILabel amount;
        public UISprite icon;
        public UISprite panel;
        public GameObject checkmark;
        public Color titleColor;
        public Color panelColor;
        public Color todayTitle;
        public Color todayPanelDone;
		
		public float maxIconWidth = 200f;
		
        public bool thisIsDay5;
        private ChallengeManager challengeMngr;
        private bool specialDailyAcquired;
        private string rewardAmount;
        private string rewardIcon;
        private int specialDailyDay;
        private Reward specialReward;
        private Reward dailyReward;


        private void OnEnable() {
			specialDailyAcquired =(StatsManager.GetStat("SpecialDailyAcquired")>0)? true:false;
            specialDailyDay = -1;

            if (challengeMngr == null) {
                challengeMngr = ChallengeManager.Instance;
            }
            // Every OnEnable subscribes, so RefreshUI and OnDisable unsubscribe to keep one
            // handler per slot; a new delegate over the same method still removes the earlier one.
            ChallengeManager.OnRefreshedDaily += new Action(RefreshUI);

            Challenge challenge = challengeMngr.dailyChallenges[dayNumber];

            if (!specialDailyAcquired) {
                specialReward = RewardManager.Instance.GetRewardById("SPECIAL_DAILY_REWARD");
                // The day index is the first comma-separated field of prefabName, e.g. "3,..."
                // gives day 3; once the reward is acquired the day stays -1 and matches no slot.
                specialDailyDay = int.Parse(specialReward.prefabName.Split(',')[0]) ;
            }

            if (dayNumber == specialDailyDay) {
                dailyReward = specialReward;
            } else {
                dailyReward = challenge.SignificantReward;
            }
		        int daily = StatsManager.GetStat("DailyStreakProgression");
                // dayNumber is zero-based, so a streak of 3 ticks days 0, 1 and 2.
                checkmark.SetActive(dayNumber < daily);
			    
                rewardIcon = dailyReward.iconId;
                icon.spriteName = rewardIcon;
                icon.MakePixelPerfect();
				// Shrinks by 5% per pass until the width fits, e.g. 260 becomes 247, 234, 222, 210
				// and then 199 after five passes.
				while(icon.width > maxIconWidth){
					icon.width = (int)(icon.width*0.95f);
					icon.height = (int)(icon.height*0.95f);
				}
                // Shown one-based: dayNumber 0 reads as day 1.
                title.text = Localization.Get("DAY_KEY") + " " + (dayNumber + 1).ToString();

                if (!thisIsDay5) {
				
                    multiplier.SetActive(false);
				    if(dayNumber == specialDailyDay){
						amount.text = Localization.Get(dailyReward.title);
					}else{
					    amount.text = dailyReward.value.ToString();
					}
                    // While the daily challenge is unfinished, today is the slot after the last
                    // ticked one; once it is done, today is the last ticked one, so the streak is
                    // stepped back by one to point at today.
                    if (challengeMngr.DailyState != ChallengeManager.DailyChallengeState.Available) {
                        daily -= 1;
                    }
                    if (daily == dayNumber) {
				        panel.color = todayPanelDone;
							amount.color = todayTitle;
                        title.color = todayTitle;
                        title.text = Localization.Get("TODAY_KEY");
                    } else {
                        panel.color = panelColor;
                        amount.color = titleColor;
                        title.color = titleColor;
                        title.text = Localization.Get("DAY_KEY") + " " + (dayNumber + 1).ToString();
                    }
                } else {
                    if (dayNumber == specialDailyDay) {
					    multiplier.SetActive(false);
				    }else{
					    multiplier.SetActive(true);
				    }
                    amount.text = Localization.Get(dailyReward.title);
                }
        }

        private void RefreshUI() {
            // Unsubscribes first because OnEnable subscribes again.
            ChallengeManager.OnRefreshedDaily -= new Action(RefreshUI);
            OnEnable();
        }

        private void OnDisable() {
            ChallengeManager.OnRefreshedDaily -= new Action(RefreshUI);
        }
    }
