/*
 * Serializable pairing of a widget id, a color and whether to update that color.
 */
using System;
using UnityEngine;

[Serializable]
public struct WidgetInfo
{
	public string widgetID;

	public Color color;

	public bool updateColor;
}
