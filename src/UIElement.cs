using UnityEngine;

/// <summary>
/// Marks a UI element with the id of the breadcrumb it belongs to.
/// </summary>
public class UIElement : MonoBehaviour
{
    public string breadcrumbId;
}
