/*
 * Runs the guild join-request form for the guild chosen in the search results. Setup reads that
 * guild from GuildSearch.SelectResult and fills an editable profile with default picks: the leader
 * hero and the first mothership found. The player can swap either pick through tab menus, and the
 * request button is enabled only while both are set. Pressing request opens a confirmation dialog,
 * whose event sends GameGuildJoinRequestRequest through m_Connector. The response's accept_status
 * decides which message is shown, and whether the screen then marks the guild as requested and
 * steps back, or runs Guild.Check.
 */
using UnityEngine;

public class GuildSearchJoinRequest : GuildSearchState
{
    [SerializeField]
    private GuildSearchResultCell m_select_guild_cell = null;
    [SerializeField]
    private GuildProfileEditable m_guild_profile = null;
    [SerializeField]
    private UIButton m_button_back = null;
    [SerializeField]
    private UIButton m_button_request = null;
    [SerializeField]
    private UILabel m_label_comment_caption = null;
    [SerializeField]
    private UILabel m_label_request_time_title = null; 
    /// <summary>
    /// Search result the request targets, set in Setup. Its guild_id goes into the request and its
    /// guild name into the auto-join message.
    /// </summary>
    private SvGuildSearchResult m_result = null;
    /// <summary>
    /// Current hero and ship picks. They gate the request button, and the pickers open with their
    /// ids pre-selected.
    /// </summary>
    private SvUserHeroData m_select_hero = null;
    private SvShipAllData m_select_ship = null;
    /// <summary>
    /// Kept so the success callback can close the confirmation dialog. Setup sets it back to null.
    /// </summary>
    private GuildSearchJoinRequestConfitmDialog m_dialog = null;
    private ConnectBase m_Connector = new ConnectBase();

    private void Awake()
    {
        UIEventListener.Get(m_button_back.gameObject).onClick = OnClickBack;
        UIEventListener.Get(m_button_request.gameObject).onClick = OnClickRequest;
        m_label_request_time_title.text = Localization.Get("GUILD_SEARCH_REQUEST_JOIN_TIME");
        m_label_comment_caption.text = Localization.Get(string.Format(
            Localization.Get("GUILD_SEARCH_REQUEST_JOIN_INPUT_COMMENT_CAPTION"),
            20));
        // Stays disabled until Setup or a picker has set both a hero and a ship.
        m_button_request.isEnabled = false;
    }

    private void OnDestroy()
    {
        // Abort is called only while a request is in flight.
        if(m_Connector.IsConnecting)
        {
            m_Connector.Abort();
        }
    }

    public override void Setup()
    {
        m_dialog = null;
        m_result = GuildSearch.SelectResult;
        // Shows the target guild as a standalone row: no parent list, index -1 and no selection
        // frame.
        m_select_guild_cell.Setup(null, m_result, -1, false);
        // Stays -1 when no hero has is_leader == 1. Otherwise the first leader in enumeration
        // order is used.
        long hero_id = -1;
        foreach(var hero in UserDataManager.Heroes.Values)
        {
            if(hero.is_leader == 1)
            {
                hero_id = hero.user_hero_id;
                m_select_hero = hero;
                break;
            }
        }
        m_guild_profile.CreateHeroIcon(hero_id);
        // Same pattern as the hero: the first ship whose ship_id counts as a mothership wins, and
        // -1 is used when none does.
        long ship_key = -1;
        foreach(var ship in UserDataManager.Ships.Values)
        {
            if(ShipUtil.IsMotherShip(ship.ship_id))
            {
                ship_key = ship.key;
                m_select_ship = ship;
                break;
            }
        }
        m_guild_profile.CreateShipIcon(ship_key);
        // Recomputed only after both icons exist, since fighting power is shown for the hero and
        // ship together.
        m_guild_profile.CalcFightingPower();
        m_guild_profile.HeroIcon.eventClicked = OnClickHeroIcon;
        m_guild_profile.ShipIcon.eventClicked = OnClickShipIcon;
        m_guild_profile.SetDefaultValue(null, 0, 0, 0, 0, Localization.Get("GUILD_SEARCH_REQUEST_JOIN_INPUT_COMMENT"));
        m_guild_profile.LeaderName = UserDataManager.Param.name;
        m_guild_profile.LeaderLevel = UserDataManager.Param.level; 
        m_guild_profile.CreateTime = TimeManager.CurrentTime;
        // Enables the request button only if both default picks were found.
        OnChangeButtonState();
    }

    public override void Reflesh()
    {
        
    }

    private void OnClickHeroIcon(IconBase icon)
    {
        // The current pick, or -1, is passed so the list can start on it.
        long id = m_select_hero == null ? -1 : m_select_hero.user_hero_id;
        var tab_menu = SelectTabMenu.CreateTabMenu(gameObject, PANEL_TYPE.UI_DIALOG);
        tab_menu.SetCrewSettingHeroList(id, (item) => {
            // Rental heroes that SelectTabMenu reports as unselectable are ignored, and the menu
            // stays open.
            if(SelectTabMenu.IsUnableSelectRentalHero(item))
            {
                return;
            }
            long hero_id = item.m_tab_item_data.personal_id;
            // personal_id is used directly as the key into UserDataManager.Heroes.
            m_select_hero = UserDataManager.Heroes[hero_id];
            m_guild_profile.CreateHeroIcon(hero_id);
            m_guild_profile.CalcFightingPower();
            OnChangeButtonState();
            tab_menu.CloseAndDestroy();
        }, (item) => {
            // Second callback only opens the hero's detail window; the current pick is unchanged.
            ChatHeroWindow.CreateAndOpen(item.m_tab_item_data.personal_id, true);
        });
    }

    private void OnClickShipIcon(IconBase icon)
    {
        long id = m_select_ship == null ? -1 : m_select_ship.key;
        var tab_menu = SelectTabMenu.CreateTabMenu(gameObject, PANEL_TYPE.UI_DIALOG);
        tab_menu.SetShipListInHomePort(id, (item) => {
            long ship_id = item.m_tab_item_data.personal_id;
            // Same refresh sequence as the hero picker: store the pick, rebuild the icon,
            // recompute power, update the button, then close the menu.
            m_select_ship = UserDataManager.Ships[ship_id];
            m_guild_profile.CreateShipIcon(ship_id);
            m_guild_profile.CalcFightingPower();
            OnChangeButtonState();
            tab_menu.CloseAndDestroy();
        });
    }

    private void OnChangeButtonState()
    {
        m_button_request.isEnabled = m_select_hero != null && m_select_ship != null; 
    }

    private void OnClickBack(GameObject obj)
    {
        SeManager.PlaySelect();
        BackState();
    }
    
    private void OnClickRequest(GameObject obj)
    {
        SeManager.PlaySelect(); 
        
        // A new dialog is created on each press, and m_dialog tracks the latest one. The handler
        // is attached after Open.
        m_dialog = GuildSearchJoinRequestConfitmDialog.CreateAndOpen(m_guild_profile);
        m_dialog.eventJoinRequest += GuildJoinRequest;
    }

    /// <summary>
    /// The request takes its values from this screen's editable profile and m_result, not from the
    /// guild_profile argument.
    /// </summary>
    private void GuildJoinRequest(GuildProfileBase guild_profile)
    {
        var req = GameGuildJoinRequestRequest.Create(
            m_result.guild_id, 
            UserDataManager.UserID, 
            m_guild_profile.UserHeroID, 
            m_guild_profile.UserShipID,
            m_guild_profile.Comment);

        m_Connector.Request(req, (is_success, response) => 
        {
            // Unity's overloaded == is true for a destroyed component, so the callback does
            // nothing once the screen is gone.
            if(this == null)
            {
                return;
            }

            // Failures go to Guild.GuildErrorHandler, which is passed to Request below.
            if(is_success)
            {
                // Shared by the sent and member-max outcomes. It marks the selected search result
                // REQUESTED so its row shows the requested label, clears the join-request results,
                // closes the confirmation dialog and steps back.
                System.Action callback = () => 
                {
                    GuildSearch.SelectResult.guild_status = GuildUtil.AccessStatus.REQUESTED;
                    GuildSearch.ClearJoinRequestSearchResult();
                    m_dialog.Close();
                    BackState(true);
                };

                string name = m_result.guild_profile.guild_name;
                var result = (GameGuildJoinRequestResponse)response;
                // The switch has no default, so any other status shows no dialog and leaves the
                // confirmation open.
                switch(result.accept_status)
                {
                    case GameDef.GUILD_INVITE_STATUS_SEND_REQUEST:
                    {
                        OpenJoinRequestSentDialog(Localization.Get("GUILD_JOIN_REQUEST_SENT_DIALOG_CONTEXT_SENT"), callback);

                        break;
                    }

                    case GameDef.GUILD_INVITE_STATUS_AUTO_ACCEPT:
                    {
                        // On auto-accept, Guild.Check runs after the message instead of the shared
                        // callback. The confirmation dialog is not closed here, and the screen
                        // does not step back.
                        OpenJoinRequestSentDialog(string.Format(Localization.Get("GUILD_JOIN_REQUEST_SENT_DIALOG_CONTEXT_JOIN"), m_result.guild_profile.guild_name), Guild.Check);
                        break;
                    }

                    case GameDef.GUILD_INVITE_STATUS_SEND_REQUEST_CAUSE_MEMBER_MAX:
                    {
                        // A full guild still yields a success response; only the message differs
                        // from a normal send.
                        OpenJoinRequestSentDialog(Localization.Get("GUILD_JOIN_REQUEST_SENT_DIALOG_CONTEXT_MEMBER_MAX"), callback);
                        break;
                    }
                }
            }
        }, false, true, Guild.GuildErrorHandler);
    }

    /// <summary>
    /// delg may be null. When it is set, it runs on whatever reply closes the message dialog.
    /// </summary>
    private void OpenJoinRequestSentDialog(string context, System.Action delg)
    {
        DialogMessage.Open(
            DialogBase.Type.Confirm, 
            context,
            Localization.Get("GUILD_JOIN_REQUEST_SENT_DIALOG_TITLE"), 
            Localization.Get("DIALOG_BUTTON_YES"), 
            null, 
            null, 
            (replay) => { 
                if(delg != null) 
                { 
                    delg(); 
                } 
            });
    }
}
