/*
 * Drives the main simulation screen's button bar. Load wires each button's click handler and
 * localized label, sets up the Tapjoy offerwall placement from table data, initializes the raid
 * and parade banners and the bottom tab, then slides everything in with PlayAllTween. Two layouts
 * exist, chosen by SimUI.IsEnableSimUI2; that flag decides which tweens play and whether the quest
 * and map-move buttons are wired. The build button opens a SelectTabMenu whose close callback
 * replays the opening tweens, so the menu and the button bar take turns on screen. BGM volume is
 * stashed when the offerwall shows and restored on the dismiss event subscribed in OnEnable, while
 * static members hold the banner path list for a separate asset loading pass.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// シミュレーション画面のUI制御管理クラス
/// </summary>
public class SimMainUI : MonoBehaviour
{
	/// <summary>
	/// Banner path used both by the static asset-list methods at the bottom and by the parade
	/// banner texture loaded in Load.
	/// </summary>
	public const string ASSETBUNDLE_FILE_PATH_COLLABO_BANNER = "Assets/Download/Textures/Collaboration/Parade_banner_00.png";

	/// <summary>
	/// QUESTボタン情報
	/// </summary>
	/// <returns></returns>
	public GameObject QuestButton
	{
		get
		{
			return m_quest_button.gameObject;
		}
	}

	/// <summary>
	/// マップボタン
	/// </summary>
	[SerializeField]
	UIEventListener m_map_button;

	/// <summary>
	/// ボタンラベル
	/// </summary>
	[SerializeField]
	UILabel m_map_label;

	/// <summary>
	/// tween演出
	/// </summary>
	[SerializeField]
	TweenPosition m_map_tween;

	/// <summary>
	/// 友情値に達していないと表示するイメージ
	/// </summary>
	[SerializeField]
	GameObject m_map_friend_share;

	/// <summary>
	/// 拠点配置ボタン
	/// </summary>
	[SerializeField]
	UIEventListener m_build_button;

	/// <summary>
	/// ボタンラベル
	/// </summary>
	[SerializeField]
	UILabel m_build_label;

	/// <summary>
	/// tween演出
	/// </summary>
	[SerializeField]
	TweenPosition m_build_tween;

	/// <summary>
	/// 未配置艦バッチ
	/// </summary>
	[SerializeField]
	GameObject m_build_badge;

	/// <summary>
	/// ミッションボタン
	/// </summary>
	[SerializeField]
	UIEventListener m_mission_button;

	/// <summary>
	/// ボタンラベル
	/// </summary>
	[SerializeField]
	UILabel m_mission_label;

	/// <summary>
	/// tween演出
	/// </summary>
	[SerializeField]
	TweenPosition m_mission_tween;

	/// <summary>
	/// お店ボタン
	/// </summary>
	[SerializeField]
	UIEventListener m_shop_button;

	/// <summary>
	/// ボタンラベル
	/// </summary>
	[SerializeField]
	UILabel m_shop_label;

	/// <summary>
	/// tween演出
	/// </summary>
	[SerializeField]
	TweenPosition m_shop_tween;
	
	/// <summary>
	/// tween演出
	/// </summary>
	[SerializeField]
	TweenPosition m_chat_tween;

	/// <summary>
	/// チャットボタン
	/// </summary>
	[SerializeField]
	UIEventListener[] m_chat_button;

	/// <summary>
	/// ボタンラベル
	/// </summary>
	[SerializeField]
	UILabel m_chat_label;

	/// <summary>
	/// メッセージ表示用のベース
	/// </summary>
	[SerializeField]
	ChatOneLineMessage m_chat_message;

	/// <summary>
	/// 演出用
	/// </summary>
	[SerializeField]
	TweenPosition m_pvp_tween;

	/// <summary>
	/// pvpボタン
	/// </summary>
	[SerializeField]
	PvPButton m_pvp_button;

	/// <summary>
	/// バナー演出
	/// </summary>
	[SerializeField]
	TweenPosition m_banner_tween;

	/// <summary>
	/// TapjoyOffer
	/// </summary>
	[SerializeField]
	UIEventListener m_btn_Noah;

	/// <summary>
	/// Placement created by SetPlacementId; it stays null until an Android placement id is found,
	/// which OnClickTapjoyOfferWall checks before showing.
	/// </summary>
	TapjoyUnity.TJPlacement offerwallPlacement;
	/// <summary>
	/// Mirrors is_active of the first OFFER_WALL row found in TapjoySettingsData; gates both the
	/// button's visibility and the click handler.
	/// </summary>
	bool hasTapjoyOfferWall = false;
	/// <summary>
	/// BGM volume saved just before the offerwall shows, written back in OnTapjoyContentDismiss.
	/// </summary>
	float currentBGMVolume;

	/// <summary>
	/// 演出用
	/// </summary>
	[SerializeField]
	TweenPosition m_guild_tween;

	/// <summary>
	/// ギルドボタン
	/// </summary>
	[SerializeField]
	UIEventListener m_guild_button;

	/// <summary>
	/// ボタンラベル
	/// </summary>
	[SerializeField]
	UILabel m_guild_label;

	/// <summary>
	/// Guild-vs-guild notice shown by the guild button; LoadGuildButton hides it when the message
	/// is null or empty.
	/// </summary>
	[SerializeField]
	GameObject m_gvg_info_root;
	[SerializeField]
	UILabel m_gvg_info_label;

	/// <summary>
	/// 演出用
	/// </summary>
	[SerializeField]
	TweenPosition m_item_tween;

	/// <summary>
	/// 演出用
	/// </summary>
	[SerializeField]
	TweenPosition m_mail_tween;

	/// <summary>
	/// 演出用
	/// </summary>
	[SerializeField]
	TweenPosition m_campain_tween;

	/// <summary>
	/// イベントマップボタン
	/// </summary>
	[SerializeField]
	UIEventListener m_event_map_button;

	/// <summary>
	/// 演出用
	/// </summary>
	[SerializeField]
	TweenPosition m_event_map_tween;

	/// <summary>
	/// Info root toggled by OpenEventAreaWindow and also handed, with its label, to
	/// SimQusetEventBadge in LoadQuestButton.
	/// </summary>
	[SerializeField]
	GameObject m_event_map_info_root;
	[SerializeField]
	UILabel m_event_map_info_label;

	/// <summary>
	/// レイドバナー
	/// </summary>
	[SerializeField]
	RaidBossButton m_raid_button;

	/// <summary>
	/// Parade
	/// </summary>
	[SerializeField]
	ParadeButton m_parade_button;

	/// <summary>
	/// 下タブUI
	/// </summary>
	[SerializeField]
	 SimMainUITab m_tab;	

	/// <summary>
	/// 演出用
	/// </summary>
	[SerializeField]
	TweenPosition m_campaign_grid_tween;

	/// <summary>
	/// 拠点選択メニュー
	/// </summary>
	SelectTabMenu m_select_tab_menu;

	/// <summary>
	///  MultiButtonタップボタン
	/// </summary>
	[Header("----- 3.0.0 sim_main_ui_2用 -----")]
	[SerializeField]
	UIEventListener m_map_move_button;

	/// <summary>
	/// 演出用
	/// </summary>
	[SerializeField]
	TweenPosition m_multi_button_tween_r;

	/// <summary>
	/// 演出用
	/// </summary>
	[SerializeField]
	TweenPosition m_multi_button_tween_l;

	[SerializeField]
	UIButton m_quest_button;

	[SerializeField]
	UISprite m_quest_button_icon;

	[SerializeField]
	SimQusetEventBadgeManager m_quest_event_badge_manager;

	public UISprite QuestButtonIcon { get { return m_quest_button_icon; } }

	/// <summary>
	/// マップボタン
	/// </summary>
	/// <returns></returns>
	public GameObject MapButton
	{
		get
		{
			return m_map_button.gameObject;
		}
	}

	/// <summary>
	/// 配置ボタン
	/// </summary>
	/// <returns></returns>
	public GameObject BuildButton
	{
		get
		{
			return m_build_button.gameObject;
		}
	}

	/// <summary>
	/// チャットボタン
	/// </summary>
	/// <returns></returns>
	public ChatOneLineMessage ChatOneLineMessage
	{
		get
		{
			return m_chat_message;
		}
	}

	/// <summary>
	/// PVPボタン
	/// </summary>
	/// <returns></returns>
	public GameObject PvPButton
	{
		get
		{
			return m_pvp_button.m_pvp_button.gameObject;
		}
	}

	/// <summary>
	/// 拠点選択メニュー
	/// </summary>
	public SelectTabMenu BuildShipSelectMenu
	{
		get
		{
			return m_select_tab_menu;
		}
	}

	/// <summary>
	/// 下タブUI
	/// </summary>
	public SimMainUITab TabUI
	{
		get
		{
			return m_tab;
		}
	}

	/// バナー配列
	static List<string> m_asset_list;

	/// <summary>
	/// Subscribes to a static Tapjoy event; the matching unsubscribe in OnDisable stops a disabled
	/// screen from being called back.
	/// </summary>
	void OnEnable()
	{
		TapjoyUnity.TJPlacement.OnContentDismiss += OnTapjoyContentDismiss;
	}

	void OnDisable()
	{
		TapjoyUnity.TJPlacement.OnContentDismiss -= OnTapjoyContentDismiss;
	}

	/// <summary>
	/// Runs on any placement's dismiss, not only the offerwall's: it requests fresh offerwall
	/// content again and restores the saved volume when the BGM setting is on.
	/// </summary>
	void OnTapjoyContentDismiss(TapjoyUnity.TJPlacement placement)
	{
		SetPlacementId();
		if (GameFunction.IsEnabledFunction(GameFunction.Type.BGM, GameFunction.Value.ON))
		{
			BgmManager.SetVolume(currentBGMVolume);
		}
	}

	/// <summary>
	/// ロード
	/// </summary>
	public void Load()
	{
		// LoadQuestButton and LoadMapMoveButton return at once unless SimUI.IsEnableSimUI2 is set.
		LoadMapButotn();
		LoadEventMapButton();
		LoadBuildButton();
		LoadMissionButton();
		LoadChatButton();
		LoadShopButton();
		LoadGuildButton();
        LoadQuestButton();//3.0.0 sim_main_ui_2 analog
		LoadMapMoveButton();//3.0.0 sim_main_ui_2 analog!

		// The Tapjoy user id is the numeric user id formatted as a string, set before the
		// placement is created.
		TapjoyUnity.Tapjoy.SetUserID(string.Format("{0}", UserDataManager.UserID));

		//Tapjoy Offerwallの設定
		SetPlacementId();
		m_btn_Noah.onClick = OnClickTapjoyOfferWall;
		// Hidden during the tutorial and whenever no active offerwall row exists;
		// hasTapjoyOfferWall was just set by SetPlacementId.
		m_btn_Noah.gameObject.SetActive(!TutorialManager.IsTutorial && hasTapjoyOfferWall);

		// Raid and parade buttons are optional and skipped when not assigned; the raid button is
		// initialized with -1.
		if (m_raid_button)
		{
			m_raid_button.Init(-1);
		}
		if (m_parade_button)
		{
			m_parade_button.Init();
			// The texture comes from the same path that MakeAssetBundleLoadTargetPaths registers.
			m_parade_button.SetTexture(ResourceLoader.Load(ASSETBUNDLE_FILE_PATH_COLLABO_BANNER) as Texture2D);
		}

		m_tab.LoadTab(SimMain.GetSimMain().GetCamera.gameObject);

		// Half-second delay for the opening slide-in, after every button has its label and
		// visibility.
		PlayAllTween(true, 0.5f);
	}

	/// <summary>
	/// Resets the flag, then takes the first TapjoySettingsData row typed OFFER_WALL, copies its
	/// is_active and stops. The placement id is read only on Android; elsewhere it stays empty, no
	/// placement is created and offerwallPlacement keeps its previous value.
	/// </summary>
	void SetPlacementId()
	{
		hasTapjoyOfferWall = false;
		string placementId = string.Empty;
		Dictionary<IPrimaryKey, object> datas = DataTableManager.GetDatas<TapjoySettingsData>();
		// Dictionary enumeration order decides which row wins if several are typed OFFER_WALL.
		foreach (IdKey id in datas.Keys)
		{
			int key = id.id;
			//OfferWallのみの仕様
			if (DataTableManager.GetData<TapjoySettingsData>(key).tapjoy_type != TAPJOY_SETTINGS_TYPE.OFFER_WALL) continue;

			TapjoySettingsData data = DataTableManager.GetData<TapjoySettingsData>(key);
			hasTapjoyOfferWall = data.is_active;
			if (Application.platform == RuntimePlatform.Android)
			{
				placementId = data.placement_id_android;
			}
			break;
		}

		if (!placementId.Equals(string.Empty))
		{
			// The id is trimmed, so whitespace around it in table data is ignored; RequestContent
			// fetches content ahead so ShowContent can run on click.
			offerwallPlacement = TapjoyUnity.TJPlacement.CreatePlacement(placementId.Trim());
			offerwallPlacement.RequestContent();
		}
	}

	/// <summary>
	/// Tapjoy Offerwallを表示
	/// </summary>
	/// <param name="go">ボタンのゲームオブジェクト</param>
	void OnClickTapjoyOfferWall(GameObject go)
	{
		// Does nothing if the table row is inactive or no placement was ever created, as on
		// non-Android platforms.
		if (!hasTapjoyOfferWall || offerwallPlacement == null)
		{
			return;
		}
		offerwallPlacement.ShowContent();
		// The volume is saved and then set to zero only when content was asked to show. It is only
		// restored when Tapjoy raises OnContentDismiss.
		if (GameFunction.IsEnabledFunction(GameFunction.Type.BGM, GameFunction.Value.ON))
		{
			//TJが表示されている時はBGMを停止
			currentBGMVolume = BgmManager.GetVolume();
			BgmManager.SetVolume(0.0f);
		}
	}

	/// <summary>
	///	UI開きアニメ
	/// </summary>
	/// <param name="forward">開きアニメならtrue,</param>
	/// <param name="delay">タイマー</param>
	public void PlayAllTween(bool forward, float delay = 0.0f)
	{
		// Two fixed tween sets: the SimUI2 layout drops the map, pvp, guild and event-map tweens,
		// adds the left and right multi-button tweens, and closes every open multi-button first.
		TweenPosition[] tweens = null;
		if (SimUI.IsEnableSimUI2)
		{
			tweens = new[]{
				m_build_tween,
				m_shop_tween,
				m_mission_tween,
				m_chat_tween,
				m_banner_tween,
				m_item_tween,
				m_campain_tween,
				m_campaign_grid_tween,
				m_multi_button_tween_r,
				m_multi_button_tween_l,
			};
			MultiButtonManager.Instance.CloseAll();
		}
		else
		{
			tweens = new[]{
				m_map_tween,
				m_build_tween,
				m_shop_tween,
				m_mission_tween,
				m_chat_tween,
				m_banner_tween,
				m_item_tween,
				m_pvp_tween,
				m_campain_tween,
				m_guild_tween,
				m_event_map_tween,
				m_campaign_grid_tween,
			};
		}

		foreach (var tween in tweens)
		{
			// Every tween gets the same delay, so the whole bar moves together in the chosen
			// direction.
			tween.delay = delay;
			tween.Play(forward);
		}

		// Mail is handled on its own because its forward play depends on the unread mail badge.
		PlayMailTween(forward, delay);


		// The bottom tab follows the same direction and delay.
		m_tab.PlayTween(forward, delay);
	}

	/// <summary>
	/// メール演出
	/// </summary>
	/// <param name="forward"></param>
	/// <param name="delay"></param>
	void PlayMailTween(bool forward, float delay)
	{
		// On opening, the mail tween only plays while the BADGE_MAIL_BOX badge is valid. On closing it always plays
		// in reverse, so the mail panel never stays out.
		if (forward)
		{
			if (UserDataManager.IsBadgeValid(GameDef.BADGE_MAIL_BOX))
			{
				// 画面開始時のみ未読があれば通常の演出を行う
				m_mail_tween.delay = delay;
				m_mail_tween.Play(true);
			}
		}
		else
		{
			m_mail_tween.delay = delay;
			m_mail_tween.Play(false);
		}
	}

	//Sim画面で拠点ボタンの表示聞きAniが完了したらオブジェクトをFalseにさせてる
	public void DisableBuildButton()
	{
		// Only when no ship needs placing: the button slides out and SetOnFinished hides its
		// GameObject after the reverse tween ends, so it does not vanish mid-animation.
		bool is_active = IsBuildButton();
		if (!is_active)
		{
			m_build_tween.PlayReverse();
			m_build_tween.SetOnFinished(() => {
				m_build_button.gameObject.SetActive(false);
			});
		}
	}

	/// <summary>
	///	ロード
	/// </summary>
	void LoadMapButotn()
	{
		m_map_button.onClick = OnClickMapButton;

		// The friend-share image is always hidden here.
		m_map_friend_share.SetActive(false);
		m_map_label.text = Localization.Get( "SIM_UI_MAP" );
	}

	/// <summary>
	/// ロード
	/// </summary>
	void LoadEventMapButton()
	{
		m_event_map_button.onClick = OnClickEventMapButton;
	}



	/// <summary>
	/// イベント区域マップボタンが押された
	/// </summary>
	/// <param name="go"></param>
	void OnClickEventMapButton(GameObject go)
	{
		// The returned window is not kept here; ForceOpenQuestButton shares OpenEventAreaWindow
		// and passes the window on.
		var win = OpenEventAreaWindow(go);
	}


	/// <summary>
	/// 共通処理
	/// </summary>
	/// <param name="go"></param>
	MapEventAreaSelectWindow OpenEventAreaWindow(GameObject go)
	{
		// Opens with a null argument; go is not used by this method.
		var win = MapEventAreaSelectWindow.Open(null);

		// Shown only when the PvP regulation battle is opened or notified. This is refreshed each time
		// the window opens.
		m_event_map_info_root.SetActive(RegulationBattleUtil.IsOpenedOrNotifed((int)RegulationBattleTypeDef.PVP));


		return win;
	}

	#region BuildButton
	/// <summary>
	/// ロード
	/// </summary>
	void LoadBuildButton()
	{
		m_build_button.onClick = OnClickBuildButton;

		// ボタン文言
		string label = string.Empty;
		// Label reads build while the placed ship count is below the SHIP_PLACEMENT_MAX define,
		// otherwise change; with a max of 10, nine placed ships show build and ten show change.
		if (SimFunc.GetPlacementShipCount() < BaseDataManager.GetDefineData(DefineDataType.SHIP_PLACEMENT_MAX)) {
			label = Localization.Get( "SIM_UI_BUILD_SHIP" );
		}
		else {
			label = Localization.Get ( "SIM_UI_CHANGE_SHIP" );
		}
		m_build_label.text = label;

		// Visibility is decided apart from the label, by SetBuildBadge.
		SetBuildBadge();
	}

	void SetBuildBadge()
	{
		// The button shows when any ship needs placing; the badge shows when any ship is flagged
		// new.
		bool is_active = IsBuildButton();
		m_build_button.gameObject.SetActive( is_active );
		m_build_badge.gameObject.SetActive(IsBuildNewBadge());
	}

	/// <summary>
	/// Returns true at the first ship that sits in the harbor, meaning unplaced, or has level 0.
	/// Gold and food resource ships are skipped until the MAP_ResourceShip in-game tutorial is
	/// done. An empty ship list gives false.
	/// </summary>
	bool IsBuildButton()
	{

		foreach (var ship in UserDataManager.Ships.Values)
		{
			//LargeMap系チュートリアルのみリソース艦を受け取ってFalseを返さないよう制御
			ClShipData master = DataTableManager.GetData< ClShipData >( ship.ship_id );
			if ( ( master.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD || master.ship_type == BTL_SHIP_TYPE.RESOURCE_FOOD ) && !TutorialManager.IsIngameTutorialDone( TutorialIngameDef.MAP_ResourceShip ) ) { continue; }
			
			if (ship.placement_id == SimSupport.PLACEMENT_HARBOR_ID)//未配置
			{
				return true;
			}
			if (ship.level == 0)
			{
				return true;
			}
		}

		//全て配置済み
		return false;
	}

	/// <summary>
	/// new艦船がいたら配置ボタンに new バッチを表示するかどうか
	/// </summary>
	/// <returns></returns>
	bool IsBuildNewBadge()
	{
		// Any ship with is_new equal to 1 turns the badge on; other values count as not new.
		foreach (var ship_data in UserDataManager.Ships.Values)
		{
			if (ship_data.is_new == 1)
			{
				return true;
			}
		}
		return false;
	}
	#endregion

	/// <summary>
	/// ロード
	/// </summary>
	void LoadMissionButton()
	{
		m_mission_button.onClick = OnClickMissionButton;
		m_mission_label.text = Localization.Get( "SIM_UI_MISSION" );
	}

	/// <summary>
	/// ロード
	/// </summary>
	void LoadChatButton()
	{
		// Every chat button shares one handler and one label.
		foreach( var go in m_chat_button )
		{
			go.onClick = OnClickChatButton;
		}
		m_chat_label.text = Localization.Get( "SIM_UI_CHAT" );
	}

	/// <summary>
	/// ロード
	/// </summary>
	void LoadShopButton()
	{
		// The shop gets only a label; no click handler is wired here.
		m_shop_label.text = Localization.Get( "SIM_UI_SHOP" );
	}

	/// <summary>
	/// ロード
	/// </summary>
	void LoadGuildButton()
	{
		m_guild_button.onClick = OnClickGuildButton;
		m_guild_label.text = Localization.Get( "GUILD_BUTTON_NAME" );

		string gvg_info = string.Empty;

		// A null publicity record leaves the message empty, which hides the notice root.
		if( UserDataManager.GvGPublicityData != null )
		{
			gvg_info = UserDataManager.GvGPublicityData.gvg_msg;
		}

		m_gvg_info_root.SetActive( !string.IsNullOrEmpty( gvg_info ) );
		m_gvg_info_label.text = gvg_info;
	}

	/// <summary>
	/// Opens the event-area window as the quest button would and hands it to the caller.
	/// </summary>
	public MapEventAreaSelectWindow ForceOpenQuestButton()
	{
		return OpenEventAreaWindow(m_quest_button.gameObject);
	}

    /// <summary>
    /// ロード
    /// </summary>
    void LoadQuestButton()
    {
        // The classic layout leaves the quest button unwired.
        if (!SimUI.IsEnableSimUI2) { return; }
		//QUESTも押されたよびだし
		EventDelegate.Add(this.m_quest_button.onClick, () => {
			OnClickEventMapButton(m_quest_button.gameObject);
		});
		// Reuses an existing SimQusetEventBadgeManager singleton, otherwise adds one to this
		// GameObject.
		if(SingletonBase<SimQusetEventBadgeManager>.Instance == null) {
            m_quest_event_badge_manager = gameObject.AddComponent<SimQusetEventBadgeManager>();
        } else {
            m_quest_event_badge_manager = SingletonBase<SimQusetEventBadgeManager>.Instance;
        }
        m_quest_event_badge_manager.SetSimQusetEventBadge(new SimQusetEventBadge(m_event_map_info_root, m_event_map_info_label));
    }


	/// <summary>
	///3.0.0 sim_main_ui_2 analog　MultiButtonTweenボタンの処理
	/// </summary>
	private void LoadMapMoveButton()
	{
		if (!SimUI.IsEnableSimUI2) { return; }
		m_map_move_button.onClick = OnClickMapMoveButton;
	}

	/// <summary>
	///3.0.0 sim_main_ui_2 analog 
	/// </summary>
	/// <param name="go"></param>
	void OnClickMapMoveButton(GameObject go)
	{

        // map_series is fixed to 1, so only the case 1 branches below run: change_scene true loads
        // second_map, false loads map.
        int map_series = 1;
		MapAreaSelectWindow win = null;
        // win is assigned before the callback can run, which lets the callback close its own
        // window.
        win = MapAreaSelectWindow.Open(map_series, (rep, area_id, change_scene) =>
        {
            win.Close();
            // Start data is set before the scene change: quest opening on, the chosen area id, and
            // hub and quest id reset to 0.
            GameWork.s_map_start_data.m_is_open_quest = true;
            GameWork.s_map_start_data.m_open_quest_area = area_id;
            GameWork.s_map_start_data.m_open_quest_hub = 0;
            GameWork.s_map_start_data.m_open_quest_id = 0;

            if (change_scene)
            {
                switch (map_series)
                {
                    case 1:
                        SceneManager.ChangeScene("second_map", SceneManager.Type.Object, true, true, false, true, true);
                        break;
					case 7:
						SceneManager.ChangeScene("map", SceneManager.Type.Object, true, true, false, true, true);
						break;
				}
			}
			else
			{
				switch (map_series)
				{
					case 1:
						SceneManager.ChangeScene("map", SceneManager.Type.Object, true, true, false, true, true);
						break;
					case 7:
						SceneManager.ChangeScene("second_map", SceneManager.Type.Object, true, true, false, true, true);
						break;
				}
			}
        });
    }



	/// <summary>
	/// ボタン処理
	/// </summary>
	/// <param name="go"></param>
	void OnClickMapButton(GameObject go)
	{
		SeManager.PlaySelect();

		// 難易度をPlayerPrefsから読み込む
		switch ( PlayerPrefs.GetInt( "MAP_SERIES", 0 ) )
		{
			case 1://ノーマルマップ
			default:
				// Unlike OnClickMapMoveButton, this goes through SimMain.ChangeSceneFromSim and
				// passes true as the fifth flag.
				SimMain.ChangeSceneFromSim( "map", SceneManager.Type.Object, true, true, true, true, true );
				break;
			case 6://ハードマップ
				SimMain.ChangeSceneFromSim( "hard_map", SceneManager.Type.Object, true, true, true, true, true );
				break;
			case 7://ノーマルマップ2
				SimMain.ChangeSceneFromSim( "second_map", SceneManager.Type.Object, true, true, true, true, true );
				break;
			case 8://ハードマップ2
				SimMain.ChangeSceneFromSim( "hard_second_map", SceneManager.Type.Object, true, true, true, true, true );
				break;
			case 12://ノーマルマップ3
				SimMain.ChangeSceneFromSim( "third_map", SceneManager.Type.Object, true, true, true, true, true );
				break;
		    case 13://ハードマップ3
				SimMain.ChangeSceneFromSim( "hard_third_map", SceneManager.Type.Object, true, true, true, true, true );
				break;
		}
	}

	/// <summary>
	/// ボタン処理
	/// </summary>
	/// <param name="go"></param>
	public void OnClickBuildButton(  GameObject go  )
	{
		// アニメーション中は処理しない
		if( m_build_tween.enabled ) { return; }

		// Ignored while a build menu already exists.
		if( m_select_tab_menu != null ) { return; }

		OpenBuildTabMenu();
	}

	void OpenBuildTabMenu()
	{
		FleetSetManager fleet_set = SimMain.GetSimMain().GetFleetSetManager;
		
		// Building is refused while a ship is being moved, temporarily moved or drag-built.
		if( fleet_set.SetMode == FormationSetMode.MOVE_SHIP
		   || fleet_set.SetMode == FormationSetMode.MOVE_TEMP
		   || fleet_set.SetMode == FormationSetMode.DRAG_BUILD )
		{
			return;
		}
		
		// Clears the building set UI's active button, commits ship positions and resets the set
		// mode before the menu opens.
		SimMain.GetSimMain().GetSimUI.m_building_set_ui.SetActiveButtonObj( null, 0, 0 );

		fleet_set.ConfirmShipPos();
		fleet_set.ChangeFormationSetMode( FormationSetMode.NONE );

		if ( m_select_tab_menu == null )
		{
			// The menu is created once, under this object on the UI_MAIN panel.
			m_select_tab_menu = SelectTabMenu.CreateTabMenu(this.gameObject, PANEL_TYPE.UI_MAIN);
		}

		System.Action<SelectTabItemPart> selectItem = (item) => {
			// Choosing a ship starts a temporary build of it by personal_id, then closes and
			// destroys the menu.
			fleet_set.BuildTempUserShip(item.m_tab_item_data.personal_id);
			m_select_tab_menu.CloseAndDestroy();
		};

		// Closing the menu slides the button bar back in with no delay.
		System.Action<GameObject> close = (obj) => {
			PlayAllTween(true);
		};

		System.Action<SelectTabItemPart, Vector2> dragOut = (item, pos) => {
		};

		// Fills the ship list and slides the bar out; runs either at once or after the server
		// reply.
		System.Action callback = () => {
			m_select_tab_menu.SetShipList(selectItem, close: close, dragOut: dragOut);
            PlayAllTween(false);
        };
		
		// If any ship is new, the server is told first; its reply runs the callback whatever
		// is_success is, then clears every local is_new flag and hides the badge.
		if (IsBuildNewBadge())
		{
			ConnectBase cb = new ConnectBase();

			cb.Request(
				GameNotifyShipDisplayRequest.Create(),
				(is_success, response) => {
					callback();

					foreach (var ship in UserDataManager.Ships.Values)
					{
						if (ship.is_new == 1)
						{
							ship.is_new = 0;
						}
					}
					m_build_badge.gameObject.SetActive(false);
				},
				false);
		}
		else
		{
			callback();
		}
	}

	/// <summary>
	/// ボタン処理
	/// </summary>
	/// <param name="go"></param>
	void OnClickMissionButton( GameObject go )
	{
		AchievementWindow.CreateAndOpen( 0 );
	}


	/// <summary>
	/// ボタン処理
	/// </summary>
	/// <param name="go"></param>
	void OnClickChatButton( GameObject go )
	{
		SingletonBase<ChatViewController>.Instance.OpenChatLogWindow(ChatCategory.Channel);
	}

	/// <summary>
	/// ギルドボタン
	/// </summary>
	/// <param name="go"></param>
	void OnClickGuildButton( GameObject go )
	{
 		Guild.Check();
	}

	/// <summary>
	/// バナーの読み込みパスのリクエスト
	/// </summary>
	public static void MakeAssetBundleLoadTargetPaths()
	{
		// Must run before GetAssetBundleLoadTargetPaths, which returns null until then and after a
		// dispose.
		m_asset_list = new List<string>() { ASSETBUNDLE_FILE_PATH_COLLABO_BANNER };
	}

	/// <summary>
	/// バナーの読み込みパスのゲッター
	/// </summary>
	/// <returns></returns>
	public static List<string> GetAssetBundleLoadTargetPaths()
	{
		return m_asset_list;
	}

	/// <summary>
	/// ロード済みのバナーパスの配列を破棄する
	/// </summary>
	public static void DisposeAssetBundleLoadTargetPaths()
	{
		// Needs MakeAssetBundleLoadTargetPaths to have run since the last dispose, since Clear is
		// called on the list.
		m_asset_list.Clear();
		m_asset_list = null;
	}
}
