using UnityEngine;

/// <summary>
/// Fits pictures into square frames.
/// </summary>
public static class UITextureCropper
{
    /// <summary>
    /// Shows only the centred square of a picture of the given size; e.g. 200x100 keeps the middle
    /// half of its width.
    /// </summary>
    public static void CropTexture(UITexture texture, int height, int width)
    {
        if (width > height)
        {
            float part = height / (float)width;
            texture.uvRect = new Rect((1f - part) / 2f, 0f, part, 1f);
        }
        else
        {
            float part = width / (float)height;
            texture.uvRect = new Rect(0f, (1f - part) / 2f, 1f, part);
        }
    }
}
