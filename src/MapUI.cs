/*
 * Drives the map screen's overlay UI. Start attaches click handlers to whichever optional buttons
 * are assigned and localizes their captions. It also fills in the expedition-reset, guild-info,
 * chest-key and hint displays. Map code pushes state in through setters such as SetAreaOpenButton
 * and SetChapterOpenButton, and Update turns that stored state into button visibility each frame.
 * Update and the click handlers read the map's function, camera and communication objects through
 * m_map_main without null checks, so SetMapMain has to be called before they run; Start only skips
 * its tab and hint setup when it has not been called. Most handlers check IsProcExec, play a
 * sound, and then change scene or open a window, choosing the scene from the saved map series.
 */
using UnityEngine;
using System;

public class MapUI : MonoBehaviour
{
	public GameObject m_obj_sim_button;									// ホーム港抜けボタン
	public GameObject m_obj_area_button;									// エリア抜けボタン
	public GameObject m_obj_area_open_button;							// エリア開放ボタン
	public GameObject m_obj_chapter_open_button;							// チャプター開放ボタン
	/// <summary>
	/// Opens the event area select window when clicked; its caption is set in Start.
	/// </summary>
	public GameObject m_obj_event_button;
	public PvPButton m_obj_pvp_button;										// (大海戦）対人戦マップ
	public GameObject m_obj_map_button;									// マップ移動ボタン
	public GameObject m_obj_expedition_reset_button;			// 遠征リセットボタン
	public GameObject m_obj_guild_button;                                 // ギルドボタン
	public UILabel m_guild_button_caption;								// ギルドボタンラベル
	public GameObject m_gvg_info_root;                                  // 海戦情報ルート
	public UILabel m_gvg_info_label;                                    // 海戦情報ラベル

	public UICustomLabel m_expedition_reset_label;			// 遠征リセットボタンラベル
	/// <summary>
	/// Start hides this label, then shows it only when no resets remain and the expedition event is
	/// still running at the next reset time.
	/// </summary>
	public UILabel m_expedition_next_reset_date;

	public GameObject m_obj_area_title;									// タイトル
	public UILabel m_area_title;											// タイトルラベル
	public UISprite m_area_title_base;                                   // タイトル背景
	public UILabel m_event_area_caption;
	public UILabel m_change_area_caption;
	public UILabel m_to_home_port_caption;
	public UILabel m_map_caption;
	public UILabel m_open_area_caption;
	public GameObject m_clear_crown;										// クリア王冠

	public UIEventListener m_deco_shop_button;                         // デコ艦ガチャボタン
	public GameObject m_mode_change_root;                               // ハードモード変更ボタン
	public UIEventListener m_mode_change_button;                        // ハードモード変更ボタン
	public UILabel m_mode_label;                                     // ハードモードラベル
	public UILabel m_hard_clear_num;                                  // ハードモードクリア数
	public UILabel m_hard_next_reward;                                // ハードモード次ご褒美
	public GameObject m_hard_achievement_root;                                // ハードモード実績ビューの非表示に使用

	public TravelEventInfo m_travel_info;                       // 帰還オフ情報
	/// <summary>
	/// SetTravelInfo shows just the entry at the given index and hides every other one, so an
	/// out-of-range index hides them all.
	/// </summary>
	public TravelEventInfo[] m_travel_infos;

	/// <summary>
	/// Played forward when the area title returns to the centre and reversed when it moves aside,
	/// in AvoidAreaTitle.
	/// </summary>
	public TweenPosition[] m_button_tween;        //ボタンTween

	
	// チェストキー
	public GameObject m_key_num_root;                                  // チェストキー
	/// <summary>
	/// Entry ii shows the count of key item sub-id ii+1, so the array length decides how many keys
	/// are displayed.
	/// </summary>
	public UICustomLabel[] m_key_num;

	public UIEventListener m_ranking_button;							// ランキングボタン
	public Action RankingButtonEvent;									// ランキングボタンイベント

	
	public MapEventCampaign m_chest_fever;							// チェストフィーバー
	public MapEventCampaign m_chest_rush;							// チェストラッシュ
	/// <summary>
	/// Loaded with the map camera in Start, and closed before an area or chapter is opened.
	/// </summary>
	public MapUITab m_tab;
	public UIHintButton m_hint_button;                        // ヒントボタン

	public RaidBossButton m_raid_button;

	public RaidItemEffectBar m_raid_item_effect_bar;

	/// <summary>
	/// Handed to the quest event badge manager in LoadQuestButton, and also toggled directly
	/// whenever the event area window is opened from here.
	/// </summary>
	[SerializeField] private GameObject m_event_map_info_root;
	[SerializeField] private UILabel m_event_map_info_label;

	/// <summary>
	/// Set through SetMapMain. Update and the click handlers use it without checking for null.
	/// </summary>
	MapMain m_map_main = null;

	/// <summary>
	/// Requested visibility only. Update ANDs these flags with IsLastArea every frame, so a button
	/// appears only on the last area. Clicking a button clears its flag.
	/// </summary>
	private bool m_is_area_open_button_active;
	private bool m_is_chapter_open_button_active;
	/// <summary>
	/// Area id passed to OpenArea when the chapter button is clicked. The prologue of its MapArea
	/// decides between a drama and a direct scene change.
	/// </summary>
	private int m_chapter_open_area;
	/// <summary>
	/// While set, GetIsAreaOpenButtonEnable reports false unless the caller asks to include the
	/// epilogue.
	/// </summary>
	private bool m_is_epirogue_button_active;


	// Ver.3.0.0 MapUIRoot_2
	[SerializeField, Header("----- 3.0.0 MapUIRoot_2用 -----")] private UIButton m_quest_button;
	[SerializeField] private UISprite m_quest_button_icon;
	[SerializeField] private SimQusetEventBadgeManager m_quest_event_badge_manager;
	[SerializeField] private UILabel m_open_new_chapter_button_label;


	/// <summary>
	/// Evaluated on every access, and gates LoadQuestButton.
	/// </summary>
	public static bool IsEnableMapUI2 => GameFunction.IsEnabled(GameFunction.EnableType.MAP_UI2);


	/// <summary>
	/// Reads m_quest_button without the null check that LoadQuestButton applies.
	/// </summary>
	public GameObject QuestButton => m_quest_button.gameObject;


	public UISprite QuestButtonIcon => m_quest_button_icon;


	/// <summary>
	/// Does nothing when the feature flag is off or no quest button is assigned. Otherwise it
	/// reuses the existing badge manager singleton, or adds a new one to this object, and hands it
	/// the event info root and label.
	/// </summary>
	void LoadQuestButton()
	{
		if (!IsEnableMapUI2) return;
		if (m_quest_button == null) return;

		EventDelegate.Set(m_quest_button.onClick, OnClickQuestButton);

		if (SingletonBase<SimQusetEventBadgeManager>.Instance == null)
		{
			m_quest_event_badge_manager = gameObject.AddComponent<SimQusetEventBadgeManager>();
		}
		else
		{
			m_quest_event_badge_manager = SingletonBase<SimQusetEventBadgeManager>.Instance;
		}

		// The manager receives the same root that OpenEventAreaWindow toggles, so both write that
		// object's active state.
		m_quest_event_badge_manager.SetSimQusetEventBadge(new SimQusetEventBadge(m_event_map_info_root,
			m_event_map_info_label));
	}


	/// <summary>
	/// Subclasses can override this to change what the quest button opens.
	/// </summary>
	protected virtual void OnClickQuestButton()
	{
		OnClickEventMapButton(m_quest_button.gameObject);
	}

	private void OnClickEventMapButton(GameObject go)
	{
		OpenEventAreaWindow(go);
	}

	MapEventAreaSelectWindow OpenEventAreaWindow(GameObject go)
	{
		// The window is opened first; the info root is then shown only while the PvP regulation
		// battle is open or announced.
		var window = MapEventAreaSelectWindow.Open(null);
		// The event info is shown only when regulation battle 1 (PvP) is opened or has been announced.
		m_event_map_info_root.SetActive(RegulationBattleUtil.IsOpenedOrNotifed((int)RegulationBattleTypeDef.PVP));
		return window;
	}

	/// <summary>
	/// Same steps as OpenEventAreaWindow, but callable without a click, and it returns the window
	/// to the caller.
	/// </summary>
	public MapEventAreaSelectWindow ForceOpenQuestButton()
	{
		var window = MapEventAreaSelectWindow.Open(null);
		m_event_map_info_root.SetActive(RegulationBattleUtil.IsOpenedOrNotifed((int)RegulationBattleTypeDef.PVP));
		return window;
	}
	// ~Ver.3.0.0 MapUIRoot_2用



	// Use this for initialization
	protected virtual void Start()
	{
		// イベントボタンのイベント登録
		if ( m_obj_event_button )
		{
			// The caption label has no null check of its own, so it must be assigned whenever this
			// button is; the same holds for the other buttons below.
			UIEventListener.Get( m_obj_event_button ).onClick += OnClickEventButton;
			m_event_area_caption.text = Localization.Get("MAP_UI_EVENT_AREA");
		}

		// Simボタンのイベント登録
		if ( m_obj_sim_button )
		{
			UIEventListener.Get( m_obj_sim_button ).onClick += OnClickSimButton;
			m_to_home_port_caption.text = Localization.Get("MAP_UI_TO_HOME_PORT");
		}

		// エリア移動ボタンのイベント登録
		if ( m_obj_area_button )
		{
			UIEventListener.Get( m_obj_area_button ).onClick += OnClickAreaButton;
			m_change_area_caption.text = Localization.Get("MAP_UI_CHANGE_AREA");
		}
	
		if ( m_obj_area_open_button )
		{
			UIEventListener.Get( m_obj_area_open_button ).onClick += OnClickAreaOpenButton;
		}
		if ( m_obj_chapter_open_button )
		{
			UIEventListener.Get( m_obj_chapter_open_button ).onClick += OnClickChapterOpenButton;
		}

		// マップ移動ボタンのイベント登録
		if ( m_obj_map_button )
		{
			UIEventListener.Get( m_obj_map_button ).onClick += OnClickMapButton;
			m_map_caption.text = Localization.Get("SIM_UI_MAP");
		}

		// 遠征リセットボタンのイベント登録
		if ( m_obj_expedition_reset_button )
		{
			SvCampaignData data;
			string count = UserDataManager.Expedition.available_reset_num.ToString();
			// When a reset-count campaign is active, the count text is recoloured before it is put
			// into the label.
			if ( CampaignUtil.HasCampaign(out data, CampaignTypeDef.EXPEDITION_RESET_COUNT) ) { ColorCode.ApplyColor_String(ref count, ColorType.CampaignNo); }

			UIEventListener.Get( m_obj_expedition_reset_button ).onClick += OnClickExpeditionResetButton;
			m_expedition_reset_label.SetTagText( string.Format(Localization.Get("MAP_UI_EXPEDITION_RESET_BUTTON"),  count) );

			
			DateTime nowTime = TimeUtil.Now;
			// Next reset is 05:00 tomorrow, or 05:00 today before five. For example, at 03:30 on
			// the 10th the result is the 10th 05:00, and at 14:00 on the 10th it is the 11th
			// 05:00.
			DateTime nextResetDate = nowTime.Date.AddHours(5).AddDays(1);
			if ( nowTime.Hour < 5 )
			{
				nextResetDate = nextResetDate.AddDays(-1);
			}
			// The span is measured from TimeManager.CurrentTime rather than from nowTime. It is
			// used only for the event-session check below.
			TimeSpan span = nextResetDate - TimeUtil.GetDateTime(TimeManager.CurrentTime);
			
			m_expedition_next_reset_date.gameObject.SetActive(false);
			// With zero resets left the button is disabled. The date is shown only if the
			// expedition event is still on session once the span has passed.
			if ( UserDataManager.Expedition.available_reset_num == 0 )
			{
				m_obj_expedition_reset_button.GetComponent<UIButton>().isEnabled = false;
				if ( EventUtil.IsEventOnSessionAfter(GameDef.EVENT_TYPE_EXPEDITION, (long)span.TotalMilliseconds) )
				{
					m_expedition_next_reset_date.gameObject.SetActive(true);
					// For example, a reset on 11 March at 05:00 is shown as "3/11 5:00"; h is the
					// 12-hour hour.
					m_expedition_next_reset_date.text = Localization.Get("MAP_UI_EXPEDITION_RESET_DATE") + nextResetDate.ToString("M/d h:mm");
				}
			}
		}

		if ( m_deco_shop_button )
		{
			// Assigned with =, which replaces any handler already on this listener, unlike the +=
			// used for the buttons above.
			m_deco_shop_button.onClick = OnPointShopButton;
		}
		
		if ( m_ranking_button )
		{
			m_ranking_button.onClick = OnRankingButton;
		}
		
		if ( m_obj_guild_button )
		{
			UIEventListener.Get( m_obj_guild_button ).onClick += OnClickGuildButton;
			m_guild_button_caption.text = Localization.Get("GUILD_BUTTON_NAME");
			if ( m_gvg_info_root )
			{
				// The info root is shown only for a non-empty message; without publicity data the
				// label is cleared and the root hidden.
				string infoText = string.Empty;
				if ( UserDataManager.GvGPublicityData != null ) { infoText = UserDataManager.GvGPublicityData.gvg_msg; }
				m_gvg_info_root.SetActive(string.IsNullOrEmpty(infoText) == false);
				m_gvg_info_label.text = infoText;
			}
		}
		SetKeyNum();

		if ( m_map_main != null )
		{
			// Tab and hint setup need the map, so they run only if SetMapMain was called before
			// Start.
			if ( m_tab ) { m_tab.LoadTab(m_map_main.m_map_camera.gameObject); }
			if ( m_hint_button ) { SetHint( m_map_main.m_map_func.GetMapSeries() ); }
		}

		// Ver.3.0.0 MapUIRoot_2
		LoadQuestButton();
    }

	public void SetMapMain( MapMain main ){ m_map_main = main; }

	public void EnableModeChange( bool b = true )
	{
		// The first id of the hard series is what decides whether hard maps are enabled. It is
		// read even when m_mode_change_root is unassigned.
		int seriesId = DataTableManager.GetData<MapSeries>(GameDef.MAP_SERIES_HARD).GetIds()[0];

		if ( m_mode_change_root )
		{
			// If that map is not enabled, the root is hidden whatever b is.
			if ( !BaseDataManager.GetMapEnable(seriesId) )
			{
				m_mode_change_root.SetActive(false);
				return;
			}

			if ( b )
			{
				if ( m_map_main.m_map_func.m_is_hard_mode )
				{
					m_mode_label.text = Localization.Get("MAP_UI_HARD_MODE_HARD");
					m_mode_label.color = Color.red;

					m_area_title_base.spriteName = "map_area_title_hard";
					m_hard_achievement_root.SetActive(true);
					// SetHardAchievement can hide the achievement view again straight after it is
					// shown here, once the achievement is complete.
					SetHardAchievement();
				}
				else
				{
					m_mode_label.text = Localization.Get("MAP_UI_HARD_MODE_NORMAL");

					m_hard_achievement_root.SetActive(false);
				}
				// Even in the enabled case, the root is visible only when hard mode is open.
				m_mode_change_root.SetActive( QuestUtil.IsOpenHardMode() );
				m_mode_change_button.onClick = OnChangeModeButton;
			}
			else
			{
				m_mode_change_root.SetActive(false);
			}
		}
	}
	/// <summary>
	/// チェストキーの描画ON&OFF
	/// </summary>
	/// <param name="disp"></param>
	public void DispKeyNum( bool disp )
	{
		m_key_num_root.SetActive( disp );
	}

	/// <summary>
	/// キーのセット
	/// </summary>
	public void SetKeyNum()
	{
		// Both guards leave the labels untouched rather than clearing them.
		if ( m_key_num == null ) { return; }
		if ( !QuestUtil.IsEnableChestEventKey() ) { return; }
		for ( int ii = 0; ii < m_key_num.Length; ii++ )
		{
			// The key items are the chest keys; key ii is stored under sub-id ii+1, and a
			// missing entry is shown as zero rather than skipped.
			if ( UserDataManager.Items.ContainsKey(ItemDef.KEY) == true
				&& UserDataManager.Items[ItemDef.KEY].ContainsKey(ii+1) == true
			)
			{
				SvItemData item = UserDataManager.Items[ItemDef.KEY][ii + 1];
				m_key_num[ii].SetTagText( IconTagDef.Get_32( ItemDef.KEY, ii + 1 ) + item.num );
			}
			else
			{
				// A key the player does not own is shown with a count of 0.
				m_key_num[ii].SetTagText( IconTagDef.Get_32( ItemDef.KEY, ii + 1 ) + 0 );
			}
		}
	}


	/// <summary>
	/// ハードモード実績のセット
	/// </summary>
	public void SetHardAchievement()
	{
		SvAchievement achievementData = GameWork.s_map_start_data.m_hard_achievement;
		if ( achievementData != null )
		{
			// The view is hidden when nothing is left to receive and progress has reached its
			// maximum.
			if ( achievementData.is_receivable == 0 && achievementData.progress >= achievementData.progress_max )
			{
			   m_hard_achievement_root.SetActive(false);
			}
			m_hard_clear_num.text = "" + achievementData.val;
			// Example: val 7 and next_val 10 show 3; a next_val of 5 would give -2, which is
			// clamped to 0.
			long nextReward = achievementData.next_val - achievementData.val;
			if ( nextReward < 0 ) { nextReward = 0; }
			m_hard_next_reward.text = "" + nextReward;
		}
		else
		{
			m_hard_clear_num.text = string.Empty;
			m_hard_next_reward.text = string.Empty;
		}
	}

	void Update()
	{
		if ( m_obj_area_open_button )
		{
			// Re-evaluated every frame, so a button also hides as soon as the player leaves the
			// last area.
			m_obj_area_open_button.SetActive( m_is_area_open_button_active && m_map_main.m_map_func.IsLastArea() );
		}
		if ( m_obj_chapter_open_button )
		{
			m_obj_chapter_open_button.SetActive( m_is_chapter_open_button_active && m_map_main.m_map_func.IsLastArea() );
		}
	}

	public void SetAreaOpenButton( bool active, bool epilogue )
	{
		m_is_area_open_button_active = active;
		m_is_epirogue_button_active = epilogue;
		if (m_open_area_caption != null)
		{
			// The same button doubles as the epilogue button; only its caption changes.
			m_open_area_caption.text = Localization.Get(epilogue ? "MAP_UI_EPILOGUE" : "MAP_UI_OPEN_AREA");
		}
	}

	public void SetChapterOpenButton(bool active, int area)
	{
		m_is_chapter_open_button_active = active;
		m_chapter_open_area = area;

		// This is the chapter number of the current series. On the second normal series it gives
		// 2, so the key becomes MAP_UI_OPEN_CHAPTER_2. It is computed even when active is false.
		int nextChapterNumber = this.getCurrentChapterNumberBySeriesId( m_map_main.m_map_func.GetMapSeries() );

		if (active && m_open_new_chapter_button_label != null) 
		{
			m_open_new_chapter_button_label.text = Localization.Get( string.Format("MAP_UI_OPEN_CHAPTER_{0}", nextChapterNumber) );
		}
	}

	public bool GetIsAreaOpenButtonEnable( bool include_epirogue = false )
	{
		// Example: active and epilogue both true returns false by default, and true with
		// include_epirogue.
		return m_is_area_open_button_active && ( include_epirogue || !m_is_epirogue_button_active );
	}

	public void AvoidAreaTitle( bool avoid )
	{
		if ( avoid )
		{
			// -284 is scaled by the camera aspect relative to 16:9. An aspect of 16/9 gives -284;
			// an aspect of 2.0 gives about -319.5. The y position is kept.
			Vector3 pos = new Vector3(-284f * (m_map_main.m_map_camera.GetAspect() / (16f/9f)), m_obj_area_title.transform.localPosition.y, 0);
			TweenPosition.Begin( m_obj_area_title, 0.2f, pos );
			foreach( TweenPosition tween in m_button_tween ){
				tween.PlayReverse();
			}
		}
		else
		{
			Vector3 pos = new Vector3(0, m_obj_area_title.transform.localPosition.y, 0);
			TweenPosition.Begin( m_obj_area_title, 0.2f, pos );
			foreach( TweenPosition tween in m_button_tween ){
				tween.PlayForward();
			}
		}
	}
	
	public void SetAreaTitle( string title, bool is_clear ) 
	{
		m_area_title.text = title;
		// The crown is shown only when is_clear is true.
		m_clear_crown.SetActive( is_clear );
	}

	public void SetChestEventFever( SvCampaignData campaign, bool enter )
	{
		if ( enter )
		{
			// Fever passes the campaign end time, while rush below passes -1 with a bonus text
			// instead.
			m_chest_fever.SetText( campaign.text, campaign.end, string.Empty );
			m_chest_fever.Enter();
		}
		else
		{
			m_chest_fever.Exit();
		}
	}

	public void SetChestEventRush( SvCampaignData campaign, bool enter )
	{
		if ( enter )
		{
			m_chest_rush.SetText( campaign.text, -1, Localization.Get("CHEST_MAP_RUSH_BONUS_TEXT") );
			m_chest_rush.Enter();
		}
		else
		{
			m_chest_rush.Exit();
		}
	}
	
	// タブを閉じる
	public void CloseTab()
	{
		if ( m_tab == null ) { return; }
		// Does nothing when there is no tab or it is already closed.
		if ( !m_tab.m_is_open ) { return; }
		m_tab.CloseTab();
	}

	public void ChangeRaidBossArea(int area_id)
	{
		if (m_raid_button)
		{
			m_raid_button.Init(area_id);
		}
	}

	public void ChangeRaidItemEffectBar(int area_id)
	{
		if (m_raid_item_effect_bar)
		{
			m_raid_item_effect_bar.Init(area_id);
		}
	}


	/// <summary>
	/// Hard and normal series of the same chapter map to the same number; any other series gives 0.
	/// </summary>
	private int getCurrentChapterNumberBySeriesId(int series)
	{
		int chapterNum = 0;
		switch ( series )
		{
			// 第１章
			case GameDef.MAP_SERIES_HARD:
			case GameDef.MAP_SERIES_NORMAL:
				chapterNum = 1;
				break;

			// 第２章
			case GameDef.MAP_SERIES_HARD_2ND:
			case GameDef.MAP_SERIES_NORMAL_2ND:
				chapterNum = 2;
				break;

			// 第３章
			case GameDef.MAP_SERIES_HARD_3RD:
			case GameDef.MAP_SERIES_NORMAL_3RD:
				chapterNum = 3;
				break;
		}

		return chapterNum;
	}


	/// <summary>
	/// The third chapters and every unlisted series return 0.
	/// </summary>
	private int getNextChapterSerieseId(int series)
	{
		int nextChapterSeriesId = 0;

		if (series == GameDef.MAP_SERIES_NORMAL) 
		{
			nextChapterSeriesId = GameDef.MAP_SERIES_NORMAL_2ND;
		} 
		else if (series == GameDef.MAP_SERIES_NORMAL_2ND) 
		{
			nextChapterSeriesId = GameDef.MAP_SERIES_NORMAL_3RD;
		} 
		else if (series == GameDef.MAP_SERIES_HARD) 
		{
			nextChapterSeriesId = GameDef.MAP_SERIES_HARD_2ND;	
		} 
		else if (series == GameDef.MAP_SERIES_HARD_2ND)
		{
			nextChapterSeriesId = GameDef.MAP_SERIES_HARD_3RD;
		}

		return nextChapterSeriesId;
	}


	private void showNotificationDialogForNextChapter()
	{
		
		// Both button captions are OK, and the close callback is empty, so dismissing the dialog
		// does not open the chapter.
		var dialogData = new UIDialogData(
			string.Empty,
			Localization.Get("NOTIFY_NEW_CHAPTER_DIALOG_TEXT"),
			DialogBase.Type.Confirm,
			Localization.Get("DIALOG_BUTTON_OK"),
			Localization.Get("DIALOG_BUTTON_OK")
		);

		Action<WindowResponse.Reply> cancel = (rep) =>
		{
		};

		DialogMessage.Open(dialogData, null, cancel);
	
	}
	private void SetHint( int series )
	{
		HintPlacementDef placementDef = HintPlacementDef.NONE;
		switch( series )
		{
			case GameDef.MAP_SERIES_NORMAL:
			// Default shares the normal branch, so hard series and any unlisted series also get
			// MAP_NORMAL.
			default:
				placementDef = HintPlacementDef.MAP_NORMAL;
				break;
			case GameDef.MAP_SERIES_EVENT:
				placementDef = HintPlacementDef.MAP_EVENT;
				break;
			case GameDef.MAP_SERIES_EXPEDITION:
				placementDef = HintPlacementDef.MAP_EXPEDITION;
				break;
			case GameDef.MAP_SERIES_TRAVEL:
				placementDef = HintPlacementDef.MAP_TRAVEL;
				break;
			case GameDef.MAP_SERIES_JOBCHANGE_VORTEX:
				placementDef = HintPlacementDef.MAP_JOBCHANGE_VORTEX;
				break;
			case GameDef.MAP_SERIES_CHEST_EVENT:
				placementDef = HintPlacementDef.MAP_CHEST_EVENT;
				break;
			case GameDef.MAP_SERIES_GLORY:
				placementDef = HintPlacementDef.MAP_GLORY;
				break;
		}
		m_hint_button.SetPlaceID(placementDef);
	}

	// 帰還オフ情報をセット
	public void SetTravelInfo( int index )
	{
		for ( int ii = 0; ii < m_travel_infos.Length; ii++ )
		{
			// Only the entry whose position equals index stays active.
			m_travel_infos[ii].gameObject.SetActive( ii == index );
		}
	}

	void OnClickSimButton( GameObject go )
	{
		// Clicks are ignored while a map process is running.
		if(m_map_main.IsProcExec() == true)	return;

		SeManager.PlaySelect();

		SceneManager.ChangeScene( "sim", SceneManager.Type.Object, true, true, true, true, true );
	}

	void OnClickAreaButton( GameObject go )
	{
		m_map_main.m_map_func.OpenAreaSelectWindow();
	}

	void OnClickAreaOpenButton( GameObject go )
	{
		CloseTab();
		// The flag is cleared before MapOpen, so Update hides the button on the next frame.
		m_is_area_open_button_active = false;
		m_map_main.MapOpen();				// マップ開放
		SeManager.PlaySpecialSelect();
	}

	void OnClickChapterOpenButton( GameObject go )
	{
		var nextSeriesId = getNextChapterSerieseId(m_map_main.m_map_func.GetMapSeries());

		// Moving to the third normal chapter shows only a notice dialog when that define value is
		// 1. Every other case opens the area.
		if (nextSeriesId == GameDef.MAP_SERIES_NORMAL_3RD && BaseDataManager.GetDefineData(DefineDataType.QUEST_NOTIFY_NEW_CHAPTER_3_DIALOG) == 1 )
		{
			this.showNotificationDialogForNextChapter();
		} 
		else 
		{
			CloseTab();
			SeManager.PlaySpecialSelect();
			m_is_chapter_open_button_active = false;
			m_map_main.m_map_communication.OpenArea(this.m_chapter_open_area, (b, res) =>
			{
				// The callback ignores b and res. It reads m_chapter_open_area when it runs, not
				// when the click happened.
				string prologue = DataTableManager.GetData<MapArea>(m_chapter_open_area).GetPrologue();
				Scene scene = Scene.None;
				// Only the next normal chapters map to a scene here; any other next series keeps
				// Scene.None.
				switch (nextSeriesId)
				{
					case GameDef.MAP_SERIES_NORMAL_2ND:
						scene = Scene.second_map;
						break;
					case GameDef.MAP_SERIES_NORMAL_3RD:
						scene = Scene.third_map;
						break;
				}
				// Any prologue other than "NONE" is played as a drama before the scene change.
				if (prologue != "NONE")
				{
					SingletonBase<DramaDataManager>.Instance.RequestChangeScene(SceneUtil.GetSceneChangeParam(scene), prologue);
				}
				else
				{
					SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(scene));
				}
			});
		}

	}

	void OnClickEventButton( GameObject go )
	{
		if(m_map_main.IsProcExec() == true) return;
		// Unlike OpenEventAreaWindow, this plays no sound and leaves the event info root as it is.
		MapEventAreaSelectWindow.Open(null);
	}

	void OnClickMapButton( GameObject go )
	{
		if(m_map_main.IsProcExec() == true)	return;

		SeManager.PlaySelect();
		// Reads the saved series, defaulting to 0; any value that matches no case loads "map".
		switch ( PlayerPrefs.GetInt("MAP_SERIES", 0) )
		{
			case GameDef.MAP_SERIES_NORMAL:
			default:
				SceneManager.ChangeScene( "map", SceneManager.Type.Object, true, true, false, true, true );
				break;
			case GameDef.MAP_SERIES_HARD:
				SceneManager.ChangeScene( "hard_map", SceneManager.Type.Object, true, true, false, true, true );
				break;
			case GameDef.MAP_SERIES_NORMAL_2ND:
				SceneManager.ChangeScene( "second_map", SceneManager.Type.Object, true, true, false, true, true );
				break;
			case GameDef.MAP_SERIES_HARD_2ND:
				SceneManager.ChangeScene( "hard_second_map", SceneManager.Type.Object, true, true, false, true, true );
				break;
			case GameDef.MAP_SERIES_NORMAL_3RD:
				SceneManager.ChangeScene( "third_map", SceneManager.Type.Object, true, true, false, true, true );
				break;
			case GameDef.MAP_SERIES_HARD_3RD:
				SceneManager.ChangeScene( "hard_third_map", SceneManager.Type.Object, true, true, false, true, true );
				break;
		}
	}

	void OnClickExpeditionResetButton( GameObject go )
	{
		UIDialogData dialogData = new UIDialogData(	Localization.Get("MAP_UI_EXPEDITION_RESET_CONFIRM_CAPTION"),
													Localization.Get("MAP_UI_EXPEDITION_RESET_CONFIRM"),
													DialogBase.Type.YesNo,
													Localization.Get("DIALOG_BUTTON_YES"),
													Localization.Get("DIALOG_BUTTON_NO") );

		DialogMessage.Open( dialogData, closed:((r)=>
		{
			// Only a YES reply sends the reset request; any other reply just closes the dialog.
			if(r == WindowResponse.Reply.YES)
			{   
				m_map_main.m_map_communication.ResetExpedition();
			}
		}) );
	}

	void OnPointShopButton( GameObject go )
	{
		// The shop type is a static field, so it is set before the scout scene loads and reads it.
		ScoutMain.s_shoptype = ScoutMain.ShopType.DecoPointShop;
		SceneManager.ChangeScene( "scout", SceneManager.Type.Object, false, true, false, true, true );
	}

	void OnChangeModeButton( GameObject go )
	{
		if ( m_map_main.IsProcExec() ) return;

		SeManager.PlaySelect();

		// Asks the next map to open a quest view for an area, with hub and quest ids reset to 0.
		GameWork.s_map_start_data.m_is_open_quest = true;
		GameWork.s_map_start_data.m_open_quest_hub = 0;
		GameWork.s_map_start_data.m_open_quest_id = 0;

		if ( m_map_main.m_map_func.m_is_hard_mode )
		{
			// Subtracts 1000000 from the area id, and the other branch adds it. For example, area
			// 1000012 becomes 12, and switching back gives 1000012 again.
			GameWork.s_map_start_data.m_open_quest_area = m_map_main.m_map_func.GetCurrentAreaId() - 1000000;
			// The scene is chosen from the saved series; any value that is not a listed hard
			// series loads "map".
			switch ( PlayerPrefs.GetInt("MAP_SERIES", 0) )
			{
			default:
			case GameDef.MAP_SERIES_HARD:
				SceneManager.ChangeScene("map", SceneManager.Type.Object, true, true, false, true, true);
				break;
			case GameDef.MAP_SERIES_HARD_2ND:
				SceneManager.ChangeScene("second_map", SceneManager.Type.Object, true, true, false, true, true);
				break;
			case GameDef.MAP_SERIES_HARD_3RD:
				SceneManager.ChangeScene("third_map", SceneManager.Type.Object, true, true, false, true, true);
				break;
			}
		}
		else
		{
			GameWork.s_map_start_data.m_open_quest_area = m_map_main.m_map_func.GetCurrentAreaId() + 1000000;
			// Any value that is not a listed normal series loads "hard_map".
			switch ( PlayerPrefs.GetInt("MAP_SERIES", 0) )
			{
			default:
			case GameDef.MAP_SERIES_NORMAL:
				SceneManager.ChangeScene("hard_map", SceneManager.Type.Object, true, true, false, true, true);
				break;
			case GameDef.MAP_SERIES_NORMAL_2ND:
				SceneManager.ChangeScene("hard_second_map", SceneManager.Type.Object, true, true, false, true, true);
				break;
			case GameDef.MAP_SERIES_NORMAL_3RD:
				SceneManager.ChangeScene("hard_third_map", SceneManager.Type.Object, true, true, false, true, true);
				break;
			}
		}
	}

	void OnRankingButton( GameObject go )
	{
		// Does nothing when no handler is subscribed.
		RankingButtonEvent?.Invoke();
	}

	void OnClickGuildButton( GameObject go )
	{
		// The guild button only calls Guild.Check; what happens next is decided there.
		Guild.Check();
	}

}
