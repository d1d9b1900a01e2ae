/*
 * Builds the NGUI rows for a scores list and for the achievements list, parenting them under
 * spawner transforms. Every row is tracked so that ClearAll can destroy them together. SocialPanel
 * picks the spawner and scroll view for the active leaderboard before scores arrive. Achievement
 * rows are rebuilt from ChallengeManager data.
 */
using UnityEngine;
using System.Collections.Generic;
using Beebyte.Obfuscator;

[Skip]
public class LeaderboardManager : MonoBehaviour {
	public GameObject friendItemPrefab;
	public GameObject achievementItemPrefab;
	public Transform spawnerForFacebook;
	public Transform spawnerForAchievements;
	public Transform spawnerForPlatformSocialNetwork;
	public UIScrollView facebookScrollView;
	public UIScrollView platformSocialScrollView;
	private Transform currentSpawner;
	private UIScrollView currentScrollView;
	/// <summary>
	/// Every spawned row, leaderboard or achievement, so ClearAll can remove them whichever spawner
	/// holds them.
	/// </summary>
	private List<GameObject> elements = new List<GameObject>();

	public void SetCurrentSpawnerAndScrollView(Transform spawner,UIScrollView scrollView) {
		currentSpawner = spawner;
		currentScrollView = scrollView;
	}

	[Skip]
	public void LoadLeaderboardData(List<LeaderboardProfile> scorers) {
		// Needs SetCurrentSpawnerAndScrollView first. Old rows are destroyed immediately so the
		// grid repositions over the new rows only.
		if (currentSpawner.childCount > 0) {
			for (int i = currentSpawner.childCount - 1; i >= 0; i--) {
				DestroyImmediate(currentSpawner.GetChild(i).gameObject);
			}
		}

		//return if we dont have internet('cause we can't receive from facebook)
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			return;
		}
		for (int i = 0; i < scorers.Count; i++) {
			GameObject friendItem = NGUITools.AddChild(currentSpawner.gameObject, friendItemPrefab);
			SocialUser socialUserScript = friendItem.GetComponent<SocialUser>();
			socialUserScript.SetScore(scorers[i].score.ToString());
			socialUserScript.SetName(scorers[i].userName);
			if (scorers[i].pic != null) {
				socialUserScript.picMaterial.mainTexture = scorers[i].pic;
				UITextureCropper.CropTexture(socialUserScript.picMaterial, scorers[i].pic.height, scorers[i].pic.width);
			}
			// Odd rows hide their background for alternating stripes, and a score equal to the
			// local Highscore stat gets the special background.
			if (i % 2 != 0) {
				socialUserScript.background.SetActive(false);
			}

			if (scorers[i].score == StatsManager.GetStat("Highscore")) {
				socialUserScript.background.SetActive(false);
				socialUserScript.specialBackground.SetActive(true);
			}
			elements.Add(friendItem);
		}
		currentSpawner.gameObject.GetComponent<UIGrid>().repositionNow = true;
		// Scrolling is turned on only with five or more rows.
		currentScrollView.enabled = (scorers.Count >= 5);
	}

	public void ShowAchievements() {
		ClearAll();

		if (spawnerForAchievements.childCount > 0) {
			for (int i = spawnerForAchievements.childCount - 1; i >= 0; i--) {
				DestroyImmediate(spawnerForAchievements.GetChild(i).gameObject);
			}
		}
		LoadAchievementData();
	}

	private void LoadAchievementData() {
		Achievement[] achievements = ChallengeManager.Instance.achievements;

		for (int i = 0; i < achievements.Length; i++) {
			GameObject achievementItem = NGUITools.AddChild(spawnerForAchievements.gameObject, achievementItemPrefab);
			JalvaNiaAchievement achievementScript = achievementItem.GetComponent<JalvaNiaAchievement>();
			achievementScript.title.text = Localization.Get(achievements[i].id);
			string description = Localization.Get(achievements[i].description);
			// Task progress is a percentage, so 40 becomes a fill of 0.4.
			float progress = achievements[i].SignificantTask.GetProgress() / 100.0f;
			achievementScript.backgroundProgress.fillAmount = progress;
			// The localized description takes the task's target value as its format argument.
			achievementScript.description.text = string.Format(description, achievements[i].SignificantTask.TargetValue.ToString());
			achievementScript.icon.spriteName = achievements[i].id;
			if (achievements[i].IsComplete) {
				achievementScript.SetComplete();
			}
			elements.Add(achievementItem);
		}
		spawnerForAchievements.gameObject.GetComponent<UIGrid>().repositionNow = true;
	}

	public void ClearAll() {
		if (elements.Count > 0) {
			for (int i = 0; i < elements.Count; i++) {
				DestroyImmediate(elements[i]);
			}
		}
		elements.Clear();
		System.GC.Collect();
	}

	void LoadGCAchievements() {
		// Runs when the platform network finishes loading achievements: hides the panel's loading
		// icon and appends achievement rows.
		SocialPanel.Instance().loadingIcon.SetActive(false);
		LoadAchievementData();
	}

	void OnEnable() {
		SocialManager.Instance.socialNetwork.OnLoadedAchievements += LoadGCAchievements;
	}

	void OnDisable() {
		SocialManager.Instance.socialNetwork.OnLoadedAchievements -= LoadGCAchievements;
	}
}
