/*
 * Places a tutorial arrow sprite beside a UI widget, a focus circle, a UI object or a 3D object.
 * Every SetTarget variant first reparents the arrow through SetParent, which copies the layer and
 * resets local scale and position, and then computes where the arrow goes. Create instantiates the
 * arrow prefab on the main UI layer and sets its panel depth one below the drama layer, so the
 * arrow draws just beneath drama UI.
 */
using UnityEngine;

public class PointingArrow : MonoBehaviour
{
	UISprite arrow;
	[HideInInspector]
	public UIPanel panel;

	#region MONO_BEHAVIOUR
	void Awake()
	{
		// The sprite is cached here because SetParent must tell it that its parent changed.
		arrow = GetComponentInChildren<UISprite>();
		panel = GetComponent<UIPanel>();
	}
	
	void OnDestroy()
	{
		UIManager.DestroyUIObject(gameObject);
	}
	#endregion

	/***********************************************************************************************/
	/***********************************************************************************************/
	public void SetTarget(UIWidget widget, UIAnchor.Side put_position, Vector3 offset)
	{
		SetParent( widget.transform.parent, widget.gameObject.layer );
		// NGUI local corners run bottom-left, top-left, top-right, bottom-right, so averaging two
		// of them gives the midpoint of an edge. For Left, corners 0 and 1 give the middle of the
		// left edge, and the offset is then added.
		var corners = widget.localCorners;
		// Each side uses a fixed z rotation: Top 0, Left 90, Bottom 180, Right -90.
		// SetArrowRotation repeats this mapping without moving the arrow.
		switch (put_position)
		{
			case UIAnchor.Side.Left:
				transform.localPosition = widget.transform.localPosition + (corners[0] + corners[1]) * 0.5f + offset;
			transform.localRotation = Quaternion.Euler(0, 0, 90);
				break;
			case UIAnchor.Side.Bottom:
				transform.localPosition = widget.transform.localPosition + (corners[0] + corners[3]) * 0.5f + offset;
			transform.localRotation = Quaternion.Euler(0, 0, 180);
				break;
			case UIAnchor.Side.Top:
				transform.localPosition = widget.transform.localPosition + (corners[1] + corners[2]) * 0.5f + offset;
			transform.localRotation = Quaternion.Euler(0, 0, 0);
				break;
			case UIAnchor.Side.Right:
				transform.localPosition = widget.transform.localPosition + (corners[2] + corners[3]) * 0.5f + offset;
			transform.localRotation = Quaternion.Euler(0, 0, -90);
				break;
		}
	}

	public void SetTarget(FocusCircle circle, UIAnchor.Side put_position)
	{
		// The offset starts as a unit vector toward the chosen side and is then scaled by -20,
		// which pulls the arrow 20 units back toward the circle. For example, Left gives (-1,0,0)
		// * -20 = (20,0,0).
		var offset = Vector3.zero;
		switch (put_position)
		{
			case UIAnchor.Side.Left:
				offset = Vector3.left;
				break;
			case UIAnchor.Side.Bottom:
				offset = Vector3.up * -1;
				break;
			case UIAnchor.Side.Top:
				offset = Vector3.up;
				break;
			case UIAnchor.Side.Right:
				offset = Vector3.left * -1;
				break;
		}
		SetTarget(circle.circle, put_position, offset * -20);
	}

	public void SetTarget(GameObject go, Vector3 offset)
	{
		SetParent( go.transform.parent, go.layer );
		// The offset is given in the target's local space and is converted to world space by
		// TransformPoint.
		transform.position = go.transform.TransformPoint(offset);
	}

	public void SetTarget_3D(GameObject go, Vector3 offset)
	{
		// A 3D target is projected through the main camera to screen space and then mapped back
		// into the UI camera's world space at depth 1. The arrow goes on the main UI layer, using
		// layer 25.
		var parent = UIManager.GetLayerTransform(PANEL_TYPE.UI_MAIN);
		SetParent( parent, 25 );
		var world_pos = go.transform.position + offset;
		var screen_point = Camera.main.WorldToScreenPoint(world_pos);
		screen_point.z = 1;
		var pos = UIManager.MainCamera.ScreenToWorldPoint(screen_point);
		transform.position = pos;
	}

	void SetParent(Transform parent, int layer)
	{
		NGUITools.SetLayer(gameObject, layer);
		transform.parent = parent;
		// Scale and local position are reset after reparenting, so each caller positions the arrow
		// from the parent's origin at unit size.
		transform.localScale = Vector3.one;
		transform.localPosition = Vector3.zero;
		arrow.ParentHasChanged();
	}

	public void SetArrowRotation(UIAnchor.Side side)
	{
		switch (side)
		{
			case UIAnchor.Side.Left:
				transform.localRotation = Quaternion.Euler(0, 0, 90);
				break;
			case UIAnchor.Side.Bottom:
				transform.localRotation = Quaternion.Euler(0, 0, 180);
				break;
			case UIAnchor.Side.Top:
				transform.localRotation = Quaternion.Euler(0, 0, 0);
				break;
			case UIAnchor.Side.Right:
				transform.localRotation = Quaternion.Euler(0, 0, -90);
				break;
		}
	}

	/***********************************************************************************************/
	/***********************************************************************************************/
	public static PointingArrow Create()
	{
		var prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Tutorial/tutorial_arrow_icon.prefab");
		var res = UIManager.Create(prefab, PANEL_TYPE.UI_MAIN);
		var script = res.GetComponent<PointingArrow>();
		// One below the drama layer's depth keeps the arrow directly under drama panels.
		script.panel.depth = UIManager.GetLayerDepth(PANEL_TYPE.UI_DRAMA) - 1;
		return script;
	}
}
