/*
 * Runs a scout shop screen built on PubShopUIBase. It loads the background and the base setup,
 * then asks the server for the user's scout lineup and fills the grid with premium items, lineup
 * entries and wanted posters. OnClicked_Cell opens a hero, crew or item window for the clicked
 * cell, and that window's response starts a purchase or an exchange. A wanted poster with too few
 * copies offers a jump to a quest instead. The reset button confirms a campaign-discounted gem
 * cost and then replaces the lineup cells. need_reset_gem and tmp_jump_quest carry values from
 * server replies and clicks to the later dialog and window callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LinqWrapper;

public class ScoutUI : PubShopUIBase
{
	[SerializeField]
	private UIEventListener		m_reset_btn;

	[SerializeField]
	private UILabel				m_refresh_time;

	[SerializeField]
	private CampaignPartsBase	reset_campagin;

	public bool develop;
	private ConnectBase		m_connector = new ConnectBase();
	private int				need_reset_gem = 0;
	private SvQuestData		tmp_jump_quest = null;

	/// <summary>
	/// Hides the reset button and refresh label so they can't be seen or clicked before Start has
	/// finished loading.
	/// </summary>
	private void Awake()
	{
		m_reset_btn.gameObject.SetActive(false);

		m_refresh_time.gameObject.SetActive(false);
		m_refresh_time.text = string.Empty;
	}

	/// <summary>
	/// Order matters: the background and base setup finish first, then the controls are shown and
	/// wired, and the lineup request is sent last.
	/// </summary>
	protected override IEnumerator Start()
	{
		yield return StartCoroutine(LoadBg());
		yield return StartCoroutine(base.Start());

		m_reset_btn.gameObject.SetActive(true);

		m_refresh_time.gameObject.SetActive(true);

		m_reset_btn.onClick = OnClicked_Reset;

		Connection_GetUnitLineup();
	}

	/// <summary>
	/// Merges the two wanted-poster item groups by id, drops entries with num 0 and sorts by the
	/// hero's init_rarity, highest first. For example, posters for heroes of rarity 3 and 5 come
	/// back as 5, then 3. If both groups are null the result is an empty array. Every remaining id
	/// must be a key in heroList, because it is read through the dictionary indexer.
	/// </summary>
	private SvItemData[] GetWantedPosters()
	{
		Dictionary<int, SvItemData> wanted_colum		= UserDataManager.GetItemDatas(ItemDef.HERO_WANTED_POSTER);
		Dictionary<int, SvItemData> wanted_colum_cy		= UserDataManager.GetItemDatas(ItemDef.HERO_WANTED_POSTER_LEGEND);

		if (wanted_colum == null && wanted_colum_cy == null)
		{
			return new SvItemData[0];
		}

		Dictionary<int, SvItemData> tmp_wanted_colum = new Dictionary<int, SvItemData>();
		if(wanted_colum != null)
		{
			foreach (KeyValuePair<int, SvItemData> cy_wanted_colum in wanted_colum)
			{
				tmp_wanted_colum.Add(cy_wanted_colum.Key, cy_wanted_colum.Value);
			}
		}
		if(wanted_colum_cy != null)
		{
			foreach (KeyValuePair<int, SvItemData> cy_wanted_colum in wanted_colum_cy)
			{
				// When an id is in both groups, the HERO_WANTED_POSTER entry is kept.
				if(!tmp_wanted_colum.ContainsKey(cy_wanted_colum.Key))
				{
					tmp_wanted_colum.Add(cy_wanted_colum.Key, cy_wanted_colum.Value);
				}
			}
		}

		SvItemData[] posters = tmp_wanted_colum.Values
			.Where(i => i.num != 0)
			.ToArray();

		Dictionary<int, SvHeroData> herolist = BaseDataManager.GetBaseData().heroList;

		posters = posters.OrderByDescending(i =>
			{
				SvHeroData hero = herolist[i.id];
				return hero.init_rarity;
			})
			.ToArray();

		return posters;
	}

	/// <summary>
	/// Rebuilds the grid after a reset. Cells with no data, ITEM-category cells and cells not in
	/// use are destroyed; the surviving cells are re-added with premium cells first, then freshly
	/// built lineup cells, then the other survivors.
	/// </summary>
	private void RefreshLineup(SvUserScoutItemData[] lineup, SvUserCrewData[] crew_data)
	{
		// Lineup entries whose lineup_id is 0 are skipped, both here and in AlignCell.
		lineup = lineup
			.Where(i => i.lineup_id != 0)
			.ToArray();

		// グリッドを切り離し
		m_grid.transform.DetachChildren();

		// CP有料購入アイテムは何もしない＆リセットは常にすべて更新（表示内容が都度変わるため）
		ScoutCell[] need_del_cells = m_cells
			.Where(i => i.data == null || i.data.PurchaseCategory == Scout.PurchaceCategory.ITEM || !i.IsUsing).ToArray();

		foreach (ScoutCell del in need_del_cells)
		{
			GameObject.Destroy(del.gameObject);

			m_cells.Remove(del);
		}

		// セルのロスト破棄
		ScoutCell[] lost_cells = m_cells.ToArray();
		// m_cells is emptied and refilled in the new display order by the loops below.
		m_cells.Clear();

		// 課金セルは最前列
		foreach (ScoutCell lost in lost_cells)
		{
			if (lost.data.PurchaseCategory == Scout.PurchaceCategory.PremiumItem)
			{
				m_cells.Add(lost);

				AddToGrid(lost.gameObject);
			}
			else
			{
				continue;
			}
		}

		// キャンペーン情報を取得
		// 重ねがけはない想定
		SvCampaignData campaign = null;
		// campaign stays null when no SCOUT_GROUP_RATE campaign is running, and
		// SetCellAppearanceCampaign then returns at once.
		CampaignUtil.HasCampaign(out campaign, CampaignTypeDef.SCOUT_GROUP_RATE, 0, 0, 0);

		// リセットセルを再生成
		for (int i = 0; i < lineup.Length; i++)
		{
			ScoutCell cell = CreateCell();

			int index = i;
			Scout.IScoutItem newItem = Scout.ScoutItem_Lineup.New(lineup[index], crew_data);

			cell.BuildCell(newItem);

			SetCellAppearanceCampaign(cell, newItem, campaign);

			AddToGrid(cell.gameObject);
		}

		// 課金以外をグリッドへ再登録
		foreach (ScoutCell i in lost_cells)
		{
			if (i.data.PurchaseCategory != Scout.PurchaceCategory.PremiumItem)
			{
				m_cells.Add(i);

				AddToGrid(i.gameObject);
			}
		}

		// Sizes the board from the grid's real child count, since it now holds both kept and newly
		// built cells.
		CalcBoardSize(m_grid.GetChildList().size);
	}

	/// <summary>
	/// Builds the first grid in this order: premium items, then lineup entries, then wanted
	/// posters. A lineup entry with lineup_id -1 gets a purchased cell. Posters the user already
	/// has enough copies of are placed before the others; for example, a hero needing 10 posters
	/// while the user holds 12 goes in the first group.
	/// </summary>
	private void AlignCell(SvUserScoutItemData[] lineup, SvUserCrewData[] crew_data, SvUserPremiumItemData[] pre_lineup, SvItemData[] wanted)
	{
		lineup = lineup
			.Where(i => i.lineup_id != 0)
			.ToArray();

		// セル総数を計算
		int SellsNum = lineup.Length + pre_lineup.Length + wanted.Length;

		// キャンペーン情報を取得
		// 重ねがけはない想定
		SvCampaignData campaign = null;
		CampaignUtil.HasCampaign(out campaign, CampaignTypeDef.SCOUT_GROUP_RATE, 0, 0, 0);

		// 初回設定
		m_cells = new List<ScoutCell>(SellsNum);

		// 課金アイテムからラインナップ
		foreach (var i in pre_lineup)
		{
			ScoutCell cell = CreateCell();

			AddToGrid(cell.gameObject);

			Scout.IScoutItem newItem = Scout.PremiumShopItem.New(i);

			cell.BuildCell(newItem);

			SetCellAppearanceCampaign(cell, newItem, campaign);
		}

		// 収集アイテムからラインナップ
		foreach (SvUserScoutItemData i in lineup)
		{
			ScoutCell cell = CreateCell();

			AddToGrid(cell.gameObject);

			if (i.lineup_id == -1)
			{
				cell.BuildCell_Purchased();
			}
			else
			{
				Scout.IScoutItem newItem = Scout.ScoutItem_Lineup.New(i, crew_data);

				cell.BuildCell(newItem);

				SetCellAppearanceCampaign(cell, newItem, campaign);
			}
		}

		// A copy, so entries can be removed from it while the loop walks the original array.
		List<SvItemData> L_wanted_ex = new List<SvItemData>(wanted);

		foreach (SvItemData i in wanted)
		{
			Dictionary<int, SvHeroData> herolist = BaseDataManager.GetBaseData().heroList;
			SvHeroData hero = herolist[i.id];
			if(hero.wanted_poster <= i.num)
			{
				ScoutCell cell = CreateCell();
				AddToGrid(cell.gameObject);
				cell.BuildCell(Scout.ScoutItem_WantedPoster.New(i));
				L_wanted_ex.Remove(i);
			}
		}

		// 指名手配
		foreach (SvItemData i in L_wanted_ex)
		{
			ScoutCell cell = CreateCell();

			AddToGrid(cell.gameObject);
			cell.BuildCell(Scout.ScoutItem_WantedPoster.New(i));
		}

		// SellsNum matches the number of cells created, since each premium, lineup and poster
		// entry produces exactly one cell.
		CalcBoardSize(SellsNum);

	}

	/// <summary>
	/// Marks a cell with the campaign appearance only for ITEM-category items whose Category equals
	/// campaign.param2 and whose GroupId equals campaign.param3. The cast assumes ITEM-category
	/// items are ScoutItem_Lineup.
	/// </summary>
	private void SetCellAppearanceCampaign(ScoutCell cell, Scout.IScoutItem item, SvCampaignData campaign)
	{
		if (campaign == null)
		{
			return;
		}

		if (item.PurchaseCategory != Scout.PurchaceCategory.ITEM)
		{
			return;
		}

		Scout.ScoutItem_Lineup castItem = (Scout.ScoutItem_Lineup)item;

		// カテゴリ判別
		if (campaign.param2 != (int)castItem.Category)
		{
			return;
		}

		// リワード詳細が同一かを判定
		if (campaign.param3 != castItem.GroupId)
		{
			return;
		}

		cell.m_campaign_appearance.SetNumber(string.Empty, 0);
	}

	/// <summary>
	/// Chooses and fills the info window by purchase category and then by cell category. Premium
	/// Crew cells and unknown categories return without opening anything. Prices shown on the
	/// button go through CampaignUtil.GetCost with SCOUT_RATE.
	/// </summary>
	protected override void OnClicked_Cell(ScoutCell cell)
	{
		if (cell.data.PurchaseCategory == Scout.PurchaceCategory.WantedPoster)
		{
			Scout.ScoutItem_WantedPoster	item = (Scout.ScoutItem_WantedPoster)cell.data;

			SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[item.ItemId];
			m_current_opening_window = m_hero_window;
			SetHeroInfoWindow(hero_data);

			// The jump quest is kept so OnWindowResponse_WantedPoster can use it after the window
			// answers.
			tmp_jump_quest = DataContainerWindowBase.SetButtonText_WantedPoster(m_current_opening_window, hero_data.id);
			m_current_opening_window.eventWindowResponse = OnWindowResponse_WantedPoster;

		}
		else if (cell.data.PurchaseCategory == Scout.PurchaceCategory.PremiumItem)
		{
			Scout.PremiumShopItem item = (Scout.PremiumShopItem)cell.data;

			ConsumeType resource = ScoutCell.Conv2Enum(item.PointType);
			int price = item.Price;

			switch (cell.Category)
			{
				case ScoutCategoryDef.Hero:
					SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[item.ItemId];
					m_current_opening_window = m_hero_window;
					SetHeroInfoWindow(hero_data);
					break;
				case ScoutCategoryDef.Crew:
					return;
				case ScoutCategoryDef.Item:
					m_item_window.SetItem(item.ItemType, item.ItemId, item.Num);
					m_current_opening_window = m_item_window;
					break;
				default:
					return;
			}

			DataContainerWindowBase.SetButtonText_Scout(m_current_opening_window, cell.Category, resource, CampaignUtil.GetCost(price, CampaignTypeDef.SCOUT_RATE, 0, 0, 0));

			m_current_opening_window.eventWindowResponse =  OnWindowResponse;
		}
		else
		{
			ConsumeType	resource;
			int					price = 0;

			switch (cell.Category)
			{
				case ScoutCategoryDef.Hero:
				case ScoutCategoryDef.StayHero:
				{
					Scout.ScoutItem_Lineup item = (Scout.ScoutItem_Lineup)cell.data;

					SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[(int)item.ParamId];
					m_current_opening_window = m_hero_window;

					resource = item.Resource;
					price = item.Price;

					SetHeroInfoWindow(hero_data);
					break;
				}
				case ScoutCategoryDef.Crew:
				{
					Scout.ScoutSellingItemBase item = (Scout.ScoutSellingItemBase)cell.data;

					m_crew_window.SetCrew(item.UserCrewData);

					resource = item.Resource;
					price = item.Price;

					string crew_name_format = Localization.Get("SCOUT_INFO_WINDOW_TITLE_CREW");
					string crew_name = string.Format(crew_name_format, item.UserCrewData.name);
					m_crew_window.m_window.TitleText = crew_name;

					m_current_opening_window = m_crew_window;
					break;
				}
				case ScoutCategoryDef.Item:
				{
					Scout.ScoutItem_Lineup item = (Scout.ScoutItem_Lineup)cell.data;
					m_item_window.SetItem(item.ItemKind, (int)item.ParamId, item.Num);

					resource = item.Resource;
					price = item.Price;

					m_current_opening_window = m_item_window;
					break;
				}

				default:
					return;
			}

			DataContainerWindowBase.SetButtonText_Scout(m_current_opening_window, cell.Category, resource, CampaignUtil.GetCost(price, CampaignTypeDef.SCOUT_RATE, 0, 0, 0));

			m_current_opening_window.eventWindowResponse =  OnWindowResponse;
		}

		// The cell is stored on the window so the response handlers can read it back from
		// window.Data.
		m_current_opening_window.Data = cell;
		m_current_opening_window.Open();
	}

	/// <summary>
	/// With fewer posters than MaxNum, sets the map area title as the dialog's format string and
	/// offers the quest jump, if a quest was found. With MaxNum or more, it starts the exchange.
	/// </summary>
	private void OnWindowResponse_WantedPoster(WindowResponse.Reply reply, DataContainerWindowBase window)
	{
		var cell = (ScoutCell)window.Data;

		var	data = (Scout.ScoutItem_WantedPoster)cell.data;

		if (data.CurrentNum < data.MaxNum)
		{
			if(tmp_jump_quest != null)
			{
				DialogBase.SetContextFormatStrings(new string[]{DataTableManager.GetData<MapArea>(tmp_jump_quest.area_id).GetTitle()});
				ItemBoxTabWantedPoster.EvalJumpQuestDialog(tmp_jump_quest);
			}
		}
		else
		{
			Connection_Exchange(cell.data);
		}
	}

	private void OnWindowResponse(WindowResponse.Reply reply, DataContainerWindowBase window)
	{
		Connection_Purchase(window);
	}

	/// <summary>
	/// Only the Left reply starts the reset; the cost shown is need_reset_gem after the
	/// SCOUT_RESET_DISCOUNT_RATE campaign.
	/// </summary>
	private void OnClicked_Reset(GameObject go)
	{
		UIDialogData dialog_data = new UIDialogData(
					Localization.Get("SCOUT_RESET_TITLE") ,
					Localization.Get("SCOUT_RESET_CONTEXT"),
					DialogBase.Type.Confirm,
					"<icon=font_gem_icon_32>" + CampaignUtil.GetCost(need_reset_gem, CampaignTypeDef.SCOUT_RESET_DISCOUNT_RATE, 0, 0, 0),
					"");
		DialogMessage.Open(dialog_data, null, (reply)=>{
			switch(reply)
			{
				case WindowResponse.Reply.Left:
					Connection_ResetLineup();
					break;
			}
		});
	}

	/// <summary>
	/// Keeps the server's reset cost for the dialog and the reset request, and writes it into the
	/// label's {0} slot.
	/// </summary>
	private void SetResetGemNum(int gem)
	{
		need_reset_gem = gem;
		string data_text = Localization.Get("SCOUT_RESET") + "\n<icon=font_gem_icon_24>" + "{0}";
		reset_campagin.SetNumber(data_text, gem);
	}

	private void Connection_GetUnitLineup()
	{
		m_connector.Request(
			GameGetUserScoutLineupRequest.Create(),
			(success, response) =>
		{
			if(success)
			{
				// Unity's overloaded == makes this true once the component has been destroyed, so
				// a reply that arrives after the screen has closed is ignored.
				if(this == null)
				{
					return;
				}

				var		res = (GameGetUserScoutLineupResponse)response;

				// A positive is_renewed shows a notice that the lineup has changed.
				if (0 < res.is_renewed)
				{
					string error_message = Localization.Get("SCOUT_LINEUP_CHANGED");
					SingletonBase<UIInstantMessage>.Instance.Add(error_message, ColorType.InstMessage_Accept);
				}

				//リフレッシュ時間を設定する
				SetRefreshTime(m_refresh_time, res.refresh_unix_time);

				AlignCell(res.scout_items, res.scout_crew_datas, res.premium_items, GetWantedPosters());

				SetResetGemNum(res.reset_cp);
			}
		});
	}

	private void Connection_ResetLineup()
	{
		// buff_id is sent as 8 only while the reset discount campaign is valid, and as 0
		// otherwise.
		int buff_id = 0;
		if (true == CampaignUtil.IsCampaignValid(CampaignTypeDef.SCOUT_RESET_DISCOUNT_RATE))
		{
			buff_id = 8;
		}

		// The discounted gem cost is consumed together with the reset request; the grid and cost
		// label change only when that call succeeds.
		ResourceConsumeManager.Consume(
			ConsumeType.CP,
			CampaignUtil.GetCost(need_reset_gem, CampaignTypeDef.SCOUT_RESET_DISCOUNT_RATE, 0, 0, 0),
			null,
			true,
			GameResetUserScoutLineupRequest.Create(buff_id),
			(success, response) =>
			{
				if(success)
				{
					var res = (GameResetUserScoutLineupResponse)response;

					RefreshLineup(res.scout_items, res.scout_crew_datas);

					SetResetGemNum(res.reset_cp);
				}
			});
	}

	private void Connection_PremiumItem(DataContainerWindowBase window)
	{
		var			cell = (ScoutCell)window.Data;
		var			item = cell.data as Scout.PremiumShopItem;

		Scout.PurchaseConnection_Scout purchase = new Scout.PurchaseConnection_Scout(window);
	}

	/// <summary>
	/// Before a crew purchase, blocks it with a dialog once the unset crew count has reached
	/// crew_max; other purchases go straight to PurchaseConnection_Scout.
	/// </summary>
	private void Connection_Purchase(DataContainerWindowBase window)
	{
		var			cell = (ScoutCell)window.Data;

		var			item = cell.data as Scout.ScoutItem_Lineup;

		if (item != null)
		{
			if (item.Category == ScoutCategoryDef.Crew)
			{
				int crewCount = CrewUtil.GetUnsetCrewCount();
				if (UserDataManager.Param.crew_max <= crewCount)
				{
					DialogMessage.Open(DIALOG_KIND.SCOUT_CREW_MAX);
					return;
				}
			}
		}

		Scout.PurchaseConnection_Scout purchase = new Scout.PurchaseConnection_Scout(window);
	}

	private void Connection_Exchange(Scout.IScoutItem item)
	{
		Scout.PurchaseConnection_Scout purchase = new Scout.PurchaseConnection_Scout(m_current_opening_window);
	}
}
