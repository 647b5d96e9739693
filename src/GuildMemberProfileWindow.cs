/*
 * Shows one guild member's profile in a dialog and lets the viewer act on it. Setup fills every
 * part of the window from a single SvGuildMember: profile, comment area, hero and ship icons,
 * action buttons, role picker and confirm button. Almost every part branches on whether that
 * member is the local user. On their own profile, local users can change their hero, ship and
 * comment and send them with confirm. On another member's profile, officers may change that
 * member's role or force them out, and anyone may visit, simulate a battle or send a friend
 * request. When the window is destroyed, the closed callback receives the member's user id if
 * something changed or the member was removed, and -1 otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildMemberProfileWindow : WindowContentBase
{
	[SerializeField]
	GuildMemberProfile m_profile;

	[SerializeField]
	Transform m_hero_root;

	[SerializeField]
	Transform m_ship_root;

	[SerializeField]
	GameObject m_leave_button;

	[SerializeField]
	UILabel m_leave_label;

	[SerializeField]
	GameObject m_leave_force_button;

	[SerializeField]
	UILabel m_leave_force_label;

	[SerializeField]
	GameObject m_visit_button;

	[SerializeField]
	UILabel m_visit_label;

	[SerializeField]
	GameObject m_member_comment_root;

	[SerializeField]
	GameObject m_my_comment_root;

	[SerializeField]
	UILabel m_my_comment;

	[SerializeField]
	UISprite m_icon_bg;

	[SerializeField]
	GameObject m_officer_sort_root;

	[SerializeField]
	GuildOfficerSettingButton m_officer_edit_button;

	[SerializeField]
	GameObject m_cant_edit_root;

	[SerializeField]
	UILabel m_roll_status;

	[SerializeField]
	UIInput m_input_comment;

	[SerializeField]
	UILabel m_comment_limit;


	[SerializeField]
	UIButton m_confirm_button;

	[SerializeField]
	UILabel m_confirm_label;

	[SerializeField]
	GameObject m_butotn_root;

	[SerializeField]
	GameObject m_friend_button_root;

	[SerializeField]
	UIButton m_friend_confirm_button;

	[SerializeField]
	UILabel m_friend_confirm_label;

	[SerializeField]
	UIButton m_friend_request_button;

	[SerializeField]
	UILabel m_friend_request_label;

	/// <summary>
	/// Wrapper that groups the simulation-battle button parts so SetButtons can reset, label, gray
	/// and wire them through one object.
	/// </summary>
	[SerializeField]
	SimulationBattleButton m_simulation_battle_button;
	/// <summary>
	/// Holds the simulation-battle UIButton, its label and its background sprite, and exposes small
	/// setters for them.
	/// </summary>
	[System.Serializable]
	class SimulationBattleButton
	{
		[SerializeField]
		UIButton m_button;
		[SerializeField]
		UILabel m_label;
		[SerializeField]
		private UISprite m_bg;

		/// <summary>
		/// Clearing onClick first keeps repeated Init calls from stacking click handlers. The
		/// button then starts hidden and enabled.
		/// </summary>
		public void Init()
		{
			m_button.onClick.Clear();
			SetActive(false);
			SetEnable(true);
		}
		public void SetActive(bool is_active)
		{
			m_button.gameObject.SetActive(is_active);
		}
		public void SetEnable(bool is_enable)
		{
			m_button.isEnabled = is_enable;
		}
		public void SetLabelText(string text)
		{
			m_label.text = text;
		}
		public void SetEventDelegate(EventDelegate.Callback event_delegate)
		{
			EventDelegate.Add(m_button.onClick,  event_delegate);
		}
		/// <summary>
		/// Sets both the background sprite and the button's normal-state sprite, so the two show
		/// the same image.
		/// </summary>
		public void SetSpriteName(string sprite_name)
		{
			m_bg.spriteName = sprite_name;
			m_button.normalSprite = sprite_name;
		}
		/// <summary>
		/// Only tints the button and its background gray. The button stays enabled, so the click
		/// handler must reject the tap itself.
		/// </summary>
		public void SetGray()
		{
			m_button.GetComponent<UIButton>().defaultColor = Color.gray;
			m_bg.color = Color.gray; 
		}
	}


	/// <summary>
	/// The member being shown. CloseLeaveForceWindow sets it to null after a forced removal, and
	/// GetChangeUserId treats null as a change.
	/// </summary>
	SvGuildMember m_member_data;

	/// <summary>
	/// An index into the array returned by UseRollType, not a role value itself.
	/// </summary>
	int m_roll_count;

    /// <summary>
    /// Called once from DestroyWindow with the result of GetChangeUserId, then cleared.
    /// </summary>
    public	event System.Action<int> m_closed_delegate;
	/// <summary>
	/// Filled only when the viewed member is the local guild member. They stay -1 otherwise, which
	/// makes IsChangeHero and IsChangeShip return false.
	/// </summary>
	long m_init_user_hero_id = -1, m_init_user_ship_id = -1;
	/// <summary>
	/// Start equal to the initial ids and follow picks made in the hero and ship selection menus.
	/// </summary>
	long m_selected_hero_id = -1, m_selected_ship_id = -1;

	ConnectBase m_Connector = new ConnectBase();

	HeroIcon m_hero_icon;
	ShipIcon m_ship_icon;

	int m_init_user_id;
	int m_init_roll_status;
	/// <summary>
	/// Set to true only after a successful profile update or role appointment.
	/// </summary>
	bool m_is_change = false;

    /// <summary>
    /// Every close path ends in DestroyWindow, so the closed callback fires on every close.
    /// </summary>
    protected override void OnClosed()
	{
		base.OnClosed();
        DestroyWindow();
    }

    public override void DestroyWindow()
    {
        // The callback runs before base teardown and is then nulled, so it cannot fire a second
        // time.
        m_closed_delegate( GetChangeUserId() );
        m_closed_delegate = null;

        base.DestroyWindow();
    }




	/// <summary>
	/// Returns the member's id after a profile or role change (m_is_change) or after a forced
	/// removal (m_member_data is null), and -1 otherwise. For example, force-removing user 123
	/// makes this return 123.
	/// </summary>
	int GetChangeUserId()
	{
		if( m_is_change ||  m_member_data == null )
		{
			return m_init_user_id;
		}
		return -1;
	}




	/// <summary>
	/// Setup runs before the callback is stored and before Open, so the window is fully populated
	/// when it is shown.
	/// </summary>
	public static GuildMemberProfileWindow Open( SvGuildMember member, System.Action<int> closed )
	{
		GuildMemberProfileWindow window = Create<GuildMemberProfileWindow>(
			"Assets/Resources/Prefabs/Interfaces/Guild/guild_player_profile_window.prefab",
			PANEL_TYPE.UI_DIALOG );

		window.Setup( member );
		window.m_closed_delegate = closed;
		window.Open();
		return window;
	}




	/// <summary>
	/// SetInitData must run before the icon setters, because for the local user those setters read
	/// m_selected_hero_id and m_selected_ship_id rather than the member fields.
	/// </summary>
	public void Setup( SvGuildMember member )
	{
		m_member_data = member;
		SetInitData( member );

		m_profile.Setup( member );

		SetCommentRoot( member );
		SetHeroIcon( member );
		SetShipIcon( member );

		SetButtons( member );

		SetRollSettingButton( member );
		SetInputSetting();
		SetConfirmButton( member );
		SetConfirmButtonEnable( true );
	}

	/// <summary>
	/// Hero and ship ids come from guild data only when the member is the local guild member. The
	/// role is always recorded so IsRollChange can compare against it.
	/// </summary>
	void SetInitData( SvGuildMember member )
	{
		m_init_user_id = member.user_id;

		if( member.user_id == Guild.MyGuildMemberData.user_id )
		{
			m_init_user_hero_id = Guild.GuildData.uniq_hero_id;
			m_init_user_ship_id = Guild.GuildData.uniq_ship_id;
			m_selected_hero_id = Guild.GuildData.uniq_hero_id;
			m_selected_ship_id = Guild.GuildData.uniq_ship_id;
		}
		m_init_roll_status = member.roll_status;
	}

	void SetCommentRoot( SvGuildMember member )
	{
		// On your own profile the comment label shows the current comment, and IsChengeComment
		// later compares that label with the cached comment.
		if( member.user_id == UserDataManager.UserID )
		{
			m_my_comment_root.SetActive( true );
			m_member_comment_root.SetActive( false );
			m_my_comment.text = member.comment;
		}
		else
		{
			m_my_comment_root.SetActive( false );
			m_member_comment_root.SetActive( true );
		}
	}

	/// <summary>
	/// Leave is offered only on your own profile. Visit and simulate battle appear only for other
	/// members. Force leave is decided separately by CanLeaveForce.
	/// </summary>
	void SetButtons( SvGuildMember member )
	{
		m_simulation_battle_button.Init(); // 初期化

		if( member.user_id == UserDataManager.UserID )//自分の場合
		{
			m_visit_button.SetActive( false );
			m_simulation_battle_button.SetActive( false );

			m_leave_button.SetActive( true );
			m_leave_label.text = Localization.Get( "GUILD_WINDOW_TOP_LEAVE" );
			UIEventListener.Get( m_leave_button ).onClick = OnClickLeaveButton;
		}
		else
		{
			m_visit_button.SetActive( true );
			m_leave_button.SetActive( false );

			m_visit_label.text = Localization.Get( "GUILD_WINDOW_TOP_VISIT" );
			UIEventListener.Get( m_visit_button ).onClick = OnClickVisitButton;


			// シミュレーションの設定
			if( !CanSimulateBattle() )
			{
				m_simulation_battle_button.SetGray();
			}
			// The button is shown even when grayed out. Tapping it then shows a message instead of
			// opening the battle window.
			m_simulation_battle_button.SetActive( true );
			m_simulation_battle_button.SetLabelText( Localization.Get( "SIMULATION_BATTLE" ) );
			m_simulation_battle_button.SetEventDelegate( OnSimulationBattleButton );
		}
		
		// Force leave is hidden first so it is off unless CanLeaveForce passes.
		m_leave_force_button.SetActive( false );
		if( CanLeaveForce( member ) )
		{
			m_leave_force_button.SetActive( true );
			m_leave_force_label.text = Localization.Get( "GUILD_WINDOW_TOP_LEAVE_FORCE" );
			UIEventListener.Get( m_leave_force_button ).onClick = OnClickLeaveForce;
		}
	}

	/// <summary>
	/// Simulation is allowed only when simu_bttl_flg is zero. Any other value blocks it.
	/// </summary>
	bool CanSimulateBattle()
	{
		return m_member_data.simu_bttl_flg == 0;
	}

	/// <summary>
	/// True only for another member when the viewer's role is not NORMAL and the target's
	/// roll_status is numerically greater than or equal to the viewer's. This means a target with
	/// the same role value also qualifies.
	/// </summary>
	bool CanLeaveForce( SvGuildMember member )
	{
		// 自分以外の場合
		if( member.user_id != UserDataManager.UserID )
		{
			// 会長以外で管理能力のあるシステムメンバーの場合
			if( Guild.MyGuildMemberData.roll_status != GameDef.GUILD_MEMBER_STATUS_NORMAL && member.roll_status >= Guild.MyGuildMemberData.roll_status )
			{
				return true;
			}
		}
		return false;
	}





	void SetInputSetting()
	{
		// Assigns the input validator and keeps the comment field to one line. The character limit
		// and the limit text shown to the user both use 20, so they must be changed together.
		m_input_comment.onValidate = InputValidator.OnValidate_HasCharacter;
		EventDelegate.Add( m_input_comment.onChange, () =>
		{
			// Each edit has leading spaces removed and is escaped; assigning value here re-enters
			// onChange with the already-cleaned text.
			m_input_comment.value = InputValidator.Escape( m_input_comment.value.TrimStart() );
		} );
		m_input_comment.label.maxLineCount = 1;
		m_input_comment.characterLimit = 20;
		m_comment_limit.text = string.Format( Localization.Get( "GUILD_MEMBER_PROFILE_EDIT_WINDOW_COMMENT_LIMIT" ), 20 );
	}

	/// <summary>
	/// First of two confirmation steps for leaving the guild. CheckLeave receives the reply.
	/// </summary>
	void OnClickLeaveButton( GameObject go )
	{
		UIDialogData dialog_data = new UIDialogData(
			Localization.Get( "GUILD_WINDOW_TOP_LEAVE_CONFIRM_TITLE" ),
			Localization.Get( "GUILD_WINDOW_TOP_LEAVE_CONFIRM_CONTEXT" ),
			DialogBase.Type.YesNo,
			Localization.Get( "DIALOG_BUTTON_YES" ),
			Localization.Get( "DIALOG_BUTTON_NO" ) );
		DialogMessage.Open( dialog_data, null, CheckLeave, true );
	}




	/// <summary>
	/// A decline stops here. On Accept, if the local member holds guild chain points, a second
	/// warning opens and its reply goes to CloseLeaveWindow. Otherwise Accept is passed straight
	/// on.
	/// </summary>
	void CheckLeave( WindowResponse.Reply reply )
	{
		if( reply == WindowResponse.Reply.Accept )
		{
			int chain_point = Guild.MyGuildMemberData.guild_chain_point;
			if( chain_point > 0 )
			{
				UIDialogData dialog_data = new UIDialogData(
					Localization.Get( "GUILD_WINDOW_TOP_LEAVE_CONFIRM_TITLE" ),
					Localization.Get( "GUILD_WINDOW_TOP_LEAVE_CONFIRM_CONTEXT_HAVE_CHAIN_POINT" ),
					DialogBase.Type.YesNo,
					Localization.Get( "GUILD_WINDOW_TOP_LEAVE_YES" ),
					Localization.Get( "GUILD_WINDOW_TOP_LEAVE_NO" ) );
				DialogMessage.Open( dialog_data, null, CloseLeaveWindow, true );
			}
			else
			{
				CloseLeaveWindow( reply );
			}
		}
	}

	/// <summary>
	/// Sends the release request for m_member_data.user_id. On success it clears the stored guild
	/// id when that user is the local one, then goes back a scene. Failures are routed to
	/// Guild.GuildErrorHandler.
	/// </summary>
	void CloseLeaveWindow( WindowResponse.Reply reply )
	{
		if( reply == WindowResponse.Reply.Accept )
		{
			m_Connector.Request( 
				GameGuildMemberReleaseRequest.Create( Guild.GuildData.guild_id, m_member_data.user_id, string.Empty ),
				( success, response ) =>
				{
					if( success )
					{
						if( m_member_data.user_id == UserDataManager.UserID )
						{
							Guild.SetInvalidGuildID();
						}
						Guild.BackScene( true );
					}
				},
				false,
				true,
				Guild.GuildErrorHandler );
		}
	}
	/// <summary>
	/// Visits the member only after the user confirms in a Yes/No dialog.
	/// </summary>
	void OnClickVisitButton( GameObject go )
	{
		UIDialogData dialog_data = new UIDialogData(
			Localization.Get( "GUILD_WINDOW_TOP_VISIT_CONFIRM_TITLE" ),
			Localization.Get( "GUILD_WINDOW_TOP_VISIT_CONFIRM_CONTEXT" ),
			DialogBase.Type.YesNo,
			Localization.Get( "DIALOG_BUTTON_YES" ),
			Localization.Get( "DIALOG_BUTTON_NO" ) );

		System.Action<WindowResponse.Reply> response = ( reply ) =>
		{
			if( reply == WindowResponse.Reply.Accept )
			{
				FriendUtil.VisitFriend( m_member_data.user_id, m_member_data.user_name, m_member_data.user_level );
			}
		};

		DialogMessage.Open( dialog_data, null, response, true );
	}

	/// <summary>
	/// Checks CanSimulateBattle again because a grayed button can still be tapped. The member's pvp
	/// and ga values are passed on, with the guild scene as the return point.
	/// </summary>
	void OnSimulationBattleButton()
	{
		if( !CanSimulateBattle() )
		{
			SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get( "SIMULATION_BATTLE_NG_MESSAGE" ) );
			return;
		}

		SimulationBattleChoiceWindow.Open( m_member_data.user_id, m_member_data.user_name, m_member_data.ga,
		                                  new MapStartData.BtlSimulationData(
			m_member_data.pvp,
			m_member_data.ga,
			MapStartData.BtlSimulationData.END_TRANS_POINT.GUILD_SCENE ),
		                                  null );
	}

	/// <summary>
	/// Asks for confirmation before CloseLeaveForceWindow sends the forced removal.
	/// </summary>
	void OnClickLeaveForce( GameObject go )
	{
		UIDialogData dialog_data = new UIDialogData(
			Localization.Get( "GUILD_WINDOW_TOP_LEAVE_FORCE_CONFIRM_TITLE" ),
			Localization.Get( "GUILD_WINDOW_TOP_LEAVE_FORCE_CONFIRM_CONTEXT" ),
			DialogBase.Type.YesNo,
			Localization.Get( "DIALOG_BUTTON_YES" ),
			Localization.Get( "DIALOG_BUTTON_NO" ) );
		DialogMessage.Open( dialog_data, null, CloseLeaveForceWindow, true );
	}

	/// <summary>
	/// On success, the cached member array is rebuilt without the removed user. m_member_data is
	/// then nulled so GetChangeUserId reports that user's id, and the window closes.
	/// </summary>
	void CloseLeaveForceWindow( WindowResponse.Reply reply )
	{
		if( reply == WindowResponse.Reply.Accept )
		{
			m_Connector.Request( 
				GameGuildMemberReleaseForceRequest.Create( Guild.GuildData.guild_id, m_member_data.user_id, string.Empty ),
				( success, response ) =>
				{
					if( success )
					{
						// Copies every member except the removed id, in the same order.
						List<SvGuildMember> guildMemberList = new List<SvGuildMember>();
						foreach( SvGuildMember guild_member in Guild.GuildData.guild_member )
						{
							if( guild_member.user_id != m_member_data.user_id )
							{
								guildMemberList.Add( guild_member );
							}
						}
						Guild.GuildData.guild_member = guildMemberList.ToArray();
						m_member_data = null;

						Close();
					}
				},
				false,
				true,
				Guild.GuildErrorHandler );
		}
	}







	/// <summary>
	/// Passes the server-side member fields through to the detailed overload.
	/// </summary>
	void SetHeroIcon( SvGuildMember member )
	{
		SetHeroIcon(
			member.user_id,
			member.hero_id, 
			member.hero_level,
			member.hero_rarity,
			member.hero_job_level,
			member.hero_awakening_type,
			member.roll_status
		);
	}

	/// <summary>
	/// The icon is created once under m_hero_root and reused on later calls. For the local user,
	/// the hero parameters are ignored: the hero is read from UserDataManager.Heroes by
	/// m_selected_hero_id and a click handler is attached. Other members are drawn from the passed
	/// values with no handler. In both cases the awakening type integer becomes a bool by comparing
	/// it with Awakening.
	/// </summary>
	void SetHeroIcon( int user_id, int hero_id, int hero_level, int rarity, int job_level, int hero_awakening_type, int roll_status  )
	{
		if( m_hero_icon == null )
		{
			m_hero_icon = HeroIcon.Create();
			m_hero_icon.transform.parent = m_hero_root;
			m_hero_icon.transform.localPosition = Vector3.zero;
			m_hero_icon.transform.localScale = Vector3.one;
			m_hero_icon.SetDepth( m_icon_bg );
		}

		if( user_id == UserDataManager.UserID  )
		{
			var data = UserDataManager.Heroes[m_selected_hero_id];
			m_hero_icon.SetHeroGuild(
				data.hero_id,
				data.level,
				data.rarity,
				data.job_level,
				data.awakening_type == (int)HeroAwakeningTypeDef.Awakening,
				roll_status,
				HeroUtil.GetEventEffectValue_ItemDrop( data.hero_id ),
				HeroUtil.GetEventEffectValue_Exp( data.hero_id ),
				true
				);
			
			m_hero_icon.eventClicked = OnHeroIocnClicked;
		}
		else
		{
			m_hero_icon.SetHeroGuild( hero_id, hero_level, rarity, job_level, 
			hero_awakening_type == (int)HeroAwakeningTypeDef.Awakening,
			roll_status,
			HeroUtil.GetEventEffectValue_ItemDrop( hero_id ),
			HeroUtil.GetEventEffectValue_Exp( hero_id ),
			false );
		}
	}


	/// <summary>
	/// Opens a menu of the user's heroes with the current pick marked. Picking a different hero
	/// stores its id, closes the menu, redraws the icon and recalculates power. Picking the same
	/// hero, or a rental hero the menu rejects, leaves everything as it is. The detail action opens
	/// the hero detail window.
	/// </summary>
	void OnHeroIocnClicked( IconBase icon_base )
	{
		HeroIcon icon = (HeroIcon)icon_base;

		var tab = SelectTabMenu.CreateTabMenu( gameObject, PANEL_TYPE.UI_DIALOG);
		var requist = new System.Action<SelectTabItemPart>( ( item ) =>
		{ 
			if( SelectTabMenu.IsUnableSelectRentalHero( item ) )		{ return; }

			if( item.m_tab_item_data.personal_id != m_selected_hero_id )
			{
				m_selected_hero_id = item.m_tab_item_data.personal_id;
				if( tab != null )
				{
					tab.CloseAndDestroy();
				}
				
				var data = UserDataManager.Heroes[item.m_tab_item_data.personal_id];
				SetHeroIcon(
					UserDataManager.UserID,
					data.hero_id,
					data.level,
					data.rarity,
					data.job_level,
					data.awakening_type,
					m_member_data.roll_status
				);

				UpdatePower();
			}
		});

		var detail_requist = new System.Action<SelectTabItemPart>( ( item ) =>
        {
      		ChatHeroWindow.CreateAndOpen( item.m_tab_item_data.personal_id, true ); 
		} );
		tab.SetCrewSettingHeroList( m_selected_hero_id, requist, detail_requist, null, null, true );
	}





	/// <summary>
	/// Passes the server-side ship fields to the detailed overload.
	/// </summary>
	void SetShipIcon( SvGuildMember member )
	{
		SetShipIcon( member.user_id, member.ship_id, member.ship_level );
	}

	/// <summary>
	/// Mirrors the hero icon logic. For the local user, the ship is read from UserDataManager.Ships
	/// by m_selected_ship_id, whatever the passed ids are, and only that icon becomes clickable.
	/// </summary>
	void SetShipIcon( int user_id, int ship_id, int ship_level )
	{
		if( m_ship_icon == null )
		{
			m_ship_icon = ShipIcon.Create();
			m_ship_icon.transform.parent = m_ship_root;
			m_ship_icon.transform.localPosition = Vector3.zero;
			m_ship_icon.transform.localScale = Vector3.one;
			m_ship_icon.SetDepth( m_icon_bg );
		}

		if( user_id == UserDataManager.UserID )
		{
			var data = UserDataManager.Ships[m_selected_ship_id];
			m_ship_icon.SetShip( data.ship_id, data.level, true );
			m_ship_icon.eventClicked = OnShipIconClicked;
		}
		else
		{
			m_ship_icon.SetShip( ship_id, ship_level, false );
		}
	}






	/// <summary>
	/// Only the local user's ship icon is clickable, so m_member_data.user_id here is the local id.
	/// After a new pick, SetShipIcon redraws from the just-updated m_selected_ship_id.
	/// </summary>
	void OnShipIconClicked( IconBase icon_base )
	{
		ShipIcon icon = (ShipIcon)icon_base;

		var tab = SelectTabMenu.CreateTabMenu( gameObject, PANEL_TYPE.UI_DIALOG );
		var requist = new System.Action<SelectTabItemPart>( ( item ) =>
		{
			if( item.m_tab_item_data.personal_id != m_selected_ship_id )
			{
				m_selected_ship_id = item.m_tab_item_data.personal_id;
				if( tab != null )
				{
					tab.CloseAndDestroy();
				}
				
				
				var data = UserDataManager.Ships[item.m_tab_item_data.personal_id];
				SetShipIcon( m_member_data.user_id, data.ship_id, data.level );
				UpdatePower();
			}
		} );
		tab.SetShipListInHomePort( m_selected_ship_id, requist );
	}





	/// <summary>
	/// A selected id of 0 or less leaves that data null. Crew is looked up in Soldiers by the hero
	/// id. The result is pushed into the profile's power display.
	/// </summary>
	void UpdatePower()
	{
		int fightingPower = 0;
		SvShipAllData shipData = null;
		SvUserHeroData heroData = null;
		SvUserCrewData[] crewData = null;
		if( m_selected_ship_id > 0 )
		{
			shipData = UserDataManager.Ships[m_selected_ship_id];
		}
		if( m_selected_hero_id > 0 )
		{
			heroData = UserDataManager.Heroes[m_selected_hero_id];
			crewData = UserDataManager.Soldiers[m_selected_hero_id].crew_list;
		}
		fightingPower = FightingPower.CalcFightingPower( shipData, heroData, crewData );
		m_profile.SetPower( fightingPower );
	}














	/// <summary>
	/// Both roots are hidden first and then exactly one is shown. The picker lists the roles from
	/// UseRollType and preselects the index matching the member's current role, or index 0 if it is
	/// not listed. For example, a leader viewer gets LEADER, SUB_LEADER, NORMAL and a SUB_LEADER
	/// member is preselected at index 1; a non-leader viewer gets SUB_LEADER, NORMAL, so the same
	/// member is at index 0.
	/// </summary>
	void SetRollSettingButton( SvGuildMember member )
	{
		m_officer_sort_root.SetActive( false );
		m_cant_edit_root.SetActive( false );
		if( CanEditRoll( member ) )
		{
			m_officer_sort_root.SetActive( true );

			List<string> status_list = new List<string>();
			int[] roll_status = UseRollType();
			foreach( var status in roll_status )
			{
				status_list.Add( StatusName( status ) );
			}

			int now_status = 0;
			for( int i = 0 ; i < roll_status.Length ; i ++ )
			{
				if( member.roll_status == roll_status[i] )
				{
					now_status = i;
					break;
				}
			}
			m_roll_count = now_status;
			m_officer_edit_button.CreateSortList( onRollChange, status_list.ToArray(), now_status );
		}
		else
		{
			m_cant_edit_root.SetActive( true );
			m_roll_status.text = StatusName( m_member_data.roll_status );
		}
	}

	/// <summary>
	/// True only for another member who is not the leader, viewed by someone whose roll_status is
	/// below NORMAL.
	/// </summary>
	bool CanEditRoll( SvGuildMember member )
	{
		// 自分以外の場合
		if( member.user_id != UserDataManager.UserID )
		{
			// 会長以外で管理能力のあるシステムメンバーの場合
			if( member.roll_status != GameDef.GUILD_MEMBER_STATUS_LEADER )
			{
				if( Guild.MyGuildMemberData.roll_status < GameDef.GUILD_MEMBER_STATUS_NORMAL )
				{
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// The same list both labels the picker and turns m_roll_count back into a role, so the two
	/// must match. The list depends on the viewer's role when it is called, and is one entry
	/// shorter when the viewer is not the leader.
	/// </summary>
	int[] UseRollType()
	{
		List<int> roll_list = new List<int>();

		if( Guild.MyGuildMemberData.roll_status == GameDef.GUILD_MEMBER_STATUS_LEADER )
		{
			roll_list.Add( GameDef.GUILD_MEMBER_STATUS_LEADER );
		}
		roll_list.Add( GameDef.GUILD_MEMBER_STATUS_SUB_LEADER );
		roll_list.Add( GameDef.GUILD_MEMBER_STATUS_NORMAL );

		return roll_list.ToArray();
	}
	string StatusName( int member_status )
	{
		return GuildUtil.GetRollStatusName( member_status );
	}
	/// <summary>
	/// Records the index picked in the officer list.
	/// </summary>
	void onRollChange( int i )
	{
		if( m_roll_count != i )
		{
			m_roll_count = i;
		}
	}




	/// <summary>
	/// Your own profile uses the plain confirm button. Other members get a second button root with
	/// confirm and a friend request button. Both confirm buttons call OnConfirm.
	/// </summary>
	void SetConfirmButton( SvGuildMember member )
	{
		if( member.user_id == UserDataManager.UserID )
		{
			m_butotn_root.SetActive( true );
			m_friend_button_root.SetActive( false );
			UIEventListener.Get( m_confirm_button.gameObject ).onClick = OnConfirm;
			m_confirm_label.text = Localization.Get( "GUILD_MEMBER_PROFILE_EDIT_WINDOW_CONFIRM" );
		}
		else
		{
			m_butotn_root.SetActive( false );
			m_friend_button_root.SetActive( true );
			UIEventListener.Get( m_friend_confirm_button.gameObject ).onClick = OnConfirm;
			m_friend_confirm_label.text = Localization.Get( "GUILD_MEMBER_PROFILE_EDIT_WINDOW_CONFIRM" );

			
			// The friend request goes out on the shared connector with the guild-top request
			// source. CallbackRequestFriend handles the reply.
			UIEventListener.Get( m_friend_request_button.gameObject ).onClick = (go) =>
			{
				FriendUtil.CreateRequestFriend(
					m_Connector,
					CallbackRequestFriend
				).SendRequest( m_member_data.user_id, GameDef.APOLLO_FRIEND_REQ_GUILD_TOP );
			};
			m_friend_request_label.text = Localization.Get( "GUILD_MEMBER_PROFILE_EDIT_WINDOW_FRIEND_REQUEST" );
		}
	}

	/// <summary>
	/// Null-checked because the confirm button may not be assigned.
	/// </summary>
	void SetConfirmButtonEnable( bool enable )
	{
		if( m_confirm_button != null )
		{
			m_confirm_button.isEnabled = enable;
		}
	}

	/// <summary>
	/// Profile changes are possible only on your own profile, and role changes only on others', so
	/// at most one branch applies. If nothing changed, confirm just closes the window.
	/// </summary>
	void OnConfirm( GameObject go )
	{
		if( IsProfileChange() )
		{
			UpdateProfile();
		}
		else if( IsRollChange() )
		{
			UpdateRoll();
		}
		else
		{
			Close();
		}
	}
	/// <summary>
	/// Compares the initial role with the role at the picked index. It is only checked while the
	/// picker is shown.
	/// </summary>
	bool IsRollChange()
	{
		if( m_officer_sort_root.activeSelf )
		{
			if( m_init_roll_status != UseRollType()[m_roll_count] )
			{
				return true;
			}
		}
		return false;
	}


	// プロフィール情報が編集されているか
	bool IsProfileChange()
	{
		if( IsChengeComment() )
		{
			return true;
		}
		if( IsChangeHero() )
		{
			return true;
		}
		if( IsChangeShip() )
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Compares the comment label with the cached comment, and only on your own profile.
	/// </summary>
	bool IsChengeComment()
	{
		if( m_my_comment_root.activeSelf )
		{
			if( m_my_comment.text != m_member_data.comment )
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Both ids must be positive, so other members, whose ids stay -1, never count as changed.
	/// </summary>
	bool IsChangeHero()
	{
		if( m_init_user_hero_id > 0 && m_selected_hero_id > 0 )
		{
			if( m_init_user_hero_id != m_selected_hero_id )
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Same rule as IsChangeHero, applied to the ship ids.
	/// </summary>
	bool IsChangeShip()
	{
		if( m_init_user_ship_id > 0 && m_selected_ship_id > 0 )
		{
			if( m_init_user_ship_id != m_selected_ship_id )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Sends the selected hero and ship ids and the comment label's text in a single request.
	/// </summary>
	void UpdateProfile()
	{
		m_Connector.Request(
			GameGuildUpdateMemberProfileRequest.Create( Guild.GuildData.guild_id, m_selected_hero_id, m_selected_ship_id, m_my_comment.text ),
			CallbackUpdateProfile,
			false,
			true,
			Guild.GuildErrorHandler );
	}

	/// <summary>
	/// On success, the selections are written into guild data and the member cache. Power values
	/// come from the server response, and the other hero and ship fields come from UserDataManager.
	/// m_is_change is set before Close so the closed callback reports the change.
	/// </summary>
	void CallbackUpdateProfile( bool success, ServerWebResponse response )
	{
		if( success )
		{
			var res = ( GameGuildUpdateMemberProfileResponse )response;

			// 更新前にユーザーデータからメンバーデータに反映
			Guild.GuildData.uniq_hero_id = m_selected_hero_id;
			
			var heroData = UserDataManager.Heroes[m_selected_hero_id];
			m_member_data.hero_id = heroData.hero_id;
			m_member_data.hero_level = heroData.level;
			m_member_data.hero_rarity = heroData.rarity;
			m_member_data.hero_awakening_type = heroData.awakening_type;
			// 更新時に値が来るサーバー管理値はサーバーから取得した値で更新
			m_member_data.hero_power = res.hero_power;
			m_member_data.hero_job_level = heroData.job_level;

			
			Guild.GuildData.uniq_ship_id = m_selected_ship_id;
			
			var shipData = UserDataManager.Ships[m_selected_ship_id];
			m_member_data.ship_id = shipData.ship_id;
			m_member_data.ship_level = shipData.level;
			// 更新時に値が来るサーバー管理値はサーバーから取得した値で更新
			m_member_data.ship_power = res.ship_power;
			
			
			m_member_data.comment = m_my_comment.text;

			m_is_change = true;
			Close();
		}
	}

	/// <summary>
	/// The request is wrapped in an action so the confirmed path and the direct path share it. A
	/// leader choosing LEADER for another member is a leadership transfer and needs a Yes/No
	/// confirmation. Any other change calls the action directly with Accept.
	/// </summary>
	void UpdateRoll()
	{
		System.Action<WindowResponse.Reply> updateRoll = ( reply ) =>
		{
			if( reply == WindowResponse.Reply.Accept )
			{
				m_Connector.Request(
					GameGuildExecutiveAppointRequest.Create( Guild.GuildData.guild_id, m_member_data.user_id,
				                                        string.Empty, UseRollType()[m_roll_count] ),
					CallbackAppoint,
					false,
					true,
					Guild.GuildErrorHandler );
			}
		};

		if( Guild.MyGuildMemberData.roll_status == GameDef.GUILD_MEMBER_STATUS_LEADER &&
			UseRollType()[m_roll_count] == GameDef.GUILD_MEMBER_STATUS_LEADER )
		{
			UIDialogData dialog_data = new UIDialogData(
				Localization.Get( "GUILD_WINDOW_TOP_LEADER_TRANSFER_TITLE" ),
				Localization.Get( "GUILD_WINDOW_TOP_LEADER_TRANSFER_CONTEXT" ),
				DialogBase.Type.YesNo,
				Localization.Get( "DIALOG_BUTTON_YES" ),
				Localization.Get( "DIALOG_BUTTON_NO" ) );
			DialogMessage.Open( dialog_data, null, updateRoll, true );
		}
		else
		{
			updateRoll( WindowResponse.Reply.Accept );
		}
	}

	void CallbackAppoint( bool success, ServerWebResponse response )
	{
		// The new role is read from UseRollType before MyGuildMemberData is changed below, because
		// that change makes UseRollType return a shorter list for later calls.
		if( success )
		{
			// 更新前にユーザーデータからメンバーデータに反映
			m_member_data.roll_status = UseRollType()[m_roll_count];
			// After leadership is transferred, the local player is demoted to a plain member
			// in the cache.
			if( UseRollType()[m_roll_count] == GameDef.GUILD_MEMBER_STATUS_LEADER )
			{
				Guild.MyGuildMemberData.roll_status = GameDef.GUILD_MEMBER_STATUS_NORMAL;
			}

			// 更新が行われたのでパラメーターを更新
			m_is_change = true;
			Close();
		}
	}

	/// <summary>
	/// After a successful request, the window closes once the completion dialog is dismissed.
	/// </summary>
	void CallbackRequestFriend( bool success, ServerWebResponse response )
	{
		if( success )
		{
			System.Action<WindowResponse.Reply> closeFunc = ( reply ) =>
			{
				Close();
			};
			FriendUtil.OpenRequestedCompleteDialog( m_member_data.user_name, null, closeFunc );
		}
	}
}
