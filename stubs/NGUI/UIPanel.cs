// Stands in for the NGUI toolkit: UIPanel, UIRoot, UICamera and UIAnchor. The panel keeps its depth,
// alpha and clip region and does the clip-region geometry; the root keeps its scaling; the camera keeps
// its input settings and the static touch state. Nothing is drawn and no input device is read.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
	float mAlpha = 1f;

	public int depth = 0;

	/// <summary>Clip centre (x, y) and size (z, w) in the panel's space; a zero size clips to the screen.</summary>
	public Vector4 baseClipRegion = Vector4.zero;
	public Vector2 clipOffset = Vector2.zero;
	public Vector2 clipSoftness = new Vector2(4f, 4f);

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	public float width { get { return GetViewSize().x; } }
	public float height { get { return GetViewSize().y; } }

	public Vector4 finalClipRegion
	{
		get
		{
			Vector2 size = GetViewSize();
			return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, size.x, size.y);
		}
	}

	public Matrix4x4 worldToLocal { get { return cachedTransform.worldToLocalMatrix; } }

	public Vector2 GetViewSize()
	{
		if (baseClipRegion.z > 0f && baseClipRegion.w > 0f) return new Vector2(baseClipRegion.z, baseClipRegion.w);
		return new Vector2(Screen.width, Screen.height);
	}

	public void SetRect(float x, float y, float width, float height)
	{
		baseClipRegion = new Vector4(x, y, width, height);
	}

	public void Invalidate(bool includeChildren) { }

	/// <summary>Left, top, right and bottom middle points of the clip region, in relativeTo's space (world space for null).</summary>
	public Vector3[] GetSides(Transform relativeTo)
	{
		Vector4 cr = finalClipRegion;
		float hx = cr.z * 0.5f, hy = cr.w * 0.5f;
		Vector3[] sides = new Vector3[]
		{
			new Vector3(cr.x - hx, cr.y), new Vector3(cr.x, cr.y + hy),
			new Vector3(cr.x + hx, cr.y), new Vector3(cr.x, cr.y - hy),
		};
		for (int i = 0; i < 4; ++i)
		{
			sides[i] = cachedTransform.TransformPoint(sides[i]);
			if (relativeTo != null) sides[i] = relativeTo.InverseTransformPoint(sides[i]);
		}
		return sides;
	}

	/// <summary>Whether any part of the widget lies inside the clip region.</summary>
	public bool IsVisible(UIWidget w)
	{
		Vector4 cr = finalClipRegion;
		Vector3[] corners = w.worldCorners;
		Vector3 min = cachedTransform.InverseTransformPoint(corners[0]);
		Vector3 max = min;
		for (int i = 1; i < 4; ++i)
		{
			Vector3 p = cachedTransform.InverseTransformPoint(corners[i]);
			min = Vector3.Min(min, p);
			max = Vector3.Max(max, p);
		}
		return max.x >= cr.x - cr.z * 0.5f && min.x <= cr.x + cr.z * 0.5f
			&& max.y >= cr.y - cr.w * 0.5f && min.y <= cr.y + cr.w * 0.5f;
	}

	/// <summary>The move that brings the content rectangle [min, max] (panel space) into the clip region
	/// (less the softness), or, when the content is larger, makes it cover the region.</summary>
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 cr = finalClipRegion;
		Vector2 areaMin = new Vector2(cr.x - cr.z * 0.5f, cr.y - cr.w * 0.5f) + clipSoftness;
		Vector2 areaMax = new Vector2(cr.x + cr.z * 0.5f, cr.y + cr.w * 0.5f) - clipSoftness;
		return new Vector3(NGUIMath.ConstrainAxis(min.x, max.x, areaMin.x, areaMax.x),
			NGUIMath.ConstrainAxis(min.y, max.y, areaMin.y, areaMax.y), 0f);
	}
}

public class UIRoot : MonoBehaviour
{
	public enum Scaling { PixelPerfect, FixedSizeOnMobiles }

	public Scaling scalingStyle = Scaling.PixelPerfect;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	/// <summary>Height of the screen in UI units: the screen's pixels (kept within minimumHeight and
	/// maximumHeight) for PixelPerfect, else manualHeight.</summary>
	public int activeHeight
	{
		get { return scalingStyle == Scaling.PixelPerfect ? Mathf.Clamp(Screen.height, minimumHeight, maximumHeight) : manualHeight; }
	}

	/// <summary>UI units per screen pixel.</summary>
	public float pixelSizeAdjustment { get { return (float)activeHeight / Mathf.Max(1, Screen.height); } }
}

public class UICamera : MonoBehaviour
{
	public enum ClickNotification { None, Always, BasedOnDelta }

	public class MouseOrTouch
	{
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	static List<UICamera> mList = new List<UICamera>();

	/// <summary>Receives the events that hit no object.</summary>
	public static GameObject fallThrough;
	public static Vector2 lastTouchPosition = Vector2.zero;
	public static MouseOrTouch currentTouch = new MouseOrTouch();

	public bool useMouse = true;
	public bool useTouch = true;
	public bool allowMultiTouch = true;
	public float mouseClickThreshold = 10f;
	public float touchClickThreshold = 40f;
	public LayerMask eventReceiverMask = -1;

	/// <summary>The camera that sees the event in progress: here always the camera of the first UICamera.</summary>
	public static Camera currentCamera { get { return mainCamera; } }

	/// <summary>The camera of the first UICamera.</summary>
	public static Camera mainCamera
	{
		get { return mList.Count > 0 ? mList[0].GetComponent<Camera>() : null; }
	}

	/// <summary>The touch in progress sends no click when it ends.</summary>
	public void CancelTouch()
	{
		currentTouch.clickNotification = ClickNotification.None;
	}

	void Awake() { mList.Add(this); }
	void OnDestroy() { mList.Remove(this); }
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Camera uiCamera;
	public Side side = Side.Center;
	/// <summary>Anchored to the whole screen rather than its safe area.</summary>
	public bool excludeSafeArea = false;
}
