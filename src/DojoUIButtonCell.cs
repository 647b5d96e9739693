/*
 * One dojo tab button. Setup records its content type and the tab callback, shows the localized
 * tab name, hides the badge and listens to the toggle. When the toggle turns on, it plays the
 * select sound and reports its type. Turning the toggle off reports nothing.
 */
using UnityEngine;

public class DojoUIButtonCell : MonoBehaviour
{
    [SerializeField]
    public UIToggle m_toggle;
    [SerializeField]
    private UILabel m_text;
    [SerializeField]
    private GameObject m_badge_icon;
    [SerializeField]
    private UILabel m_badge_text;

    public DojoUI.DojoContentType ContentType
    {
        get { return m_type; }
    }

    private DojoUI.DojoContentType m_type;
    private System.Action<DojoUI.DojoContentType> m_callback;

    public void Setup(DojoUI.DojoContentType type, System.Action<DojoUI.DojoContentType> callback)
    {
        m_type = type;
        m_callback = callback;
        // The enum name is shown only until SetText replaces it. A type that SetText does not list
        // gets an empty label.
        m_text.text = m_type.ToString();
        EventDelegate.Add(m_toggle.onChange, new EventDelegate.Callback(OnChange));
        this.SetBadge();
        this.SetText();
    }

    private void SetBadge()
    {
        m_badge_icon.SetActive(false);
    }

    private void SetText()
    {
        string text = "";
        switch (m_type)
        {
            case DojoUI.DojoContentType.Top:
                text = Localization.Get("DOJO_TAB_TOP");
                break;
            case DojoUI.DojoContentType.Search:
                text = Localization.Get("DOJO_TAB_SEARCH_MASTER");
                break;
            case DojoUI.DojoContentType.Relief:
                text = Localization.Get("DOJO_TAB_RELIEF");
                break;
        }
        m_text.text = text;
    }

    /// <summary>
    /// The toggle also raises onChange when it turns off, so the value check keeps the callback to
    /// selections only.
    /// </summary>
    private void OnChange()
    {
        if (m_toggle.value)
        {
            SeManager.PlaySelect();
            m_callback(m_type);
        }
    }
}
