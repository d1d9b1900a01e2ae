/*
 * Runs the revive offer, where a countdown tween drains two bars and the game moves to the
 * high-score state if the countdown ends untouched. Paying with runes or watching a video stops
 * that timeout, and a coroutine then revives the character, resumes play and closes the panel.
 * Awake sets the static instance, which CancelRevive acts on.
 */
using UnityEngine;
using System.Collections;

public class RevivePanel : MonoBehaviour
{
	static RevivePanel instance;

	private float countdownDelay = 1f;
	private float reviveDelay;
	
	public float WaitTime = 4f;
	public float reviveOffset = 15f;
	public UISprite barRunes;
	public UISprite barAds;
	private float timer;
	public UILabel nrKeys;
	public UILabel cost;
	public Transform reviveCostHolder;
	private bool buttonPressed = false;
	public GameObject messageBox;
	public Collider reviveButtonCollider;
	public Collider cancelButtonCollider;
	public UIPanel panel;

	public static RevivePanel Instance {
		get {
			return instance;
		}
	}
	
	void Awake ()
	{	
		instance = this;
	}
	
	/// <summary>
	/// While no button is pressed, each frame copies the timer into both bars (timer 2 with
	/// WaitTime 4 gives 0.5), and a timer of exactly 0 ends the offer.
	/// </summary>
	void Update() {
		if (!buttonPressed) {
			if (timer == 0) {			
				GameStateManager.Instance.SwitchState(new HighScoreState());
			}

			barRunes.fillAmount = timer / WaitTime;
			barAds.fillAmount = timer / WaitTime;
		}
	}

	void OnDisable () {
		LeanTween.cancel(gameObject);
	}
	
	void OnEnable () {
		Reset();

		// Reset runs first so the tween starts from WaitTime with no older tween still writing to
		// timer.
		LeanTween.value(gameObject, x => timer = x, timer, 0f, WaitTime);
		
		cost.text = StatsManager.GetStat("ReviveCost").ToString();
		nrKeys.text = StatsManager.GetStat("Runes").ToString();
	}

	void Reset () {
		LeanTween.cancel(gameObject);
		messageBox.SetActive(false);
		timer = WaitTime;
		buttonPressed = false;
		reviveButtonCollider.enabled = true;
		cancelButtonCollider.enabled = true;
	}

	public void TryToRevive ()
	{
		UIUtil.Instance.messageboxWithPacks.ClosePanel();
		// Setting buttonPressed stops the timeout in Update, and disabling both colliders blocks
		// repeated clicks.
		buttonPressed = true;
		reviveButtonCollider.enabled = false;
		cancelButtonCollider.enabled = false;
		
		int reviveCost = StatsManager.GetStat("ReviveCost");
		int keys = StatsManager.GetStat("Runes");
		int remaining = keys - reviveCost;

		// Example: 3 runes against a cost of 5 gives -2, so the rune packs box opens asking for 2
		// more.
		if (remaining >= 0) {
			//update revives
			StatsManager.IncStat("Revives", 1, true);
			StatsManager.IncStat("AC_Revives", 1, true);
			//update remaining runes
			StatsManager.IncStat("Runes", -reviveCost, false);
			
			//update revive cost
			if (reviveCost < StatsManager.GetStat("ReviveCap")) {
				// Cost doubles after each paid revive while it is below ReviveCap, so 5 with a cap
				// of 8 becomes 10.
				StatsManager.SetStat("ReviveCost", reviveCost * 2, false);
			}

			CharacterController.Instance.shadow.GetComponent<ShadowBehaviour>().Reset();

			// A falling character is first moved to the chunk end and waits 2 seconds, versus 0.5
			// seconds otherwise.
			if (CharacterController.Instance.HasState("CharacterFallState")) {
				ForwardMovement.Instance.PutPlayerOnChunkEnd();
				reviveDelay = 2;
			} else {
				reviveDelay = 0.5f;
			}

			StartCoroutine(StartCountDownDelayed(reviveDelay));

			UIUtil.Instance.messageboxWithPacks.ClosePanel();
		} else {
			UIUtil.Instance.ShowPacksMessagebox(UIUtil.TypeOfIAPPacks.RunePacks, Mathf.Abs(remaining));
		}
	}

	public void ReviveWithVideo (bool videoEnded) {
		// Time scale goes back to 1. Unlike TryToRevive, this path spends no runes and leaves the
		// cost unchanged.
		Time.timeScale = 1;

		UIUtil.Instance.messageboxWithPacks.ClosePanel();
		UIUtil.SetPanelActive("GenericLoading", false);
		buttonPressed = true;
		reviveButtonCollider.enabled = false;
		cancelButtonCollider.enabled = false;

		int reviveCost = StatsManager.GetStat("ReviveCost");
		//update revives
		StatsManager.IncStat("Revives", 1, true);
		StatsManager.IncStat("AC_Revives", 1, true);
		
		CharacterController.Instance.shadow.GetComponent<ShadowBehaviour>().Reset();

		if (CharacterController.Instance.HasState("CharacterFallState")) {
			ForwardMovement.Instance.PutPlayerOnChunkEnd();
			reviveDelay = 2;
		} else {
			reviveDelay = 0.5f;
		}

		StartCoroutine(StartCountDownDelayed(reviveDelay));

		UIUtil.Instance.messageboxWithPacks.ClosePanel();

		AdvertisementManager.Instance.ResumeSoundsAfterVideo();
	}
	
	IEnumerator StartCountDownDelayed(float delay) {
		// The panel stays hidden through both waits, and alpha returns to 1 before deactivation.
		panel.alpha = 0;
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(delay));
		
		ChunkManager.Instance.DestroyProps(-40, true, false);
		
		CharacterController.Instance.DoRevive();

		
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(countdownDelay));
		GameStateManager.Instance.SwitchState(new GameDelayedState());
		CameraMovement.instance.Reset(true);

		panel.alpha = 1;

		UIUtil.SetPanelActive("RevivePanel", false);
	}
	
	public static void CancelRevive () {
		// Relies on Awake having set instance, and stops the countdown tween before leaving.
		LeanTween.cancel(instance.gameObject);
		GameStateManager.Instance.SwitchState(new HighScoreState());
	}
}
