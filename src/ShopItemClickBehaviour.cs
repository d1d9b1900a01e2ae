/*
 * Makes a shop row expand and collapse on click. Opening closes any open sibling, enables the buy
 * collider and tweens the collider, holder and spacer sprite to their extended values, and closing
 * tweens them back. Each step of the spacer height repositions the parent table, and the finished
 * holder tween reports the low point. A category change or disabling snaps the row straight to its
 * closed values.
 */
using UnityEngine;

public class ShopItemClickBehaviour : MonoBehaviour {
	[HideInInspector]
	public bool itemIsLast;
	private UITable uiTableScript;		
    
	public GameObject tweenHolder;
	public Collider buyButtonCollider;
    public BoxCollider theCollider;
    public UISprite invisibleSprite;

	public LeanTweenType openingEase = LeanTweenType.easeOutCubic;
	public LeanTweenType closingEase = LeanTweenType.easeInCubic;

	#region POSITIONS
	                                // LET COLLIDER INITIAL POSITION & SIZE
	public float colliderInitialPos;
	/// <summary>
	/// Closed collider height, which together with colliderInitialPos is the target of closing and
	/// ResetTab.
	/// </summary>
	public float colliderInitialSize;
	
	                                // LET COLLIDER EXTENDED POSITION & SIZE
	public float colliderExtendedPos = -209.22f; // WITH DEFAULT VALUE       -209.22
	public float colliderExtendedSize = 680.5f; // WITH DEFAULT VALUE        680.5
	
	                                // LET TWEEN OPENED & CLOSED VALUES

	public float yClosedHolder = 300f; // WITH DEFAULT VALUE         300
	public float yOpenedHolder = 100f; // WITH DEFAULT VALUE         100

	/// <summary>
	/// Spacer heights for the closed and open states. The width is always set to 100.
	/// </summary>
	public float invSprMinHeight = 586f; // 											586
    public float invSprMaxHeight = 1100f; //										1100

	public float tweenHolderPosDuration = 0.15f; // WITH DEFAULT VALUE 0.15f
	public float tweenInvisibleSpriteDuration = 0.375f; //WITH DEFAULT VALUE 0.375f 
	#endregion

	[HideInInspector]
	public bool itemIsOpen;
	public GameObject lowPoint;

	void Start () {
		// Every row collapses instantly when the category changes, and OnDestroy removes this
		// handler.
		uiTableScript = transform.parent.GetComponent<UITable>();
		UIShopManager.Instance.OnCatChange += ResetTab;
	}

	void OnClick () {
		AudioManager.instance.PlayShopitemExpand();
		if (itemIsOpen) {
			CloseTab();
		} else {
			OpenTab();
		}
	}

	void OnPress (bool isPressed) {
		TouchSenseManager.PlayEffect(TouchSenseManager.Instance.buttonClick);
		
	}

	protected virtual void OpenTab () {
		// Cancelling running tweens lets a reversal start from the current values instead of
		// competing with an older tween.
		LeanTween.cancel(gameObject);
		
		if(tweenHolder != null)
			LeanTween.cancel(tweenHolder);

		tweenHolderPosDuration = 0.3f;
		tweenInvisibleSpriteDuration = 0.3f;

		// Opening: 0.3 minus a quarter gives 0.225 s for the spacer, while the holder and collider
		// take 0.3 s.
		tweenInvisibleSpriteDuration = tweenInvisibleSpriteDuration - tweenInvisibleSpriteDuration / 4;

		// Keeps at most one row open. Every child of the parent is expected to carry this
		// component.
		for (int i = 0; i < transform.parent.childCount; i++) {
			ShopItemClickBehaviour shopItemClickBehaviour = transform.parent.GetChild(i).GetComponent<ShopItemClickBehaviour>();
			if (shopItemClickBehaviour.itemIsOpen) {
				shopItemClickBehaviour.CloseTab();
			}
		}

		itemIsOpen = true;
		buyButtonCollider.enabled = true;
		
		TweenItemsDown();
	}

	protected virtual void CloseTab () {
		LeanTween.cancel(gameObject);
		
		if(tweenHolder != null)
			LeanTween.cancel(tweenHolder);

		itemIsOpen = false;
		tweenHolderPosDuration = 0.15f;
		tweenInvisibleSpriteDuration = 0.3f;

		// Closing: 0.3 plus a quarter gives 0.375 s for the spacer, slower than the 0.15 s holder
		// and collider tweens.
		tweenInvisibleSpriteDuration = tweenInvisibleSpriteDuration + tweenInvisibleSpriteDuration / 4;
		
		buyButtonCollider.enabled = false;
		
		TweenItemsUp();
	}

	void TweenItemsDown () {
		// Starts parallel tweens on the collider center and height, the holder y and the spacer
		// height, each from its current value.
		LeanTween.value(gameObject, TweenColliderPos, theCollider.center.y, colliderExtendedPos, tweenHolderPosDuration).setEase(openingEase);
		LeanTween.value(gameObject, TweenColliderSize, theCollider.size.y, colliderExtendedSize, tweenHolderPosDuration).setEase(openingEase);
        LeanTween.moveLocalY(tweenHolder, yOpenedHolder, tweenHolderPosDuration).setOnComplete(CheckForPosition).setEase(openingEase);
        // The spacer tween starts from the negated drawingDimensions.y.
        LeanTween.value(gameObject, TweenInvisibleHeight, -invisibleSprite.drawingDimensions.y, invSprMaxHeight, tweenInvisibleSpriteDuration).setEase(openingEase);
	}

	void TweenItemsUp () {
        LeanTween.value(gameObject, TweenColliderPos, theCollider.center.y, colliderInitialPos, tweenHolderPosDuration).setEase(closingEase);
		LeanTween.value(gameObject, TweenColliderSize, theCollider.size.y, colliderInitialSize, tweenHolderPosDuration).setEase(closingEase);
        LeanTween.moveLocalY(tweenHolder, yClosedHolder, tweenHolderPosDuration).setOnComplete(CheckForPosition).setEase(closingEase);
        LeanTween.value(gameObject, TweenInvisibleHeight, -invisibleSprite.drawingDimensions.y, invSprMinHeight, tweenInvisibleSpriteDuration).setEase(closingEase);
	}

	void OnDestroy () { 
		// The manager may already be gone at teardown.
		if (UIShopManager.Instance != null) {
			UIShopManager.Instance.OnCatChange -= ResetTab;
		}
	}

	void OnDisable() {
		LeanTween.cancel(gameObject);
		if(tweenHolder != null)
			LeanTween.cancel(tweenHolder);
		
		// A disabled row drops its tweens and reappears collapsed.
		ResetTab();
	}

	public void CheckForPosition () {
		// Sends lowPoint's world y and whether this is the last row.
		UIShopManager.Instance.ApplyLowPoint(lowPoint.transform.position.y, itemIsLast);
	}

	public virtual void ResetTab () {
		// Snaps the y values without tweening and keeps x and z.
		theCollider.center = new Vector3(theCollider.center.x, colliderInitialPos, theCollider.center.z);
		theCollider.size = new Vector3(theCollider.size.x, colliderInitialSize, theCollider.size.z);
		tweenHolder.transform.localPosition = new Vector3(tweenHolder.transform.localPosition.x, yClosedHolder, tweenHolder.transform.localPosition.z);
        invisibleSprite.SetDimensions(100, (int)invSprMinHeight);
		itemIsOpen = false;
		buyButtonCollider.enabled = false;
	}

    //LEAN TWEEN VOIDS

    public void TweenInvisibleHeight(float value) {
        invisibleSprite.SetDimensions(100, (int)value);
        // Lets the table move the rows below as the spacer grows or shrinks.
        uiTableScript.Reposition();
    }

    public void TweenColliderPos (float value) {
        theCollider.center = new Vector3(theCollider.center.x, value, theCollider.center.z);
    }

    public void TweenColliderSize (float value) {
        theCollider.size = new Vector3(theCollider.size.x, value, theCollider.size.z);
    }
}
