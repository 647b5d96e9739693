/*
 * Lists the user's design drawings with buttons to exchange them at the point rate in the dockyard
 * exchange table. Owned items with a positive count in three fixed item categories are gathered
 * once into m_drawing_list and fed to a dynamic scroll content. Cells are filled as they scroll
 * in, each with an icon, a count and buttons built from the matching exchange entry. A press asks
 * for confirmation and then sends the exchange request. On success the local count drops, either
 * the list is rebuilt or the visible cell refreshed, and the stored callback runs one frame later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShipListWindow_Drawing : MonoBehaviour
{
	/// <summary>
	/// Fallback cap on a multiple exchange when the DOCKYARD_EXCHANGING_MAX define is zero or
	/// negative.
	/// </summary>
	private const int EXCHANGE_MAX		= 10;

	[SerializeField] private UIDynamicContent		m_content;

	[SerializeField] UILabel	m_none_label=null;


	/// <summary>
	/// Pairs an owned item with the cell now showing it; cell is null while the row is scrolled
	/// out.
	/// </summary>
	public class DrawingCell
	{
		public SvItemData item_data;
		public ItemBoxCell cell;
	}

	private List<DrawingCell>	m_drawing_list;


	
	private System.Action EventExchanged;
	private ConnectBase m_connector = new ConnectBase();
	
	
	/// <summary>
	/// セットアップ
	/// </summary>
 	public void SetList(System.Action exchanged = null)
	{
		// A null argument keeps the stored callback, which lets the rebuild after an exchange pass
		// null.
		if (exchanged != null) {
			this.EventExchanged = exchanged;
		}
		
		// The list is built only while null; Connection_Exchange nulls it when a drawing runs out
		// so this rebuild leaves that item out. Categories absent from the user's items are
		// skipped.
		if (this.m_drawing_list == null)
		{
			this.m_drawing_list	= new List<DrawingCell>();
			
			int[] drawing_types = new int[] { 17, 46, 54 };
			foreach (int drawing_type in drawing_types)
			{
				if (!UserDataManager.Items.ContainsKey(drawing_type))
					continue;

				foreach (SvItemData data in UserDataManager.Items[drawing_type].Values)
				{
					if (data.num <= 0)
						continue;

					DrawingCell cell	= new DrawingCell();
					cell.item_data		= data;
					this.m_drawing_list.Add(cell);
				}
			}
		}
		
		// With no drawings the none label gets its text, and the content is still initialized with
		// zero rows.
		if (this.m_drawing_list.Count == 0)
		{
			this.m_none_label.text = Localization.Get("DOCKYARD_NO_DRAWING");
		}
		
		this.m_content.Initialize(this.m_drawing_list.Count, ScrollInEvent, ScrollOutEvent, 0, null);
	}



	/// <summary>
	/// 指定されたスクロールイベント.
	/// </summary>
	private void ScrollInEvent(int index, Transform parent)
	{
		// Cleared first so that a row whose parent has no ItemBoxCell holds no earlier cell.
		this.m_drawing_list[index].cell = null;
		
		if (parent.childCount > 0)
		{
			ItemBoxCell cell = parent.GetComponent<ItemBoxCell>();
			if (cell != null)
			{
				SvItemData item_data = this.m_drawing_list[index].item_data;
				
				cell.Init();
				cell.SetItem(item_data);
				// アイコン
				cell.SetName(ItemUtil.GetItemName(item_data.category, item_data.id));
				// A new ItemIcon is created on each scroll-in and handed to the cell.
				ItemIcon icon = IconBase.Create<ItemIcon>(IconType.Item);
				icon.SetItem(item_data);
				icon.SetButtonStyle(false);
				icon.Extend_TouchInfoFrame();
				cell.SetIcon(icon);
				cell.SetNumMultiply(item_data.num);
				
				// 交換ボタン
				this.SetCellButton(cell, item_data);
				
				this.m_drawing_list[index].cell = cell;
			}
		}
	}
	
	
	private void SetCellButton(ItemBoxCell cell, SvItemData dat)
	{
		// 交換ポイント管理テーブルから該当するデータを検索
		SvDockyardExchageData ex_data = null;
		// Takes the first exchange entry matching the item's category and ID; with none, the cell
		// gets a disabled button with the cannot-exchange text.
		foreach (SvDockyardExchageData data in BaseDataManager.GetBaseData().dockyardExchageList)
		{
			if (data.drawing_type == dat.category &&
				data.drawing_id == dat.id)
			{
				ex_data = data;
				break;
			}
		}

		if (ex_data != null)
		{
			string single_button_text = string.Format(Localization.Get("DOCKYARD_POINT_EXCHANGE_SINGLE"),
													  SimFunc.GetResourcesStr(ex_data.point));

			// 交換数は所持数が上限を超えている場合は制限
			int count = dat.num;
			// The multiple count is the owned number capped by the define or EXCHANGE_MAX.
			// Example: 25 owned with a define of 0 gives count 10 and a price of point * 10; with
			// 1 owned the multiple button gets no press handler.
			int max = (int)BaseDataManager.GetDefineData(DefineDataType.DOCKYARD_EXCHANGING_MAX);
			if (max <= 0) max = EXCHANGE_MAX;
			if (count >= max) count = max;

			string multiple_button_text = string.Format(Localization.Get("DOCKYARD_POINT_EXCHANGE_MULTIPLE"), count, SimFunc.GetResourcesStr(ex_data.point * count));

			UIEventListener.VoidDelegate single_pressed = delegate (GameObject go)
			{
				this.ExchangeDesignDrawing(ex_data, 1);
			};

			UIEventListener.VoidDelegate multiple_pressed = null;
			if (count > 1)
			{
				multiple_pressed = delegate (GameObject go)
				{
					this.ExchangeDesignDrawing(ex_data, count);
				};
			}

			cell.SetButtonTwo(single_button_text, single_pressed, multiple_button_text, multiple_pressed);
		}
		else
		{
			cell.DisableButton();
			cell.SetButtonText(Localization.Get("DOCKYARD_POINT_CANT_EXCHANGE"));
		}
	}

	/// <summary>
	/// 交換を実行
	/// </summary>
	/// <param name="exchange_data">交換データ</param>
	/// <param name="num">交換数</param>
	private void ExchangeDesignDrawing(SvDockyardExchageData exchange_data, int num)
	{
		if (exchange_data == null)
		{
			return;
		}

		string item_name = ItemUtil.GetItemName(exchange_data.drawing_type, exchange_data.drawing_id);
		string icon_tag = IconTagDef.Get_24(exchange_data.drawing_type, exchange_data.drawing_id);
		// The total is the per-drawing point times num and is shown in the confirmation with the
		// name, icon tag and count.
		int cost = exchange_data.point * num;

		UIDialogData data = new UIDialogData(
				Localization.Get("DOCKYARD_POINT_EXCHANGE_CONFIRM_TITLE"),
				string.Format(Localization.Get("DOCKYARD_POINT_EXCHANGE_CONFIRM_TEXT"), item_name, icon_tag, num, cost),
				DialogBase.Type.YesNo,
				Localization.Get("DOCKYARD_POINT_EXCHANGE_CONFIRM_BUTTON_TEXT"),
				Localization.Get("DOCKYARD_POINT_EXCHANGE_CONFIRM_BUTTON_CANCEL")
			);

		// Only a Yes reply sends the request.
		System.Action<WindowResponse.Reply> callback = delegate (WindowResponse.Reply rep)
		{
			if (rep == WindowResponse.Reply.Yes)
			{
				// 交換を実行
				this.Connection_Exchange(exchange_data.drawing_type, exchange_data.drawing_id, num);
			}
		};

		DialogMessage.Open(
				data,
				null,
				callback
			);
	}

	/// <summary>
	/// 処理.
	/// </summary>
	private void Connection_Exchange(int drawing_type, int drawing_id,int num)
	{
		System.Action<bool, ServerWebResponse> CallBack = (bool success, ServerWebResponse response) =>
		{
			if(success)
			{
				// 図面の個数を減算
				bool need_reset = false;
				// The response body is not read; the matching item's count is reduced by num and
				// clamped at zero.
				foreach (SvItemData item in UserDataManager.Items[drawing_type].Values)
				{
					if (item.id == drawing_id)
					{
						item.num -= num;
						if (item.num <= 0)
						{
							// なくなっちゃった時は初期化：交換可能な図面がなくなっている可能性がある
							item.num = 0;
							need_reset = true;
						}
						break;
					}
				}

				// Reaching zero rebuilds the whole list so the item drops out. Otherwise only the
				// visible cell for that drawing, if any, gets its count and buttons redrawn, which
				// also recomputes the capped multiple count.
				if (need_reset)
				{
					// 図面リストを作り直す
					this.m_drawing_list	= null;
					this.SetList(null);
				}
				else
				{
					// リロード
					foreach (DrawingCell cell in this.m_drawing_list )
					{
						if( cell.cell != null && cell.item_data.category == drawing_type && cell.item_data.id == drawing_id)
						{
							cell.cell.SetNumMultiply(cell.item_data.num);
							this.SetCellButton(cell.cell, cell.item_data);
							break;
						}

					}
				}


				// Exchanged waits one frame before calling the stored callback.
				this.StartCoroutine(this.Exchanged());
				
			}
		};
		
		this.m_connector.Request(GameExchageDockyardPointRequest.Create(drawing_type, drawing_id, num), CallBack);
	}

	private System.Collections.IEnumerator Exchanged()
	{
		yield return null;
		
		if (this.EventExchanged != null)
		{
			this.EventExchanged.Invoke();
		}
	}

	/// <summary>
	/// 指定されたスクロールイベント.
	/// </summary>
	private void ScrollOutEvent(int index, Transform parent)
	{
		// Drops the reference so later refreshes skip rows no longer shown.
		this.m_drawing_list[index].cell = null;
	}
}
