/*
 * Renders one row of a guild-vs-guild battle log. Setup takes a SvGvgBattleLog and fills the
 * names, round, time, base name, side styling, hero icon, treasure-box result and replay lock,
 * then re-expands the row if the owning GvGLogWindow marks its index as open. Open and Close keep
 * the window's OpenCellIndex in step and build or tear down the fleet ship icons, which exist only
 * while the row is expanded. The switch button flips m_selected_player_mode and rebuilds the icons
 * from the other fleet, and dragging or scrolling the row asks the window to close the open cell.
 * The replay button passes the stored log fields to BtlStart.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GvGBattleActionLogCell : OpenAjustCell
{
    private const string BG_ATTACK_SPRITE_NAME = "log_cell_bg_3";

    private const string BG_DEFENSE_SPRITE_NAME = "log_cell_bg_4";

    private const string FRAME_ATTACK_SPRITE_NAME = "common_frame_56";

    private const string FRAME_DEFENSE_SPRITE_NAME = "common_frame_60";

    private const string BOX_ICON = "gvg_box";

    private const string BOX_ICON_NONE = "gvg_box_none";

    private const string BOX_ICON_LOST = "gvg_box_lost";

    [SerializeField]
    private UICustomLabel m_player_name;

    [SerializeField]
    private UILabel m_round;

    [SerializeField]
    private UILabel m_base_name;

    [SerializeField]
    private UILabel m_vs_label;

    [SerializeField]
    private UICustomLabel m_enemy_name;

    [SerializeField]
    private UILabel m_time;

    [SerializeField]
    private UILabel m_result_text_1;

    [SerializeField]
    private UILabel m_result_text_2;

    [SerializeField]
    private UILabel m_result_text_3;

    [SerializeField]
    private Color m_win_color;

    [SerializeField]
    private Color m_lose_color;

    [SerializeField]
    private UIGrid m_gvg_box_grid;

    [SerializeField]
    private UISprite[] m_gvg_box_icon;

    [SerializeField]
    private Transform m_hero_icon_node;

    [SerializeField]
    private UIButton m_switch_button;

    [SerializeField]
    private UILabel m_switch_label;

    [SerializeField]
    private UILabel m_fleet_label;

    [SerializeField]
    private UIEventListener m_event_listener;

    [SerializeField]
    private GameObject m_player_cell_frame;

    [SerializeField]
    private UILabel m_player_label;

    [SerializeField]
    private UISprite m_side_bg;

    [SerializeField]
    private UISprite m_side_frame;

    [SerializeField]
    private UIPanel m_ship_icon_panel;

    [SerializeField]
    private UIGrid m_ship_icon_grid;

    [SerializeField]
    private GameObject m_replay_button;

    [SerializeField]
    private UIButtonLock_Replay m_replaye_lock;

    /// <summary>
    /// Owning log window, set in Setup and read by Open, Close, SetBaseName and the drag and scroll
    /// handlers, so Setup must run before any of them.
    /// </summary>
    private GvGLogWindow m_window;

    /// <summary>
    /// Position of this row in the window's list; it is compared against the window's OpenCellIndex
    /// to decide whether the row is expanded.
    /// </summary>
    private int m_index;

    private SvGvgBattleLog m_log_data;

    private HeroIcon m_hero_icon;

    /// <summary>
    /// Ship icons currently shown. The list is created in Awake, filled only while the row is open
    /// and emptied by DestroyShipIcon.
    /// </summary>
    private List<ShipIcon> m_ship_icon_list;

    /// <summary>
    /// True while the fleet whose name is on the m_player_name label is shown, false while the
    /// other fleet is shown.
    /// </summary>
    private bool m_selected_player_mode;

    public SvGvgBattleLog LogData
    {
        get
        {
            return this.m_log_data;
        }
    }

    public override void Open()
    {
        base.Open();
        // Recording the index lets a later Setup on this same index re-expand the row.
        this.m_window.OpenCellIndex = this.m_index;
        // The ship icon panel takes the window's cell panel depth before the icons are built.
        this.m_ship_icon_panel.depth = this.m_window.CellPanelDepth;
        // Destroying first keeps a repeated Open from stacking a second set of icons on the grid.
        this.DestroyShipIcon();
        this.CreateShipIcon();
    }

    public override void Close()
    {
        // -1 marks that no row is open, so a later Setup will not re-expand this index.
        this.m_window.OpenCellIndex = -1;
        base.Close();
        // Ship icons are only kept while the row is open.
        this.DestroyShipIcon();
    }

    public override void Awake()
    {
        base.Awake();
        // This list must exist before Open, Close or Dispose touch it.
        this.m_ship_icon_list = new List<ShipIcon>();
        UIEventListener.Get(this.m_switch_button.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickSwitchShip);
        // Dragging or scrolling over the row collapses whichever cell the window has open. The
        // Unity object check skips this before Setup has given the row a window, or after that
        // window is destroyed.
        this.m_event_listener.onDrag = delegate(GameObject go, Vector2 delta)
        {
            if (this.m_window)
            {
                this.m_window.CloseCell();
            }
        };
        this.m_event_listener.onScroll = delegate(GameObject go, float delta)
        {
            if (this.m_window)
            {
                this.m_window.CloseCell();
            }
        };
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        this.Dispose();
    }

    /// <summary>
    /// Releases both the ship icons and the lazily created hero icon. Nulling the hero field lets a
    /// later SetHeroIcon create a fresh one.
    /// </summary>
    public void Dispose()
    {
        this.DestroyShipIcon();
        if (this.m_hero_icon != null)
        {
            this.m_hero_icon.Dispose();
            this.m_hero_icon = null;
        }
    }

    /// <summary>
    /// Fills every label from the log. is_attack and is_succeed count as true only when exactly 1,
    /// and replay is locked only when can_replay is exactly 0.
    /// </summary>
    public void Setup(GvGLogWindow window, int index, SvGvgBattleLog log_data)
    {
        this.m_window = window;
        this.m_index = index;
        this.m_log_data = log_data;
        this.SetPlayerName(log_data);
        this.SetRound(log_data.round);
        this.SetBattlTime(log_data.battle_date);
        this.SetBaseName(log_data.is_attack == 1, log_data.location_id);
        this.SetPlayerCellFrame(log_data.user_id == UserDataManager.UserID);
        // Every Setup starts in player mode, so a row reused for another log first shows the fleet
        // named on the player label.
        this.SetSwitchShipMode(true);
        this.SetSide(log_data.is_attack == 1);
        this.SetHeroIcon(log_data.is_attack == 1, log_data);
        // The box count comes from the enemy fleet's treasure objects, not from any total stored
        // in the log.
        int point_max = this.PointMax(log_data);
        this.SetResult(log_data.is_attack == 1, log_data.is_succeed == 1, log_data.total_get_point, point_max);
        this.SetReplayButton();
        this.SetReplayLock(log_data.can_replay == 0);
        // If the window had this index open, the row expands again so the ship icons for the new
        // log are built.
        if (this.m_window.OpenCellIndex == this.m_index)
        {
            this.Open();
        }
    }

    /// <summary>
    /// Counts treasure objects across the enemy fleet: each object whose table row has recover_data
    /// GVG_TREASURE_RECOVER adds one, and ships with null objdata add nothing. For example, two
    /// enemy ships carrying 2 and 1 such objects give 3, which becomes point_max and the number of
    /// box icons shown.
    /// </summary>
    private int PointMax(SvGvgBattleLog log_data)
    {
        int result = 0;
        SvShipAllData[] enemy = log_data.enemy;
        for (int i = 0; i < enemy.Length; i++)
        {
            SvShipAllData enemy_ship = enemy[i];
            if (enemy_ship.objdata != null)
            {
                SvShipObjectOne[] objdata = enemy_ship.objdata;
                for (int j = 0; j < objdata.Length; j++)
                {
                    SvShipObjectOne ship_object = objdata[j];
                    ClShipObjectData data = DataTableManager.GetData<ClShipObjectData>(ship_object.obj_id);
                    if (data.recover_data == RECOVER_DATA.GVG_TREASURE_RECOVER)
                    {
                        result++;
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// An empty name falls back to the name of the base at location_id, looked up on the side
    /// chosen by is_attack. When is_attack is 1, the player label shows name with the offense icon
    /// and the enemy label shows enemy_name with the defense icon. Otherwise the two names swap
    /// labels: enemy_name goes on the player label with the defense icon, and name goes on the
    /// enemy label with the offense icon.
    /// </summary>
    private void SetPlayerName(SvGvgBattleLog log_data)
    {
        string player_name = log_data.name;
        if (player_name == string.Empty)
        {
            player_name = this.BaseName(log_data.is_attack == 1, log_data.location_id);
        }
        string enemy_name = log_data.enemy_name;
        if (enemy_name == string.Empty)
        {
            enemy_name = this.BaseName(log_data.is_attack == 1, log_data.location_id);
        }
        if (log_data.is_attack == 1)
        {
            this.m_player_name.SetTagText(player_name + "<icon=font_offense_icon_32>");
            this.m_enemy_name.SetTagText("<icon=font_defense_icon_32>" + enemy_name);
        }
        else
        {
            this.m_player_name.SetTagText(enemy_name + "<icon=font_defense_icon_32>");
            this.m_enemy_name.SetTagText("<icon=font_offense_icon_32>" + player_name);
        }
    }

    private void SetRound(int round)
    {
        // The localized format takes the round number as its only argument.
        this.m_round.text = string.Format(Localization.Get("GVG_LOG_BATTLE_COUNT"), round);
    }

    private void SetBattlTime(long time)
    {
        DateTime d = TimeUtil.GetDateTime(time, true);
        // Month, day and hour are not zero-padded in this format.
        this.m_time.text = Localization.Get("GVG_LOG_BATTLE_TIME") + d.ToString("yyyy/M/d H:mm");
    }

    /// <summary>
    /// The base name is shown only when the selected log list is of type Total; otherwise the
    /// label is cleared.
    /// </summary>
    private void SetBaseName(bool attack, int location_id)
    {
        string text = string.Empty;
        // A null SelectedLog also leaves the label empty.
        if (this.m_window.SelectedLog != null && this.m_window.SelectedLog.log_type == GvGLogWindow.LogType.Total)
        {
            text = this.BaseName(attack, location_id);
        }
        this.m_base_name.text = text;
    }

    /// <summary>
    /// An attacking log looks the location up among the enemy side's locations, and a defending log
    /// among the user's own side. An id that is not found yields an empty string.
    /// </summary>
    private string BaseName(bool attack, int location_id)
    {
        string result = string.Empty;
        if (!attack)
        {
            foreach (SvGvGLocation location in GvGMain.GvgData.MySide.locations)
            {
                if (location.location_id == location_id)
                {
                    result = location.name;
                    break;
                }
            }
        }
        else
        {
            foreach (SvGvGLocation location in GvGMain.GvgData.EnemySide.locations)
            {
                if (location.location_id == location_id)
                {
                    result = location.name;
                    break;
                }
            }
        }
        return result;
    }

    private void SetPlayerCellFrame(bool is_active)
    {
        // The highlight frame appears only on rows whose user_id equals the current user's id.
        this.m_player_cell_frame.SetActive(is_active);
        this.m_player_label.text = Localization.Get("GVG_LOG_PLAYER");
    }

    private void SetSide(bool attack)
    {
        // Attack rows use the attack background and frame; every other row uses the defense pair.
        this.m_side_bg.spriteName = ((!attack) ? GvGBattleActionLogCell.BG_DEFENSE_SPRITE_NAME : GvGBattleActionLogCell.BG_ATTACK_SPRITE_NAME);
        this.m_side_frame.spriteName = ((!attack) ? GvGBattleActionLogCell.FRAME_DEFENSE_SPRITE_NAME : GvGBattleActionLogCell.FRAME_ATTACK_SPRITE_NAME);
    }

    private void SetSwitchShipMode(bool selected_player)
    {
        this.m_selected_player_mode = selected_player;
        // The labels describe the state after a press. In player mode the switch offers the enemy
        // fleet and the fleet label names the player fleet, and the reverse holds otherwise.
        this.m_switch_label.text = ((!this.m_selected_player_mode) ? Localization.Get("GUILD_CHAIN_BATTLE_LOG_SWITCH_PL") : Localization.Get("GUILD_CHAIN_BATTLE_LOG_SWITCH_EN"));
        this.m_fleet_label.text = ((!this.m_selected_player_mode) ? Localization.Get("GUILD_CHAIN_BATTLE_LOG_EN_FLEET") : Localization.Get("GUILD_CHAIN_BATTLE_LOG_PL_FLEET"));
    }

    /// <summary>
    /// The hero icon is created once under m_hero_icon_node with a reset local transform, and later
    /// Setups only change its contents. Attack logs show the hero_* fields and other logs the
    /// enemy_hero_* fields, matching the name placed on the player label. An awakening value of
    /// exactly 2 counts as awoken.
    /// </summary>
    private void SetHeroIcon(bool attack, SvGvgBattleLog data)
    {
        if (this.m_hero_icon == null)
        {
            this.m_hero_icon = HeroIcon.Create();
            this.m_hero_icon.transform.parent = this.m_hero_icon_node;
            this.m_hero_icon.transform.localPosition = Vector3.zero;
            this.m_hero_icon.transform.localRotation = Quaternion.identity;
            this.m_hero_icon.transform.localScale = Vector3.one;
            this.m_hero_icon.SetDepth(this.m_side_bg);
        }
        if (attack)
        {
            this.SetHeroIcon(this.m_hero_icon, data.hero_id, data.hero_rarity, data.hero_level, data.hero_awakening == 2, data.hero_job_level);
        }
        else
        {
            this.SetHeroIcon(this.m_hero_icon, data.enemy_hero_id, data.enemy_hero_rarity, data.enemy_hero_level, data.enemy_hero_awakening == 2, data.enemy_hero_job_level);
        }
    }

    /// <summary>
    /// The icon is hidden when hero_id is not in the base hero list, so an unknown id shows no
    /// hero.
    /// </summary>
    private void SetHeroIcon(HeroIcon icon, int hero_id, int rarity, int level, bool is_awoken, int job_level)
    {
        if (BaseDataManager.GetBaseData().heroList.ContainsKey(hero_id))
        {
            icon.gameObject.SetActive(true);
            icon.SetHero(new SvUserHeroData
            {
                rarity = rarity,
                level = level,
                hero_id = hero_id,
                job_level = job_level
            }, is_awoken, 0, 0f, 0f, false);
        }
        else
        {
            icon.gameObject.SetActive(false);
        }
    }

    private void SetResult(bool is_attack, bool win, int point_crnt, int point_max)
    {
        // Alphabetic sorting orders the box icons by object name when the grid repositions.
        this.m_gvg_box_grid.sorting = UIGrid.Sorting.Alphabetic;
        if (is_attack)
        {
            this.SetAttackResult(win, point_crnt, point_max);
        }
        else
        {
            this.SetDefenseResult(win, point_crnt, point_max);
        }
    }

    /// <summary>
    /// Attacker view. A win that took every treasure (point_max above zero and point_crnt at least
    /// point_max) reads as base suppression, any other win reads as breaking the enemy, and a loss
    /// reads as a failed attack.
    /// </summary>
    private void SetAttackResult(bool win, int point_crnt, int point_max)
    {
        string result_text = string.Empty;
        if (win)
        {
            if (point_max > 0 && point_crnt >= point_max)
            {
                result_text = Localization.Get("GVG_LOG_BASE_SUPPRESSION");
            }
            else
            {
                result_text = Localization.Get("GVG_LOG_BREAK_ENEMY");
            }
        }
        else
        {
            result_text = Localization.Get("GVG_LOG_ATTACK_FAIL");
        }
        // When treasures exist, the text moves to m_result_text_1 beside the box grid. When there
        // are none, the grid hides and m_result_text_2 carries the text alone.
        if (point_max > 0)
        {
            this.m_result_text_1.gameObject.SetActive(true);
            this.m_result_text_2.gameObject.SetActive(false);
            this.m_result_text_1.text = result_text;
            this.m_gvg_box_grid.gameObject.SetActive(true);
            for (int i = 0; i < this.m_gvg_box_icon.Length; i++)
            {
                string box_sprite = string.Empty;
                // Taken boxes show as full, remaining ones as empty, and slots past point_max are
                // hidden. Example: 5 slots with point_max 3 and point_crnt 2 give full, full,
                // empty, hidden, hidden.
                if (i < point_max)
                {
                    if (i < point_crnt)
                    {
                        box_sprite = GvGBattleActionLogCell.BOX_ICON;
                    }
                    else
                    {
                        box_sprite = GvGBattleActionLogCell.BOX_ICON_NONE;
                    }
                }
                this.m_gvg_box_icon[i].gameObject.SetActive(box_sprite != string.Empty);
                this.m_gvg_box_icon[i].spriteName = box_sprite;
            }
            // Repositioning after the visibility changes packs the shown boxes together.
            this.m_gvg_box_grid.repositionNow = true;
        }
        else
        {
            this.m_result_text_1.gameObject.SetActive(false);
            this.m_result_text_2.gameObject.SetActive(true);
            this.m_result_text_2.text = result_text;
            this.m_gvg_box_grid.gameObject.SetActive(false);
        }
        this.SetResultWinOrLose(win);
    }

    /// <summary>
    /// Defender view. The log's success flag belongs to the attacker, so a false win means the
    /// defense held. An attacker success that took every treasure reads as the base falling, and
    /// any other attacker success reads as a failed defense.
    /// </summary>
    private void SetDefenseResult(bool win, int point_crnt, int point_max)
    {
        string result_text = string.Empty;
        if (!win)
        {
            result_text = Localization.Get("GVG_LOG_DEFENSE_SUCCESS");
        }
        else if (point_max > 0 && point_crnt >= point_max)
        {
            result_text = Localization.Get("GVG_LOG_BASE_FALL");
        }
        else
        {
            result_text = Localization.Get("GVG_LOG_DEFENSE_FAIL");
        }
        if (point_max > 0)
        {
            this.m_result_text_1.gameObject.SetActive(true);
            this.m_result_text_2.gameObject.SetActive(false);
            this.m_result_text_1.text = result_text;
            this.m_gvg_box_grid.gameObject.SetActive(true);
            for (int i = 0; i < this.m_gvg_box_icon.Length; i++)
            {
                string box_sprite = string.Empty;
                if (i < point_max)
                {
                    if (i < point_crnt)
                    {
                        box_sprite = GvGBattleActionLogCell.BOX_ICON_LOST;
                    }
                    else
                    {
                        box_sprite = GvGBattleActionLogCell.BOX_ICON;
                    }
                }
                this.m_gvg_box_icon[i].gameObject.SetActive(box_sprite != string.Empty);
                this.m_gvg_box_icon[i].spriteName = box_sprite;
            }
            this.m_gvg_box_grid.repositionNow = true;
        }
        else
        {
            this.m_result_text_1.gameObject.SetActive(false);
            this.m_result_text_2.gameObject.SetActive(true);
            this.m_result_text_2.text = result_text;
            this.m_gvg_box_grid.gameObject.SetActive(false);
        }
        // The flag is inverted because win describes the attacker, so the defender wins when it is
        // false.
        this.SetResultWinOrLose(!win);
    }

    /// <summary>
    /// Sets the win or lose caption, with its bottom gradient taken from the serialized win or lose
    /// colour.
    /// </summary>
    private void SetResultWinOrLose(bool is_win)
    {
        if (is_win)
        {
            this.m_result_text_3.text = Localization.Get("LOG_CELL_WIN");
            this.m_result_text_3.gradientBottom = this.m_win_color;
        }
        else
        {
            this.m_result_text_3.text = Localization.Get("LOG_CELL_LOSE");
            this.m_result_text_3.gradientBottom = this.m_lose_color;
        }
    }

    private void SetReplayButton()
    {
        // Assigning the handler replaces any handler from an earlier Setup rather than adding
        // another.
        UIEventListener.Get(this.m_replay_button).onClick = new UIEventListener.VoidDelegate(this.OnClickReplayButton);
    }

    private void SetReplayLock(bool locked)
    {
        // Setup locks viewing when the log's can_replay is 0.
        this.m_replaye_lock.LockViewing(locked);
    }

    /// <summary>
    /// Builds one display-only icon per ship in the fleet that GetParty picks, with colliders and
    /// buttons disabled, parents each to the ship grid, and repositions the grid at the end.
    /// Callers destroy the previous set first.
    /// </summary>
    private void CreateShipIcon()
    {
        SvShipAllData[] party = this.GetParty();
        for (int i = 0; i < party.Length; i++)
        {
            SvShipAllData ship = party[i];
            ShipIcon ship_icon = ShipIcon.Create();
            ship_icon.SetShip(ship, false);
            ship_icon.SetHeroIcon();
            ship_icon.SetActiveCollider(false);
            ship_icon.transform.parent = this.m_ship_icon_grid.transform;
            ship_icon.transform.localScale = Vector3.one;
            ship_icon.transform.localPosition = Vector3.zero;
            ship_icon.GetButton().enabled = false;
            this.m_ship_icon_list.Add(ship_icon);
        }
        this.m_ship_icon_grid.repositionNow = true;
    }

    /// <summary>
    /// Mode true returns the fleet whose name is on the player label: party when attacking, enemy
    /// when defending. Mode false returns the other fleet.
    /// </summary>
    private SvShipAllData[] GetParty()
    {
        SvShipAllData[] result;
        if (this.m_selected_player_mode)
        {
            if (this.LogData.is_attack == 1)
            {
                result = this.LogData.party;
            }
            else
            {
                result = this.LogData.enemy;
            }
        }
        else if (this.LogData.is_attack == 1)
        {
            result = this.LogData.enemy;
        }
        else
        {
            result = this.LogData.party;
        }
        return result;
    }

    /// <summary>
    /// Destroys each icon's GameObject and empties the list, so it does nothing when no icons
    /// exist.
    /// </summary>
    private void DestroyShipIcon()
    {
        for (int i = 0; i < this.m_ship_icon_list.Count; i++)
        {
            UnityEngine.Object.Destroy(this.m_ship_icon_list[i].gameObject);
        }
        this.m_ship_icon_list.Clear();
    }

    private void OnClickSwitchShip(GameObject go)
    {
        SeManager.PlaySelect();
        // The mode is toggled first so that GetParty returns the other fleet when the icons are
        // rebuilt.
        this.SetSwitchShipMode(!this.m_selected_player_mode);
        this.DestroyShipIcon();
        this.CreateShipIcon();
    }

    private void OnClickReplayButton(GameObject go)
    {
        string name = string.Empty;
        string enemy_name = string.Empty;
        SvShipAllData[] party = null;
        SvShipAllData[] enemy = null;
        name = this.LogData.name;
        enemy_name = this.LogData.enemy_name;
        party = this.LogData.party;
        enemy = this.LogData.enemy;
        // The replay receives the log's own name, enemy_name, party and enemy in their stored
        // order, regardless of the label swap or switch mode. It also receives the command data,
        // save data, round range and colour bonus.
        BtlStart.StartGvGReplay(name, enemy_name, party, enemy, this.LogData.replay_cmd, this.LogData.save_data, this.LogData.round, this.LogData.start_round, this.LogData.end_round, this.LogData.bonus_color, this.LogData.bonus_value);
    }
}
