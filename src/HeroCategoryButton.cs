/*
 * Tab button for one sort category in a ship or hero list. Initialize stores the category, names
 * the GameObject after it and forwards clicks to the caller. The other members set the label or
 * drive the UIToggle and UIButton on the linked button object.
 */
using UnityEngine;

public class HeroCategoryButton : MonoBehaviour
{
    [SerializeField]
    public int m_category;
    [SerializeField]
    private UILabel m_uilabel;
    [SerializeField]
    private GameObject m_btn;

    /// <summary>
    /// for SortieSelectを除く<br/>
    /// TabButtonGroup用
    /// </summary>
    public bool ToggleValue
    {
        // A missing UIToggle reads as false and ignores writes, whereas Button_Active and
        // SetSelectMultiple expect the component to be there.
        get
        {
            UIToggle tog = m_btn.GetComponent<UIToggle>();
            if (tog != null)
            {
                return tog.value;
            }
            return false;
        }

        set
        {
            UIToggle tog = m_btn.GetComponent<UIToggle>();
            if (tog != null)
            {
                tog.value = value;
            }
        }
    }

    void Awake()
    {
        m_category = 0;
    }

    public void Initialize(int cate, System.Action<int, int> Clicked)
    {
        m_category = cate;
        // Categories below 10 get a leading zero, so 7 becomes 07category_tab while 12 stays
        // 12category_tab.
        if (cate < 10)
        {
            this.gameObject.name = "0" + cate + "category_tab";
        }
        else
        {
            this.gameObject.name = cate + "category_tab";
        }

        m_btn.GetComponent<UIEventListener>().onClick = delegate (GameObject go)
        {
            // m_category is read when the click happens, and the second argument passed is always
            // -1.
            Clicked(m_category, -1);
        };
    }

    public void SetText(SortObject obj)
    {
        // The stored category is cast into the enum for the list being sorted. A SortObject other
        // than SHIP or HERO leaves the label unchanged.
        switch (obj)
        {
            case SortObject.SHIP:
                m_uilabel.text = SortShip.SortCategoryToKey((SortShip.SortShipCategory)m_category);
                break;
            case SortObject.HERO:
                m_uilabel.text = SortHero.SortCategoryToKey((SortHero.SortHeroCategory)m_category);
                break;
        }
    }

    public void SetText(string text)
    {
        m_uilabel.text = text;
    }

    public void Button_Active(bool flag)
    {
        m_btn.GetComponent<UIToggle>().value = flag;
    }

    public void Button_Enable(bool flag)
    {
        m_btn.GetComponent<UIButton>().isEnabled = flag;
    }

    public void SetSelectMultiple()
    {
        // In NGUI, group 0 takes the toggle out of any radio group, so it can be on at the same
        // time as other toggles.
        m_btn.GetComponent<UIToggle>().group = 0;
    }

    public void SetTextColor(Color color)
    {
        m_uilabel.color = color;
    }
}
