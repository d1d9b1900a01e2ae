/*
 * Sizes the strike line to the price text on enable: "1200" at 26 pixels per character gives a
 * width of 104.
 */
using UnityEngine;

public class PriceCutExtender : MonoBehaviour {
    public UISprite lineSprite;
    public UILabel priceLabel;

    public int characterSizeInPixels = 26;

    void OnEnable()
    {
        lineSprite.width = characterSizeInPixels * priceLabel.text.Length;
    }
}
