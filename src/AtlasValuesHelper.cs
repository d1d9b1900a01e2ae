/*
 * Adds editor context-menu actions for NGUI sprite atlases. One zeroes the padding of every sprite
 * in newAtlas. Another copies border and padding from each sprite of oldAtlas onto the same-named
 * sprite in newAtlas. A third logs the four border values of one named sprite.
 */
using System.Collections.Generic;
using UnityEngine;

public class AtlasValuesHelper : MonoBehaviour
{
    public UIAtlas oldAtlas;

    private List<UISpriteData> newData = new List<UISpriteData>();
    private List<UISpriteData> oldData = new List<UISpriteData>();

    public UIAtlas newAtlas;

    #region Methods

    [ContextMenu("Set Padding Zero")]
    public void SetPaddingToZero()
    {
        newData = newAtlas.spriteList;

        foreach (var sprite in newData)
            newAtlas.GetSprite(sprite.name).SetPaddingToZero();
    }

    [ContextMenu("Switch Atlas Values")]
    public void SwitchAtlasValues()
    {
        oldData = oldAtlas.spriteList;

        foreach (var oldSprite in oldData)
            if (newAtlas.GetSprite(oldSprite.name) != null)
                newAtlas.GetSprite(oldSprite.name).CopyBorderAndPaddingFrom(oldSprite);

    }

    [ContextMenu("test value")]
    public void TestValue()
    {
        // newData is filled only by Set Padding Zero, so this logs nothing until that action has
        // run.
        foreach (var sprite in newData)
        {
            if(sprite.name.Equals("About_button_active"))
            {
                Debug.Log(sprite.borderLeft);
                Debug.Log(sprite.borderRight);
                Debug.Log(sprite.borderBottom);
                Debug.Log(sprite.borderTop);
            }
        }
    }

    #endregion

}
