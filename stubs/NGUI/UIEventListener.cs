// Stands in for the NGUI toolkit: UIEventListener, kept on a GameObject; the OnClick/OnPress/OnHover/
// OnDrag/OnScroll messages sent to that GameObject (by UICamera in NGUI, by SendMessage here) reach
// the delegates the project set, unless the object's collider is switched off (a touch could not hit it).
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void FloatDelegate(GameObject go, float delta);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public object parameter;

	public VoidDelegate onClick;
	public BoolDelegate onHover;
	public BoolDelegate onPress;
	public FloatDelegate onScroll;
	public VectorDelegate onDrag;

	bool isColliderEnabled { get { Collider c = GetComponent<Collider>(); return c == null || c.enabled; } }

	void OnClick() { if (isColliderEnabled && onClick != null) onClick(gameObject); }
	void OnHover(bool isOver) { if (isColliderEnabled && onHover != null) onHover(gameObject, isOver); }
	void OnPress(bool isPressed) { if (isColliderEnabled && onPress != null) onPress(gameObject, isPressed); }
	void OnScroll(float delta) { if (isColliderEnabled && onScroll != null) onScroll(gameObject, delta); }
	void OnDrag(Vector2 delta) { if (isColliderEnabled && onDrag != null) onDrag(gameObject, delta); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
