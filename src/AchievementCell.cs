/*
 * Fills one achievement row from an SvAchievement: labels, a progress gauge, a reward icon, and
 * the button and badge objects for its state. It also supplies a Transform comparer for ordering
 * rows. SetWindow must run before any click, because the click handler passes the stored
 * achievement to the stored window. SetReward creates the item icon and SetComplete then moves it
 * under the root for the row's state, so SetReward has to come first. SetFullComplete hides both
 * buttons, which SetComplete turns back on, so it has to be called after SetComplete.
 */
using UnityEngine;

public class AchievementCell : MonoBehaviour {

	/// <summary>
	/// Rows without an AchievementCell compare as equal. A larger is_receivable sorts first: a with
	/// 1 and b with 0 returns -1. With equal is_receivable, a row counts 1 when is_receivable is 0
	/// and progress has reached progress_max, and those rows sort after the rest: a counting 1 and
	/// b counting 0 returns 1.
	/// </summary>
	public static int CompareFunc(Transform a, Transform b)
	{
		if (a == null || b == null) return 0;
		AchievementCell c_a = a.GetComponent<AchievementCell>();
		AchievementCell c_b = b.GetComponent<AchievementCell>();
		if (c_a == null || c_b == null) return 0;
		SvAchievement achieve_a = c_a.m_achievement;
		SvAchievement achieve_b = c_b.m_achievement;
		
		if(achieve_b.is_receivable == achieve_a.is_receivable)
		{
			// 受け取り可能かのチェック aもbもフラグは同じ
			int a_receivable = (achieve_a.is_receivable == 0 && achieve_a.progress >= achieve_a.progress_max ) ?1:0;
			int b_receivable = (achieve_b.is_receivable == 0 && achieve_b.progress >= achieve_b.progress_max ) ?1:0;
			return (a_receivable - b_receivable);
		}
		return (achieve_b.is_receivable - achieve_a.is_receivable);
	}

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
    private UISprite m_progress_gauge;

    [SerializeField]
    private UILabel m_type_progress;

    [SerializeField]
    private UIEventListener m_reward_button;

    [SerializeField]
    private UILabel m_reward_button_text;

    [SerializeField]
    private GameObject m_disable_object;

    [SerializeField]
    private UILabel m_disable_text;

    [SerializeField]
    private UISprite m_bg;

    [SerializeField]
    private GameObject m_new;

    /// <summary>
    /// Both fields are set together by SetWindow and used together when the reward button is
    /// clicked.
    /// </summary>
    AchievementWindow m_window;
    SvAchievement m_achievement;

    /// <summary>
    /// Created by SetReward and kept so that a later SetReward can destroy it and SetComplete can
    /// reparent it.
    /// </summary>
    ItemIcon m_item_icon;

    public void Open()
    {
    }

    public void Close()
    {
    }

    void Start()
    {
        // The click handler is attached once, and it relies on SetWindow having stored the window
        // and achievement.
        m_reward_button.onClick += OnClickButton;
    }

    void OnClickButton(GameObject obj)
    {
		SeManager.PlayJingle("ME_03", false);
        m_window.GetAchievementReward(m_achievement, obj);
    }

    public void SetWindow(AchievementWindow window, SvAchievement achievement)
    {
        m_window = window;
        m_achievement = achievement;
        m_reward_button_text.text = Localization.Get("ACHIVEMENT_REWARD_BUTTON");
    }

    public void SetName(string name)
    {
        m_name.text = name;
    }

    public void SetDescription(string description)
    {
        m_description.text = description;
    }

    public void SetProgress(long val, long max)
    {
        m_progress.text = val.ToString() + "/" + max.ToString();

        // The text and fill use the same pair: val 3 and max 10 give the text 3/10 and a fill of
        // 0.3.
        m_progress_gauge.fillAmount = (float)val / (float)max;
    }

    public void SetTypeProgress(int val, int max)
    {
        m_type_progress.text = val.ToString() + "/" + max.ToString();
    }

    public void SetReward(int kind, int id, int val)
    {
        string reward_text = string.Empty;
        // Kind 0 leaves the text and any existing icon unchanged. Otherwise the text is × followed
        // by the count, so val 3 gives ×3.
        if (kind != 0)
        {
            reward_text = reward_text + "×" + val;

            m_reward.SetTagText(reward_text);
            m_reward_imcomplete.SetTagText(reward_text);
            m_reward.alignment = NGUIText.Alignment.Left;
            m_reward_imcomplete.SetTagText(reward_text);
            m_reward_imcomplete.alignment = NGUIText.Alignment.Left;

            // Destroying the previous icon keeps one icon per cell when SetReward is called again.
            if (m_item_icon != null)
            {
                Destroy(m_item_icon.gameObject);
            }

            m_item_icon = IconBase.Create<ItemIcon>(IconType.Item);
            m_item_icon.SetItem(kind, id, val);
            m_item_icon.SetNoneNumFlag(false);
            m_item_icon.SetButtonStyle(false);
            m_item_icon.SetDepth(5);
        }
    }

    public void SetComplete(bool is_complete, bool is_new)
    {
        Transform reward_icon_root;
        // Complete rows place the icon under the button root and all others under the normal root,
        // as chosen in the branches below.
        if (is_complete)
        {
            m_bg.spriteName = "item_box_bg";

            m_reward_label.text = Localization.Get("DAILY_EVENT_COMPLETE_REWARD");

            m_complete_text.text = Localization.Get("DAILY_EVENT_COMPLETE");

            reward_icon_root = m_reward_icon_button_root;

            m_complete.SetActive(true);
        }
        else
        {
            m_bg.spriteName = "log_mail_bg_02";

            // For unfinished rows the same m_complete object serves as a new badge, with its own
            // text and background sprite.
            if (is_new)
            {
                m_complete_text.text = Localization.Get("DAILY_EVENT_NEW");

                m_complete.SetActive(true);

                m_complete_bg.spriteName = "log_ornament_04";
            }
            else
            {
                m_complete.SetActive(false);
            }

            m_reward_imcomplete_label.text = Localization.Get("DAILY_EVENT_NOTCOMPLETE_REWARD");

            reward_icon_root = m_reward_icon_normal_root;
        }

        // The icon is reparented with zero local position and unit scale, so it sits at the chosen
        // root's origin at its own size.
        if (m_item_icon != null)
        {
            Transform icon_transform = m_item_icon.transform;
            icon_transform.parent = reward_icon_root;
            icon_transform.localPosition = Vector3.zero;
            icon_transform.localScale = Vector3.one;
        }

        m_complete_button.SetActive(is_complete);
        m_imcomplete_button.SetActive(!is_complete);

        // The reward button accepts clicks only when the row is complete, and the UIButton
        // component is looked up on every call.
        m_reward_button.gameObject.GetComponent<UIButton>().isEnabled = is_complete;
    }

    // 達成済みuniqかどうか
    public void SetFullComplete(bool full_complete)
    {
        m_disable_text.text = Localization.Get("ACHIVEMENT_FULL_COMPLETE");

        // Only true hides the buttons; false leaves them as SetComplete set them, while the
        // disable object follows the flag either way.
        if (full_complete)
        {
            m_complete_button.SetActive(false);
            m_imcomplete_button.SetActive(false);
        }
        m_disable_object.SetActive(full_complete);
    }

    public void SetNew(bool is_new)
    {
        m_new.SetActive(is_new);
    }
}
