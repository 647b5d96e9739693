/*
 * Full-screen window with two tabs, one for an owned-ship list and one for a design-drawing list,
 * with the user's dockyard point balance in the header. CreateAndOpen loads the prefab, and
 * OpenShipListWindow then sets up the tabs, selects the requested one, shows and opens the window
 * and stores the close callback. Turning a tab on activates its root object, fills its list and
 * sets the title. The drawing list is handed SetPoint so the balance is redrawn after an exchange.
 * On close the full window is destroyed and the stored callback, if any, runs.
 */
using System;
using UnityEngine;


public class ShipListWindow : FullWindowBase
{
	[SerializeField]	Toggle[]	m_toggles		= null	;
	[SerializeField]	UILabel		m_title_label	= null	;
	[SerializeField]	UICustomLabel	m_point_label	= null	;
	[SerializeField]	UICustomLabel	m_point_unit_label	= null	;
	[SerializeField]	GameObject		m_ship_root		= null	;
	[SerializeField]	GameObject		m_drawing_root	= null	;
	[SerializeField]	ShipListWindow_Ship		m_list_ship		= null	;
	[SerializeField]	ShipListWindow_Drawing	m_list_drawing	= null	;
	[SerializeField]	UICustomLabel			m_none_label	= null	;

	private	TabType			m_tab_type;
	private	System.Action	m_closed_ship_list;

	/// <summary>
	/// リストタイプ.
	/// </summary>
	public enum TabType
	{
		/// <summary>
		/// Enum values double as indices into m_toggles: Ship is 0, Drawing is 1.
		/// </summary>
		Ship,
		Drawing,
	}

	/// <summary>
	/// タブ.
	/// </summary>
	[Serializable]
	public class Toggle
	{
		/// <summary>
		/// Pairs an NGUI toggle with its label and an optional mark badge; SetMarkLabelNum skips
		/// the mark fields when they are unassigned.
		/// </summary>
		[SerializeField]	UIToggle	m_toggle		= null;
		[SerializeField]	UILabel		m_label			= null;
		/// <summary>
		/// マーク見出し.
		/// </summary>
		[SerializeField]	GameObject	m_mark_root		= null;
		/// <summary>
		/// マーク数表示
		/// </summary>
		[SerializeField]	UILabel		m_marl_label	= null;

		/// <summary>
		/// 選択する.
		/// </summary>
		/// <returns></returns>
		public void Select()
		{
			this.m_toggle.value	= true;
		}

		/// <summary>
		/// 選択中かどうか.
		/// </summary>
		/// <returns></returns>
		public bool IsSelected()
		{
			return this.m_toggle.value;
		}

		/// <summary>
		/// ラベル文章をセットする.
		/// </summary>
		/// <param name="label_text"></param>
		public void SetLabelText(string label_text)
		{
			this.m_label.text	= label_text;
		}

		/// <summary>
		///ラベル文章を取得する.
		/// </summary>
		/// <returns></returns>
		public string GetLabelText()
		{
			return this.m_label.text;
		}

		/// <summary>
		/// 変更時のイベントを登録する.
		/// </summary>
		/// <param name="change_event"></param>
		public void SetChangeEvent(Action<bool> change_event)
		{
			// The added handler plays the select sound only when the toggle turns on, and passes
			// the new value to change_event both on and off.
			EventDelegate.Add(this.m_toggle.onChange, () =>
			{
				if(this.m_toggle.value)
				{
					SeManager.PlaySelect();
				}
				change_event.Invoke(this.m_toggle.value);
			});
		}

		/// <summary>
		/// マーク数をセットする.
		/// </summary>
		/// <param name="num">数</param>
		public void SetMarkLabelNum(int num)
		{
			// The badge shows only for a positive count.
			if(this.m_mark_root) { this.m_mark_root.SetActive((num > 0)); }
			if(this.m_marl_label) { this.m_marl_label.text = num.ToString(); }
		}

		/// <summary>
		/// 有効指定.
		/// </summary>
		/// <param name="is_enable"></param>
		public void SetEnable(bool is_enable)
		{
			// Sets every UIButton under the toggle, inactive ones included, colours the label with
			// the first button's default or disabled colour, and enables or disables the toggle
			// component to match.
			var button = this.m_toggle.GetComponentsInChildren<UIButton>(true);
			if(button != null)
			{
				foreach (var item in button)
				{
					item.isEnabled = is_enable;
				}
				this.m_label.color = is_enable ? button[0].defaultColor : button[0].disabledColor;
			}
			this.m_toggle.enabled = is_enable;
		}

		/// <summary>
		/// トグルイベント用グループを設定する.
		/// </summary>
		/// <param name="group"></param>
		public void SetGroup(int group)
		{
			this.m_toggle.group = group;
		}
	}

	/// <summary>
	/// 生成して開く.
	/// </summary>
	/// <param name="type"></param>
	/// <param name="closed"></param>
	public static ShipListWindow CreateAndOpen(TabType type = TabType.Drawing, System.Action closed = null)
	{
		var win = CreateContentAndFullWindow("Assets/Resources/Prefabs/Interfaces/Dockyard/item_ship_list.prefab", PANEL_TYPE.UI_DIALOG) as ShipListWindow;
		win.OpenShipListWindow(type, closed);
		return win;
	}

	public void OpenShipListWindow(TabType type, System.Action closed)
	{
		this.SetToggle(type);
		this.SetActiveFullWindow(true);
		this.SetDelegate();
		this.Open();

		this.m_closed_ship_list	= closed;
	}
	/// <summary>
	/// 閉じたとき.
	/// </summary>
	protected override void OnClosed()
	{
		// The full window is destroyed before the caller's callback runs.
		base.OnClosed();
		this.DestroyFullWindow();

		if(this.m_closed_ship_list != null)
		{
			this.m_closed_ship_list.Invoke();
		}
	}

	/// <summary>
	/// タブをセットする.
	/// </summary>
	/// <param name="type"></param>
	public void SetToggle(TabType type)
	{
		// The point display is refreshed on every call.
		this.SetPoint();
		this.m_tab_type	= type;
		
		// DockYardの設計図と船リスト
		this.m_toggles[0].SetLabelText(Localization.Get("DOCKYARD_POINT_EXCHANGE_SHIP_LIST"));
		this.m_toggles[0].SetMarkLabelNum(0);
		// Each tab's handler fills its list only when that tab turns on; turning off does nothing.
		this.m_toggles[0].SetChangeEvent((b) =>
		{
			if(b)
			{
				this.SetShipList();
			}
		});

		this.m_toggles[1].SetLabelText(Localization.Get("DOCKYARD_POINT_EXCHANGE_DRAWING_LIST"));
		this.m_toggles[1].SetMarkLabelNum(0);
		this.m_toggles[1].SetChangeEvent((b) =>
		{
			if(b)
			{
				this.SetDrawingList();
			}
		});

		// The enum value picks the toggle, so m_toggles must hold at least two entries, in Ship
		// then Drawing order.
		this.m_toggles[(int)type].Select();
	}

	/// <summary>
	/// 艦艇リストのセット.
	/// </summary>
	private void SetShipList()
	{
		this.m_ship_root.SetActive(true);
		this.m_drawing_root.SetActive(false);
		
		this.m_list_ship.SetList();
		
		this.SetTitle(Localization.Get("DOCKYARD_POINT_EXCHANGE_SHIP_TITLE"));
	}

	/// <summary>
	/// 設計図リストのセット.
	/// </summary>
	private void SetDrawingList()
	{
		this.m_ship_root.SetActive(false);
		this.m_drawing_root.SetActive(true);
		
		// SetPoint becomes the exchange callback, so the header balance is redrawn after the
		// drawing list reports an exchange.
		this.m_list_drawing.SetList(this.SetPoint);
		
		this.SetTitle(Localization.Get("DOCKYARD_POINT_EXCHANGE_DRAWING_TITLE"));
	}

	public void SetTitle(string title)
	{
		this.m_title_label.text	= title;
	}

	public void SetPoint()
	{
		int point = UserDataManager.Param.dockyard_point;
		// The point value is formatted by SimFunc.GetResourcesStr; the unit text sits in a
		// separate label.
		this.m_point_label.text = SimFunc.GetResourcesStr(point);
		
		this.m_point_unit_label.text   =  Localization.Get("DOCKYARD_POINT_EXCHANGE_POINT");
	}
}
