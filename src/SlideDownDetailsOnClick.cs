/*
 * Toggles one mission tab open or closed by moving tabs through TaskTabExpansion, and enables its
 * skip button only while it is open.
 */
using UnityEngine;

public class SlideDownDetailsOnClick : MonoBehaviour 
{
    public TweenPosition tweenPos;
    public TweenHeight tweenHeight;
    [HideInInspector]
    public bool itemIsOpen = false;
    public Collider skipButtonCollider;
    public TaskTabExpansion tabExpansion;
    public int tabNumber;
    public float initialDuration = 0.3f;

    void OnClick()
    {
        AudioManager.instance.PlayShopitemExpand();
        // Tab colliders are disabled on each click, including clicks sent by ClickFromOutside, so
        // the tabs can't be clicked again while they move.
        tabExpansion.DisableColliders();
        if (!itemIsOpen)
        {
            OpenTab();
        }
        else
        {        
            CloseTab();
        }
    }

    public void OpenTab()
    {
        tweenPos.duration = initialDuration;
        // Opening gives the position tween the full duration and the height tween half, e.g. 0.3
        // and 0.15; closing gives 0.15 and 0.225.
        tweenHeight.duration = tweenPos.duration - tweenPos.duration / 2;
        // Other open tabs close first, so at most one stays open.
        tabExpansion.CloseAllTabs(false);
        skipButtonCollider.enabled = true;
        itemIsOpen = true;
        tabExpansion.ExpandTab(tabNumber, 1);
    }

    public void CloseTab()
    {
        tweenPos.duration = initialDuration / 2;
        tweenHeight.duration = tweenPos.duration + tweenPos.duration / 2;
        itemIsOpen = false;
        skipButtonCollider.enabled = false;
        tabExpansion.ExpandTab(tabNumber, 0);
    }

    public void ClickFromOutside()
    {
        // Goes through OnClick, so a close from outside also plays the sound and blocks the
        // colliders.
        this.SendMessage("OnClick");
    }
}
