/*
 * Shows a spinnable copy of a hero in a UI view. On enable it reads the saved CurrentHero stat,
 * builds an instance under heroSocket, and picks its shadow, render layer and animation command
 * from previewType. UpdateView either rebuilds that instance for a hero hash or equips a weapon or
 * skin on it and turns it to a fixed angle, remembering the item type. In the HeroSelection
 * preview, Update lets the player spin the hero by dragging, and a delayed coroutine tweens it
 * back to that angle after release. On disable the copy is destroyed and the animation and audio
 * managers are pointed back at the saved hero's object.
 */
using System.Collections;
using UnityEngine;
using GameAnalyticsSDK;

/// <summary>
/// This is the base class for all heros to be placed in the hero preview gameobject in the hero selection panel.
/// Also handles the establishment of additional parameters when the hero is placed into a post-game panel such as the Highscore panel.
/// </summary>
public class HeroPreview : MonoBehaviour
{
    [Beebyte.Obfuscator.Skip]
    public enum HeroPreviewType
    {
        HeroSelection,
		Endgame,
		Highscore,
		SkinUnlock,
		WeaponUnlock,
		HeroUnlocked
    }

    public bool thisIsUnlockPanel;

    public Transform heroSocket;
    public GameObject shadowProjector;
    
    /// <summary>
    /// Instance owned by this preview; it is destroyed before each rebuild and on disable.
    /// </summary>
    private GameObject heroToDisplay;
    
    [HideInInspector]
    public HeroInfo heroInfoToDisplay;
    
    public HeroPreviewType previewType;
    
    public int weaponsChanged;
    public int skinsChanged;
    public int weaponsChangedTarget;
    public int skinsChangedTarget;

    public int currentSelected;
    
    /// <summary>
    /// Set in OnEnable; dragging only starts secondsBeforeDragOn after this time.
    /// </summary>
    private float timeEnteringScreen;

    private AnimationManager animationManager;
    
    /// <summary>
    /// Remembered so ResetDragDelayed returns to -45° after a weapon change and to 0° otherwise.
    /// </summary>
    private UnlockableItemsList.ItemType lastType;
    
    public Camera heroCamera;
    private bool drag;
    private float dragStart;
    private float dragAmount;
    
    private float secondsBeforeDragOn = 2.5f;
    private float dragResetTime = 1f;
    private float dragTweenTime = 0.8f;
	private LeanTweenType dragTween = LeanTweenType.easeInOutCubic;
    
    void Awake ()
    {
        animationManager = AnimationManager.Instance;
    }
    
    //Onenable load the savedData for which the character is currently selected, and based on which, displays the hero
    //using the UpdateView function
	void OnEnable ()
    {
        // Restarts the drag delay each time the screen is shown.
        timeEnteringScreen = Time.time;
        currentSelected = StatsManager.GetStat("CurrentHero");
        UpdateView(currentSelected, UnlockableItemsList.ItemType.Hero);

        weaponsChanged = 0;
        skinsChanged = 0;
        
        // Random.Range with ints excludes the upper bound, so these give 4 or 5 and 3 or 4.
        weaponsChangedTarget = UnityEngine.Random.Range(4,6);
        skinsChangedTarget = UnityEngine.Random.Range(3,5);
        
        drag = false;
        dragAmount = 0;
	}
    
    //Updates the view of the currently selected hero
    //The itemType parameter allows the script to identify whether the hash is
    //in the Hero database, the Shield database, or the weapon database. Therefore 
    //it responds accordingly to which index to display.
    public void UpdateView (int hash, UnlockableItemsList.ItemType itemType)
    {
        lastType = itemType;
        switch (itemType)
        {
        case UnlockableItemsList.ItemType.Hero:
            currentSelected = hash;
            ResetToHero(hash);
            // Stops a pending drag reset so it does not tween the freshly built instance.
            StopCoroutine("ResetDragDelayed");
            break;
        case UnlockableItemsList.ItemType.Weapon: 
            heroInfoToDisplay.Equip(WeaponManager.Instance.GetItemByHash(hash));
            animationManager.SetHero(heroToDisplay);
            // Runs again after equipping so the new equipment objects share the preview's render
            // layer.
            SetLayerRecursively(heroToDisplay, "ProjectorFriendlyUI");
            // Weapons are shown with the hero turned -45° about Y; skins face forward at 0°.
            LeanTween.rotateLocal(heroToDisplay,new Vector3(0f,-45f,0f),dragTweenTime).setEase(dragTween);
            break;
        case UnlockableItemsList.ItemType.Skin:
            heroInfoToDisplay.Equip(ShieldManager.Instance.GetItemByHash(hash));
            animationManager.SetHero(heroToDisplay);
            SetLayerRecursively(heroToDisplay, "ProjectorFriendlyUI");
			LeanTween.rotateLocal(heroToDisplay,Vector3.zero,dragTweenTime).setEase(dragTween);
            break;
        }
    }
    
    //Resets the hero display to a new hero depending on whether the user picks a new hero or re-enters the screen.
    public void ResetToHero(int hash)
    {
        if(heroToDisplay != null) 
            Destroy(heroToDisplay);
        
        // Works on a copy of the HeroManager object, so the original hero is left untouched.
        heroToDisplay = Instantiate(HeroManager.Instance.GetItemByHash(hash).gameObject);
        animationManager.SetHero(heroToDisplay);


		// Both managers now follow the preview copy; OnDisable points them back before the copy is
		// gone.
		AudioManager.instance.SetHero(heroToDisplay);

        heroInfoToDisplay = heroToDisplay.GetComponent<HeroInfo>();
        heroInfoToDisplay.Reload();
        heroInfoToDisplay.EquipSaved();
        
        heroToDisplay.transform.parent = heroSocket;
        heroToDisplay.transform.localPosition = Vector3.zero;
        heroToDisplay.transform.localRotation = Quaternion.identity;
        // Example: an initialHeroScale of (1,1,1) with a UIScale of 2 gives a local scale of
        // (2,2,2).
        heroToDisplay.transform.localScale = heroInfoToDisplay.initialHeroScale * heroInfoToDisplay.UIScale;
		
        
		// Default layer; only the Highscore case swaps it for "NewUI".
		string layerName = "ProjectorFriendlyUI";

        switch (previewType)
        {
            case HeroPreviewType.HeroSelection:
                heroInfoToDisplay.shadow.SetActive(true);
                Ixviren.Animation.CheerCommand cheerCommand = new Ixviren.Animation.CheerCommand();
                animationManager.ExecuteCommand(cheerCommand);
                break;
            case HeroPreviewType.Endgame:
                heroInfoToDisplay.shadow.SetActive(true);
                // The hero looks happy only when this run's score equals the stored highscore,
                // otherwise sad.
                if(StatsManager.GetStat("Score")==StatsManager.GetStat("Highscore"))
                {
                    Ixviren.Animation.HappyCommand happyCommand = new Ixviren.Animation.HappyCommand(0f);
                    animationManager.ExecuteCommand(happyCommand);
                }
                else
                {
                    Ixviren.Animation.SadCommand sadCommand = new Ixviren.Animation.SadCommand();
                    animationManager.ExecuteCommand(sadCommand);
                }
                break;
			case HeroPreviewType.Highscore:
                heroInfoToDisplay.shadow.SetActive(false);
                // Here the hero's own shadow is turned off, and a clone of shadowProjector under
                // shadowingTransform is used instead.
                layerName = "NewUI";
                // give a shadow on the floor.
                Transform shadowCircle = Instantiate(shadowProjector).transform;
                shadowCircle.parent = heroInfoToDisplay.shadowingTransform;
                shadowCircle.localPosition = Vector3.zero;
                shadowCircle.localRotation = Quaternion.identity;
                Ixviren.Animation.CheerCommand cheerCommand2 = new Ixviren.Animation.CheerCommand();
                animationManager.ExecuteCommand(cheerCommand2);
                break;
            case HeroPreviewType.SkinUnlock:
                heroInfoToDisplay.shadow.SetActive(false);
                Ixviren.Animation.SkinCommand skinCommand = new Ixviren.Animation.SkinCommand();
                animationManager.ExecuteCommand(skinCommand);
				AudioManager.instance.PlayGearThanks();
                break;
            case HeroPreviewType.WeaponUnlock:
                heroInfoToDisplay.shadow.SetActive(false);
                Ixviren.Animation.WeaponCommand weaponCommand = new Ixviren.Animation.WeaponCommand();
                animationManager.ExecuteCommand(weaponCommand);
				AudioManager.instance.PlayWeaponThanks();
                break;
            case HeroPreviewType.HeroUnlocked:
                heroInfoToDisplay.shadow.SetActive(false);
                Ixviren.Animation.CheerCommand cheerCommand3 = new Ixviren.Animation.CheerCommand();
                animationManager.SetHero(heroToDisplay);
                // Unlike the other cases, the cheer is run as a temporary command bound to this
                // instance.
                animationManager.ExecuteTemporaryCommand(cheerCommand3, heroToDisplay);
                break;
            default:
                break;
        }
        
        // Applied after the switch because layerName is only settled there.
        SetLayerRecursively(heroToDisplay, layerName);
    }
    
	void OnDisable ()
	{
        // Works by name because the coroutine is started by name, and only then can the string
        // form stop it.
        StopCoroutine("ResetDragDelayed");
		if(heroToDisplay!=null)
		{
			LeanTween.cancel(heroToDisplay);
	        Destroy(heroToDisplay);
		}
		
        // Hands the animation and audio managers back to the saved hero's object so they stop
        // following the destroyed copy.
        if(HeroManager.Instance.GetItemByHash(StatsManager.GetStat("CurrentHero")) != null)
        {
            GameObject heroObj = HeroManager.Instance.GetItemByHash(StatsManager.GetStat("CurrentHero")).gameObject;
            animationManager.SetHero(heroObj);

			AudioManager.instance.SetHero(heroObj);
        }
	}
    
    // Recursively set the layer parameters on the character models so they can be rendered correctly in the hero preview view.
    public static void SetLayerRecursively(GameObject target, string layerName)
    {
		// Activates the target first so it is included in the child search below.
		target.SetActive(true);
        target.layer = LayerMask.NameToLayer(layerName);
        // Without includeInactive, inactive children are skipped and keep their old layer.
        Transform[] transforms = target.GetComponentsInChildren<Transform>();
        for (int i = 0; i < transforms.Length; i++)
        {
            transforms[i].gameObject.layer = LayerMask.NameToLayer(layerName);
        }
    }
    
    //the following three functions are meant for allowing the user to drag the hero around during the hero selection phase, but not during
    //the post game screens.
    void Update ()
    {
        if (previewType == HeroPreviewType.HeroSelection)
        {
            // A press only counts after the entry delay, and only if the ray from heroCamera hits
            // a collider tagged "Player".
            if (Input.GetMouseButtonDown(0) && Time.time > timeEnteringScreen + secondsBeforeDragOn)
            {
                RaycastHit hit;

                Ray ray = heroCamera.ScreenPointToRay(Input.mousePosition);
                bool hitTest = Physics.Raycast(ray, out hit);

                if (hitTest && hit.collider.CompareTag("Player"))
                {
                    StopCoroutine("ResetDragDelayed");
                    LeanTween.cancel(heroToDisplay);
                    drag = true;
                    dragStart = Input.mousePosition.x;
                }
            }
            
            // Every release clears the drag and restarts the reset timer, so only the last
            // release's reset runs.
            if (Input.GetMouseButtonUp(0))
            {
                drag = false;
                StopCoroutine("ResetDragDelayed");
                LeanTween.cancel(heroToDisplay);
                StartCoroutine("ResetDragDelayed");
            }
            
            if (drag)
            {
                // Pixel change of the mouse since the last frame, not since the press.
                dragAmount = Input.mousePosition.x - dragStart;
                
                // Each pixel turns one degree about Y. Example: moving 10 px right adds (0,-10,0)
                // to the angles.
                heroToDisplay.transform.localEulerAngles += Vector3.down * dragAmount;

                // Reset to the current position so the next frame only adds its own movement.
                dragStart = Input.mousePosition.x;
            }
        }
    }
    
	[Beebyte.Obfuscator.Skip]IEnumerator ResetDragDelayed ()
    {
        yield return new WaitForSeconds(dragResetTime);

        // Skipped if a new drag started during the wait, leaving the hero where the player put it.
        if (!drag)
        {
            switch (lastType)
            {
                case UnlockableItemsList.ItemType.Weapon:
                    LeanTween.rotateLocal(heroToDisplay,new Vector3(0f,-45f,0f),dragTweenTime).setEase(dragTween);
                    break;
                default:
                    LeanTween.rotateLocal(heroToDisplay,Vector3.zero,dragTweenTime).setEase(dragTween);
                    break;
            }
        }
    }
}
