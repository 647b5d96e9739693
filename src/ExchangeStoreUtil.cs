/*
 * Shared store rules as static helpers: entering the scene on a chosen tab, owned amounts, and the
 * time and stock checks used by both ExchangeStoreCell's state ranking and ExchangeStoreUI's
 * pre-purchase checks. A sell_end or tm_restock of 0 or less means unset, and a stock_max of 0 or
 * less means unlimited.
 */
using System;

/// <summary>
/// 交換所のゲームロジックとユーティリティ
/// </summary>
public class ExchangeStoreUtil
{
	public static void ChangeScene(ExchangeStoreUI.Tab tab_id = ExchangeStoreUI.Tab.NOMAL)
	{
		// Stored first because the store scene reads it during startup.
		ExchangeStoreMain.s_tab = tab_id;
		if (SimMain.GetSimMain() != null)
		{
			SimMain.ChangeSceneFromSim("exchange_store", SceneManager.Type.Object);
		}
		else
		{
			SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.exchange_store));
		}
	}

	public static int GetOwnItemNum(SvExchangeConsumePoints consumePoint)
	{
		// Parameter types are read from user parameters instead of the item table; a missing item
		// counts as 0.
		if (CommonUtil.IsParameter(consumePoint.point_type))
		{
			//経験値・王冠
			return CommonUtil.GetUserParam(consumePoint.point_type);
		}
		SvItemData data = UserDataManager.GetItemData(consumePoint.point_type, consumePoint.point_id);
		if (data != null)
		{
			return data.num;
		}
		return 0;
	}

	public static bool OutOfStock(SvUserExchangeShopLineup lineup)
	{
		// Requires no restock time, a finite stock and nothing left; while a restock is pending,
		// WaitForReset applies instead.
		return lineup.tm_restock <= 0 && lineup.stock_max > 0 && lineup.stock_num <= 0;
	}

	public static bool WaitForReset(SvUserExchangeShopLineup lineup)
	{
		return lineup.tm_restock > 0 && TimeManager.CurrentTime < lineup.tm_restock;
	}

	public static bool Expired(SvUserExchangeShopLineup lineup)
	{
		// At exactly sell_end the entry is not yet expired.
		return lineup.sell_end > 0 && TimeManager.CurrentTime > lineup.sell_end;
	}

	public static bool HasEnough(SvExchangeConsumePoints consumePoint)
	{
		int num = GetOwnItemNum(consumePoint);
		return num >= consumePoint.price;
	}

	public static bool HasEnoughMaterials(SvExchangeConsumePoints[] consumePoints)
	{
		// An empty cost list counts as affordable.
		for (int i = 0; i < consumePoints.Length; ++i)
		{
			if (!HasEnough(consumePoints[i]))
			{
				return false;
			}
		}
		return true;
	}

	//limit_max未設定は無限なので常にtrue
	public static bool HasStock(SvUserExchangeShopLineup lineup)
	{
		return lineup.stock_max <= 0 || lineup.stock_num > 0;
	}

	public static bool CanGetNewCrew(SvUserExchangeShopLineup lineup)
	{
		switch (lineup.item_type)
		{
			case ItemDef.CREW:
			case ItemDef.UNIQ_CREW:
			case ItemDef.CREW_LEGEND:
				// Unplaced crews plus the reward count must fit within crew_max; for example, 98 +
				// 2 against 100 passes and 99 + 2 fails.
				return CrewUtil.GetUnsetCrewCount() + lineup.item_num <= UserDataManager.Param.crew_max;
			default:
				return true;
		}
	}

	public static void OpenConfirmDialog(string title, string text, string confirm, Action<WindowResponse.Reply> closed = null)
	{
		UIDialogData data = new UIDialogData(
			title, text, DialogBase.Type.Confirm, confirm, string.Empty);
		DialogMessage.Open(data, null, closed);
	}
}
