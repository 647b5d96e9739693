/*
 * Shows one battle log entry as an expandable cell. Setup fills the header labels, the hero icon
 * and the player highlight from an SvGuildChainBattleLog, and Open or Close expand or collapse the
 * fleet area. The owning GuildChainBattleLogWindow holds one shared OpenCellIndex: Open writes
 * this cell's index there, Close writes -1, and Setup reopens the cell when the window still
 * records its index, so a recycled cell gets back its expanded state. Ship icons exist only while
 * the cell is open, and they are rebuilt from the party or enemy list whenever the switch button
 * flips the mode. Dragging or scrolling over the cell asks the window to close its cells.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class GuildChainBattleLogCell : OpenAjustCell
{
    // ヘッダー情報
    [SerializeField] private UILabel m_name;
    [SerializeField] private UILabel m_round;
    [SerializeField] private UILabel m_time;

    // ポイント情報
    [SerializeField] private UILabel m_caption;
    [SerializeField] private UILabel m_point;

    [SerializeField] private UISprite m_bg;
    [SerializeField] private GameObject m_player_cell_frame;
    [SerializeField] private Transform m_hero_icon_node;

    // 艦隊
    [SerializeField] private UIButton m_button_switch_ship;
    [SerializeField] private UILabel m_label_switch_ship;
    [SerializeField] private UILabel m_fleet_label;
    [SerializeField] private UIGrid m_ship_icon_grid;
    [SerializeField] private UIScrollView m_ship_icon_scroll_view;
    [SerializeField] private UIPanel m_ship_icon_panel;

    [SerializeField] private UIEventListener m_event_listener;
    private GuildChainBattleLogWindow m_window;
    private int m_index;
    private SvGuildChainBattleLog m_battle_log;
	private HeroIcon m_hero_icon;
	/// <summary>
	/// Guards SetHeroIconDepth so the depth offset is added to the child widgets only once; a
	/// second pass would shift them again.
	/// </summary>
	private bool m_set_depth_onece = false;
    private List<ShipIcon> m_ship_icon_list;
    /// <summary>
    /// True shows the player's party and false the enemy fleet; CreateShipIcon reads it to choose
    /// the array, and SetSwitchShipMode keeps both labels in step with it.
    /// </summary>
    private bool m_selected_player_mode;

    public override void Open()
    {
        base.Open();

        // Recording the index lets Setup reopen this cell after the dynamic list recycles it.
        m_window.OpenCellIndex = m_index;
        // Takes the window's depth, one below the sort button panel, so the scrolling ship icons
        // draw beneath the sort popup.
        m_ship_icon_panel.depth = m_window.CellPanelDepth;
        m_button_switch_ship.defaultColor = Color.white;
        CreateShipIcon();
    }

    public override void Close()
    {
        m_window.OpenCellIndex = -1;

        base.Close();
        DestroyShipIcon();
    }

    public override void Awake()
    {
        base.Awake();
        m_ship_icon_list = new List<ShipIcon>();
        UIEventListener.Get(m_button_switch_ship.gameObject).onClick += OnClickSwitchShip;
        // The null checks cover drag or scroll events that arrive before Setup has assigned the
        // window.
        m_event_listener.onDrag = (GameObject go, Vector2 delta) => 
        {
            if (m_window)
            {
                m_window.CloseCell();
            }
        };
        
        m_event_listener.onScroll = (GameObject go, float delta) => 
        {
            if (m_window)
            {
                m_window.CloseCell();
            }
        };
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        Dispose();
    }

    /// <summary>
    /// Runs from OnDestroy and also from the window when the cell scrolls out of view; after the
    /// hero icon is released, a later SetHeroIcon creates a new one.
    /// </summary>
    public void Dispose()
    {
        DestroyShipIcon();
        if (m_hero_icon != null)
        {
            m_hero_icon.Dispose();
            m_hero_icon = null;
        }
    }

    public void Setup(GuildChainBattleLogWindow window, int index, SvGuildChainBattleLog battle_log)
    {
        m_window = window;
        m_index = index;
        m_battle_log = battle_log;
        m_name.text = m_battle_log.name;
        m_round.text = string.Format(Localization.Get("GUILD_CHAIN_BATTLE_LOG_ROUND"), m_battle_log.round);
        m_caption.text = Localization.Get("GUILD_CHAIN_BATTLE_LOG_POINT");
        m_point.text = string.Format(Localization.Get("GUILD_CHAIN_BATTLE_LOG_POINT_UNIT"), m_battle_log.rank_point);
        SetBattleTime(m_battle_log.battle_date);
        SetPlayerCellFrame(m_battle_log.user_id == UserDataManager.UserID);
        // Only an awakening value of exactly 2 counts as awakened; any other value shows the plain
        // icon.
        SetHeroIcon(m_battle_log.hero_id, m_battle_log.hero_rarity, m_battle_log.hero_level, m_battle_log.hero_awakening == 2, m_battle_log.hero_job_level);
        // Each Setup resets the cell to the player's fleet, even if the recycled cell had been
        // switched to the enemy.
        SetSwitchShipMode(true);

        // Because Load sets OpenCellIndex to 0, the first log entry is expanded when it first
        // scrolls in.
        if (m_window.OpenCellIndex == m_index)
        {
            Open();
        }
    }

    private void SetBattleTime(long time)
    {
        DateTime datetime = TimeUtil.GetDateTime(time, true);
        m_time.text = Localization.Get("GUILD_CHAIN_BATTLE_LOG_TIME") + datetime.ToString("yyyy/M/d H:mm");
    }

    private void SetPlayerCellFrame(bool is_active)
    {
        m_player_cell_frame.SetActive(is_active);
    }

    private void SetSwitchShipMode(bool selected_player)
    {
        m_selected_player_mode = selected_player;
        m_label_switch_ship.text = m_selected_player_mode ? Localization.Get("GUILD_CHAIN_BATTLE_LOG_SWITCH_EN") : Localization.Get("GUILD_CHAIN_BATTLE_LOG_SWITCH_PL");
        m_fleet_label.text = m_selected_player_mode ? Localization.Get("GUILD_CHAIN_BATTLE_LOG_PL_FLEET") : Localization.Get("GUILD_CHAIN_BATTLE_LOG_EN_FLEET");
    }

    private void SetHeroIcon(int id, int rarity, int level, bool is_awaken, int job_level)
    {
		if ( m_hero_icon == null )
		{
            m_hero_icon = HeroIcon.Create();
			Transform t = m_hero_icon.transform;
			t.parent = m_hero_icon_node;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
			m_hero_icon.SetDepth(5);
		}
        SvUserHeroData hero_info = new SvUserHeroData();
        hero_info.rarity = rarity;
        hero_info.level = level;
        hero_info.hero_id = id;
        hero_info.job_level = job_level;

        m_hero_icon.SetHero(hero_info, is_awaken, 0, 0.0f, 0.0f, false);
    }
    
	private void SetHeroIconDepth( int depth )
	{
        if (!m_set_depth_onece)
        {
            // NGUIであれこれしないとHeroIconの『マスク』が反応しないので
            // もうNGUIに合わせる感じでDepthずらしてます
            UIWidget[] widgets = this.transform.GetComponentsInChildren<UIWidget>();
            foreach (UIWidget w in widgets)
            {
                w.depth += depth;
            }
			if ( m_hero_icon )
			{
				m_hero_icon.SetDepth( depth );
			}

            m_set_depth_onece = true;
        }
    }

    private void CreateShipIcon()
    {
        // Entries for which ShipUtil.IsResouce is true are skipped and get no icon.
        SvShipAllData[] ships = m_selected_player_mode ? m_battle_log.party : m_battle_log.enemy;
        foreach (SvShipAllData ship in ships)
        {
            if (ShipUtil.IsResouce(ship.ship_id))
            {
                continue;
            }

            ShipIcon ship_icon = ShipIcon.Create();
            ship_icon.SetShip(ship, false);
            ship_icon.SetHeroIcon();
            ship_icon.SetActiveCollider(false);
            ship_icon.gameObject.transform.parent = m_ship_icon_grid.gameObject.transform;
            ship_icon.gameObject.transform.localScale = Vector3.one;
            ship_icon.gameObject.transform.localPosition = Vector3.zero;
            ship_icon.GetButton().enabled = false;
            ship_icon.SetDepth(5);

            m_ship_icon_list.Add(ship_icon);
        }

        // Repositioning is requested after all icons are parented; when the grid finishes, the
        // scroll view goes back to its start and refreshes its scrollbars, so a shorter fleet is
        // not left scrolled past its end.
        m_ship_icon_grid.repositionNow = true;
        m_ship_icon_grid.onReposition = () =>
        {
            m_ship_icon_scroll_view.ResetPosition();
            m_ship_icon_scroll_view.UpdateScrollbars();
        };
    }

    private void DestroyShipIcon()
    {
        for (int i = 0; i < m_ship_icon_list.Count; ++i)
        {
            GameObject.Destroy(m_ship_icon_list[i].gameObject);
        }
        m_ship_icon_list.Clear();
    }

    private void OnClickSwitchShip(GameObject go)
    {
        SeManager.PlaySelect();
        // The mode flips first so that CreateShipIcon reads the new list, and then the old icons
        // are replaced.
        SetSwitchShipMode(!m_selected_player_mode);
        DestroyShipIcon();
        CreateShipIcon();
    }
}
