using UnityEngine;

/// <summary>
/// One of a row of tab buttons under the same parent; the chosen one is tinted selectedColor and
/// the others normalColor.
/// </summary>
public class ButtonGroup : MonoBehaviour
{
    public UISprite background;
    public Color selectedColor = new Color(1f, 1f, 1f);
    public Color normalColor = new Color(0.5f, 0.5f, 0.5f);

    public void ChangeColors(ButtonGroup selected)
    {
        foreach (ButtonGroup button in transform.parent.GetComponentsInChildren<ButtonGroup>())
        {
            button.background.color = button == selected ? button.selectedColor : button.normalColor;
        }
    }
}
