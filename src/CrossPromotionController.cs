/*
 * Downloads a promotion image and a comma-separated text of frequency and redirect URL when the
 * component starts, then exposes them through a static instance. Other components can read the
 * image, URL and frequency once HasCrosspromotion reports true. ShowPanel stores a callback, and
 * HidePanel runs it after deactivating the panel.
 */
using System;
using UnityEngine;

public class CrossPromotionController : MonoBehaviour
{
    public static CrossPromotionController Instance { get { return _instance; } }

    private static CrossPromotionController _instance;
    
    public string imageUrl;
    public string textUrl;
    
    private int _frequency;
    private string _redirectUrl;

    private Texture _image = new Texture();
    
    private Coroutine downloadCoroutine;
    
    private bool _hasCrossPromo;
    /// <summary>
    /// Assignments through this setter have no effect; only Download changes the flag.
    /// </summary>
    public bool HasCrosspromotion
    {
        get
        {
            return _hasCrossPromo;
        }
        set
        {
        }
    }

    private Action _onCompleteCallback;
    
    public int GetFrequency()
    {
        return _frequency;
    }

    public Texture GetImage()
    {
        return _image;
    }

    public string GetURL()
    {
        return _redirectUrl;
    }

    void Start()
    {
        _instance = this;
        _hasCrossPromo = false;

        downloadCoroutine = StartCoroutine(Download());
    }

    void OnDisable()
    {
        StopCoroutine(downloadCoroutine);
    }

    System.Collections.IEnumerator Download()
    {
        WWW imageWww = new WWW(imageUrl);
        WWW textWww = new WWW(textUrl);

        // Both requests were started above before either is awaited, so they download in parallel.
        yield return imageWww;
        yield return textWww;

        if (imageWww.error == null && textWww.error == null && textWww.text.Contains(","))
        {
            _image = imageWww.texture;

            // If the first field is not an integer, TryParse sets _frequency to 0.
            int.TryParse(textWww.text.Split(',')[0], out _frequency);

            _redirectUrl = textWww.text.Split(',')[1];

            _hasCrossPromo = true;
        }
        else
        {
            _hasCrossPromo = false;
        }
    }

    public void ShowPanel(Action onCompleteCallback = null)
    {
        _onCompleteCallback = onCompleteCallback;

        UIUtil.SetPanelActive("CrossPromotionPanel", true);
    }

    public void HidePanel()
    {
        UIUtil.SetPanelActive("CrossPromotionPanel", false);

        // The callback stays stored, so a later HidePanel with no new ShowPanel runs it again.
        if (_onCompleteCallback != null)
        {
            _onCompleteCallback();
        }
    }
}
