/*
 * Shows the user's wanted-poster items in a full-screen window and exchanges them for points.
 * Opening the window asks the server for a base value and per-rarity rates. Each poster then
 * becomes a scroll cell whose point value comes from those rates. An exchange runs in stages: a
 * cell button, then a dialog listing the resource tickets the points amount to, then a second
 * dialog showing the stock before and after. Confirming that sends the request, decrements the
 * local count, and either refreshes the visible cell or rebuilds the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LinqWrapper;

public class ScoutListWindow : FullWindowBase 
{
	[SerializeField]
	ScoutListWindow_Drawing m_list_drawing;

	[SerializeField]
	UILabel m_title_label;

	public static ScoutListWindow Create()
    {
		// Loads the prefab as content inside a full window on the UI dialog panel layer.
		ScoutListWindow window = (ScoutListWindow)CreateContentAndFullWindow(
			"Assets/Resources/Prefabs/Interfaces/Dockyard/item_scout_list.prefab",
			PANEL_TYPE.UI_DIALOG
		);
        return window;
    }

	public void OpenWindow()
	{
		// The window is opened before the request is sent, so the list is filled only when the
		// server response arrives.
		OpenScoutListWindow();

		CreateList();

		m_title_label.text = Localization.Get("GUILLOTIN_POINT_EXCHANGE_DRAWING_TITLE");
	}

	void CreateList()
	{
		var connector = new ConnectBase();

		connector.Request(
			GameGetWantedListRequest.Create(),
			(bool success, ServerWebResponse resp) => {
				var result = (GameGetWantedListResponse)resp;
				if(success){
					// Rates must be stored before SetList, because SetList computes every cell's
					// point value from exchange_rate.
					m_list_drawing.SetRate(result.base_value, result.rate);
					m_list_drawing.SetList();
				}
			}
		);
	}

	public void OpenScoutListWindow()
	{
		SetActiveFullWindow(true);
		SetDelegate();

		m_full_window.m_hint_button.SetPlaceID( HintPlacementDef.GUILLOTINE );
		Open();
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		// The full window is destroyed on close.
		DestroyFullWindow();
	}
}

public class ScoutListWindow_Drawing : MonoBehaviour
{
	/// <summary>
	/// A single connector is kept for every exchange request sent from this list.
	/// </summary>
	private ConnectBase m_connector = new ConnectBase();

	/// <summary>
	/// Pairs a poster with its point value per item and the cell currently showing it. The cell is
	/// null while the entry is scrolled out of view.
	/// </summary>
	public class DrawingCell{
		public SvItemData item_data;
		public ItemBoxCell cell;
		public int value;
	}

	/// <summary>
	/// Key 0 holds the base value from SetRate, and every other key is a rarity mapped to its
	/// multiplier.
	/// </summary>
	public Dictionary<int, float> exchange_rate = new Dictionary<int, float>();

	[SerializeField]
	private UIDynamicContent m_content;

	[SerializeField]
	private UILabel m_none_label;

	/// <summary>
	/// Built once and reused by later SetList calls. Setting it to null forces a rebuild.
	/// </summary>
	private List<DrawingCell> m_drawing_list;

	private Action EventExchanged;

	public void SetList(Action exchanged = null)
	{
		// A null argument keeps any callback stored earlier.
		if(exchanged != null){
			EventExchanged = exchanged;
		}

		var items = GetWantedPosters();

		if(m_drawing_list == null){
			m_drawing_list = new List<DrawingCell>();
			foreach(var data in items){
				// Posters with a count of zero or less get no entry.
				if(data.num <= 0){ continue; }
				var drawing = new DrawingCell();
				drawing.item_data = data;
				drawing.value = CalcExchangeRate(ItemUtil.GetItemRarity(data.category, data.id));
				m_drawing_list.Add(drawing);
			}
		}

		if(m_drawing_list.Count == 0){
			m_none_label.text = Localization.Get("GUILLOTIN_NO_DRAWING");
		}
		// The "no drawings" label is visible only when the list is empty.
		m_none_label.gameObject.SetActive(m_drawing_list.Count == 0);

		// The dynamic content creates one slot per entry and calls ScrollInEvent and
		// ScrollOutEvent as slots enter and leave view.
		m_content.Initialize(m_drawing_list.Count, ScrollInEvent, ScrollOutEvent);
	}

	SvItemData[] GetWantedPosters()
	{
		Dictionary<int, SvItemData> items = UserDataManager.GetItemDatas(ItemDef.HERO_WANTED_POSTER);

		// With no poster dictionary, the result is an empty array.
		if(items == null){
			return new SvItemData[0];
		}

		var result = Linq.Where(items.Values, i => i.num != 0);

		return Linq.ToArray(result);
	}

	void ScrollInEvent(int index, Transform parent)
	{
		// The binding is cleared first, so a slot with no ItemBoxCell leaves the entry unbound.
		m_drawing_list[index].cell = null;

		if(parent.childCount > 0){
			// The ItemBoxCell is read from the slot transform itself, and only after it has at
			// least one child.
			var cell = parent.GetComponent<ItemBoxCell>();
			if(cell != null){
				SvItemData data = m_drawing_list[index].item_data;

                cell.Init();
                cell.SetItem(data);
				cell.SetName(ItemUtil.GetItemName(data.category, data.id));

				ItemIcon icon = IconBase.Create<ItemIcon>(IconType.Item);
				icon.SetItem(data);
				icon.SetButtonStyle(false);
				icon.Extend_TouchInfoFrame();
				cell.SetIcon(icon);
				cell.SetNumMultiply(data.num);

				// 交換ボタン
				SetCellButton(cell, m_drawing_list[index]);
				// Kept so Connection_Exchange can refresh this cell after an exchange.
				m_drawing_list[index].cell = cell;
			}
		}

	}

	void SetCellButton(ItemBoxCell cell, DrawingCell draw)
	{
		SvGuillotineExchageData ex_data = new SvGuillotineExchageData();
		ex_data.point = draw.value;
		ex_data.poster_data = draw.item_data;

		// This define caps how many posters the multiple-exchange button trades at once.
		int ticket_max = (int)BaseDataManager.GetDefineData( DefineDataType.GUILLOTINE_EXCHANGING_MAX );

		if(ex_data != null){
			string label1 = string.Format(Localization.Get("GUILLOTINE_EXCHANGE_SINGLE"), SimFunc.GetResourcesStr(ex_data.point));
			// The count is the smaller of stock and cap. For example, 7 posters with a cap of 5 at
			// 300 points each gives a label for 5 posters and 1500 points.
			int ex_count = draw.item_data.num;
			if (ex_count >= ticket_max){
				ex_count = ticket_max;
			}
			
			string label2 = string.Format(Localization.Get("GUILLOTINE_EXCHANGE_MULTIPLE"),
				ex_count, SimFunc.GetResourcesStr(ex_data.point * ex_count));

			UIEventListener.VoidDelegate onClick1 = delegate(GameObject go) {
				ExchangeDesignDrawing(ex_data, 1);
			};

			UIEventListener.VoidDelegate onClick2 = null;
			// When only one poster can be exchanged, the second button gets a null handler.
			if (ex_count > 1) {
				onClick2 = delegate(GameObject go) {
					ExchangeDesignDrawing(ex_data, ex_count);
				};
			}
			cell.SetButtonTwo(label1, onClick1, label2, onClick2);
			cell.m_button_2_l_text.overflowMethod = UILabel.Overflow.ShrinkContent;
			cell.m_button_2_r_text.overflowMethod = UILabel.Overflow.ShrinkContent;
		}
		else{
			cell.DisableButton();
			cell.SetButtonText(Localization.Get("GUILLOTIN_POINT_CANT_EXCHANGE"));
		}
	}

	/// <summary>
	/// デザイン図交換
	/// </summary>
	void ExchangeDesignDrawing(SvGuillotineExchageData exchange_data, int num)
	{
		int c1=0, c2=0, c3=0;
		// CalcTicket breaks the total into tickets. For example, 12345 gives one 10000 ticket, two
		// 1000 tickets and three 100 tickets, and the 45 below 100 is not listed.
		CalcTicket(exchange_data.point * num, ref c1, ref c2, ref c3);
		if (exchange_data == null) {
			return;
		}

		string item_name = ItemUtil.GetItemName(exchange_data.poster_data.category, exchange_data.poster_data.id);

		int point = exchange_data.point * num;
		string text_header = string.Format( Localization.Get("GUILLOTINE_DIALOG_MESSEAGE1"), item_name, num ) + "\n\n";
		string text_tickets = "";
		// Ticket lines are listed from the largest denomination down, and a denomination with a
		// count of zero is left out.
		if (c3 > 0) {
			text_tickets += string.Format(Localization.Get("GUILLOTINE_DIALOG_MESSEAGE2"), Localization.Get("ITEM_FOOD_RESOURCE_TICKET_10000"), c3);
		}
		if (c2 > 0) {
			text_tickets += string.Format(Localization.Get("GUILLOTINE_DIALOG_MESSEAGE2"), Localization.Get("ITEM_FOOD_RESOURCE_TICKET_1000"), c2);
		}
		if (c1 > 0) {
			text_tickets += string.Format(Localization.Get("GUILLOTINE_DIALOG_MESSEAGE2"), Localization.Get("ITEM_FOOD_RESOURCE_TICKET_100"), c1);
		}

		string text_footer = string.Format( Localization.Get("GUILLOTINE_DIALOG_MESSEAGE3"), SimFunc.GetResourcesStr( exchange_data.point * num ) );
		string final_text = text_header + text_tickets + text_footer;

		UIDialogData data = new UIDialogData(
			Localization.Get( "GUILLOTIN_EXCHANGE_CONFIRM_TITLE" ),
			final_text,
			DialogBase.Type.YesNo,
			Localization.Get( "GUILLOTIN_POINT_EXCHANGE_CONFIRM_BUTTON_TEXT" ),
			Localization.Get( "GUILLOTIN_POINT_EXCHANGE_CONFIRM_BUTTON_CANCEL" )
		);

		DialogMessage.Open(
			data, null,
			(WindowResponse.Reply rep) => {
				if(rep == WindowResponse.Reply.OK){
					// OK here only opens the second confirmation; the request is sent from
					// OpenConfirmWindow.
					OpenConfirmWindow(exchange_data, num);
				}
			},
			true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true
			);
	}

	void OpenConfirmWindow(SvGuillotineExchageData exchange_data, int num)
	{
		if(exchange_data == null){
			return;
		}

		string item_name = ItemUtil.GetItemName(exchange_data.poster_data.category, exchange_data.poster_data.id);

		string confirm_text = string.Format(Localization.Get( "GUILLOTINE_DIALOG_MESSEAGE6" ), item_name,  num) + "\n\n";
		// Shows the current stock and the stock after the exchange. For example, 7 posters with 5
		// exchanged shows 7 and 2.
		confirm_text += string.Format(Localization.Get( "GUILLOTINE_DIALOG_MESSEAGE4" ), exchange_data.poster_data.num, (exchange_data.poster_data.num - num) ) + "\n";
		// The poster's id is used directly as the key into heroList to read that hero's
		// wanted_poster value.
		confirm_text += string.Format(Localization.Get( "GUILLOTINE_DIALOG_MESSEAGE5" ), item_name, BaseDataManager.GetBaseData().heroList[exchange_data.poster_data.id].wanted_poster);


		UIDialogData data = new UIDialogData(
			Localization.Get( "GUILLOTIN_EXCHANGE_CONFIRM_TITLE" ),
			confirm_text,
			DialogBase.Type.YesNo,
			Localization.Get( "GUILLOTIN_POINT_EXCHANGE_CONFIRM_BUTTON_TEXT" ),
			Localization.Get( "GUILLOTIN_POINT_EXCHANGE_CONFIRM_BUTTON_CANCEL" )
		);

		DialogMessage.Open(
			data, null,
			(WindowResponse.Reply rep) => {
				if(rep == WindowResponse.Reply.OK){
					Connection_Exchange(exchange_data.poster_data.category, exchange_data.poster_data.id, num);
				}
			},
			true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true
			);

	}

	void Connection_Exchange(int drawing_type, int drawing_id, int num)
	{
		m_connector.Request(
			GameExchangeWantedPosterRequest.Create(drawing_type, drawing_id, num),
			(bool success, ServerWebResponse response) => {
				if(success){
					SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("GUILLOTIN_EXCHANGED"), ColorType.InstMessage_Accept);

					bool empty_item = false;
					// item_list から交換した数を減らす
					foreach(var temp in UserDataManager.Items[drawing_type].Values){
						if(temp.id == drawing_id){
							// The local count is reduced by the number exchanged and floored at 0.
							// Reaching 0 marks the poster as used up.
							temp.num -= num;
							if(temp.num <= 0){
								temp.num = 0;
								empty_item = true;
							}
							break;
						}
					}

					// A used-up poster makes the whole list rebuild from current item data, which
					// drops it. Otherwise only the matching visible cell is updated, including its
					// buttons, because the exchangeable count depends on the stock.
					if(empty_item){
						m_drawing_list = null;
						SetList();
					}
					else{
						foreach(var item in m_drawing_list){
							// An entry that is out of view has no cell, so it is set up again the
							// next time ScrollInEvent binds it.
							if(item.cell != null && item.item_data.category == drawing_type && item.item_data.id == drawing_id){
								item.cell.SetNumMultiply(item.item_data.num);
								SetCellButton(item.cell, item);
								break;
							}
						}
					}
				}
			},
			false, true
			);
	}

	/// <summary>
	/// 交換率を検索　
	/// </summary>
	/// <param name="rank">The rank.</param>
	/// <returns></returns>
	int CalcExchangeRate(int rank)
	{
		// Reads the base value at key 0 and multiplies it by the rarity's rate. If SetRate has not
		// stored either key, the dictionary indexer throws. For example, a base of 1000 and a rate
		// of 1.5 gives 1500 before rounding.
		float rate = exchange_rate[0];

		//レートテーブル計算式
		rate *= exchange_rate[rank];
		// The result is passed through Utility.Rounding twice, with 1 and then 2, and is then
		// truncated to int.
		rate = Utility.Rounding( rate, 1 );
		rate = Utility.Rounding( rate, 2 );

		return (int)rate;
	}

	/// <summary>
	/// A値から、100A図書券, 1000A図書券, 10000A図書券にチケットを変換
	/// </summary>
	/// <param name="value"></param>
	/// <param name="num_100"></param>
	/// <param name="num_1000"></param>
	/// <param name="num_10000"></param>
	void CalcTicket(int value, ref int num_100, ref int num_1000, ref int num_10000)
	{
		// 扱いやすくなるように保存しておく.
		int v = value;

		//10000で割れるだけ割る
		num_10000 = v / 10000;
		//剰余を求める
		v %= 10000;
		//1000で割れるだけ割る
		num_1000 = v / 1000;
		//剰余を求める
		v %= 1000;
		//100で割れるだけ割る
		num_100 = v / 100;
	}

	/// <summary>
	/// 基点値セット
	/// </summary>
	/// <param name="base_value"></param>
	public void SetRate(int base_value, SvGuillotineExchangeRate[] rate)
	{

		exchange_rate[0] = base_value;

		// Rarities are written over existing keys, not cleared first, so keys stored by an earlier
		// call remain.
		foreach (var r in rate) {
			exchange_rate[r.rarity] = r.rate;
		}

	}

	IEnumerator Exchanged()
	{
		// Waits one frame before invoking the stored exchanged callback.
		yield return null;

		if(EventExchanged != null){
			EventExchanged();
		}
	}

	void ScrollOutEvent(int index, Transform parent)
	{
		// Unbinding here stops a later exchange refresh from writing into a slot that has been
		// recycled.
		m_drawing_list[index].cell = null;
	}
}
