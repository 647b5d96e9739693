/*
 * Builds the guild top screen: guild name and command text, the member list, a three-tab panel
 * (own profile, events and missions, activity log) and one shared shortcut button that leads
 * either to guild-versus-guild battle or to the guild chain quest. Open wires all of this up,
 * selects the log tab and then queues the tutorial or insertion dialogs. Exec runs whatever wait
 * step m_init_proc holds until that step clears itself. The activity log is fetched from the
 * server and kept in m_active_log_list. Edits made in other windows come back through EditClosed,
 * which refreshes the member cells, the profile and the command text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;
using System.Text;
using LinqWrapper;

public class GuildUI_Top : GuildUIContentBase
{
    private const string CHAIN_BUTTON_SPRITE_NAME = "guild_raid_button";
    private const string GVG_BUTTON_SPRITE_NAME = "gvg_button";

    protected override string BGName
    {
        get { return "bg_64.png"; }
    }
    /// <summary>
    /// Looks up the hero that the guild data names by uniq_hero_id in the user's own hero table and
    /// returns its large texture path; EditClosed repeats this lookup when the user changes their
    /// own data.
    /// </summary>
    protected override string CharaTexName{
        get{
            SvUserHeroData hero_data = UserDataManager.Heroes[ Guild.GuildData.uniq_hero_id ];
            return HeroUtil.GetTexturePath( hero_data.hero_id, CharacterData.CHARA_TEX_SIZE.L_SIZE );
        }
    }

    [SerializeField] private UILabel m_guild_name = null;

    [SerializeField] private GameObject m_command_root_leader = null;
    [SerializeField] private UILabel m_command_title = null;
    [SerializeField] private UIMarqee m_command_marqee_leader = null;
    [SerializeField] private UIMarqee m_command_marqee_normal = null;
    [SerializeField] private GameObject m_command_edit_button = null;

    [SerializeField] private GuildTopMemberList m_member_list = null;

    [SerializeField] private GameObject m_profile_root = null;
    [SerializeField] private GameObject m_event_root = null;
    [SerializeField] private GameObject m_log_root = null;

    [SerializeField] private UIToggle m_profile_toggle = null;
    [SerializeField] private UIToggle m_event_toggle = null;
    [SerializeField] private UIToggle m_log_toggle = null;
    [SerializeField] private UILabel m_profile_label = null;
    [SerializeField] private UILabel m_event_label = null;
    [SerializeField] private UILabel m_log_label = null;

    [SerializeField] private GuildMemberProfile m_my_profile = null;
    [SerializeField] private GameObject m_prof_edit_button = null;
    [SerializeField] private UILabel m_prof_edit_label = null;
    [SerializeField] private UILabel m_ranking = null;
    [SerializeField] private UILabel m_contribution = null;
    [SerializeField] private UILabel m_event_info = null;
    /// <summary>
    /// One button object serves both destinations; SetChainButton decides which one it shows, if
    /// any.
    /// </summary>
    [SerializeField] private GameObject m_guild_chain_button = null;//ギルドチェインもしくはギルバト
    [SerializeField] private UILabel m_guild_chain_label = null;//ギルドチェインもしくはギルバト
    [SerializeField] private UICustomLabel m_log_info = null;
    [SerializeField] private UIScrollView m_log_scroll_view = null;
    [SerializeField] private UIEventListener m_ranking_button = null;
    [SerializeField] private UIEventListener m_mission_button = null;

    /// <summary>
    /// Used only for the activity log request.
    /// </summary>
    private ConnectBase m_Connector = new ConnectBase();
    /// <summary>
    /// Cached log entries; while this is empty, opening the log tab sends a new request.
    /// </summary>
    private List<SvGuildActiveLog> m_active_log_list = new List<SvGuildActiveLog>();
    /// <summary>
    /// Func holds the current wait step (WaitTutorialEnd or WaitForInsertionDialog) and is null
    /// when nothing is pending.
    /// </summary>
    private Procedure m_init_proc = new Procedure();
    private SortListGuildMember m_sort_list = null;

    private string m_log_info_text;

    /// <summary>
    /// Loads the prefab, instantiates it and returns its GuildUIContentBase component, which
    /// Unity's GetComponent gives as null if the prefab root has none.
    /// </summary>
    public static GuildUIContentBase Create(){
        var prefab = (GameObject)ResourceLoader.Load( "Assets/Resources/Prefabs/Interfaces/Guild/guild_top_part.prefab" );
        GameObject holder = GameObject.Instantiate( prefab );
        GuildUIContentBase o = holder.GetComponent<GuildUIContentBase>();
        return o;
    }

    public override void Exec()
    {
        base.Exec();

        // Runs the step that EventInsert left in m_init_proc.Func; both wait steps set Func to
        // null once their wait is over.
        m_init_proc.Execute();
    }

    public override void Open()
    {
        base.Open();

        SetProfEvent();
        SetGuildInfo();
        SetChainButton();

        m_member_list.SetMemberList();
        // Member-list edits report back through EditClosed, the same callback that the profile
        // edit window uses.
        m_member_list.m_EditClosed = EditClosed;

        m_ranking_button.onClick = OnRankingButton;
        m_mission_button.onClick = OnMissionButton;

        EventInsert();
    }

    /// <summary>
    /// The tutorial takes priority: while the guild tutorial runs, the insertion dialogs are
    /// deferred and WaitTutorialEnd calls this method again once it ends. Otherwise the insertion
    /// manager evaluates the guild chain reward, GvG term and season results and news dialogs for
    /// the guild place, and if any of them is active, WaitForInsertionDialog holds m_init_proc
    /// until all close.
    /// </summary>
    private void EventInsert()
    {
        TutorialManager.RequestIngameTutorial_Guild();
        if( TutorialManager.IsTutorial ){
            m_init_proc.Func = WaitTutorialEnd;
            return;
        }
        SingletonBase<DialogInsertionManager>.Instance.EvalInsertion(InsertionPlaceDef.GUILD, InsertionDialogType.GuildChainRankingReward, InsertionDialogType.GuildGvGTermResult, InsertionDialogType.GuildGvGSeasonResult,InsertionDialogType.TodaysNews);
        if( SingletonBase<DialogInsertionManager>.Instance.IsAnyDialogActive ){
            m_init_proc.Func = WaitForInsertionDialog;
        }
    }

    private void WaitTutorialEnd()
    {
        if( TutorialManager.IsTutorial ){
            return;
        }
        // Func is cleared before EventInsert runs again, so no wait step is left over when no
        // dialog opens; if one does open, EventInsert sets a new Func.
        m_init_proc.Func = null;
        EventInsert();
    }

    private void WaitForInsertionDialog()
    {
        if( SingletonBase<DialogInsertionManager>.Instance.IsAnyDialogActive ){
            return;
        }
        m_init_proc.Func = null;
    }

    public override void Close()
    {
        m_member_list.MemberSortButton.CloseSortList();

        base.Close();
    }

    private void SetProfEvent()
    {
        m_profile_label.text = Localization.Get( "GUILD_WINDOW_TOP_PROFILE" );
        m_event_label.text = Localization.Get( "GUILD_WINDOW_TOP_EVENT" );
        m_log_label.text = Localization.Get( "GUILD_WINDOW_TOP_LOG" );

        // Each tab handler acts only when its toggle turns on and ignores the off transition; it
        // plays the select sound and shows only its own root.
        EventDelegate.Add( m_profile_toggle.onChange, () =>
        {
            if( m_profile_toggle.value == true )
            {
                SeManager.PlaySelect();
                OpenMyProfile();
            }
        } );

        EventDelegate.Add( m_event_toggle.onChange, () =>
        {
            if( m_event_toggle.value == true )
            {
                SeManager.PlaySelect();
                OpenEventInfo();
            }
        } );

        EventDelegate.Add( m_log_toggle.onChange, () =>
        {
            if( m_log_toggle.value == true )
            {
                SeManager.PlaySelect();
                OpenLogInfo();
            }
        } );

        // The log tab is the one selected when the screen opens.
        m_log_toggle.value = true;
    }

    private void OpenMyProfile()
    {
        m_profile_root.SetActive( true );
        m_event_root.SetActive( false );
        m_log_root.SetActive( false );

        SetMyProfile();
    }

    private void SetMyProfile()
    {
        //プロフィールのセット
        m_my_profile.Setup( Guild.MyGuildMemberData );

        //編集ボタン
        m_prof_edit_label.text = Localization.Get( "GUILD_WINDOW_TOP_EDIT" );
        UIEventListener.Get( m_prof_edit_button ).onClick = ( GameObject go ) =>
        {
            GuildMemberProfileWindow.Open( Guild.MyGuildMemberData, EditClosed );
        };

        // 貢献度
        m_contribution.text = Localization.Get( "GUILD_WINDOW_TOP_CONTRIBUTION" );

        // GetRanking is passed 0 and the user's member data; the returned rank fills the first
        // placeholder of the localized ranking format.
        int ranking = m_member_list.GetRanking( 0, Guild.MyGuildMemberData );
        m_ranking.text = string.Format( Localization.Get( "GUILD_WINDOW_TOP_CONTRIBUTION_RANKING" ), new object[] { ranking } );
    }

    /// <summary>
    /// The default of -1, and also 0, mean nothing changed, and the method then does nothing. When
    /// the user edited their own data (e.g. 1234 while UserID is 1234), their cell is refreshed,
    /// the profile tab is redrawn only if it is showing, and the character texture is reloaded from
    /// the hero now set in the guild data. Any other positive id refreshes that member's cell, then
    /// the user's own cell, and reloads the command text.
    /// </summary>
    public void EditClosed( int change_user_id = -1 )
    {
        if( change_user_id > 0 )
        {
            m_member_list.UpdateCellInfo( change_user_id );

            if( change_user_id == UserDataManager.UserID ){
                if( m_profile_root.activeSelf ) SetMyProfile();

                SvUserHeroData hero_data = UserDataManager.Heroes[ Guild.GuildData.uniq_hero_id ];
                string path = HeroUtil.GetTexturePath( hero_data.hero_id, CharacterData.CHARA_TEX_SIZE.L_SIZE );
                m_ui.SetCharaTex( path );
            } else {
                m_member_list.UpdateCellInfo(UserDataManager.UserID);
                SetCommand();
            }
        }
    }

    private void OpenEventInfo()
    {
        m_profile_root.SetActive( false );
        m_event_root.SetActive( true );
        m_log_root.SetActive( false );        
        m_event_info.text = GetEvent();
    }
    /// <summary>
    /// The button is hidden first, and GvG takes precedence: the guild chain setup is tried only
    /// when no GvG session is running, and the button stays hidden if neither applies.
    /// </summary>
    private void SetChainButton()
    {
        m_guild_chain_button.SetActive(false);

        if(SetGvGButton())
        {
            return;
        }

        if(SetGuildChainButton())
        {
            return;
        }

    }
    /// <summary>
    /// Shows the chain button only when a GUILD_CHAIN campaign exists and is valid, its param1
    /// resolves to chain data, and the user's quest table already contains that chain's quest. On
    /// click it looks up the base quest and jumps to its area and position, doing nothing if the
    /// lookup fails.
    /// </summary>
    private bool SetGuildChainButton()
    {
        SvCampaignData campaignData;
        if (CampaignUtil.HasCampaign(out campaignData, CampaignTypeDef.GUILD_CHAIN, 0, 0, 0) && CampaignUtil.IsCampaignValid(CampaignTypeDef.GUILD_CHAIN))
        {
            SvGuildChainData chainData = BaseDataManager.GetGuildChainData(campaignData.param1);
            if (chainData != null && UserDataManager.Quests.ContainsKey(chainData.quest_id))
            {
                m_guild_chain_button.SetActive(true);

                m_guild_chain_label.text = Localization.Get("GUILD_WINDOW_TOP_MOVE_CHAIN");
                SetBtnBg(CHAIN_BUTTON_SPRITE_NAME);

                UIEventListener.Get(m_guild_chain_button).onClick = (GameObject go) =>
                {
                    SeManager.PlaySelect();
                    SvQuestData quest = QuestUtil.GetBaseQuestByID(chainData.quest_id);
                    if (quest != null)
                    {
                        QuestUtil.JumpFriendShareHub( quest.area_id, quest.position_id );
                    }
                };
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Shows the button during the preparation, entry and battle phases. On click the gvg scene is
    /// entered, unless the user holds the rookie role, in which case a confirm dialog is opened
    /// instead.
    /// </summary>
    private bool SetGvGButton()
    {
        if(IsInSessionGvG())
        {
            m_guild_chain_button.SetActive(true);

            m_guild_chain_label.text = Localization.Get("GUILD_WINDOW_TOP_MOVE_GVG");
            SetBtnBg(GVG_BUTTON_SPRITE_NAME);
            UIEventListener.Get(m_guild_chain_button).onClick = (GameObject go) =>
            {
                SeManager.PlaySelect();
                if(CanParticipateGvG())
                {
                    SceneManager.ChangeScene("gvg");
                }
                else
                {
                    UIDialogData dialog_data = new UIDialogData(string.Empty, "GUILD_WINDOW_TOP_CAN_PLAY_NEXT_BATTLE", DialogBase.Type.Confirm, "DIALOG_BUTTON_OK", "DIALOG_BUTTON_OK");

                    DialogMessage.Open(dialog_data, null, null, true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
                }
            };
            return true;
        }
        return false;
    }
    
    private bool IsInSessionGvG()
    {
        if(Guild.GvGPhase == (int)GuildDef.GuildGvGPhase.PREPARATION ||
            Guild.GvGPhase == (int)GuildDef.GuildGvGPhase.ENTRY ||
             Guild.GvGPhase == (int)GuildDef.GuildGvGPhase.BATTLE)
        {
            return true;
        }

        return false;
    }
    private bool CanParticipateGvG()
    {
        // Only the rookie value blocks participation; every other value of is_gvg_rookie allows
        // it.
        if(Guild.MyGuildMemberData.is_gvg_rookie == (int)GuildDef.GuildGvGRooki.ROLE_ROOKIE)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Sets the normal sprite of the first UIButton under the shortcut button that already has a
    /// non-empty sprite; buttons with no sprite are skipped, and at most one sprite is changed.
    /// </summary>
    private void SetBtnBg(string bg_name)
    {
        UIButton[] ui_buttons = m_guild_chain_button.GetComponentsInChildren<UIButton>();

        foreach (UIButton btn in ui_buttons)
        {
            if (!string.IsNullOrEmpty(btn.normalSprite))
            {
                btn.normalSprite = bg_name;
                break;
            }
        }
    }

    /// <summary>
    /// Mission lines come first, then campaign lines, joined by blank lines; e.g. one mission and
    /// one campaign give "mission\n\ncampaign". With nothing active, the no-mission text is shown
    /// instead.
    /// </summary>
    private string GetEvent()
    {
        string return_val = string.Empty;

        List<string> event_list = new List<string>();
        event_list.AddRange( GetMission() );
        event_list.AddRange( GetCampaign() );

        foreach( string val in event_list )
        {
            if( return_val != string.Empty ) return_val += "\n\n";
            return_val += val;
        }

        if( return_val == string.Empty ) return_val = Localization.Get( "GUILD_WINDOW_TOP_NO_MISSION" );

        return return_val;
    }

    /// <summary>
    /// Collects the user's campaigns flagged as guild commands that have not ended yet; the
    /// remaining time is end minus current time, and any campaign with zero or less left is
    /// dropped.
    /// </summary>
    private List<string> GetMission()
    {
        List<string> mission_list = new List<string>();

        foreach( SvCampaignData campaign_data in UserDataManager.Campaign )
        {
            if( campaign_data.is_guild_cmd == IS_GUILD_CMD_CAMPAIGN.ON )
            {
                long time = campaign_data.end - TimeManager.CurrentTime;
                if( time > 0 )
                {
                    mission_list.Add( string.Format( Localization.Get( "GUILD_WINDOW_TOP_MISSION_STYLE" ), campaign_data.text, CommonUtil.GetTimeLeftMessage( time ) ) );
                }
            }
        }

        return mission_list;
    }

    /// <summary>
    /// Formats the same way as GetMission, but reads Guild.EventCampaignData and applies no
    /// guild-command filter.
    /// </summary>
    private List<string> GetCampaign()
    {
        List<string> campaign_list = new List<string>();

        foreach( SvCampaignData campaign_data in Guild.EventCampaignData )
        {
            long time = campaign_data.end - TimeManager.CurrentTime;
            if( time > 0 )
            {
                campaign_list.Add( string.Format( Localization.Get( "GUILD_WINDOW_TOP_MISSION_STYLE" ), campaign_data.text, CommonUtil.GetTimeLeftMessage( time ) ) );
            }
        }
        return campaign_list;
    }

    private void OpenLogInfo()
    {
        m_profile_root.SetActive( false );
        m_event_root.SetActive( false );
        m_log_root.SetActive( true );

        GetLogInfo();
    }

    /// <summary>
    /// A request is sent only while the cache is empty, so returning to the tab keeps the text
    /// already shown. A null or empty log list leaves the cache empty, and the next visit asks
    /// again.
    /// </summary>
    private void GetLogInfo()
    {
        if( m_active_log_list.Count == 0 )
        {
            m_Connector.Request( GameGuildGetActiveLogRequest.Create( Guild.GuildData.guild_id ),
                                            GetLogInfoCallback, false, true, Guild.GuildErrorHandler );
        }
    }

    private void GetLogInfoCallback( bool success, ServerWebResponse res )
    {
        if( success )
        {
            var sb = new StringBuilder();

            var getLogsResponse = res as GameGuildGetActiveLogResponse;
            if( getLogsResponse.logs == null )
            {
                return;
            }
            // Copies the logs into the cache, then builds one line per entry from the localized
            // date-time and the action text, joined by newlines. The scroll view position and
            // scrollbars are then reset to fit the new text.
            m_active_log_list = new List<SvGuildActiveLog>( getLogsResponse.logs );

            foreach( var log in m_active_log_list )
            {
                if( sb.Length > 0 )
                {
                    sb.Append( "\n" );
                }
                string text = string.Format( Localization.Get( "GUILD_LOG_FORMAT" ), TimeUtil.Date2String( TimeUtil.GetDateTime( log.action_time, true ), TimeUtil.DATE_TYPE.DATETIME ), log.action_text );
                sb.Append( text );
            }

            m_log_info.SetTagText( sb.ToString() );
            m_log_scroll_view.ResetPosition();
            m_log_scroll_view.UpdateScrollbars();
        }
    }

    private void SetGuildInfo()
    {
        m_guild_name.text = Guild.GuildData.guild_profile.guild_name;

        SetCommand();
    }

    private void SetCommand()
    {
        m_command_title.text = Localization.Get( "GUILD_WINDOW_TOP_COMMAND" );
        UIEventListener.Get( m_command_edit_button ).onClick = OnClickCommandButton;

            // The marquee text itself is set one frame later by _SetCommand.
            StartCoroutine( _SetCommand() );
    }

    private IEnumerator _SetCommand()
    {
        yield return null;//loopitem対策

        // The dictate comment is read only after the one-frame wait, and only the leader marquee
        // receives it.
        string command_text = Guild.GuildData.guild_profile.dictate_comment;

            m_command_marqee_leader.SetText( command_text );
    }

    private void OnClickCommandButton( GameObject go )
    {
        // The edit window receives the current comment, the user's role and SetCommand as its
        // callback, so the command text is reloaded after an edit.
        GuildCommentEditWindow.Open( Guild.GuildData.guild_profile.dictate_comment, Guild.MyGuildMemberData.roll_status, SetCommand );
    }

    private void OnRankingButton( GameObject go )
    {
        RankingWindow.OpenGuildRanking( GuildRankingCountTypeDef.GUILD_POINT, 0 );
    }

    private void OnMissionButton( GameObject go )
    {
        // Opens the achievement window with 1; when it closes, the user's cell is refreshed and,
        // if the profile tab is showing, the profile is rebuilt from the current member data.
        var achievementWindow = AchievementWindow.CreateAndOpen( 1 );
        achievementWindow.m_ClosedDelegate = () =>
        {
            m_member_list.UpdateCellInfo( UserDataManager.UserID );
            if( m_profile_root.activeSelf ) m_my_profile.Setup( Guild.MyGuildMemberData );
        };
    }
}
