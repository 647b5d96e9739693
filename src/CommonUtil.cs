/*
 * Shared UI helpers: a present-box dialog, a localized remaining-time string, and lookups that say
 * whether an item id names a player parameter and return the player's current amount of it.
 */
using UnityEngine;

/// <summary>
/// 共通系の汎用関数群
/// </summary>
public static class CommonUtil 
{
	/// <summary>
	/// プレゼントボックス送信
	/// </summary>
	public static void OpenDialog_SentPresentBox(){
		DialogMessage.Open( DIALOG_KIND.COMMON_SENT_PRESENTBOX, null, null );
	}

	/// <summary>
	/// 残り時間の文言取得
	/// </summary>
	/// <param name="time_left"></param>
	public static string GetTimeLeftMessage( long time_left ) {
		
		string text = string.Empty;
		string message = string.Empty;
		// The input is milliseconds. For example, 90,000,000 ms is 1 day 1 hour and uses the
		// day/hour text, and 5,400,000 ms is 1 hour 30 minutes and uses the hour/minute text.
		// Seconds are dropped, so 59,999 ms shows 0 minutes.
		System.TimeSpan time = System.TimeSpan.FromMilliseconds( time_left );
		if( 1 <= time.Days ) {
			text = Localization.Get( "COMMON_TIME_LEFT_DAY_HOUR" );
			message = string.Format( text, time.Days, time.Hours );
		}
		else if( 1 <= time.Hours ) {
			text = Localization.Get( "COMMON_TIME_LEFT_HOUR_MIN" );
			message = string.Format( text, time.Hours, time.Minutes );
		}
		else{
			text = Localization.Get( "COMMON_TIME_LEFT_MIN" );
			message = string.Format( text, time.Minutes);
		}

		return message;
	}

	/// <summary>
	/// パラメータ系のダイアログのアイテムかどうか
	/// </summary>
	/// <returns></returns>
	public static bool IsParameter( int item_def ){
		// This returns true only for these twelve item ids.
		if(	item_def == ItemDef.TRAVEL_POINT ||			//トラベルポイント
			item_def == ItemDef.GOLD ||			//リソース
			item_def == ItemDef.FOOD ||			//食料
			item_def == ItemDef.GA_COST_RECOVERY ||			//チケット
			item_def == ItemDef.DECORATION_POINT ||			//スーパードック
			item_def == ItemDef.PERIDOT_POINT ||			//竜石
			item_def == ItemDef.PVP_RECOVERY ||			//PvP
			item_def == ItemDef.STAMINA_RECOVERY ||			//スタミナ
			item_def == ItemDef.VIP_POINT ||			//VIPポイント
			item_def == ItemDef.FREE_GACHA_POINT ||			//無料ガチャのポイント
			item_def == ItemDef.CP ||			//CP
			item_def == ItemDef.BUY_CP			//有償CP
			)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 所有パラメータ取得
	/// </summary>
	/// <param name="item_def"></param>
	/// <returns></returns>
	public static int GetUserParam( int item_def ){
		switch(item_def){
			case ItemDef.FOOD:	return UserDataManager.Param.food;
			case ItemDef.GOLD:	return UserDataManager.Param.gold;

			case ItemDef.FREE_GACHA_POINT:return UserDataManager.Param.free_gacha_point;
			case ItemDef.PERIDOT_POINT:return UserDataManager.Param.peridot_point;

			case ItemDef.CP:
				return UserDataManager.Cp.cp_total;
			case ItemDef.BUY_CP:
				return UserDataManager.Cp.cp_buy;
			case ItemDef.TRAVEL_POINT:return UserDataManager.Param.travel_point;
			case ItemDef.VIP_POINT:return UserDataManager.Param.vip_point;
			case ItemDef.DECORATION_POINT:return UserDataManager.Param.deco_point;
			case ItemDef.GA_COST_RECOVERY:return UserDataManager.Param.ga_cost;
			case ItemDef.STAMINA_RECOVERY:return UserDataManager.Param.stamina;
			case ItemDef.PVP_RECOVERY:return UserDataManager.Param.pvp_cost;
			case ItemDef.CONQUEST_EXCHANGE_POINT:return UserDataManager.Param.conquest_reward_point;
		}
		// Any item id not listed gets 0, so a 0 result does not tell an empty balance apart from
		// an unsupported id.
		return 0;
	}
}
