/*
 * Shows one daily mission row in an AchievementWindow list. SetWindow stores the window and
 * mission. SetReward builds the reward text and creates the item icon, and SetComplete then moves
 * that icon under one of two roots. SetReward must therefore run before SetComplete. Only
 * completed rows get an enabled reward button. A click plays a jingle and passes the mission and
 * this cell's GameObject to the window's GetDailyMissionReward. CompareFunc sorts rows by their
 * mission's is_completed value.
 */
using UnityEngine;
using System;

public class DailyEventCell : MonoBehaviour
{
    [SerializeField]
    private UILabel m_name;
    [SerializeField]
    private UILabel m_description;
    [SerializeField]
    private UILabel m_progress;
    [SerializeField]
    private Transform m_reward_icon_button_root;
    [SerializeField]
    private Transform m_reward_icon_normal_root;
    [SerializeField]
    private UICustomLabel m_reward;
    [SerializeField]
    private UILabel m_reward_label;
    [SerializeField]
    private UICustomLabel m_reward_imcomplete;
    [SerializeField]
    private UILabel m_reward_imcomplete_label;
    [SerializeField]
    private GameObject m_complete_button;
    [SerializeField]
    private GameObject m_imcomplete_button;
    [SerializeField]
    private GameObject m_complete;
    [SerializeField]
    private UISprite m_complete_bg;
    [SerializeField]
    private UILabel m_complete_text;
    [SerializeField]
    private UIEventListener m_reward_button;
    [SerializeField]
    private UILabel m_reward_button_text;
    [SerializeField]
    private UISprite m_bg;
    [SerializeField]
    private GameObject m_new;
    private AchievementWindow m_window;
    private SvDailyMission m_mission;
    private ItemIcon m_item_icon;
    
    /// <summary>
    /// Sorting comparer for cell Transforms. A null Transform or a missing DailyEventCell compares
    /// as equal (0). Otherwise it returns b's is_completed minus a's: with a at 1 and b at 0 the
    /// result is -1, so a sorts first and the higher value comes first.
    /// </summary>
    public static int CompareFunc(Transform a, Transform b)
    {
        if (a == null || b == null) 
        { 
            return 0; 
        }

        DailyEventCell cell_a = a.GetComponent<DailyEventCell>();
        DailyEventCell cell_b = b.GetComponent<DailyEventCell>();
        if(cell_a == null || cell_b == null ) 
        {
            return 0; 
        }

        // m_mission is only set by SetWindow, so every compared cell needs that call first.
        SvDailyMission mission_a = cell_a.m_mission;
        SvDailyMission mission_b = cell_b.m_mission;

        return mission_b.is_completed - mission_a.is_completed;
    }

    public void Open()
    {
    }

    public void Close()
    {
    }

    private void Start()
    {
        // Subscribes once when the cell starts. A second SetWindow only swaps the mission and
        // window that the handler uses.
        m_reward_button.onClick += OnClickButton;
    }

    void OnClickButton(GameObject obj)
    {
        SeManager.PlayJingle("ME_03", false);
        // Passing this GameObject lets the window tell which cell claimed the reward.
        m_window.GetDailyMissionReward(m_mission, gameObject);
    }

    public void SetWindow(AchievementWindow window, SvDailyMission mission)
    {
        this.m_window = window;
        this.m_mission = mission;
        m_reward_button_text.text = Localization.Get("DAILY_EVENT_REWARD_BUTTON");
    }

    public void SetName(string name)
    {
        m_name.text = name;
    }

    public void SetDescription(string description)
    {
        m_description.text = description;
    }

    public void SetProgress(int val, int max)
    {
        m_progress.text = val.ToString() + "/" + max.ToString();
    }

    /// <summary>
    /// Adds "×n" for each item in order, so items with num 3 and 5 give "×3×5". When is_campaign is
    /// set, each number is colored with the campaign color. The same text goes to both the complete
    /// and incomplete labels, aligned left.
    /// </summary>
    public void SetReward(SvItemData[] items, bool is_campaign)
    {
        string text = String.Empty;
        foreach (var item in items)
        {
            string item_num = item.num.ToString();
            if (is_campaign){
                ColorCode.ApplyColor_String(ref item_num, ColorType.CampaignNo);
            }
            text += "×" + item_num;
        }
        m_reward.SetTagText(text);
        m_reward.alignment = NGUIText.Alignment.Left;
        m_reward_imcomplete.SetTagText(text);
        m_reward_imcomplete.alignment = NGUIText.Alignment.Left;

        // A new icon is made on each call, and m_item_icon keeps only the newest one for
        // SetComplete. Only items[0] gets an icon.
        m_item_icon = IconBase.Create<ItemIcon>(IconType.Item);
        m_item_icon.SetItem(items[0]);
        m_item_icon.SetNoneNumFlag(false);
        m_item_icon.SetButtonStyle(false);

        m_item_icon.SetDepth(5);
    }

    public void SetComplete(bool is_complete, bool is_new)
    {
        // A completed row puts the icon under the button root. It sets position zero and scale
        // one, so the icon sits at that root's origin whatever its earlier transform was.
        if (is_complete)
        {
            m_bg.spriteName = "item_box_bg";
            m_reward_label.text = Localization.Get("DAILY_EVENT_COMPLETE_REWARD");
            m_complete_text.text = Localization.Get("DAILY_EVENT_COMPLETE");

            var t = m_item_icon.transform;
            t.parent = this.m_reward_icon_button_root;
            t.localPosition = Vector3.zero;
            t.localScale = Vector3.one;
            m_complete.SetActive(true);
        }
        else
        {
            m_bg.spriteName = "log_mail_bg_02";
            m_reward_imcomplete_label.text = Localization.Get("DAILY_EVENT_NOTCOMPLETE_REWARD");
            // An incomplete row hides the m_complete marker unless is_new is set. In that case the
            // same marker is reused with the NEW text and an ornament background.
            if (!is_new) { m_complete.SetActive(false); }
            else
            {
                m_complete_text.text = Localization.Get("DAILY_EVENT_NEW");
                m_complete.SetActive(true);
                m_complete_bg.spriteName = "log_ornament_04";
            }

            var t = m_item_icon.transform;
            t.parent = this.m_reward_icon_normal_root;
            t.localPosition = Vector3.zero;
            t.localScale = Vector3.one;
        }
        // The two button objects switch on opposite flags. The UIButton is enabled only when the
        // mission is complete, so the reward can be claimed only then.
        m_complete_button.SetActive(is_complete);
        m_imcomplete_button.SetActive(!is_complete);
        m_reward_button.gameObject.GetComponent<UIButton>().isEnabled = is_complete;
    }

    public void SetNew(bool is_new)
    {
        // Controls a separate m_new object, apart from the NEW marker that SetComplete can show.
        m_new.SetActive(is_new);
    }
}
