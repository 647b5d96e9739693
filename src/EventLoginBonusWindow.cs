/*
 * Shows one special login bonus as a dialog. Open creates the prefab, keeps the closed callback,
 * opens the window and fills it. The filled content is a title banner loaded from an asset bundle,
 * a calendar of icons with today's entry marked, the received item with its reward names, and the
 * period text. Closing destroys the window. That runs the callback once, clears it and unloads the
 * banner file that SetBanner recorded.
 */
using System.Collections;
using UnityEngine;

public class EventLoginBonusWindow : WindowContentBase
{
    private const string BG_PATH = "Assets/Download/Textures/LoginBonusTitle/";

	[SerializeField]
	private UIGrid m_calendar_grid;
	[SerializeField]
	private UISprite m_calendar_bg;
	[SerializeField]
	private UILabel m_attention_text;
    [SerializeField]
    private UITexture m_title_banner;
    [SerializeField]
    private UILabel m_time_text;

    [SerializeField]
    private UILabel m_get_title;
    [SerializeField]
    private UILabel m_item_name;
    [SerializeField]
    private Transform m_icon_root;

    public event System.Action m_closed_delegate;

    private string m_tex_path;

    /// <summary>
    /// For a file name "abc" this returns "Assets/Download/Textures/LoginBonusTitle/abc.png".
    /// </summary>
    private string GetBgName(string file_name)
    {
        return BG_PATH + file_name + ".png";
    }

    protected override void OnClosed()
    {
        base.OnClosed();
        DestroyWindow();
    }

    /// <summary>
    /// The callback runs after the base destroy and is then set to null, so a second destroy does
    /// not run it again.
    /// </summary>
    public override void DestroyWindow()
    {
        base.DestroyWindow();
        if (m_closed_delegate != null)
        {
            m_closed_delegate();
        }
        m_closed_delegate = null;
        
        AssetBundleManager.UnloadFile(m_tex_path);
    }

    public static EventLoginBonusWindow Open(SvLoginBonusSpecial bonus, System.Action closed)
    {
        EventLoginBonusWindow window = Create<EventLoginBonusWindow>(
            "Assets/Resources/Prefabs/Interfaces/Sim/login_bonus_window_event.prefab", 
            PANEL_TYPE.UI_DIALOG,
            UIAnchor.Side.Center
        );

        if(closed != null){
            // Plain assignment rather than +=, so this callback replaces any handler that was
            // already attached.
            window.m_closed_delegate = closed;
        }

        window.Open();

        window.SetupInfo(bonus);
        return window;
    }

    public void SetupInfo(SvLoginBonusSpecial bonus){
        SetTitleBanner(bonus.banner);
        SetBonusCalender(bonus.received_bonus, bonus.bonus_calendar);
        SetGotItem(bonus.received_bonus);
        SetPeriod(bonus.period);
    }

    private void SetTitleBanner(string file_name)
    {
        StartCoroutine(SetBanner(file_name));
    }

    /// <summary>
    /// Records the path for the unload in DestroyWindow. When LoadFile returns true, the coroutine
    /// waits one frame at a time until AssetBundleManager.IsDone, then loads the texture by the
    /// same path.
    /// </summary>
    private IEnumerator SetBanner(string file_name)
    {
        m_tex_path = GetBgName(file_name);
        if (AssetBundleManager.LoadFile(m_tex_path, false))
        {
            while (!AssetBundleManager.IsDone)
            {
                yield return null;
            }
        }

        m_title_banner.mainTexture = (Texture2D)ResourceLoader.Load(GetBgName(file_name));
    }


    private void SetPeriod(string period)
    {
        m_time_text.text = period;
    }

    /// <summary>
    /// Adds one icon per calendar entry under the grid. An entry is marked as today when its seq_no
    /// matches the received bonus, and as featured when is_featured is 1. Setting repositionNow
    /// makes the UIGrid lay out the new children.
    /// </summary>
    private void SetBonusCalender(SvLoginBonus today_bonus, SvLoginBonus[] bonus_calender){
	
        foreach (var item in bonus_calender)
        {
            ItemIconLoginBonus bonusIcon = IconBase.Create<ItemIconLoginBonus>(IconType.ItemLoginBonus);
            GameObject iconObj = bonusIcon.gameObject;
            Transform iconTransform = iconObj.transform;
            iconTransform.parent = m_calendar_grid.transform;
            iconTransform.localScale = Vector3.one;
            bonusIcon.SetDepth(m_calendar_bg);
			
			bool today = (today_bonus.seq_no==item.seq_no);
			bonusIcon.SetItem(item, today, item.is_featured == 1);
        }
        m_calendar_grid.repositionNow = true;
    }

    private void SetGotItem(SvLoginBonus bonus)
    {
        m_get_title.text = Localization.Get("EVENT_LOGIN_BONUS_GET");
        m_attention_text.text = Localization.Get("LOGIN_BONUS_ATTENTION");

        // The received item's icon is never marked as today, and it is placed at the origin of
        // m_icon_root.
        ItemIconLoginBonus icon = IconBase.Create<ItemIconLoginBonus>(IconType.ItemLoginBonus);
        icon.SetItem(bonus, false, bonus.is_featured == 1);
        icon.SetDepth(3);
        Transform rTransform = icon.transform;
        rTransform.parent = m_icon_root;
        rTransform.localPosition = Vector3.zero;
        rTransform.localScale = Vector3.one;

        // Puts one "name×num" per line. TrimEnd removes only the last newline, so two rewards give
        // "A×2\nB×1".
        string name = string.Empty;
        foreach (var item in bonus.reward_list){
            name += ItemUtil.GetItemName(item.category, item.id) + "×" + item.num + "\n";
        }
        name = name.TrimEnd('\n');

        m_item_name.text = name;
    }
}
