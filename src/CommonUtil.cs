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
		// time_left is in milliseconds. Each branch drops the smaller unit, for example 90061000
		// ms (1 day 1 h 1 min 1 s) shows days and hours only.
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
		// Must match the ids handled in GetUserParam; id 52 is read there but is not treated as a
		// parameter here.
		if(	item_def == 32 ||			//トラベルポイント
			item_def == 1 ||			//リソース
			item_def == 2 ||			//食料
			item_def == 31 ||			//チケット
			item_def == 27 ||			//スーパードック
			item_def == 29 ||			//竜石
			item_def == 25 ||			//PvP
			item_def == 19 ||			//スタミナ
			item_def == 28 ||			//VIPポイント
			item_def == 26 ||			//無料ガチャのポイント
			item_def == 3 ||			//CP
			item_def == 3000			//有償CP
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
			case 2:	return UserDataManager.Param.food;
			case 1:	return UserDataManager.Param.gold;

			case 26:return UserDataManager.Param.free_gacha_point;
			case 29:return UserDataManager.Param.peridot_point;

			case 3:
				return UserDataManager.Cp.cp_total;
			case 3000:
				return UserDataManager.Cp.cp_buy;
			case 32:return UserDataManager.Param.travel_point;
			case 28:return UserDataManager.Param.vip_point;
			case 27:return UserDataManager.Param.deco_point;
			case 31:return UserDataManager.Param.ga_cost;
			case 19:return UserDataManager.Param.stamina;
			case 25:return UserDataManager.Param.pvp_cost;
			case 52:return UserDataManager.Param.conquest_reward_point;
		}
		// Unknown item ids give zero rather than an error.
		return 0;
	}
}
