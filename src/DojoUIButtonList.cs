/*
 * Holds the dojo tab buttons, gives each one its content type by array position, and selects tabs
 * on request.
 */
using UnityEngine;

public class DojoUIButtonList : MonoBehaviour
{
    [SerializeField]
    private DojoUIButtonCell[] m_buttons;

    public DojoUIButtonCell[] Buttons
    {
        get { return m_buttons; }
    }

    private System.Action<DojoUI.DojoContentType> m_callback;

    public void Setup(System.Action<DojoUI.DojoContentType> callback)
    {
        m_callback = callback;

        // Types come from the index: element 0 is Top, 1 is Search and 2 is Relief. The serialized
        // array order must therefore follow the enum.
        for (int i = 0; i < m_buttons.Length; i++)
        {
            m_buttons[i].Setup((DojoUI.DojoContentType)i, callback);
        }
        // Turning on the first toggle fires its OnChange, which opens the Top content through the
        // callback.
        m_buttons[0].m_toggle.value = true;
    }

    public void SelectButtonType(DojoUI.DojoContentType type)
    {
        foreach(DojoUIButtonCell cell in m_buttons)
        {
            if(cell.ContentType == type)
            {
                // An off toggle is turned on and reports through OnChange. An already-on toggle
                // raises no change event, so the callback is called directly to rebuild the same
                // content. If no button matches, nothing happens.
                if (cell.m_toggle.value == false)
                {
                    cell.m_toggle.value = true;
                }
                else
                {
                    m_callback(type);
                }
                break;
            }
        }
    }
}
