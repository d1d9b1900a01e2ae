using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Queue of drop-down toasts: each one slides in, stays for showTime seconds and slides out before
/// the next is shown.
/// </summary>
public class DropdownMessageBox : MonoBehaviour
{
    [Beebyte.Obfuscator.Skip]
    public enum DropdownType
    {
        message,
        achievement,
        mission,
        daily
    }

    [Beebyte.Obfuscator.Skip]
    public enum ResetMode
    {
        HUDFriendly,
        MenuFriendly
    }

    public static DropdownMessageBox instance;

    public GameObject box;
    public UILabel messageLabel;
    public UISprite icon;
    public float hiddenY;
    public float hudFriendlyY;
    public float menuFriendlyY;
    public float tweenTime = 0.4f;
    public float showTime = 2.5f;

    Queue<Dropdown> queue = new Queue<Dropdown>();
    bool showing;
    float shownY;

    void Awake()
    {
        instance = this;
        shownY = menuFriendlyY;
    }

    public void AddToQueue(string text, DropdownType type, string id)
    {
        queue.Enqueue(new Dropdown(text, type, id));
        if (!showing)
        {
            ShowNext();
        }
    }

    /// <summary>
    /// Hides the toast on screen at once and goes on with the queue at the height that suits the
    /// HUD or the menus.
    /// </summary>
    public void ResetPanel(ResetMode mode)
    {
        shownY = mode == ResetMode.HUDFriendly ? hudFriendlyY : menuFriendlyY;
        LeanTween.cancel(box);
        Vector3 position = box.transform.localPosition;
        box.transform.localPosition = new Vector3(position.x, hiddenY, position.z);
        ShowNext();
    }

    void ShowNext()
    {
        showing = queue.Count > 0;
        if (!showing)
        {
            return;
        }

        Dropdown dropdown = queue.Dequeue();
        messageLabel.text = dropdown.message;
        // Achievements show their own icon; the other types have one sprite each, named after the
        // type.
        icon.spriteName = dropdown.typeOfDropdown == DropdownType.achievement ? dropdown.iconID : dropdown.typeOfDropdown.ToString();
        Debug.Log("[" + dropdown.typeOfDropdown + "] " + dropdown.message);

        if (dropdown.typeOfDropdown == DropdownType.message)
        {
            AudioManager.instance.PlayNotification();
        }
        else
        {
            AudioManager.instance.PlayMissionComplete();
        }

        // Real time, so toasts also run while the game is paused.
        LeanTween.moveLocalY(box, shownY, tweenTime).setUseEstimatedTime(true).setOnComplete(Hide);
    }

    void Hide()
    {
        LeanTween.moveLocalY(box, hiddenY, tweenTime).setDelay(showTime).setUseEstimatedTime(true).setOnComplete(ShowNext);
    }
}
