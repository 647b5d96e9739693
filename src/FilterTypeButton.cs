/*
 * Binds a label and a grouped UIToggle to an integer value, and calls the given callback with that
 * value whenever this toggle is switched on rather than off.
 */
using UnityEngine;
using System;

public class FilterTypeButton : MonoBehaviour {
    public UIToggle m_toggle;
    public UILabel m_name;
    
    private int m_value;
    private Action<int> m_value_changed;

    public void Set(string name,int group, int value, bool selected, Action<int> change) {
        m_name.text = name;
        m_value = value;
        m_toggle.group = group;
        m_toggle.value = selected;
        m_value_changed = change;
        
        EventDelegate.Add(m_toggle.onChange, new EventDelegate.Callback(OnChange));
    }

    void OnChange() {
        if (m_toggle.value) {
            if (m_value_changed != null) {
                m_value_changed(m_value);
            }
        }
    }
}
