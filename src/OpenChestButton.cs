/*
 * Forwards clicks to the ChestRewardController on the object named panelToFind, looked up once at
 * Start. After each accepted click, further clicks are ignored for cooldownTime seconds.
 */
using System.Collections;
using UnityEngine;

public class OpenChestButton : MonoBehaviour
{
	#region Attributes

	ChestRewardController rewardController;
	bool isOnCooldown;
	float cooldownTime = 1;

	public string panelToFind = "ChestRewardPanel";
	#endregion

	#region MonoBehaviours

	private void Start()
	{
		rewardController = GameObject.Find(panelToFind).GetComponent<ChestRewardController>();
	}

	private void OnDisable()
	{
		isOnCooldown = false;
	}

	#endregion

	#region Methods

	private void OnClick()
	{
		if (isOnCooldown == false)
		{
			isOnCooldown = true;
			rewardController.Action();

			// Action may deactivate this button, and a coroutine can't start on an inactive
			// object, so the cooldown is skipped then; OnDisable clears the flag instead.
			if (gameObject.activeInHierarchy)
				StartCoroutine(Cooldown());
		}
	}

	private IEnumerator Cooldown()
	{
		yield return new WaitForSeconds(cooldownTime);
		isOnCooldown = false;
	}

	#endregion
}
