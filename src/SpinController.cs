/*
 * Runs the daily chest spinner. On enable it spins a set number of full turns, then shows the open
 * button and turns on swipes. Each swipe rotates 120 degrees to the next chest. Opening waits for
 * any rotation to end, marks the chest nearest the camera as front, and reorders the chests. Each
 * chest then reveals its reward in turn. Back chests puff away, while the front one fades in the
 * black-and-white effect and may unlock a hero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Object = UnityEngine.Object;
using Random = System.Random;
using Vector3 = UnityEngine.Vector3;

public class SpinController : MonoBehaviour
{

    [Header("Spinner Settings")]
    public Transform spinner;
    public GameObject button;
    public Collider buttonCollider;

    [Header("Text Settings")]
    public GameObject topText;
    public GameObject bottomText;

    [Header("Reward Settings")]
    public Transform cameraTrans;
    public DailyChestInfo[] chestInfos;
    public BlackAndWhitePostProcess bwPost;
    public float bwDelay;

    /// <summary>
    /// The chest nearest the camera, picked by AssignChests. It is kept between showings so
    /// OnEnable and OnDisable can return it to the "Chest" layer.
    /// </summary>
    DailyChestInfo closestChest;
    int stackedSwipes;
    InputManager inputManager;
    AudioManager audioManager;
    DailyChestInfo[] chestsDump;
    /// <summary>
    /// The target Y angle, kept in [0, 360) and changed in steps of 120 degrees.
    /// </summary>
    float finalAngle;
    /// <summary>
    /// True from the start of a swipe until ShowButton runs; AnimateRewards waits for it to clear.
    /// </summary>
    bool isRotating;

    public float initialSpinDuration = 2f;
    public int numberOfSpins = 2;
    public LeanTweenType initialSpinEase = LeanTweenType.easeOutBack;

    public float dragTweenTime = 0.8f;
    public LeanTweenType dragTween = LeanTweenType.easeInOutCubic;

    public int spinningAudioClipPlays = 5;
    public float waitBetweenAudioPlays = 0.3f;

    [Header("Open Button Settings")]
    public LeanTweenType showButtonEase = LeanTweenType.easeOutBack;
    public LeanTweenType hideButtonEase = LeanTweenType.easeInBack;
    public float buttonTweenTime = 1f;
    public float buttonShowDelay = 0.5f;

    public float textDuration = 2f;
    public float textFinalScale = 0.045f;
    public float textDelay = 2f;
    public LeanTweenType textEase = LeanTweenType.easeOutBack;

    public float objDelay = 1.5f;
    public float rewardTweenTime = 0.5f;
    public float rewardObjScale = .75f;
    public float waitBetweenRewards = 2f;
    public float puffDelay = 2f;

    public float bwDuration = 1f;
    public LeanTweenType bwEase = LeanTweenType.easeOutCubic;


    void OnEnable()
    {
        audioManager = AudioManager.instance;
        inputManager = InputManager.Instance;
        audioManager.PlayChestShow();
        audioManager.PlayNotification();
        spinner.transform.localEulerAngles = Vector3.zero;

        // Makes numberOfSpins whole turns, so the spinner ends back at 0 degrees. The button and
        // swipes appear only after this finishes.
        LeanTween.rotateAround(spinner.gameObject, Vector3.up, numberOfSpins * 360, initialSpinDuration).setEase(initialSpinEase).setOnComplete(InitialRotationDone);

        if (closestChest != null)
            SetLayer(closestChest.transform, LayerMask.NameToLayer("Chest"));
    }

    void InitialRotationDone()
    {
        ShowButton();
        EnableSwipes();
    }

    void OnDisable()
    {
        DisableSwipes();
        bottomText.SetActive(false);

        HideButton();
        spinner.localEulerAngles = Vector3.zero;
        // Restores the chest order saved before AssignChests reordered it, so the next showing
        // starts from the original array; with no chest opened the order was never changed.
        if (chestsDump != null)
            chestInfos = chestsDump;
        bwPost.Alpha = 0;

        if (closestChest != null)
            SetLayer(closestChest.transform, LayerMask.NameToLayer("Chest"));
        audioManager.StopChestOpenSound();

    }

    void EnableSwipes()
    {
        inputManager.Subscribe(HandleSwipeRight, Control.ActionType.LeftSwipe);
        inputManager.Subscribe(HandleSwipeLeft, Control.ActionType.RightSwipe);
    }

    void DisableSwipes()
    {
        inputManager.Unsubscribe(HandleSwipeRight, Control.ActionType.LeftSwipe);
        inputManager.Unsubscribe(HandleSwipeLeft, Control.ActionType.RightSwipe);
    }

    void HandleSwipeRight()
    {
        // A LeftSwipe action adds 120 degrees: 300 + 120 = 420, which wraps to 60.
        finalAngle = Mathf.Repeat(finalAngle + 120, 360f);
        Swipe();
    }

    void HandleSwipeLeft()
    {
        finalAngle = Mathf.Repeat(finalAngle - 120, 360f);
        Swipe();
    }

    void Swipe()
    {
        isRotating = true;
        audioManager.PlayShopitemExpand();
        HideButton();
        // Cancelling first lets quick repeated swipes point the tween at the newest finalAngle
        // instead of stacking rotations.
        LeanTween.cancel(spinner.gameObject);
        LeanTween.rotate(spinner.gameObject, new Vector3(0, finalAngle, 0), dragTweenTime).setEase(dragTween).
            setOnComplete(ShowButton);
    }

    public void ShowButton()
    {
        isRotating = false;

        LeanTween.cancel(button);
        // The collider is enabled only after the scale-in completes, so taps during the animation
        // do nothing.
        LeanTween.scale(button, Vector3.one, buttonTweenTime)
           .setDelay(buttonShowDelay).setEase(showButtonEase).setOnComplete(EnableButtonCollider);
    }

    void EnableButtonCollider()
    {
        buttonCollider.enabled = true;
    }

    public void HideButton()
    {
        // Disabled before shrinking, so the button can't be pressed while it scales out in half
        // the show time.
        buttonCollider.enabled = false;
        LeanTween.cancel(button);

        LeanTween.scale(button, Vector3.zero, buttonTweenTime / 2);

    }

    public void OpenChest()
    {
        HideButton();
        DisableSwipes();

        StartCoroutine(AnimateRewards());

    }

    IEnumerator AnimateRewards()
    {
        // Checks each frame until the spin ends, so the nearest chest is measured at the final
        // positions.
        while (isRotating)
            yield return new WaitForEndOfFrame();

        AssignChests();

        LeanTween.scale(topText, Vector3.zero, buttonTweenTime);

        // Animates chests in the order from AssignChests, waitBetweenRewards apart. The bottom
        // text appears only after the last wait.
        for (int i = 0; i < chestInfos.Length; i++)
        {
            Animate(chestInfos[i]);
            yield return new WaitForSeconds(waitBetweenRewards);
        }
        bottomText.SetActive(true);
    }

    void Animate(DailyChestInfo chest)
    {
        audioManager.PlayChestOpenSound();
        chest.ShowReward();

        if (chest.typeOfChest == DailyChestInfo.ChestType.back)
            StartCoroutine(Puff(chest));
        else
        {
            LeanTween.value(gameObject, x => bwPost.Alpha = x, 0, 1, bwDuration).setDelay(bwDelay).setEase(bwEase);

            StartCoroutine(CheckForUnlock());
        }

        LeanTween.scale(chest.textObj, Vector3.one * textFinalScale, rewardTweenTime).setDelay(textDelay).setEase(textEase);

    }

    IEnumerator CheckForUnlock()
    {
        yield return new WaitForSeconds(bwDuration*2);

        // Only a reward whose affectedStat contains "Token" leads to the hero check. The wait is
        // twice the fade time.
        if(closestChest.myReward.affectedStat.Contains("Token"))
            CheckForUnlockedHero();
    }

    void AssignChests()
    {
        float closestDist = 100000;
        // Holds the original array, since chestInfos is replaced below rather than changed in
        // place.
        chestsDump = chestInfos;

        for (int i = 0; i < chestsDump.Length; i++)
        {
            float dist = Vector3.Distance(chestsDump[i].transform.position, cameraTrans.position);
            // Every chest is set to back first, so only the nearest one ends up front.
            chestsDump[i].typeOfChest = DailyChestInfo.ChestType.back;
            if (dist < closestDist)
            {
                closestDist = dist;
                closestChest = chestsDump[i];
            }
        }
        closestChest.typeOfChest = DailyChestInfo.ChestType.front;

        // Moves the front chest and its children to the "Water" layer; OnEnable and OnDisable set
        // them back to "Chest".
        SetLayer(closestChest.transform, LayerMask.NameToLayer("Water"));

        DailyChestInfo[] infos = new DailyChestInfo[3];
        int reOrder = closestChest.chestIndex;

        for (int i = 0; i < chestsDump.Length; i++)
        {
            // Rotates the order so that element chestIndex comes last. With chestIndex 1 the order
            // is 2, 0, 1.
            infos[i] = chestsDump[(int)Mathf.Repeat(reOrder + i + 1, 3)];
        }

        chestInfos = infos;
    }
    public static void SetLayer(Transform root, int layer)
    {
        // Uses an explicit stack instead of recursion; the root and every descendant get the
        // layer.
        var stack = new Stack<Transform>();
        stack.Push(root);

        while (stack.Count > 0)
        {
            var current = stack.Pop();
            current.gameObject.layer = layer;
            foreach (Transform child in current)
            {
                stack.Push(child);
            }

        }
    }

    IEnumerator Puff(DailyChestInfo chest)
    {
        yield return new WaitForSeconds(puffDelay);
        audioManager.PlayOpenScreen();
        // Removes the first child of the reward spawner and hides the text, then plays the puff.
        Object.Destroy(chest.rewardSpawnerTrans.GetChild(0).gameObject);
        chest.textObj.transform.localScale = Vector3.zero;
        chest.puffParticles.Play();
    }

    void CheckForUnlockedHero()
    {
        var infos = HeroManager.Instance.Infos;

        for (int i = 0; i < infos.Length; i++)
        {
            // Tries each hero that is available for purchase, skipping those paid in "Soulgems".
            // Each successful purchase removes that hero's token from the pools and shows the
            // unlock panel.
            if (infos[i].Status == UnlockableObjectInfo.StatusType.AvailableForPurchase)
            {
                if (infos[i].shopItem.spentStat.Equals("Soulgems"))
                    continue;
                if (ShopManager.Instance.PurchaseItemSuccessful(infos[i].sid))
                {
                    RewardManager.Instance.RemoveTokenFromPools(infos[i].TokenName);
                    UIUtil.Instance.ShowUnlockHeroPanel(HeroPreview.HeroPreviewType.HeroUnlocked, infos[i].DisplayName, infos[i].sid.StableHashCode());
                }
            }
        }

    }
}
