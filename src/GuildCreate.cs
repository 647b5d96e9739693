/*
 * Drives the guild creation form by walking the user through a fixed sequence of highlighted
 * select frames, and sends the create request once the form is confirmed. Start fills the editable
 * profile with defaults, preselects the leader hero and the first mother ship found, and then
 * SetChangeEvents hooks the profile's change events. Each frame has a dirty flag, and OnNextFrame
 * highlights the first frame that is still not dirty, so filling in a field moves the highlight
 * on. The create button is enabled only with a guild name, a hero and a ship. Creating opens a
 * confirm dialog whose event spends gold and sends the request.
 */
using System;
using UnityEngine;

public class GuildCreate : MonoBehaviour
{
    /// <summary>
    /// Wraps one clickable form area with its highlight frame; the array order must match the Type
    /// values, because the code indexes frames by them.
    /// </summary>
    [Serializable]
    private class SelectFrame
    {
        public enum Type
        {
            GuildName,      // ギルド名
            Attribute,      // 属性
            LevelCondition, // レベルしきい値
            RookicCondition,// ルーキー参加可否
            ApprovalStatus, // 認証
            HeroIcon,       // 代金提督
            ShipIcon,       // 旗艦
            Comment,        // Comment
        }

        [SerializeField] private UIEventListener m_event_listener = null;

        [SerializeField] private GameObject m_frame_obj = null;

        /// <summary>
        /// When this is set in the inspector, a click alone counts as filling the frame and moves
        /// the highlight on; otherwise the click only highlights this frame.
        /// </summary>
        [SerializeField] private bool m_touch_dirty = false;

        /// <summary>
        /// The change handlers read this count, so an edit marks a frame dirty only if that frame
        /// has been clicked at least once.
        /// </summary>
        public int m_touch_count = 0;

        public bool m_dirty = false;

        private GuildCreate m_owner;

        public void Setup(GuildCreate owner)
        {
            m_owner = owner;
            if (m_event_listener)
            {
                m_event_listener.onClick = (obj) => 
                {
                    m_owner.DisableSelectFrameAll();
                    if (m_touch_dirty)
                    {
                        m_dirty = true;
                        m_owner.OnNextFrame();
                    }
                    else
                    {
                        SetFrameActive(true);
                    }

                    m_touch_count++;
                };
            }
        }

        public void SetFrameActive(bool is_active)
        {
            m_frame_obj.SetActive(is_active);
        }
    }

    [SerializeField] private SelectFrame[] m_select_frames;

    [SerializeField] private GuildProfileEditable m_guild_profile;
    [SerializeField] private UIButton m_button_create;

    private SvUserHeroData m_select_hero;
    private SvShipAllData m_select_ship;

    private ConnectBase m_Connector = new ConnectBase();

    private void Awake()
    {
        foreach (SelectFrame sf in m_select_frames)
        {
            sf.Setup(this);
        }

        UIEventListener.Get(m_button_create.gameObject).onClick = OnClickCreate;
        // Starts disabled; OnChangeButtonState enables it once a name, a hero and a ship are all
        // set.
        m_button_create.isEnabled = false;
    }

    private void OnDestroy()
    {
        if (m_Connector.IsConnecting)
        {
            m_Connector.Abort();
        }
    }

    private void Start()
    {
        m_guild_profile.LeaderName = UserDataManager.Param.name;
        m_guild_profile.LeaderLevel = UserDataManager.Param.level;
        m_guild_profile.Power = 0;
        m_guild_profile.CreateTime = TimeManager.CurrentTime;
        m_guild_profile.SetDefaultValue("", 1, 1, 1, 1, Localization.Get("GUILD_CREATE_COMMENT_DEFAULT"), 156);

        // Stays -1 when no hero has is_leader equal to 1, which leaves m_select_hero null and
        // keeps creation blocked until a hero is picked.
        long hero_id = -1;
        foreach (SvUserHeroData hero in UserDataManager.Heroes.Values)
        {
            if (hero.is_leader == 1)
            {
                hero_id = hero.user_hero_id;
                m_select_hero = hero;
                break;
            }
        }

        m_guild_profile.CreateHeroIcon(hero_id, 1);

        // Takes the first ship for which ShipUtil.IsMotherShip is true; if there is none, ship_id
        // stays -1 and m_select_ship stays null.
        long ship_id = -1;
        foreach (SvShipAllData ship in UserDataManager.Ships.Values)
        {
            if (ShipUtil.IsMotherShip(ship.ship_id))
            {
                ship_id = ship.key;
                m_select_ship = ship;
                break;
            }
        }

        m_guild_profile.CreateShipIcon(ship_id);

        m_guild_profile.CalcFightingPower();

        m_guild_profile.HeroIcon.eventClicked = OnClickHeroIcon;
        m_guild_profile.ShipIcon.eventClicked = OnClickShipIcon;
        // Index 0 is the guild name frame in the Type order, so it is highlighted first.
        m_select_frames[0].SetFrameActive(true);

        SetChangeEvents();
    }

    private void SetChangeEvents()
    {
        m_guild_profile.eventChangeGuildName += (string guild_name) =>
        {
            // The name frame is the only one judged by its content: clearing the name makes it not
            // dirty again, and OnNextFrame moves the highlight back to it.
            m_select_frames[0].m_dirty = !String.IsNullOrEmpty(guild_name);
            OnNextFrame();
            OnChangeButtonState();
        };
        m_guild_profile.eventChangeAttribute += (int attribute) =>
        {
            // The attribute, level, rookie, approval and comment frames (indices 1 to 4 and 7) use
            // the touch count instead.
            m_select_frames[1].m_dirty = m_select_frames[1].m_touch_count > 0;
            OnNextFrame();
        };
        m_guild_profile.eventChangeLevelCondition += (int level_condition) =>
        {
            m_select_frames[2].m_dirty = m_select_frames[2].m_touch_count > 0;
            OnNextFrame();
        };
        m_guild_profile.eventChangeRookieCondition += (bool rookie_condition) =>
        {
            m_select_frames[3].m_dirty = m_select_frames[3].m_touch_count > 0;
            OnNextFrame();
        };
        m_guild_profile.eventChangeApprovalStatus += (bool approval_status) =>
        {
            m_select_frames[4].m_dirty = m_select_frames[4].m_touch_count > 0;
            OnNextFrame();
        };
        m_guild_profile.eventChangeComment += (string comment) =>
        {
            m_select_frames[7].m_dirty = m_select_frames[7].m_touch_count > 0;
            OnNextFrame();
        };
    }

    public void SetActive(bool is_active)
    {
        this.gameObject.SetActive(is_active);
    }

    private void CalcFightingPower()
    {
        int fighting_power = FightingPower.CalcFightingPower(m_select_ship, m_select_hero, null);
        m_guild_profile.Power = fighting_power;
    }

    private void DisableSelectFrameAll()
    {
        foreach (SelectFrame sf in m_select_frames)
        {
            sf.SetFrameActive(false);
        }
    }

    /// <summary>
    /// Scans in array order and highlights only the first frame that is not dirty; when every frame
    /// is dirty, no frame stays highlighted. For example, with the name and attribute frames dirty,
    /// the level condition frame at index 2 is highlighted.
    /// </summary>
    private void OnNextFrame()
    {
        DisableSelectFrameAll();
        foreach (SelectFrame sf in m_select_frames)
        {
            if (!sf.m_dirty)
            {
                sf.SetFrameActive(true);
                break;
            }
        }
    }

    private void OnChangeButtonState()
    {
        // This is called only on a name change and on hero or ship selection, so other edits leave
        // the button as it is.
        m_button_create.isEnabled = !String.IsNullOrEmpty(m_guild_profile.GuildName) && m_select_hero != null && m_select_ship != null;
    }

    private void OnClickHeroIcon(IconBase icon)
    {
        DisableSelectFrameAll();
        m_select_frames[(int)SelectFrame.Type.HeroIcon].SetFrameActive(true);

        long personal_id = m_select_hero == null ? -1 : m_select_hero.user_hero_id;
        SelectTabMenu select_tab_menu = SelectTabMenu.CreateTabMenu(this.gameObject, PANEL_TYPE.UI_DIALOG);
        select_tab_menu.SetCrewSettingHeroList(personal_id, (item) =>
        {
            // Picking a rental hero that cannot be selected is ignored, and the menu stays open.
            if (SelectTabMenu.IsUnableSelectRentalHero(item))
            {
                return;
            }

            long hero_id = item.m_tab_item_data.personal_id;
            // The dictionary indexer throws if the id is missing, so the chosen id must be a key
            // of UserDataManager.Heroes.
            m_select_hero = UserDataManager.Heroes[hero_id];
            m_guild_profile.CreateHeroIcon(hero_id, 1);
            m_guild_profile.CalcFightingPower();
            select_tab_menu.CloseAndDestroy();

            m_select_frames[(int)SelectFrame.Type.HeroIcon].m_dirty = true;
            OnNextFrame();
            OnChangeButtonState();
        }, (item) =>
        {
            // The second callback opens the hero's detail window without changing the selection.
            ChatHeroWindow.CreateAndOpen(item.m_tab_item_data.personal_id, true);
        }, null, null, true);
    }

    private void OnClickShipIcon(IconBase icon)
    {
        DisableSelectFrameAll();
        m_select_frames[(int)SelectFrame.Type.ShipIcon].SetFrameActive(true);

        long personal_id = m_select_ship == null ? -1 : m_select_ship.key;
        SelectTabMenu select_tab_menu = SelectTabMenu.CreateTabMenu(this.gameObject, PANEL_TYPE.UI_DIALOG);
        select_tab_menu.SetShipListInHomePort(personal_id, (item) =>
        {
            long ship_id = item.m_tab_item_data.personal_id;
            m_select_ship = UserDataManager.Ships[ship_id];
            m_guild_profile.CreateShipIcon(ship_id);
            m_guild_profile.CalcFightingPower();
            select_tab_menu.CloseAndDestroy();

            m_select_frames[(int)SelectFrame.Type.ShipIcon].m_dirty = true;
            OnNextFrame();
            OnChangeButtonState();
        }, null, null, null);
    }

    private void OnClickCreate(GameObject go)
    {
        SeManager.PlaySelect();
        GuildCreateComfirmDialog dialog = GuildCreateComfirmDialog.CreateAndOpen(m_guild_profile);
        // Nothing is sent until the confirm dialog raises eventCreate.
        dialog.eventCreate += CreateGuild;
    }

    private void CreateGuild()
    {
        // The gold cost and the create request go to ResourceConsumeManager together. On success
        // Guild.Check runs, unless the form has been destroyed in the meantime.
        ResourceConsumeManager.Consume(ConsumeType.Gold, GuildUtil.GetGuildCreateGoldCost(),
                null, true,
                GameGuildCreateRequest.Create(UserDataManager.UserID, m_guild_profile.UserHeroID, m_guild_profile.UserShipID,
                m_guild_profile.GuildName, UserDataManager.UserID, m_guild_profile.Attribute, m_guild_profile.LevelCondition,
                m_guild_profile.RookieCondition, m_guild_profile.ApproveStatus, m_guild_profile.Comment),
                (success, response) =>
                {
                    if (this == null)
                    {
                        return;
                    }

                    if (success)
                    {
                        Guild.Check();
                    }
                },
                null, Guild.GuildErrorHandler
        );
    }
}
