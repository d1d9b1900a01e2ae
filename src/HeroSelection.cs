/*
 * Drives the menu's hero carousel, a platform rotated between five yaw angles, with hero slots
 * around it. Swipes rotate the platform one step and move the selection. With more heroes than
 * slots, each swipe recycles one slot into the hero three places ahead. Each selection saves the
 * CurrentHero stat, swaps the old hero's gear perk for the new one's, and refocuses animation and
 * audio. Swipe handlers are subscribed only after the tutorial and are removed on disable or
 * destroy. OnEnable builds them from Instance, so SetSingleton must run first.
 */
using UnityEngine;
using System.Collections;
using Ixviren.Animation;
using Beebyte.Obfuscator;

public class HeroSelection : MonoBehaviour
{
  private static HeroSelection instance;
  private bool swipesEnabled;

  public Transform[] slots;
  private UnlockableObjectInfo[] allHeroes;
  public HeroInfo current;

  private AnimationInfo[] animInfos;
  private Animation[] anims;

  private int platformRotationIndex;
  private int selectedSlotIndex;
  private float boredTimer;
  private Direction previousDirection;

  private Vector3 initialSlotPosition;
  private Quaternion initialSlotRotation;

  private InputManager.InputHandler HandleSwipeLeft;
  private InputManager.InputHandler HandleSwipeRight;

  public float switchTime = 0.5f;
  public float fastSwitchTime = 0.1f;
  /// <summary>
  /// -1 means no slot has been recycled since InitializePlatform; otherwise it holds the slot index
  /// last reused by a swipe.
  /// </summary>
  private int replacedSlotIndex = -1;

  /// <summary>
  /// Platform yaw per rotation index; five steps of 72 degrees make a full turn.
  /// </summary>
  private static int[] PLATFORM_ANGLES = new int[] { 0, 72, 144, 216, 288 };

  [Skip]
  public enum Direction { Previous = -1, Next = 1 };

  public static HeroSelection Instance
  {
    get { return instance; }
  }

  void OnEnable ()
  {
    // The hero list and the animation component caches are built on the first enable and reused
    // afterwards.
    if (allHeroes == null)
    {
      allHeroes = HeroManager.Instance.Infos;
    }

    if (animInfos == null)
    {
      animInfos = new AnimationInfo[allHeroes.Length];
      anims = new Animation[allHeroes.Length];
      for (int i = 0; i < animInfos.Length; i++)
      {
        animInfos[i] = allHeroes[i].GetComponent<AnimationInfo> ();
        anims[i] = allHeroes[i].GetComponent<Animation> ();
      }
    }

    InputManager.InputControl.GetAction ();

    // Restores the saved hero from the CurrentHero hash, and refocuses animation and audio only
    // when it differs from current.
    HeroInfo savedHero = HeroManager.Instance.GetItemByHash (StatsManager.GetStat ("CurrentHero")) as HeroInfo;
    savedHero.shadow.SetActive (true);
    if (savedHero != current)
    {
      current = savedHero;
      SetFocus (current);
    }

    UpdateEquipment ();

    HandleSwipeLeft = new InputManager.InputHandler (Instance.DoActionForSwipeLeft);
    HandleSwipeRight = new InputManager.InputHandler (Instance.DoActionForSwipeRight);

    if (StatsManager.GetStat ("TutorialDone") > 0)
    {
      EnableSwipes ();
    }

    savedHero.transform.localPosition = Vector3.zero;
  }

  public void ForceCharsToIdle ()
  {
    for (int i = 0; i < animInfos.Length; i++)
    {
      if (animInfos[i].idle != null)
      {
        anims[i].Play (animInfos[i].idle.name);
      }
    }
  }

  public void InitializePlatform (bool snapRotation = false)
  {
    platformRotationIndex = 0;
    selectedSlotIndex = 2;
    replacedSlotIndex = -1;

    // Slot i gets the hero i - 2 places from current, wrapped. For example, with 7 heroes, current
    // index 0 and five slots, the slots hold 5, 6, 0, 1, 2, so current sits in slot 2, matching
    // selectedSlotIndex.
    for (int i = 0; i < slots.Length; i++)
    {
      AddHeroToSlot ((int)Mathf.Repeat (current.index - 2 + i, allHeroes.Length), i);
    }

    if (!snapRotation)
    {
      LeanTween.rotateLocal (gameObject, new Vector3 (0, PLATFORM_ANGLES[platformRotationIndex], 0), switchTime).setEase (LeanTweenType.easeOutQuad);
    }
    else
    {
      transform.localRotation = Quaternion.Euler (new Vector3 (0, PLATFORM_ANGLES[platformRotationIndex], 0));
    }
  }

  public void DoActionForSwipe (Direction direction)
  {
    int nextHeroIndex = (int)Mathf.Repeat (current.index + (int)direction, allHeroes.Length);

    if (allHeroes.Length > slots.Length)
    {
      // The first recycle after initialization replaces slot 0 going Next or slot 4 going
      // Previous. Further swipes the same way advance the recycled slot by one, while a reversal
      // reuses the same slot.
      if (replacedSlotIndex == -1)
      {
        if (direction == Direction.Next)
          replacedSlotIndex = 0;
        else
          replacedSlotIndex = 4;
      }
      else if (direction == previousDirection)
      {
        replacedSlotIndex = (int)Mathf.Repeat (replacedSlotIndex + 1 * (int)direction, slots.Length);
      }

      RemoveHeroFromSlot (replacedSlotIndex);
      // The incoming hero is three places from the old current hero; with 7 heroes, current 5
      // swiping Next loads hero 1.
      AddHeroToSlot ((int)Mathf.Repeat (current.index + 3 * (int)direction, allHeroes.Length), replacedSlotIndex);
      previousDirection = direction;
    }

    // Selection and rotation step one place and wrap, so Previous from index 0 goes to the last
    // index.
    selectedSlotIndex = (int)Mathf.Repeat (selectedSlotIndex + 1 * (int)direction, slots.Length);
    platformRotationIndex = (int)Mathf.Repeat (platformRotationIndex + 1 * (int)direction, PLATFORM_ANGLES.Length);

    LeanTween.cancel (gameObject);
    LeanTween.rotateLocal (gameObject, new Vector3 (0, PLATFORM_ANGLES[platformRotationIndex], 0), 0.5f)
      .setEase (LeanTweenType.easeOutQuad).setOnComplete (PlayCharacterGreeting);

    AudioManager.instance.PlayGrindstone ();

    // The new selection is the first child of the newly selected slot, stored as its sid hash;
    // current is then reloaded from that stat.
    StatsManager.SetStat ("CurrentHero", slots[selectedSlotIndex].GetChild (0).GetComponent<HeroInfo> ().sid.StableHashCode (), false);

    // The old perk must be fetched before current changes, because the skin stat key is built from
    // current's DisplayName.
    GearPerk previousPerk = ShieldManager.Instance.GetItemByHash (StatsManager.GetStat ("CurrentSkin" + current.DisplayName)).gameObject.GetComponent<GearPerk> ();
    current = HeroManager.Instance.GetItemByHash (StatsManager.GetStat ("CurrentHero")) as HeroInfo;
    GearPerk newPerk = ShieldManager.Instance.GetItemByHash (StatsManager.GetStat ("CurrentSkin" + current.DisplayName)).gameObject.GetComponent<GearPerk> ();

    // Perks are optional; the old hero's drop modifiers are removed before the new hero's are
    // added.
    if (previousPerk != null)
    {
      previousPerk.RemovePerk ();
    }
    if (newPerk != null)
    {
      newPerk.ApplyPerk ();
    }

    SetFocus (current);

    if (MainMenuTweening.instance != null)
    {
      MainMenuTweening.instance.UpdatePlayStatus ();
    }

    TouchSenseManager.PlayEffect (TouchSenseManager.Instance.characterSelectionSwipe);
  }

  void AddHeroToSlot (int heroIndex, int slotIndex)
  {
    // Reparents the hero under the slot, zeroes its local pose, activates it and starts its
    // default animation.
    allHeroes[heroIndex].transform.parent = slots[slotIndex];
    allHeroes[heroIndex].transform.localPosition = Vector3.zero;
    allHeroes[heroIndex].transform.localRotation = Quaternion.identity;
    allHeroes[heroIndex].gameObject.SetActive (true);
    allHeroes[heroIndex].gameObject.GetComponent<Animation> ().Play ();
  }

  void RemoveHeroFromSlot (int slotIndex)
  {
    if (slots[slotIndex].GetChild (0) != null)
    {
      Transform hero = slots[slotIndex].GetChild (0);
      hero.parent = HeroManager.Instance.transform;
      hero.gameObject.SetActive (false);
    }
  }

  public void ResetCurrentSlot ()
  {
    slots[selectedSlotIndex].parent = transform;
    slots[selectedSlotIndex].transform.localPosition = initialSlotPosition;
    slots[selectedSlotIndex].transform.localRotation = initialSlotRotation;
  }

  public void UnparentCurrentSlot ()
  {
    // Saves the slot's local pose before detaching it, so that ResetCurrentSlot can reattach the
    // slot and restore that pose.
    initialSlotPosition = slots[selectedSlotIndex].transform.localPosition;
    initialSlotRotation = slots[selectedSlotIndex].transform.localRotation;
    slots[selectedSlotIndex].parent = null;
  }

  public void PlayCurrentSlotAnimation ()
  {
    slots[selectedSlotIndex].GetComponent<Animation> ()["heroPath"].speed = 0.14f;
    slots[selectedSlotIndex].GetComponent<Animation> ().Play ("heroPath");
  }

  void PlayCharacterGreeting ()
  {
    AudioManager.instance.PlayGreetings ();
  }

  void Update ()
  {
    // Counts idle time. When the count reaches the BoredTriggerTime stat, it plays the bored sound
    // and animation and restarts from zero; swipes also reset it.
    boredTimer += Time.deltaTime;
    if (boredTimer >= StatsManager.GetStat ("BoredTriggerTime"))
    {
      boredTimer = 0;
      AudioManager.instance.PlayBored ();
      var cmd = new BoredCommand ();
      AnimationManager.Instance.ExecuteCommand (cmd);
    }
  }

  void SetFocus (UnlockableObjectInfo info)
  {
    AnimationManager.Instance.SetHero (info.gameObject);
    var cmd = new MenuIdleCommand ();
    AnimationManager.Instance.ExecuteCommand (cmd);
    AudioManager.instance.SetHero (info.gameObject);
  }

  public void UpdateEquipment ()
  {
    for (int i = 0; i < allHeroes.Length; i++)
    {
      (allHeroes[i] as HeroInfo).EquipSaved ();
    }
  }

  public void TurnTo (int hash)
  {
    StartCoroutine (TurnToCurrentStepByStep (hash));
  }

  /// <summary>
  /// Steps Next one hero at a time, fastSwitchTime apart, until current's hash matches; if it
  /// already matches, it only refocuses.
  /// </summary>
  IEnumerator TurnToCurrentStepByStep (int hash)
  {
    if (current.sid.StableHashCode () == hash)
    {
      SetFocus (current);
    }
    else
    {
      while (current.sid.StableHashCode () != hash)
      {
        DoActionForSwipe (Direction.Next);
        yield return new WaitForSeconds (fastSwitchTime);
      }
    }
  }

  /// <summary>
  /// A left swipe moves to the next hero and a right swipe to the previous one; both reset the
  /// bored timer.
  /// </summary>
  internal void DoActionForSwipeLeft ()
  {
    boredTimer = 0;
    DoActionForSwipe (Direction.Next);
  }

  internal void DoActionForSwipeRight ()
  {
    boredTimer = 0;
    DoActionForSwipe (Direction.Previous);
  }

  void OnDisable ()
  {
    DisableSwipes ();
  }

  /// <summary>
  /// The swipesEnabled flag keeps the handlers from being subscribed or unsubscribed twice.
  /// </summary>
  public void EnableSwipes ()
  {
    if (swipesEnabled)
      return;

    InputManager.Instance.Subscribe (HandleSwipeLeft, Control.ActionType.LeftSwipe);
    InputManager.Instance.Subscribe (HandleSwipeRight, Control.ActionType.RightSwipe);
    swipesEnabled = true;
  }

  public void DisableSwipes ()
  {
    if (!swipesEnabled)
      return;

    InputManager.Instance.Unsubscribe (HandleSwipeLeft, Control.ActionType.LeftSwipe);
    InputManager.Instance.Unsubscribe (HandleSwipeRight, Control.ActionType.RightSwipe);
    swipesEnabled = false;
  }

  void OnDestroy ()
  {
    DisableSwipes ();
  }

  /// <summary>
  /// Sets the static Instance that OnEnable reads to build the swipe handlers.
  /// </summary>
  internal void SetSingleton ()
  {
    instance = this;
  }
}
