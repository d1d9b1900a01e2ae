using UnityEngine;

/// <summary>
/// A floating reward label: it shows, rises by riseHeight over duration seconds and hides again.
/// </summary>
public class UIRewardHandler : MonoBehaviour
{
    public UILabel message;
    public UILabel amount;
    public UISprite icon;
    public float riseHeight = 100f;
    public float duration = 1.5f;

    Vector3 startPosition;

    void Awake()
    {
        startPosition = transform.localPosition;
    }

    public void Animate()
    {
        LeanTween.cancel(gameObject);
        gameObject.SetActive(true);
        // A new reward restarts from the bottom, even if the last one was still rising.
        transform.localPosition = startPosition;
        Debug.Log(amount != null ? message.text + " " + amount.text : message.text);
        LeanTween.moveLocalY(gameObject, startPosition.y + riseHeight, duration).setEase(LeanTweenType.easeOutCubic).setOnComplete(Disable);
    }

    public void Disable()
    {
        LeanTween.cancel(gameObject);
        gameObject.SetActive(false);
    }
}
