/*
 * Runs the shipyard screen: a scrolling list of the player's ships, a detail panel for the
 * selected ship with OPTION and STATUS tabs, and buttons for sort and filter, upgrade and scene
 * changes. Setup must run first, because it picks the first owned ship and then builds tabs, sort
 * and filter state, buttons and the list; CreateList depends on the m_filter that CreateSortWindow
 * makes. The selection is shared state held in m_target_ship_key. List rows hold only ship keys
 * and read ship data from UserDataManager each time, so the panel and list reflect the latest
 * stored data after an upgrade or equipment change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ShipyardUI : MonoBehaviour
{
	/// <summary>
	/// Each value is also used as an index into m_tab_buttons and m_tab_button_labels, so the
	/// serialized arrays must follow this order.
	/// </summary>
	public enum Tab
	{
		OPTION,
		STATUS,
	}

	public class ShipyardCell
	{
		public long							ship_key;
		public ShipyardListCell			cell;
		/// <summary>
		/// Looks up the stored ship by key on every access, so a row always shows the currently
		/// stored object, including after UserDataManager.UpdateShip replaces it.
		/// </summary>
		public SvShipAllData				ship_all_data			{ get {  return UserDataManager.Ships[ ship_key ]; } }
	}

	// 船とその描画管理　この器は１度だけしか作成しない
	[SerializeField] FullWindow		bar_top;

	// 造船表示用の配列
	BetterList<ShipyardCell> m_ship_list = null;									// セル以外の情報を持つデータリスト
	/// <summary>
	/// Virtualized list whose callbacks are registered once in CreateList; its item count is set in
	/// Sort.
	/// </summary>
	[SerializeField] UIDynamicContent			m_ship_list_content;
	[SerializeField] int						m_target_ship_list_index	= 0;		// 現在の船のインデックス
	/// <summary>
	/// Selection is compared by key rather than by list position, so the highlight follows the ship
	/// through re-sorting and refiltering.
	/// </summary>
	[SerializeField] long 						m_target_ship_key			= 0;		// 現在の船の管理番号
	// 左下に表示する船情報用の器
	[SerializeField] ShipInfoWindowShipPart		m_shipinfoWindow;
	// 右側に表示する、選択した船の描画情報用の器
	[SerializeField] UIButton[]					m_tab_buttons;
	[SerializeField] UIToggle[]					m_tab_toggles;
	[SerializeField] UILabel[]					m_tab_button_labels;
	/// <summary>
	/// Starts on OPTION; ChangeTab ignores a request for the tab already shown.
	/// </summary>
	Tab							m_taregt_tab = Tab.OPTION;
	[SerializeField] GameObject					m_option_window;
	[SerializeField] GameObject					m_status_window;
	[SerializeField] UILabel					m_common_window_title;
	[SerializeField] ShipSortSetting			m_sort_setting;
	/// <summary>
	/// Sort conditions tried in order by CompareFanc; rebuilt by CreateSortWindow and edited in
	/// place by ShipSortSetting through a ref argument.
	/// </summary>
	public SortShip.SortShipCondition[]			m_sortship_condition;
	/// <summary>
	/// Filter applied only when the list is rebuilt in CreateList, not in Sort.
	/// </summary>
	public SortieFilterShip						m_filter;

	// 船Status用
	[SerializeField] ShipyardUI_EquipView		m_equip_view;

	// 右下に表示する、ボタンを押すことで出来ることを表示する器
	[SerializeField] UIButton					m_sort_button;
	[SerializeField] UILabel					m_sort_button_label;
	[SerializeField] UIButton					m_update_button;			// 更新ボタン
	[SerializeField] UILabel					m_update_button_label;
	[SerializeField] UIButton					m_exchange_button;			// 交換ボタン
	[SerializeField] UILabel					m_exchange_button_label;
	[SerializeField] UIButton					m_building_button;			// 建造リンクボタン
	[SerializeField] UILabel					m_building_button_label;
	[SerializeField] UIButton					m_breakdown_button;			//　　分解ボタン
	[SerializeField] UILabel					m_breakdown_button_label;

	/// <summary>
	/// セットアップ
	/// </summary>
	public void Setup()
	{
		// The header window is created on the first Setup only and reused on later calls.
		if( bar_top == null )
		{
			GameObject top = UIManager.Create( "Assets/Resources/Prefabs/Interfaces/Common/common_full_window.prefab", transform, "bar_top" );
			bar_top					= top.GetComponent<FullWindow>();
			bar_top.BgVisible		= false;
			bar_top.CloseButtonDelegate	= OnClicked_BackScene;
			bar_top.m_hint_button.SetPlaceID( HintPlacementDef.SHIPYARD );
		}

		// プレイヤー所有の船リストから0番目の船を開く(上層でプロテクションをしているのでデータが空は無い)
		SvShipAllData eitest = LinqWrapper.Linq.First<SvShipAllData>( UserDataManager.Ships.Values );
		// The selected key is set before the list is built, so ScrollInEvent can highlight this
		// ship.
		m_target_ship_key = eitest.key;
		UpdateWindow( eitest );

		// タブの作成
		CreateTab();
		// ソート用のWindowの作成
		CreateSortWindow();
		// ボタン作成
		CreateButton();
		// リスト作成
		CreateList();
	}

	/// <summary>
	/// 右側の詳細ウィンドウの内容を更新する
	/// </summary>
	/// <param name="ship_all_data"></param>
	public void UpdateWindow( SvShipAllData ship_all_data )
	{
		m_shipinfoWindow.SetData( ship_all_data.key, true );

		switch (m_taregt_tab)
		{
			case Tab.OPTION:
				m_option_window.SetActive( true );
				m_status_window.SetActive( false );
				m_common_window_title.text				= Localization.Get("SHIPYARD_OPTION_WINDOW_TITLE");
				break;

			case Tab.STATUS:
				m_option_window.SetActive( false );
				m_status_window.SetActive( true );
				m_common_window_title.text				= Localization.Get("SHIPYARD_STATUS_WINDOW_TITLE");
				break;
		}

		SvShipData ship_service_data = BaseDataManager.GetSvShipData(ship_all_data.ship_id);
		// The update button is enabled only while a next level entry exists. For example, with
		// five entries in the level array, level 4 enables it and level 5 disables it. UpgrageShip
		// uses the same bound before indexing.
		if (ship_all_data.level >= ship_service_data.level.Length)
		{
			m_update_button.isEnabled = false;
		}
		else
		{
			m_update_button.isEnabled = true;
		}

		// Reads the ship again by key because equipment changes store a new ship object, which
		// makes the captured ship_all_data out of date.
		Action change_equip_completed = () =>
		{
			SvShipAllData update_ship_all_data = UserDataManager.Ships[ship_all_data.key];

			// 右画面を更新
			UpdateWindow(update_ship_all_data);
			// 造船一覧も更新
			UpdateList();
		};
		
		m_equip_view.Setup(ship_all_data, change_equip_completed);
	}

	#region リスト管理 描画と内容の更新
	/// <summary>
	/// リスト作成
	/// </summary>
	void CreateList()
	{
		m_target_ship_list_index				= 0;

		// 最初の１回だけ
		if( m_ship_list == null )
		{
			m_ship_list = new BetterList<ShipyardCell>();
			// Registered only once; later rebuilds reuse the same content and resize it through
			// Sort.
			m_ship_list_content.Initialize( 0, ScrollInEvent, ScrollOutEvent, 0, RefreshInEvent );
		}

		m_ship_list.Clear();

		// 複数の同じキーが入らないようにするのに使用
		List<long> liststasts = new List<long>();

		// Ships that fail the filter or are resources are skipped. Because liststasts records each
		// added key, a key that appears twice produces only one row.
		foreach( SvShipAllData ship_all_data in UserDataManager.Ships.Values )
		{
			// ScreeningShipは渡したリストを条件にScreeningする。結局引数で判別のはオリジナルと変えていない
			if( !m_filter.ScreeningShip( ship_all_data ) )
			{
				// 渡したFilterのフォルダリートにそぐわないShipは捨てる
			}
			else
			{
				// リソースなので船一覧には表示しない
				if (ShipUtil.IsResouce(ship_all_data.ship_id) == true)
				{
					continue;
				}

				if( !liststasts.Contains( ship_all_data.key ) )
				{
					ShipyardCell data	= new ShipyardCell();
					data.ship_key		= ship_all_data.key;
					liststasts.Add( ship_all_data.key );			// 登録したので入力
					m_ship_list.Add( data );						// リストに入れる
				}
			}
		}

		// Sort resets the scroll content to the new row count and refreshes it, so CreateList does
		// not resize the content itself.
		Sort();
	}
	
	/// <summary>
	/// リスト更新
	/// </summary>
	void UpdateList()
	{
		m_ship_list_content.RefreshItem();
	}
	#endregion
	#region リスト管理 UIDynamicContentからの呼び出し

	void ScrollInEvent( int index, Transform parent )
	{
		// Cleared first, so a slot without a ShipyardListCell keeps no stale reference.
		m_ship_list[index].cell		= null;					// 一度nullに戻す

		if( parent.childCount > 0 )
		{
			// The component is read from parent itself; childCount only decides whether the lookup
			// happens.
			ShipyardListCell data	= parent.GetComponent<ShipyardListCell>();

			if( data != null )
			{
				// The closure captures the index, not the ship, so a click resolves
				// m_ship_list[index] at click time.
				data.Setup( m_ship_list[index].ship_all_data, new EventDelegate( () => { OnClicked_ShipyardListCell( index ); } ) );
				m_ship_list[index].cell	= data;

				// 現在のインデックスと一致しているものは選択状態に変更する
				data.SetSelect( ( m_ship_list[index].ship_key == m_target_ship_key ) );
			}
		}
	}

	/// <summary>
	/// A refresh rebinds a row exactly as scrolling it into view does.
	/// </summary>
	void RefreshInEvent( int index, Transform parent )
	{
		ScrollInEvent( index, parent );
	}

	void ScrollOutEvent( int index, Transform parent )
	{
		// Rows that leave the view drop their cell, so later clicks do not update a recycled cell.
		m_ship_list[index].cell	= null;
	}

	#endregion
	#region リスト管理　イベントハンドラ
	
	public void OnClicked_ShipyardListCell( int index )
	{
		// This is null when the row is off screen.
		ShipyardListCell cell		= m_ship_list[index].cell;

		// 自分が開かれている場合は反応しない
		if( m_ship_list[index].ship_key == m_target_ship_key )
		{
			return;
		}

		if( cell != null )
		{
			// A visible row is ignored unless its IsBuildeing is true. When the row is off screen,
			// the panel is not refreshed, but the selection below still moves.
			if( !cell.IsBuildeing )
			{
				return;
			}

			// 船詳細の表示更新
			UpdateWindow( m_ship_list[index].ship_all_data );
		}
		
		// 選択情報更新
		m_target_ship_list_index		= index;
		// Only the key drives highlighting; RefreshItem then re-runs the binding, so the new row
		// is selected and the old one is cleared.
		m_target_ship_key				= m_ship_list[index].ship_key;

		// リストを更新しスクロールリストに変更を反映する
		m_ship_list_content.RefreshItem();

		// se
		SeManager.PlaySelect();
	}

	#endregion

	#region タブクリック時の実装

	void CreateTab()
	{
		foreach( Tab tab in Enum.GetValues( typeof( Tab ) ) )
		{
			// Each closure captures this local copy of the loop value.
			Tab callback_tab = tab;
			EventDelegate.Set( m_tab_buttons[ (int)tab ].onClick, () => { OnClick_Tab( callback_tab ); } );

			switch ( tab )
			{
				case Tab.OPTION:
					m_tab_button_labels[ (int)tab ].text		= Localization.Get( "SHIPYARD_TAB_BUTTON_1" );
					break;

				case Tab.STATUS:
					m_tab_button_labels[ (int)tab ].text		= Localization.Get( "SHIPYARD_TAB_BUTTON_2" );
					break;
			}
		}
	}
	
	void OnClick_Tab( Tab tab )
	{
		ChangeTab( tab );
	}

	void ChangeTab( Tab tab )
	{
		// Clicking the current tab plays no sound and does not redraw.
		if( m_taregt_tab == tab )
		{
			return;
		}

		m_taregt_tab			= tab;

		// The panel is refreshed for the selected key so that UpdateWindow can swap the visible
		// window.
		SvShipAllData ship_all_data				= UserDataManager.Ships[m_target_ship_key];
		UpdateWindow( ship_all_data );

		// se
		SeManager.PlaySelect();
	}
	#endregion
	#region ソートボタンクリック時の実装
	/// <summary>
	/// The sort window is created once, but the conditions and filter are recreated on every call.
	/// Each Setup therefore resets sorting to GET only and enables every listed color and type
	/// entry.
	/// </summary>
	void CreateSortWindow()
	{
		//　最初の１回だけ
		if (m_sort_setting == null)
		{
			m_sort_setting = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Common/ship_sort_setting.prefab", transform).GetComponent<ShipSortSetting>();
			m_sort_setting.Init();
			m_sort_setting.gameObject.SetActive(false);
		}
		
		// The conditions are structs, so entry 0 is set in place and entries 1 and 2 keep their
		// default field values.
		m_sortship_condition	= new SortShip.SortShipCondition[3];
		m_sortship_condition[0].category = SortShip.SortShipCategory.GET;
		m_filter = new SortieFilterShip();
		m_filter.Init();
		// Enables the first six color entries and the first four type entries of the new filter.
		for (int i = 0; i < 6; i++)
		{
			m_filter.m_filter_color[i].set_enable(true);
		}
		for (int i = 0; i < 4; i++)
		{
			m_filter.m_filter_type[i].set_enable(true);
		}
	}
	// ソート
	public void Sort()
	{
		m_ship_list.Sort(CompareFanc);
	
		m_ship_list_content.Reset( m_ship_list.size, 0, true );
		m_ship_list_content.RefreshItem();
	}

	/// <summary>
	/// Tries each condition in array order and returns the first nonzero result. Only the final
	/// entry gets least=true, so the color-then-key tie-break runs only when that entry is not
	/// NONE. For example, with [LEVEL, NONE, NONE], two ships of equal level compare as 0.
	/// </summary>
	int CompareFanc( ShipyardCell a, ShipyardCell b)
	{
		int result = 0;
		for (int ii=0; ii < m_sortship_condition.Length; ++ii)
		{
			if(m_sortship_condition[ii].category != SortShip.SortShipCategory.NONE)
			{
				result = CompareShip(a.ship_all_data, b.ship_all_data, m_sortship_condition[ii], ii >= m_sortship_condition.Length-1 ? true : false);
			}
			if(0!=result)
			{
				break;
			}
		}
		return result;
	}
	/// <summary>
	/// The sign convention is negative when a sorts before b. The comparison is computed ascending
	/// and then negated for DESCEND.
	/// </summary>
	int CompareShip( SvShipAllData ship_user_a, SvShipAllData ship_user_b, SortShip.SortShipCondition cond, bool least=false)
	{
		int cmp_val = 0;
		
		switch (cond.category)
		{
		case SortShip.SortShipCategory.LEVEL:	
			// For example, level 7 against level 3 gives 4, which places a after b when ascending.
			cmp_val = ( ship_user_a.level - ship_user_b.level );
			break;
		case SortShip.SortShipCategory.GET:
			if( ship_user_a.key > ship_user_b.key )
			{
				cmp_val = 1;
			}
			else if( ship_user_a.key == ship_user_b.key )
			{
				// Equal keys return at once, which skips both the tie-break and the DESCEND flip.
				return 0;
			}
			else
			{
				cmp_val	= -1;
			}
			break;
		case SortShip.SortShipCategory.COLOR:
			
			var data_a = BaseDataManager.GetBaseData().shipList[ship_user_a.ship_id];
			var data_b = BaseDataManager.GetBaseData().shipList[ship_user_b.ship_id];
			// Colors are compared by their rank from ColorTypeOrder, not by their raw value.
			int seal = SortShip.ColorTypeOrder(data_a.color);
			int seal2 = SortShip.ColorTypeOrder(data_b.color);
			
			cmp_val = (seal - seal2);
			break;
			
		case SortShip.SortShipCategory.SHIPKIND :
			{
				ClShipData shipdata_te = DataTableManager.GetData<ClShipData>( ship_user_a.ship_id );
				ClShipData shipdata_ta = DataTableManager.GetData<ClShipData>( ship_user_b.ship_id );

				cmp_val = ( SortShip.ShipKindOrder( shipdata_te.priority ) - SortShip.ShipKindOrder( shipdata_ta.priority ) );
			}
			break;
		case SortShip.SortShipCategory.HP:
			int hp = 0;
			// A ship at level 0 counts as 0 HP, and GetShipHP is not called for it.
			if(ship_user_a.level > 0)
			{
				// 修正値
				hp = SimFunc.GetShipHP(ship_user_a);
			}
			int hp2 = 0;
			if(ship_user_b.level > 0)
			{
				// 修正値
				hp2 = SimFunc.GetShipHP(ship_user_b);
			}
			cmp_val = hp - hp2;
			break;
		}
		
		// The tie-break orders by color ascending, then by key descending. The nested calls use
		// least=false, so they do not recurse. The outer DESCEND flip below also reverses the
		// tie-break: equal levels with color ranks 2 and 3 give -1, which becomes +1.
		if(cmp_val == 0 && least )
		{
			// 被った時の末端のソート
			SortShip.SortShipCondition cond_color;
			cond_color.category = SortShip.SortShipCategory.COLOR;
			cond_color.order = SortOrder.ASCEND;
			cmp_val = CompareShip(ship_user_a, ship_user_b, cond_color);
			if( 0 == cmp_val )
			{
				cond_color.category = SortShip.SortShipCategory.GET;
				cond_color.order = SortOrder.DESCEND;
				cmp_val = CompareShip(ship_user_a, ship_user_b, cond_color);
			}
		}
		
		if (cond.order == SortOrder.DESCEND)
		{
			cmp_val = -(cmp_val);
		}
		return cmp_val;
	}

	void setSortButtonStatus()
	{
		// The label has the sort caption on the first line and the filter state on the second; the
		// button sprite follows the same state.
		m_sort_button_label.text = Localization.Get("SORT_SETTING_SORT") + "\n";
		if(m_filter.IsActiveFilter() == true)
		{
			m_sort_button_label.text += Localization.Get("FILTER_ON");
			m_sort_button.normalSprite = "common_button_28";
		}
		else
		{
			m_sort_button_label.text += Localization.Get("FILTER_OFF");
			m_sort_button.normalSprite = "common_button_27";
		}
	}

	/// <summary>
	/// Passed as the filter-changed callback. It rebuilds the list because filtering happens only
	/// in CreateList, while a sort change only calls Sort.
	/// </summary>
	public void ResetForFilterDormitory()
	{
		CreateList();
		setSortButtonStatus();
	}
	#endregion
	#region ボタンクリック時の実装

	void CreateButton()
	{
		EventDelegate.Set( m_sort_button.onClick, () => { OnClick_SortButton(); } );
		setSortButtonStatus();

		EventDelegate.Set( m_update_button.onClick, () => { OnClick_UpdateButton(); } );
		m_update_button_label.text = Localization.Get( "SHIPYARD_UPDATE_BUTTON" );

		EventDelegate.Set( m_exchange_button.onClick, () => { OnClick_ExchangeButton(); } );
		m_exchange_button_label.text = Localization.Get( "SHIPYARD_EXCHANGE_BUTTON" );
		
		EventDelegate.Set( m_building_button.onClick, () => { OnClick_BuildingButton(); } );
		m_building_button_label.text = Localization.Get( "SHIPYARD_BUILDING_BUTTON" );
		
		// Hidden at setup, although its click handler is still registered below.
		m_breakdown_button.gameObject.SetActive( false );
		EventDelegate.Set( m_breakdown_button.onClick, () => { OnClick_BreakdownButton(); } );
		m_breakdown_button_label.text = Localization.Get( "SHIPYARD_BREAKDOWN_BUTTON" );
	}
	
	void OnClick_SortButton()
	{
		// The conditions are passed by ref so the window can replace the array. A sort change
		// reorders the list, and a filter change rebuilds it.
		m_sort_setting.OpenWindow("ShipYardUI", ref m_sortship_condition, m_filter, () => Sort(), ResetForFilterDormitory, null);
	}
	
	void OnClick_UpdateButton()
	{
		// se
		SeManager.PlaySelect();
	
		// Guards against a selected key that is no longer stored.
		if( UserDataManager.Ships.ContainsKey( m_target_ship_key ) )
		{
			OpenShipUpgradeInfoWindow( m_target_ship_key );
		}
	}

	void OpenShipUpgradeInfoWindow( long ship_key )
	{
		Action upgrade_ok = () =>
		{
			UpgrageShip( ship_key );
		};

		Action upgrade_cancel = () =>
		{
		};

		// Upgrade runs only from the OK callback.
		ShipUpgradeInfoWindow.Open( ship_key, upgrade_ok, upgrade_cancel );
	}

	/// <summary>
	/// Checks that enough drawings are held and that a next level exists, then spends gold together
	/// with the upgrade request. The local ship, drawings and UI change only after the server
	/// reports success.
	/// </summary>
	void UpgrageShip( long ship_key, Action completed = null )
	{
		SvShipAllData ship = UserDataManager.Ships[ship_key];
		SvShipData base_ship_data = BaseDataManager.GetSvShipData( ship.ship_id );

		// 設計図の所持チェック　(強化の条件を満たしているか)
		if( !SimFunc.IsHaveEnoughDrawing(ship.ship_id, ship.level))
		{
			SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get("SHIP_UPGRADE_SHORTAGE_DRAWING") );
			return;
		}

		SvShipLevelData level_data = null;

		int cur_level = ship.level;
		if (cur_level >= base_ship_data.level.Length)
		{
			return;
		}
		// The entry at the current level holds the cost of the next upgrade; a level 2 ship reads
		// index 2.
		level_data = base_ship_data.level[cur_level];

		// お金が足りるか
		ResourceConsumeManager.Consume( ConsumeType.Gold, level_data.gold, null, true, GameUpgradeUserShipRequest.Create(
		ship.key,			// ship_key
		(int)ship.pos_x,
		(int)ship.pos_y,
		ship.placement_id,
		cur_level
		),(bool success,ServerWebResponse  response ) =>
		{
			if( success )
			{
				GameUpgradeUserShipResponse cast_res = (GameUpgradeUserShipResponse)response;
				// Only the first ship in the response is used.
				SvShipAllData newShip = cast_res.ships[0];

				if(newShip != null)
				{
					SvShipAllData currShip = UserDataManager.Ships[newShip.key];
					// The soldiers of the stored ship are carried over to the replacement before
					// it is stored.
					newShip.soldiers = currShip.soldiers;
					UserDataManager.UpdateShip(newShip);

					// 成功したら消費する
					ConsumeDrawing( newShip.ship_id, newShip.level );

					// 右画面を更新
					UpdateWindow( newShip );
					// 造船一覧も更新
					UpdateList();

					// se
					SeManager.PlaySE( "SIM_04" );
					SeManager.PlayJingle( "ME_03" );
				}

				// Runs on every success, even when no ship came back.
				if( completed != null )
				{
					completed();
				}

				UIDialogData dialog_data				= new UIDialogData();
				dialog_data.title						= Localization.Get("SHIP_OBJ_UPGRADE");
				dialog_data.context						= Localization.Get("SHIP_OBJ_COMP_UPGRADE");
				dialog_data.dialog_type					= DialogBase.Type.Confirm;
				dialog_data.btn_txt_accept				= Localization.Get("DIALOG_BUTTON_YES");
				dialog_data.btn_txt_deny				= Localization.Get("DIALOG_BUTTON_NO");

				DialogMessage.Open( dialog_data, null,
				(WindowResponse.Reply rep ) =>
				{
					if( rep == WindowResponse.Reply.Ok0 )
					{
						// あれ？これOKもCancelも一緒......
					}
				});
			}
		}
		);
	}

	void ConsumeDrawing( int ship_id, int next_level )
	{
		// Called with the new level, so it reads that level's entry and subtracts its req_drawings
		// from the locally held item count. For example, after an upgrade from 2 to 3, it reads
		// the level-3 entry.
		var next_level_data = BaseDataManager.GetSvShipLevelData( ship_id, next_level );
		if( next_level_data != null )
		{

			// まだ強化できるか確認
			var next_drawing_data = UserDataManager.GetItemData( next_level_data.req_item_category, next_level_data.req_item_id );
			
			if( next_drawing_data != null )
			{
				next_drawing_data.num -= next_level_data.req_drawings;
			}
		}
	}

	void OnClick_ExchangeButton()
	{
		// se
		SeManager.PlaySelect();
		// 船関連シーンを増やすたびに手動で入力箇所を増やしたくないのでSTを使う
		SceneManager.ChangeScene( SceneUtil.GetSceneChangeParam( Scene.dockyard ) );

	}
	
	void OnClick_BuildingButton()
	{
		// se
		SeManager.PlaySelect();
		// The static tab is set before the scene change so that the store opens on its ship tab.
		ExchangeStoreMain.s_tab		= ExchangeStoreUI.Tab.SHIP;
		SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.ship_exchange_store));
			
	}
	
	void OnClick_BreakdownButton()
	{
		SvShipAllData ship = UserDataManager.Ships[ m_target_ship_key ];

		// se
		SeManager.PlaySelect();
		// The checks run in this order, and only the first matching reason is shown.
		if (ShipUtil.GetShipNum(ship.ship_id) <= 1)
		{
			SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get("一つしか船がありません。") );
		}
		else if (ShipUtil.IsSetPvpDeck(m_target_ship_key))
		{
			SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get("HERO_SELL_CANT_SELL_IS_DEFENSE") );
		}
		else if(ShipUtil.IsSetDeck(GameDef.DECK_TYPE_GA_DEFENCE,m_target_ship_key))
		{
			SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get("HERO_SELL_CANT_SELL_IS_GA_DEFENSE") );
		}
		else if(ShipUtil.IsSetDeck(GameDef.DECK_TYPE_GA_ATTACK,m_target_ship_key))
		{
			SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get("HERO_SELL_CANT_SELL_IS_GA_ATTACK") );
		}
		else if( ShipUtil.IsSetGvgDeck( m_target_ship_key ) )
		{
			SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get("HERO_SELL_CANT_SELL_IS_GVG_DEFENSE") );
		}
		else if( ShipUtil.IsSetDeck( GameDef.DECK_TYPE_REGULATION_PVP_DEFENCE, m_target_ship_key ) || ShipUtil.IsSetDeck( GameDef.DECK_TYPE_REGULATION_GA_DEFENCE , m_target_ship_key ) )
		{
			SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get("HERO_SELL_CANT_SELL_IS_REGULATED") );
		}
		else if (ShipUtil.IsSetConquestDefenseDeck( m_target_ship_key ))
		{
			SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get("CONQUEST_CANNOT_SELL_HERO_UNDER_DEFENSE") );
		}
		else
		{
		}
	}

	#endregion
	#region 共通実装
	/// <summary>
	/// 戻るボタン
	/// </summary>
	public void OnClicked_BackScene( GameObject btn )
	{
		// Returns to the sim scene with an empty parameter array.
		SceneManager.ChangeScene( "sim", SceneManager.Type.Object, false, true, true, true,true,
			new KeyValuePair<string, object>[0] );
	}
	#endregion
}
