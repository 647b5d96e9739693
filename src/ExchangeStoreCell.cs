/*
 * One row of the exchange store list. DisplayItem fills the name, stock text, reward icon and cost
 * slots from a server lineup entry. Update then polls that entry every frame so the row follows
 * the clock. GetItemState ranks the entry into a single state, and UpdateState switches the period
 * and reset badges and the exchange button to match it. Setup binds the exchange click and then
 * displays, while Refresh only redisplays. The list owner also calls the static IsActive and
 * GetItemState to filter entries before any cell exists.
 */
using UnityEngine;

//ItemState.OUT_OF_STOCK>>在庫切れのアイテム
//ItemState.WAIT_FOR_STOCK>>「在庫補充待ち」を表示し交換ボタンを無効化したアイテム。

public class ExchangeStoreCell : MonoBehaviour
{

	/// <summary>
	/// GetItemState checks EXPIRED first, then WAIT_FOR_STOCK, OUT_OF_STOCK and ACTIVE_WITH_PERIOD,
	/// and falls back to ACTIVE; the first three disable the exchange button.
	/// </summary>
	public enum ItemState
	{
		ACTIVE,
		ACTIVE_WITH_PERIOD,
		WAIT_FOR_STOCK,
		OUT_OF_STOCK,
		EXPIRED
	}

	[SerializeField] UILabel m_item_name = null;
	[SerializeField] UILabel m_item_stock_num = null;
	[SerializeField] UITexture m_item_icon = null;
	[SerializeField] UILabel m_item_num_label = null;
	[SerializeField] ItemIcon m_item_item_icon = null;
	[SerializeField] CrewIcon m_crew_item_icon = null;
	[SerializeField] GameObject[] m_material_icons = null;
	[SerializeField] UILabel[] m_material_labels = null;
	[SerializeField] ItemIcon[] m_material_item_icons = null;
	[SerializeField] GameObject[] m_material_plus_label = null;
	[SerializeField] UIButton m_exchange_button = null;
	[SerializeField] GameObject m_reset = null;
	[SerializeField] UILabel m_reset_label = null;
	[SerializeField] GameObject m_period = null;
	[SerializeField] UILabel m_period_label = null;

	SvUserExchangeShopLineup m_lineup = null;

	/// <summary>
	/// Last state applied by UpdateState; Update compares against it so widgets are rewritten only
	/// on a change. DisplayItem applies its state unconditionally, so this ACTIVE default cannot
	/// mask the first update.
	/// </summary>
	ItemState m_state = ItemState.ACTIVE;

	void Start()
	{
	}

	void Update()
	{
		// With no lineup yet, both badges stay hidden and nothing else runs.
		if (m_lineup == null)
		{
			m_reset.SetActive(false);
			m_period.SetActive(false);
			return;
		}

		ItemState state = GetItemState(m_lineup);
		if (state != m_state)
		{
			UpdateState(state);
		}

		//残り時間の更新
		if (state == ItemState.ACTIVE_WITH_PERIOD)
		{
			// Time left is sell_end minus the current time, recomputed every frame so the
			// countdown ticks even while the state is unchanged.
			m_period_label.text = string.Format(Localization.Get("EXCHANGE_STORE_EXPIRE_DATE"), CommonUtil.GetTimeLeftMessage(m_lineup.sell_end - TimeManager.CurrentTime));
		}

		//再入荷待ちカウントの更新
		if (state == ItemState.WAIT_FOR_STOCK)
		{
			// UpdateState leaves the reset label text alone for WAIT_FOR_STOCK; this per-frame
			// write is what fills it, with the time until tm_restock.
			m_reset_label.text = string.Format(Localization.Get("EXCHANGE_STORE_RESET_DATE"), CommonUtil.GetTimeLeftMessage(m_lineup.tm_restock - TimeManager.CurrentTime));
		}
	}

	void UpdateState(ItemState state)
	{
		m_state = state;

		//期間限定ラベル
		if (state == ItemState.ACTIVE_WITH_PERIOD || state == ItemState.EXPIRED)
		{
			m_period.SetActive(true);
			// EXPIRED shows a fixed text in the period badge, while ACTIVE_WITH_PERIOD gets an
			// initial countdown that Update keeps current.
			m_period_label.text = state == ItemState.EXPIRED ?
				Localization.Get("EXCHANGE_STORE_EXPIRED") :
				string.Format(Localization.Get("EXCHANGE_STORE_EXPIRE_DATE"), CommonUtil.GetTimeLeftMessage(m_lineup.sell_end - TimeManager.CurrentTime));
		}
		else
		{
			m_period.SetActive(false);
		}

		//終了/売り切れ/在庫補充待ちアイテム
		if (state == ItemState.WAIT_FOR_STOCK)
		{
			m_exchange_button.enabled = false;
			m_reset.SetActive(true);
		}
		else if (state == ItemState.OUT_OF_STOCK)
		{
			m_exchange_button.enabled = false;
			m_reset.SetActive(true);
			m_reset_label.text = Localization.Get("EXCHANGE_STORE_OUT_OF_STOCK");
		}
		else if (state == ItemState.EXPIRED)
		{
			m_exchange_button.enabled = false;
			m_reset.SetActive(true);
			m_reset_label.text = Localization.Get("EXCHANGE_STORE_EXPIRED");
		}
		else
		{
			// ACTIVE and ACTIVE_WITH_PERIOD re-enable the button, so a row redrawn for a different
			// lineup does not stay disabled.
			m_exchange_button.enabled = true;
			m_reset.SetActive(false);
		}
	}

	void DisplayItem(SvUserExchangeShopLineup data)
	{
		m_lineup = data;

		m_item_name.text = ItemUtil.GetItemName(m_lineup.item_type, m_lineup.item_id);

		// A stock_max of 0 or less means unlimited, matching HasStock and OutOfStock; otherwise
		// the label shows stock_num against stock_max, for example 3 of 5.
		if (m_lineup.stock_max > 0)
		{
			m_item_stock_num.text = string.Format(Localization.Get("EXCHANGE_STORE_STOCK_NUM"), m_lineup.stock_num, m_lineup.stock_max);
		}
		else
		{
			m_item_stock_num.text = Localization.Get("EXCHANGE_STORE_SOTCK_INFINITE");
		}

		//獲得アイテム
		SvItemData item = new SvItemData();
		item.category = m_lineup.item_type;
		item.id = m_lineup.item_id;
		item.num = m_lineup.item_num;
		m_item_item_icon.SetItem(item);

		if (m_lineup.item_type == ItemDef.CREW)
		{
			if (m_lineup.crew != null)
			{
				// The crew icon is created the first time a crew reward is shown, placed at the
				// origin under the item icon's parent, and reused afterwards.
				if (m_crew_item_icon == null)
				{
					m_crew_item_icon = CrewIcon.Create();
					m_crew_item_icon.transform.parent = m_item_item_icon.transform.parent;
					m_crew_item_icon.transform.localPosition = Vector3.zero;
					m_crew_item_icon.transform.localScale = Vector3.one;
				}
				m_item_item_icon.gameObject.SetActive(false);
				m_crew_item_icon.gameObject.SetActive(true);
				m_crew_item_icon.SetCrew(m_lineup.crew, false);
			}
			else
			{
				m_item_item_icon.gameObject.SetActive(true);
			}
		}
		else
		{
			m_item_item_icon.gameObject.SetActive(true);
			// The crew icon may never have been created, so it is hidden only if it exists.
			if (m_crew_item_icon != null)
			{
				m_crew_item_icon.gameObject.SetActive(false);
			}
		}

		//消費アイテム
		for (int i = 0; i < m_material_item_icons.Length; ++i)
		{
			// Slots beyond the number of consume points are hidden, not cleared; m_material_labels
			// and m_material_icons must be at least as long as m_material_item_icons.
			if (i < m_lineup.consume_points.Length)
			{
				SvExchangeConsumePoints point = m_lineup.consume_points[i];

				SvItemData tmp = new SvItemData();
				tmp.category = point.point_type;
				tmp.id = point.point_id;
				tmp.num = point.price;
				m_material_item_icons[i].SetItem(tmp);
				m_material_labels[i].text = FormatMaterialNumber(point);
			}
			m_material_icons[i].SetActive(i < m_lineup.consume_points.Length);
		}

		//消費アイテムの数だけプラスマーク消す
		for (int i = 0; i < m_material_plus_label.Length; ++i)
		{
			// One plus mark sits between each pair of costs, so with three consume points marks 0
			// and 1 show; with none the limit is -1 and all are hidden.
			m_material_plus_label[i].SetActive(i < m_lineup.consume_points.Length - 1);
		}

		// Forces the state widgets to match the new lineup even when the computed state equals
		// m_state.
		UpdateState(GetItemState(data));
	}

	string FormatMaterialNumber(SvExchangeConsumePoints point)
	{
		int num = ExchangeStoreUtil.GetOwnItemNum(point);
		// The #,0 format adds group separators, so 12345 becomes 12,345 under a culture that
		// groups with commas.
		string num_text = string.Format("{0:#,0}", num);

		string shortage_text = Localization.Get("EXCHANGE_STORE_MAT_SHORTAGE_FMT");

		//消費素材が所持素材に足りない場合の表示
		return ExchangeStoreUtil.HasEnough(point) ? num_text : string.Format(shortage_text, num_text);
	}

	//全更新
	public void Refresh(SvUserExchangeShopLineup data)
	{
		DisplayItem(data);
	}

	public void Setup(SvUserExchangeShopLineup data, EventDelegate.Callback callback)
	{
		// EventDelegate.Set replaces any earlier onClick callback, so a recycled cell does not
		// fire the previous row's handler.
		EventDelegate.Set(m_exchange_button.onClick, callback);
		DisplayItem(data);
	}

	public void Dispose()
	{

	}

	public static bool IsActive(SvUserExchangeShopLineup lineup)
	{
		//終了済みアイテムと在庫切れアイテム以外を表示
		//交換結果のリストにも個数が0になったアイテムが返ってくる16/2/26
		ItemState state = ExchangeStoreCell.GetItemState(lineup);

		// OUT_OF_STOCK and EXPIRED entries are dropped; WAIT_FOR_STOCK entries stay listed with
		// the button disabled.
		return state == ItemState.ACTIVE || state == ItemState.ACTIVE_WITH_PERIOD || state == ItemState.WAIT_FOR_STOCK;
	}

	public static ItemState GetItemState(SvUserExchangeShopLineup lineup)
	{
		// Expiry wins over everything else, so an entry past sell_end shows as EXPIRED even while
		// a restock is pending.
		if (ExchangeStoreUtil.Expired(lineup))
		{
			return ItemState.EXPIRED;
		}

		if (ExchangeStoreUtil.WaitForReset(lineup))
		{
			return ItemState.WAIT_FOR_STOCK;
		}

		if (ExchangeStoreUtil.OutOfStock(lineup))
		{
			return ItemState.OUT_OF_STOCK;
		}

		// A positive sell_end marks a time-limited entry that has not yet passed its end.
		if (lineup.sell_end > 0)
		{
			return ItemState.ACTIVE_WITH_PERIOD;
		}

		return ItemState.ACTIVE;
	}
}
