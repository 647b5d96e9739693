/*
 * A dialog for choosing what goes into one equipment slot of a ship. Setup takes the slot's
 * current item id and lists every other owned item, sorted by sort_priority, in a scrolling list.
 * Clicking a row sets the new id, which fills the second description view and enables the set
 * button. Set and remove both go through ChangeEquip, which sends a server request only when the
 * new id differs from the current one. A successful reply updates the cached ship and item counts,
 * runs the change callback and closes the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 整備画面 ステータス
/// </summary>
public class ShipEquipWindow : WindowContentBase
{
	// 艦船情報
	[SerializeField] private SvShipAllData m_ship_all_data;
	/// <summary>
	/// Slot index in the ship's skill_id array; ChangeEquip sends it to the server plus one.
	/// </summary>
	[SerializeField] private int m_slot = 0;
	/// <summary>
	/// Item id in the slot when the window opened; 0 means empty, and it never changes while the
	/// window is open.
	/// </summary>
	[SerializeField] private int m_now_equip_id = 0;
	/// <summary>
	/// Item picked in the list, or 0 for none; 0 is also what the remove button sends.
	/// </summary>
	[SerializeField] private int m_new_equip_id = 0;

	// 装備リスト
	public class ShipEquipCell
	{
		public CLShipEquipData	cl_equip_data;
		/// <summary>
		/// Null while the row is scrolled out of view; the scroll callbacks set and clear it.
		/// </summary>
		public ShipEquipListCell cell;
	}
	private BetterList<ShipEquipCell> m_equip_list;

	[SerializeField] private UIDynamicContent m_equip_list_content;
	/// <summary>
	/// Index of the clicked row; -1 after CreateList so that any first click counts as a change.
	/// </summary>
	[SerializeField] private int m_target_equip_list_index = 0;
	[SerializeField] private GameObject m_none_list_view;
	
	// セットボタン
	[SerializeField] private UIButton m_set_button;
	[SerializeField] private UILabel m_set_button_label;

	// はずすボタン
	[SerializeField] private UIButton m_remove_button;
	[SerializeField] private UILabel m_remove_button_label;

	// 現在装備している装備品の説明
	[SerializeField] private ShipEquipExplanationView m_explanation_view_now_equip;
	
	// 新しく装備する装備品の説明
	[SerializeField] private ShipEquipExplanationView m_explanation_view_new_equip;

	// コネクター
	private ConnectBase m_Connector = new ConnectBase();
	
	// 装備変更時に呼ぶデリゲート
	private Action ChangeDelegate = null;

	// 閉じるときに呼ぶデリゲート
	private Action ClosedDelegate = null;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Setup(SvShipAllData ship_all_data,int slot)
	{
		m_ship_all_data = ship_all_data;
		m_slot = slot;
		// The previous pick is cleared, so the set button starts disabled.
		m_now_equip_id = ship_all_data.skill_id[slot];
		m_new_equip_id = 0;

		SetTitle(Localization.Get("SHIP_EQUIP_WINDOW_TITLE"));

		// Button labels and the list have to exist before UpdateWindow sets their state.
		CreateButton();
		CreateList();

		UpdateWindow();
	}
	
	public void UpdateWindow()
	{
		m_explanation_view_now_equip.SetShipEquipId(m_now_equip_id);
		m_explanation_view_new_equip.SetShipEquipId(m_new_equip_id);
		// EventDelegate.Set replaces the handlers, so calling this again does not stack
		// duplicates.
		EventDelegate.Set(m_set_button.onClick, OnClicked_SetButton);
		EventDelegate.Set(m_remove_button.onClick, OnClicked_RemoveButton);
		// Set needs a pick and remove needs an equipped item, so the remove button stays disabled
		// for an empty slot.
		m_set_button.isEnabled = (m_new_equip_id != 0);
		m_remove_button.isEnabled = (m_now_equip_id != 0);
	}
	
	
	
	/// <summary>
	/// ボタン生成
	/// </summary>
	private void CreateButton()
	{
		m_set_button_label.text = Localization.Get("SHIP_EQUIP_WINDOW_SET_BUTTON");
		m_remove_button_label.text = Localization.Get("SHIP_EQUIP_WINDOW_REMOVE_BUTTON");
	}
	
		
	/// <summary>
	/// リスト生成
	/// </summary>
	private void CreateList()
	{
		m_target_equip_list_index = -1;
		
		// The scroll content is bound to its callbacks only once; later calls only rebuild the
		// data.
		if( m_equip_list == null )
		{
			m_equip_list = new BetterList<ShipEquipCell>();
			m_equip_list_content.Initialize(0, ScrollInEvent, ScrollOutEvent, 0, RefreshInEvent);
		}

		m_equip_list.Clear();

		List<int> add_equip_ids = new List<int>();
		
		// A row is skipped if its id is already listed, its skill_id is 0, it is the item in this
		// slot, or the player owns none of it.
		foreach (CLShipEquipData cl_equip_data in DataTableManager.GetDatas<CLShipEquipData>().Values)
		{
			if (add_equip_ids.Contains(cl_equip_data.key.id))
			{
				continue;
			}
			if (cl_equip_data.skill_id == 0)
			{
				continue;
			}
			// 装備品が既に装備されている場合は表示しない
			if (m_now_equip_id == cl_equip_data.key.id)
			{
				continue;
			}

			// 所持している装備数
			if (ShipUtil.GetShipEquipNum(cl_equip_data.key.id) <= 0)
			{
				continue;
			}
			ShipEquipCell cell = new ShipEquipCell
			{
				cl_equip_data = cl_equip_data,
			};
			add_equip_ids.Add(cl_equip_data.key.id);
			m_equip_list.Add(cell);
		}
		
		// Sort also resets the scroll content to the new row count, so it must run after the list
		// is filled.
		Sort();
	}
		
	
	/// <summary>
	/// リストスクロールイン
	/// </summary>
	private void ScrollInEvent(int index, Transform parent)
	{
		// The row is cleared first, so it stays null when the parent has no cell to bind.
		m_equip_list[index].cell = null;

		if( parent.childCount > 0 )
		{
			ShipEquipListCell cell = parent.GetComponent<ShipEquipListCell>();
			if( cell != null )
			{
				cell.Setup(m_equip_list[index].cl_equip_data, new EventDelegate(() =>
				{
					// The lambda captures this row's index, which is only valid until the list is
					// rebuilt.
					OnClicked_ShipEquipListCell(index);
				}));
				m_equip_list[index].cell = cell;
				// The highlight comes from m_new_equip_id, so the RefreshItem call after a click
				// moves it to the new row.
				cell.SetSelect(m_equip_list[index].cl_equip_data.key.id == m_new_equip_id);
			}
		}
	}

	/// <summary>
	/// リストリフレッシュ
	/// </summary>
	private void RefreshInEvent(int index, Transform parent)
	{
		ScrollInEvent(index, parent);
	}
	
	/// <summary>
	/// リストスクロールアウト
	/// </summary>
	private void ScrollOutEvent(int index, Transform parent)
	{
		m_equip_list[index].cell = null;
	}
	
	
	/// <summary>
	/// セルをクリック
	/// </summary>
	public void OnClicked_ShipEquipListCell(int index)
	{
		if (index == m_target_equip_list_index)
		{
			// Clicking the selected row again changes nothing and plays no sound.
			return;
		}
		ShipEquipListCell cell = m_equip_list[index].cell;
		
		m_target_equip_list_index = index;
		m_new_equip_id = m_equip_list[index].cl_equip_data.key.id;
		UpdateWindow();
		// This redraws the visible rows so the selection mark follows m_new_equip_id.
		m_equip_list_content.RefreshItem();
		SeManager.PlaySelect();
	}
	
	/// <summary>
	/// ソート
	/// </summary>
	public void Sort()
	{
		m_equip_list.Sort(CompareFanc);
		m_equip_list_content.Reset(m_equip_list.size, 0, true);
		m_equip_list_content.RefreshItem(); 
		// The empty-list placeholder shows only when no owned item is left to choose.
		m_none_list_view.SetActive(m_equip_list.size <= 0);
	}

	/// <summary>
	/// ソート用
	/// </summary>
	private int CompareFanc(ShipEquipCell a, ShipEquipCell b)
	{
		int comp_result = 0;
		comp_result = CompareShip(a.cl_equip_data, b.cl_equip_data);
		return comp_result;
	}

	/// <summary>
	/// 艦船
	/// </summary>
	private int CompareShip(CLShipEquipData a, CLShipEquipData b)
	{
		int comp_result = 0;
		// Ascending by sort_priority: priorities 3 and 5 give -2, so a comes first.
		comp_result = a.sort_priority - b.sort_priority;
		return comp_result;
	}
	
	/// <summary>
	/// オープン
	/// </summary>
	protected override void OnOpend()
	{
		base.OnOpend();
	}

	
	/// <summary>
	/// クローズ
	/// </summary>
	protected override void OnClosed()
	{
		base.OnClosed();
		if (ClosedDelegate != null)
		{
			// The closed callback runs before DestroyWindow removes the object.
			ClosedDelegate();
		}
		DestroyWindow();
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	private void OnClose(GameObject obj)
	{
		SeManager.PlaySelect();
		Close();
	}


	/// <summary>
	/// ダイアログを開く
	/// </summary>
	public static ShipEquipWindow OpenDialog(SvShipAllData ship_all_data,int slot,Action change=null,Action closed = null)
	{
		//ウィンドウの生成
		ShipEquipWindow inst = WindowBase.Create<ShipEquipWindow>(
			"Assets/Resources/Prefabs/Interfaces/Dockyard/ship_equip_select.prefab", 
			PANEL_TYPE.UI_DIALOG, 
			UIAnchor.Side.Center, 
			"ship_equip_select");
		
		// Callbacks are stored before Setup and Open, so they are in place before the user can
		// act.
		if (change != null)
		{
			inst.ChangeDelegate = change;
		}

		if (closed != null)
		{
			inst.ClosedDelegate = closed;
		}

		inst.Setup(ship_all_data,slot);
		inst.Open();

		return inst;
	}

	public void OnClicked_SetButton()
	{
		SeManager.PlaySelect();
		ChangeEquip();
	}

	public void OnClicked_RemoveButton()
	{
		SeManager.PlaySelect();
		// Clearing the pick sends id 0, which empties the slot on the server.
		m_new_equip_id = 0;
		ChangeEquip();
	}

	/// <summary>
	/// 装備変更
	/// </summary>
	private void ChangeEquip()
	{
		// With equal ids nothing is sent and the window stays open, for example a remove when the
		// slot is already empty.
		if (m_now_equip_id != m_new_equip_id)
		{
			m_Connector.Request(GameShipSkillSetRequest.Create(m_ship_all_data.key, m_slot + 1, m_new_equip_id),
				(bool success, ServerWebResponse response) =>
				{
					// A failed request does nothing, so the window stays open with its current
					// state.
					if (success)
					{
						GameShipSkillSetResponse res = (GameShipSkillSetResponse)response;
						CallbackChangeEquip(res.ships, res.ship_skills);
					}
				}, false);
		}
	}

	/// <summary>
	/// 装備変更完了
	/// </summary>
	private void CallbackChangeEquip(SvShipAllData[] ships, SvShipEquipNumData[] equip_nums)
	{
		// Only the first returned ship is read; it is taken to be the edited one.
		SvShipAllData ship_all_data = ships[0];
		if (ship_all_data != null)
		{
			SvShipAllData tmp_data = UserDataManager.Ships[ship_all_data.key];
			// The soldiers field is copied from the cached ship before the cache is overwritten,
			// so the cache keeps its soldiers.
			ship_all_data.soldiers = tmp_data.soldiers;
			UserDataManager.UpdateShip(ship_all_data);

			UserDataManager.SetUserShipEquipNum(equip_nums);
			if (ChangeDelegate != null)
			{
				ChangeDelegate();
			}
					
		}
		// The window closes even when the returned ship is null, and in that case no cache update
		// or callback happens.
		Close();
	}
}
