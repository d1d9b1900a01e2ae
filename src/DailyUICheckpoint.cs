/*
 * Drives one checkpoint marker on the daily streak track. It switches between a grey and a colored
 * look by setting the _Amount material value on every child mesh. It highlights the current
 * checkpoint and shows a numbered reinforced shield when FortCount is above zero. SetGrey spawns
 * the checkpoint's reward model under rewardSocket the first time it is needed, and SetCurrent
 * with animation runs a chain of tweens: the shields swell, bounce back, then the reward pops up,
 * spins and shrinks away. Pressing an inactive checkpoint colors and highlights it for a moment,
 * and releasing it turns it grey again. Awake must run before PlayFortifyAnimation, which restores
 * the shield scale captured there.
 */
using UnityEngine;

public class DailyUICheckpoint : MonoBehaviour 
{
	[HideInInspector]
	public int checkpointNo;
	[HideInInspector]
	public int checkpointBonus;
	[HideInInspector]
	public float chunkOffset;

	[HideInInspector]
	public bool isCurrent;

	public GameObject highlight;
	public GameObject shields;
	public GameObject normalShield;
	public GameObject reinforcedShield;
	public GameObject rewardSocket;
	public GameObject shadow;

	public ParticleSystem particles;

	private bool isInactive;
	private Vector3 initialShieldScale;
	private float mousePos;

	void Awake () 
	{
		initialShieldScale = shields.transform.localScale;
	}

	public void SetGrey()
	{
		isInactive = true;

		// Checkpoint 0 gets no reward, and the child-count check stops repeated SetGrey calls
		// (such as on every mouse release) from stacking models. The challenge index wraps: with
		// progressionMax 7, checkpoint 9 uses dailyChallenges[1].
		if (checkpointNo > 0 && rewardSocket.transform.childCount == 0)
		{
			int progressionMax = StatsManager.GetStat("DailyStreakProgressionMax");
			Challenge currentChallenge = ChallengeManager.Instance.dailyChallenges[(checkpointNo - 1) % progressionMax];

			Transform significantModel = Instantiate<GameObject>(RewardManager.Instance.GetRewardModel(currentChallenge.SignificantReward)).transform;
			significantModel.parent = rewardSocket.transform;
			significantModel.localPosition = Vector3.zero;
			significantModel.localRotation = Quaternion.identity;
		}

		MeshRenderer[] meshes = GetComponentsInChildren<MeshRenderer>();
		
		for (int i = 0; i < meshes.Length; i++)
		{
			// _Amount 0 is the grey look and SetColored uses 1. Reading .material gives each
			// renderer its own material instance, so only this checkpoint changes.
			meshes[i].material.SetFloat("_Amount", 0f);
		}

		DisableHighlight();
	}

	void SetColored()
	{
		MeshRenderer[] meshes = GetComponentsInChildren<MeshRenderer>();
		
		for (int i = 0; i < meshes.Length; i++)
		{
			meshes[i].material.SetFloat("_Amount", 1f);
		}
	}

	public void SetCurrent(bool playAnimation = false)
	{
		isCurrent = true;
		isInactive = false;
		highlight.SetActive(true);
		shadow.SetActive(false);

		int fortCount = StatsManager.GetStat("FortCount");
		
		// The reinforced shield shows the remaining FortCount as its label text.
		if (fortCount > 0)
		{
			reinforcedShield.SetActive(true);
			normalShield.SetActive(false);

			reinforcedShield.GetComponentInChildren<TextMesh>().text = fortCount.ToString();
		}
		else
		{
			reinforcedShield.SetActive(false);
			normalShield.SetActive(true);
		}

		if (playAnimation)
		{
			AnimateCheckpoint();

			if (particles != null)
				particles.Play();
		}

		SetColored();
	}

	void AnimateCheckpoint(bool animateReward = true)
	{
		// Grows the shields by 0.5 on each axis, then PlayBounce shrinks them back by the same
		// amount. animateReward is passed through setOnComplete as an object and cast back there.
		LeanTween.scale(shields, shields.transform.localScale + new Vector3(0.5f, 0.5f, 0.5f), 0.15f).setEase(LeanTweenType.easeOutCubic).setOnComplete(PlayBounce, animateReward);
	}

	void PlayBounce(object animateReward)
	{
		LeanTween.scale(shields, shields.transform.localScale - new Vector3(0.5f, 0.5f, 0.5f), 0.5f).setEase(LeanTweenType.easeOutBounce);

		if ((bool)animateReward)
			PlayRewardAnimation();
	}

	void PlayRewardAnimation()
	{
		int progressionMax = StatsManager.GetStat("DailyStreakProgressionMax");
		Challenge currentChallenge = ChallengeManager.Instance.dailyChallenges[(checkpointNo - 1) % progressionMax];
		
		ShowRewardLabel.Instance.ShowTitleReward(currentChallenge.SignificantReward.title, currentChallenge.SignificantReward.value.ToString(), currentChallenge.SignificantReward.iconId);

		// The reward rises 2.3 units over 2 seconds while its spin speed eases from 2000 to 90
		// over one second. ScaleRewardDown then moves it back down by the same 2.3 units.
		LeanTween.moveLocalY(rewardSocket, rewardSocket.transform.localPosition.y + 2.3f, 2f).setEase(LeanTweenType.easeOutElastic).setOnComplete(ScaleRewardDown);
		LeanTween.scale(rewardSocket, rewardSocket.transform.localScale + new Vector3(0.5f, 0.5f, 0.5f), 2f).setEase(LeanTweenType.easeOutElastic);

		RotateAroundCenterLocal rotateScript = rewardSocket.GetComponent<RotateAroundCenterLocal>();
		rotateScript.enabled = true;
		rotateScript.speed = new Vector3(0f, 2000f, 0f);

		LeanTween.value(gameObject, v => {
			rotateScript.speed = new Vector3(0f, v, 0f);
		}, rotateScript.speed.y, 90f, 1f).setEase(LeanTweenType.easeOutCubic);
	}

	void ScaleRewardDown()
	{
		RotateAroundCenterLocal rotateScript = rewardSocket.GetComponent<RotateAroundCenterLocal>();
		LeanTween.value(gameObject, v => {
			rotateScript.speed = new Vector3(0f, v, 0f);
		}, rotateScript.speed.y, -2000f, 0.3f).setEase(LeanTweenType.easeInCubic).setDelay(1f);

		// After a one-second hold, the reward spins up to -2000, scales to zero and drops back 2.3
		// units, all within 0.3 seconds.
		LeanTween.scale(rewardSocket, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInCubic).setDelay(1f);
		LeanTween.moveLocalY(rewardSocket, rewardSocket.transform.localPosition.y - 2.3f, 0.3f).setEase(LeanTweenType.easeInCubic).setDelay(1f);
	}

	public void SetNotCurrent()
	{
		isCurrent = false;
		highlight.SetActive(false);
		reinforcedShield.SetActive(false);
		normalShield.SetActive(true);
	}

	void OnMouseDown()
	{
		mousePos = Input.mousePosition.y;

		highlight.SetActive(true);
		shadow.SetActive(false);

		if (isInactive)
			SetColored();
	}

	void OnMouseUpAsButton()
	{
		if (Mathf.Abs(mousePos - Input.mousePosition.y) < 20f && !UIUtil.IsPanelActive("MessageBoxPanel"))
		{}
	}

	void OnMouseUp()
	{
		DisableHighlight();

		if (isInactive)
			SetGrey();
	}

	void DisableHighlight()
	{
		if (highlight.activeSelf && !isCurrent)
		{
			highlight.SetActive(false);
			shadow.SetActive(true);
		}
	}

	public void PlayFortifyAnimation()
	{
		// Cancelling running tweens and restoring the scale captured in Awake keeps the +0.5/-0.5
		// pair from drifting when an earlier animation was cut off partway.
		LeanTween.cancel(shields);

		shields.transform.localScale = initialShieldScale;

		AnimateCheckpoint(false);
		SetCurrent();
	}
}
