using UnityEngine;

/// <summary>
/// Measures a cell: the bounds of the widgets under this object, relative to it.
/// </summary>
public class UIWidgetContainerBounds : MonoBehaviour
{
	public Bounds CalculateBounds()
	{
		return NGUIMath.CalculateRelativeWidgetBounds(transform);
	}
}
