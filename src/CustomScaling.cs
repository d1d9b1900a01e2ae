/*
 * Adjusts one property of its object once, at Start, by the aspect multiplier read from
 * CameraScaling. ScalingNeeded chooses which: collider size, local position, clip region, camera
 * size or field of view, viewport size, local scale or anchor offset. Most cases multiply or
 * divide the values set in the scene, while the orthographic and viewport cases replace them.
 * Start runs once per component, so the change is never repeated.
 */
using UnityEngine;

public class CustomScaling : MonoBehaviour
{
	#region Attributes

	public enum ScaleType
	{
		None,
		ExitButtonCollider,
		LocationBased,
		DropdownClipRegion,
		OrtographicCamera,
		PerspectiveCamera,
		ShopCameraViewport,
		ObjectScale,
        InverseObjectScale,
		AnchorY,
        AnchorX,
        InverseLocationBased
	}

	/// <summary>
	/// Selects the branch in DoAction; None leaves the object as it is.
	/// </summary>
	public ScaleType ScalingNeeded;

	float newAspect;
	/// <summary>
	/// Axes affected by the LocationBased, InverseLocationBased and ObjectScale types.
	/// </summary>
	public bool xLocation = false;
	public bool yLocation = false;
	/// <summary>
	/// Extra factor used only by PerspectiveCamera; e.g. FOV 60 with multiplier 1.2 and rescaler
	/// 0.5 gives 60 × 0.6 = 36.
	/// </summary>
	public float FOV_rescaler = 1f;

	#endregion

	#region MonoBehaviours

	private void Start()
	{
        newAspect = CameraScaling.instance.aspectMultiplier;
        DoAction();
    }

	#endregion

	#region Methods

    void DoAction()
	{
		switch (ScalingNeeded)
		{
			case ScaleType.None:
				break;
			case ScaleType.ExitButtonCollider:
				var buttonCollider = GetComponent<BoxCollider>();
				buttonCollider.size *= newAspect;
				break;
			// Multiplies the flagged local coordinates; e.g. y 100 with multiplier 1.5 becomes
			// 150, while InverseLocationBased divides it to about 66.7.
			case ScaleType.LocationBased:
				if (yLocation)
				{
					var yValue = transform.localPosition.y;
					yValue *= newAspect;
					transform.localPosition = new Vector3(transform.localPosition.x, yValue, transform.localPosition.z);
				}

				if (xLocation)
				{
					var xValue = transform.localPosition.x;
					xValue *= newAspect;
					transform.localPosition = new Vector3(xValue, transform.localPosition.y, transform.localPosition.z);
				}
				break;
            case ScaleType.InverseLocationBased:
                if (yLocation)
                {
                    var yValue = transform.localPosition.y;
                    yValue /= newAspect;
                    transform.localPosition = new Vector3(transform.localPosition.x, yValue, transform.localPosition.z);
                }

                if (xLocation)
                {
                    var xValue = transform.localPosition.x;
                    xValue /= newAspect;
                    transform.localPosition = new Vector3(xValue, transform.localPosition.y, transform.localPosition.z);
                }
                break;
            case ScaleType.DropdownClipRegion:
				var panel = GetComponent<UIPanel>();
				// Only the clip region's y and height (w) scale; x and width stay as they are.
				panel.baseClipRegion = new Vector4(panel.baseClipRegion.x, panel.baseClipRegion.y * newAspect, panel.baseClipRegion.z, panel.baseClipRegion.w * newAspect); ;
				break;
			case ScaleType.OrtographicCamera:
				var cam = GetComponent<Camera>();
                // The orthographic size is set to the multiplier itself, not scaled by it.
                cam.orthographicSize = newAspect;
                break;
			case ScaleType.PerspectiveCamera:
				var cam2 = GetComponent<Camera>();
				cam2.fieldOfView *= newAspect * FOV_rescaler;
				break;
			case ScaleType.ShopCameraViewport:
				var viewCam = GetComponent<UIViewport>();
				// The viewport's fullSize is likewise replaced by the multiplier.
				viewCam.fullSize = newAspect; 
				break;
			case ScaleType.ObjectScale:
			// With one or both axis flags set, only those axes scale; with neither, all three
			// scale components are multiplied.
			if (xLocation)
			{
				var x = transform.localScale.x * newAspect;
				transform.localScale = new Vector3(x, transform.localScale.y, transform.localScale.z);
			}

			if (yLocation)
			{
				var y = transform.localScale.y * newAspect;
				transform.localScale = new Vector3(transform.localScale.x, y, transform.localScale.z);
			}

			if (xLocation == false && yLocation == false)
				transform.localScale *= newAspect;
            break;
            case ScaleType.InverseObjectScale:
                // Divides the whole scale by the multiplier; e.g. a multiplier of 2 halves it.
                transform.localScale *= 1/newAspect;
                break;
			// The anchor cases scale one component of the UIAnchor's relative offset.
			case ScaleType.AnchorX:
				var anchorX = GetComponent<UIAnchor>();
				anchorX.relativeOffset.x *= newAspect;
				break;
			case ScaleType.AnchorY:
				var anchorY = GetComponent<UIAnchor>();
				anchorY.relativeOffset.y *= newAspect;
				break;
		}
	}

	#endregion

}
