/*
 * Main controller of the exchange store scene. InitUI builds the item and crew info windows, the
 * top bar and the dynamic list, binds the tab buttons and loads the starting tab. Load requests
 * that tab's lineup, Setup filters and sorts it into m_lineups, and the list callbacks hand
 * entries to ExchangeStoreCell rows. Clicking a row opens the item or crew window, and a positive
 * reply runs Exchange. Exchange checks locally, requests the purchase, patches m_lineups and local
 * item counts, and refreshes the list once the result dialog is dismissed.
 */
using System;
using UnityEngine;

/// <summary>
/// メイン
/// </summary>
public class ExchangeStoreUI : MonoBehaviour
{
	public enum Tab
	{
		NOMAL,
		LEAGUE,
		EVENT,
		GACHA,
		SHIP,
	}

	/// <summary>
	/// Added to the tab index to form the lineup request id, so LEAGUE (1) requests 6.
	/// </summary>
	const int TAB_OFFSET = 5;

	//アイテムサイズ固定なのでアタッチメントポイントを参照してない
	[SerializeField] protected UIDynamicContent m_list = null;
	[SerializeField] UIScrollView m_scroll_view = null;
	[SerializeField] UIScrollBar m_scroll_bar = null;
	/// <summary>
	/// Indexed by Tab value, so both arrays need at least one entry per tab.
	/// </summary>
	[SerializeField] protected UIButton[] m_tab_buttons = null;
	[SerializeField] protected UIToggle[] m_tab_toggles = null;

	Tab m_current_tab;
	
	//ウィンドウとか
	protected FullWindow	bar_top = null;
	protected ItemInfoWindow m_item_window = null;
	protected SimpleCrewInfoWindow m_crew_window = null;

	//ロード完了
	bool m_loaded = false;
	/// <summary>
	/// Filtered, sorted lineup that the list reads by index; Exchange replaces entries in place.
	/// </summary>
	SvUserExchangeShopLineup[] m_lineups = null;

	private ConnectBase m_Connector = new ConnectBase();

	void Awake()
	{
		StaticManager.Push(gameObject);
	}

	void OnDestroy()
	{
		StopAllCoroutines();
		StaticManager.Pop(gameObject);
	}

	public bool IsLoadFinished()
	{
		return m_loaded;
	}

	/// <summary>
	/// UI初期化
	/// </summary>
	public virtual void InitUI()
	{
		m_item_window = ItemInfoWindow.Create(null, false, true, "Assets/Resources/Prefabs/Interfaces/ExchangeStore/item_info_window_exchange_store.prefab");
		m_crew_window = SimpleCrewInfoWindow.Create(null, false);

		m_crew_window.SetButtonTextOneLine(Localization.Get("EXCHANGE_STORE_EXCHANGE"));
		
		GameObject bar_top_ = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Common/common_full_window.prefab", this.transform, "bar_top");
		bar_top = bar_top_.GetComponent<FullWindow>();
		bar_top.BgVisible = false;
		bar_top.CloseButtonDelegate = OnClick_BackScene;

		// The list starts empty and Setup later sets its count; the three callbacks bind, release
		// and redraw rows by index into m_lineups.
		m_list.Initialize(0, ScrollInEvent, ScrollOutEvent, 0, RefreshEvent);

		foreach (Tab type in Enum.GetValues(typeof(Tab)))
		{
			// Each closure gets its own copy of the tab value.
			Tab tmp = type;
			EventDelegate.Set(m_tab_buttons[(int)type].onClick, () => OnClick_Tab(tmp));
		}

		// TabSelect only sets the toggles; ChangeTab performs the actual load.
		TabSelect(ExchangeStoreMain.s_tab);
		ChangeTab(ExchangeStoreMain.s_tab);
	}

	/// <summary>
	/// Runs only for a successful reply that matches the current tab.
	/// </summary>
	void Setup(GameGetUserExchangeShopLineupResponse response)
	{
		//現在時刻を残り時間に使うので定期更新が必要 TimeManager.CurrentTimeデータにはいらない
		long cur = TimeManager.CurrentTime;

		//交換所で交換したアイテムも帰ってくるので0個のアイテムは除外
		m_lineups = Array.FindAll(response.exchange_items, item => ExchangeStoreCell.IsActive(item));

		//lineup_idで降順ソート
		Array.Sort(m_lineups, (a, b) => b.lineup_id - a.lineup_id);

		//リストコンポーネントにアイテム数と幅をセット
		m_list.Reset(m_lineups.Length);
		m_list.RefreshItem();
	}

	protected void ChangeTab(Tab tab)
	{
		// The tab is recorded before the request so that Load's reply check compares against it.
		m_current_tab = tab;
		Load(tab);
	}

	Tab GetCurrentTab()
	{
		return m_current_tab;
	}

	void TabSelect(Tab tab)
	{
		for (int i = 0; i < m_tab_toggles.Length; ++i)
		{
			m_tab_toggles[i].value = (i == (int)tab);
		}
	}

	void Refresh()
	{
		m_list.RefreshItem();
	}
	//=========================================================================
	//サーバ通信
	public void Load(Tab tab)
	{
		// m_loaded stays false if the request fails or a tab change discards the reply, so
		// IsSceneLoadCompleted waits for a matching reply.
		m_loaded = false;
		// The response for a tab is checked against the current tab, so a slow reply is ignored
		// once the tab has changed.
		m_Connector.Request(GameGetUserExchangeShopLineupRequest.Create((int)tab + TAB_OFFSET),
			(bool success, ServerWebResponse response) =>
			{
				if (success && tab == m_current_tab)
				{
					GameGetUserExchangeShopLineupResponse resp = (GameGetUserExchangeShopLineupResponse)response;
					Setup(resp);
					m_loaded = true;
				}
			});
	}

	void Exchange(SvUserExchangeShopLineup data)
	{
		// A failing check has already opened its own dialog; both info windows are closed so that
		// only this dialog remains.
		if (!CanExchange(data))
		{
			m_item_window.Close();
			m_crew_window.Close();
			return;
		}

		//10/23 ローカルで在庫チェックしてからサーバに送信
		m_Connector.Request(GamePurchaseExchangeShopItemRequest.Create(data.lineup_id),
			(bool success, ServerWebResponse response) =>
			{
				if (success)
				{
					GamePurchaseExchangeShopItemResponse resp = (GamePurchaseExchangeShopItemResponse)response;

					//交換アイテムを在庫に反映
					for (int i = 0; i < m_lineups.Length; ++i)
					{
						// Every entry with the returned lineup_id is replaced by the server's
						// copy, so the next redraw uses it.
						if (m_lineups[i].lineup_id == resp.result.lineup_id)
						{
							m_lineups[i] = resp.result;
						}
					}

					//サーバ側の処理時間でズレるからRefreshしない

					//消費した素材をローカルで引く
					SubMaterial(data.consume_points);

					//メッセージ表示
					m_item_window.Close();
					m_crew_window.Close();
					// The list is redrawn only when the result dialog's button is pressed, through
					// the callback in ShowResultDialog.
					ShowResultDialog();
				}
			});
	}

	void SubMaterial(SvExchangeConsumePoints[] points)
	{
		for (int i = 0; i < points.Length; ++i)
		{
			//レベルなどのパラメータを引く処理は必要ない
			if (!CommonUtil.IsParameter(points[i].point_type))
			{
				// Each price is subtracted from the cached count, indexed by point_type and then
				// point_id.
				UserDataManager.Items[points[i].point_type][points[i].point_id].num -= points[i].price;
			}
		}
	}
	//=========================================================================
	//イベント
	void OnClick_BackScene(GameObject go)
	{
		SceneManager.BackScene();
    }

	protected void OnClick_Tab(Tab type)
	{
		// Clicking the active tab does not reload it.
		if (GetCurrentTab() == type)
		{
			return;
		}
		ChangeTab(type);
	}

	void OnClick_Exchange(SvUserExchangeShopLineup lineup)
	{
		if (lineup != null)
		{
			switch (lineup.item_type)
			{
				// Only CREW with a crew record opens the crew window. A CREW entry without a
				// record does nothing, and every other type, including UNIQ_CREW and CREW_LEGEND,
				// uses the item window.
				case ItemDef.CREW:
					{
						if (lineup.crew != null)
						{
							m_crew_window.SetCrew(lineup.crew);
							m_crew_window.SetTitle(ItemUtil.GetItemName(lineup.item_type, lineup.item_id));
							// The handler is reassigned on each open, so a positive reply
							// exchanges the lineup that was clicked last.
							m_crew_window.eventWindowResponse = (reply, window) =>
							{
								if (reply == WindowResponse.Reply.POSITIVE)
								{
									Exchange(lineup);
								}
							};
							m_crew_window.Open();
						}
					}
					break;
				default:
					{
						m_item_window.SetItem(lineup.item_type, lineup.item_id, lineup.item_num);
						m_item_window.eventWindowResponse = (reply, window) =>
						{
							if (reply == WindowResponse.Reply.POSITIVE)
							{
								Exchange(lineup);
							}
						};
						m_item_window.Open();
					}
					break;
			}
		}
	}

	bool CanExchange(SvUserExchangeShopLineup lineup)
	{
		// Checks run in order (materials, stock, crew room, expiry, restock wait) and stop at the
		// first failure, so only one dialog shows.
		if (!ExchangeStoreUtil.HasEnoughMaterials(lineup.consume_points))
		{
			ExchangeStoreUtil.OpenConfirmDialog(
				Localization.Get("EXCHANGE_STORE_DIALOG_MAT_SHORTAGE_TITLE"),
				Localization.Get("EXCHANGE_STORE_DIALOG_MAT_SHORTAGE_TXT"),
				Localization.Get("EXCHANGE_STORE_DIALOG_CONFIRM_BUTTON"));
			return false;
		}
		else if (!ExchangeStoreUtil.HasStock(lineup))
		{
			ExchangeStoreUtil.OpenConfirmDialog(
				Localization.Get("EXCHANGE_STORE_DIALOG_STOCK_SHORTAGE_TITLE"),
				Localization.Get("EXCHANGE_STORE_DIALOG_STOCK_SHORTAGE_TXT"),
				Localization.Get("EXCHANGE_STORE_DIALOG_CONFIRM_BUTTON"));
			return false;
		}
		else if (!ExchangeStoreUtil.CanGetNewCrew(lineup))
		{
			ExchangeStoreUtil.OpenConfirmDialog(
				Localization.Get("EXCHANGE_STORE_DIALOG_CREW_OVERFLOW_TITLE"),
				Localization.Get("EXCHANGE_STORE_DIALOG_CREW_OVERFLOW_TXT"),
				Localization.Get("EXCHANGE_STORE_DIALOG_CONFIRM_BUTTON"));
			return false;
		}
		else if (ExchangeStoreUtil.Expired(lineup))
		{
			ExchangeStoreUtil.OpenConfirmDialog(
				Localization.Get("EXCHANGE_STORE_DIALOG_EXPIRED_TITLE"),
				Localization.Get("EXCHANGE_STORE_DIALOG_EXPIRED_TXT"),
				Localization.Get("EXCHANGE_STORE_DIALOG_CONFIRM_BUTTON"));
			return false;
		}
		else if (ExchangeStoreUtil.WaitForReset(lineup))
		{
			ExchangeStoreUtil.OpenConfirmDialog(
				Localization.Get("EXCHANGE_STORE_DIALOG_WAIT_RESET_TITLE"),
				Localization.Get("EXCHANGE_STORE_DIALOG_WAIT_RESET_TXT"),
				Localization.Get("EXCHANGE_STORE_DIALOG_CONFIRM_BUTTON"));
			return false;
		}
		return true;
	}

	void ShowResultDialog()
	{
		//未受取報酬アイコンの更新がScrollViewのMove()後に起こって再取得できないのでPositiveコールバック
		UIDialogData data = new UIDialogData(
			Localization.Get("EXCHANGE_STORE_DIALOG_RESULT_TITLE"),
			Localization.Get("EXCHANGE_STORE_DIALOG_RESULT_TXT"),
			DialogBase.Type.Confirm,
			Localization.Get("EXCHANGE_STORE_DIALOG_CONFIRM_BUTTON"),
			string.Empty);
		// Refresh redraws rows from m_lineups, which Exchange has already patched.
		DialogMessage.Open(data, () => Refresh());
	}
	//=========================================================================
	//リストイベント
	protected void ScrollInEvent(int index, Transform go)
	{
		ExchangeStoreCell lineup = go.GetComponent<ExchangeStoreCell>();
		// The click closure reads m_lineups[index] at click time, so it sees any entry Exchange
		// replaced after binding.
		lineup.Setup(m_lineups[index], () => OnClick_Exchange(m_lineups[index]));
	}

	protected void ScrollOutEvent(int index, Transform go)
	{
		ExchangeStoreCell lineup = go.GetComponent<ExchangeStoreCell>();
		lineup.Dispose();
	}

	protected void RefreshEvent(int index, Transform go)
	{
		ExchangeStoreCell lineup = go.GetComponent<ExchangeStoreCell>();
		// Redraws the row without rebinding its click handler.
		lineup.Refresh(m_lineups[index]);
	}
}
