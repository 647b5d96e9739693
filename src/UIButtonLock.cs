/*
 * Serves as the base for buttons that can be locked. Subclasses decide the lock state, and
 * ApplyButonState turns the real collider off and switches the marker children. While the button
 * is locked, a tap-only collider of the same size lets the subclass's OnClick still receive taps
 * and explain why the button is locked.
 */
using UnityEngine;

public abstract class UIButtonLock : MonoBehaviour
{
    public Transform    activateChildrenWhenLock;
    public Transform    inactivateChildrenWhenLock;
    public UILabel      lockReasonLabel;
    public BoxCollider  buttonCollider;

    protected BoxCollider m_tap_detector = null;

    protected virtual void Awake()
    {
        // Falls back to the first BoxCollider on this object or its children.
        if (buttonCollider == null) buttonCollider = gameObject.GetComponentInChildren<BoxCollider>();
    }

    protected virtual void Start()
    {
        // Each subclass decides in IsLock whether it applies its state at start.
        IsLock();
    }

    protected virtual void OnDestroy()
    {

    }

    protected void ApplyButonState(bool unlock, string reason_text = "")
    {
        // 拠点切替ボタンは、使用禁止中は光ったり涙を流したりするらしいので、(SetActive false は使わず
        // 子要素のActive で対応する必要がある
        buttonCollider.enabled = unlock;
        if (activateChildrenWhenLock != null) activateChildrenWhenLock.gameObject.SetActive(!unlock);
        if (inactivateChildrenWhenLock != null) inactivateChildrenWhenLock.gameObject.SetActive(unlock);

        // ロック中は、なんとかタッチして理由を出させたいので、collider に代わるタッチ専用 collider を追加する
        if (buttonCollider.enabled == false)
        {
            if (m_tap_detector == null)
            {
                // Created only once and given the button collider's size, so the locked button can
                // still be tapped over the same area.
                m_tap_detector = gameObject.AddComponent<BoxCollider>();
                m_tap_detector.size = buttonCollider.size;
            }
        }
        else
        {
            if (m_tap_detector != null)
            {
                // Removed when the button unlocks, so that only the real collider handles taps.
                Destroy(m_tap_detector);
                m_tap_detector = null;
            }
        }

        if (lockReasonLabel != null)
        {
            lockReasonLabel.text = reason_text;
        }
    }

    public abstract bool IsLock();

}
