/*
 * A level button in the tower list. Setup stores its index, labels and click callback; Lock and
 * Unlock toggle the lock overlay and the button; Select and Unselect toggle the highlight; OnClick
 * passes the stored index back.
 */
using System;
using UnityEngine;

public class TowerLvButton : MonoBehaviour
{
    [SerializeField]
    private UILabel m_lv_txt;

    [SerializeField]
    private UILabel m_lock_txt;

    [SerializeField]
    private GameObject m_lock_obj;

    [SerializeField]
    private UISprite m_selected_fx;

    [SerializeField]
    private UIButton m_button;

    private Action<int> onClicked;
    private int m_index;


    void Awake()
    {
        m_lv_txt.text = string.Empty;
        m_lock_txt.text = string.Empty;

        if (m_lock_obj) m_lock_obj.SetActive(false);
        if (m_selected_fx) m_selected_fx.gameObject.SetActive(false);
        // The button starts disabled, and only Unlock enables it.
        if (m_button) m_button.isEnabled = false;
    }

    public void Setup(int index, SvQuestData quest_data, Action<int> onClicked = null)
    {
        m_index = index;
        this.onClicked = onClicked;
        m_lv_txt.text = quest_data.status_rate_text;
        m_lock_txt.text = quest_data.unlock_condition_text;
    }

    public void Select()
    {
        m_selected_fx.gameObject.SetActive(true);
    }

    public void Unselect()
    {
        m_selected_fx.gameObject.SetActive(false);
    }

    public void Lock()
    {
        m_lock_obj.SetActive(true);
        m_button.isEnabled = false;
    }

    public void Unlock()
    {
        m_lock_obj.SetActive(false);
        m_button.isEnabled = true;
    }

    public void Dispose()
    {
    }

    public void OnClick()
    {
        if (onClicked != null)
        {
            // The caller receives the index given to Setup, not the button itself.
            onClicked(m_index);
        }

    }
}
