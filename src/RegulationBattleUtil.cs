/// <summary>
/// Reads the regulation battle state for a type. It tells whether the battle is open or only
/// announced, whether a defence deck is set, which hero stat bonuses apply and whether a notice is
/// needed. It also opens the time-over dialog. Where one of open or notice data is chosen, open
/// data comes first.
/// </summary>
public class RegulationBattleUtil {
	public static bool IsSetDefenceDeck(int deck_type)
	{
		// A missing key, a null list, an empty list or entries without a deck array all give
		// false; one usable entry is enough for true.
		if( UserDataManager.DeckList.ContainsKey(deck_type) ){
			System.Collections.Generic.List<SvDeckData> deck = UserDataManager.DeckList[deck_type];
			if(deck == null){
				return false;
			}
			
			if(0 < deck.Count){
				foreach(SvDeckData data in deck){
					if(data != null && data.deck != null){
						return true;
					}
				}
			}
			
			return false;
		}
		
		return  false;
	}

	public static bool IsOpened(int type)
	{
		return (BaseDataManager.GetOpenRegulationBattleData(type) != null);
	}
	public static bool IsNotified(int type)
	{
		SvRegulationBattle data = BaseDataManager.GetNotifyRegulationBattleData(type);
		return (data != null);
	}

	public static string GetInfoString(int type)
	{
		string ret = string.Empty;

		// Open text wins over notice text; when neither applies the result is an empty string.
		if(IsOpened(type)){
			ret = Localization.Get("REGULATION_BATTLE_SPECIAL_TOP_TEXT");
		}
		else if(IsNotified(type)){
			ret = Localization.Get("REGULATION_BATTLE_SPECIAL_NOTIFIED_TEXT");
		}

		return ret;
	}

	public static bool IsOpenedOrNotifed(int type)
	{
		// True when either lookup finds data.
		return IsNotified(type) || IsOpened(type);
	}

	public static void GetQuestBase(){
		QuestUtil.GetLastBaseQuest();
	}


	/**
	 * 特別編成パラメーターの文字列を取得
	 */
	public static System.Collections.Generic.List<string> GetRegulationBattleSpacialEffect(int regulation_id, int hero_id){
		System.Collections.Generic.List<SvRegulationBattleHeroEffect> list = BaseDataManager.GetRegulationBattleHeroEffectList(regulation_id);

		System.Collections.Generic.List<string> spacial_list = new System.Collections.Generic.List<string>();
		
		if(list != null){
			foreach(SvRegulationBattleHeroEffect data in list){
				// Every matching entry adds one line per rate above 1.0. For example, rate_hp 1.2
				// and rate_atk 1.0 add only the HP line, filled with 1.2.
				if(data.hero_id == hero_id){
					if(data.rate_hp > 1.0f)spacial_list.Add(string.Format(Localization.Get("REGULATION_BATTLE_WINDOW_PARAM_UP_HP"), data.rate_hp));
					if(data.rate_atk > 1.0f)spacial_list.Add(string.Format(Localization.Get("REGULATION_BATTLE_WINDOW_PARAM_UP_ATK"), data.rate_atk));
					if(data.rate_cnn_skill > 1.0f)spacial_list.Add(string.Format(Localization.Get("REGULATION_BATTLE_WINDOW_PARAM_UP_CANNON_SKILL"), data.rate_cnn_skill));
					if(data.rate_cnn_interval > 1.0f)spacial_list.Add(string.Format(Localization.Get("REGULATION_BATTLE_WINDOW_PARAM_UP_CANNON_INTERVAL"), data.rate_cnn_interval));
				}
			}
		}
		
		return spacial_list;
	}

	public static SvRegulationBattle GetOpenOrNotifyRegulationBattleData(int type)
	{
		SvRegulationBattle data = null;
		
		// 開催データ
		data = BaseDataManager.GetOpenRegulationBattleData(type);

		// Notice data is used only when no open data exists for the type.
		if(data == null){
			// 告知データ
			data = BaseDataManager.GetNotifyRegulationBattleData(type);
		}

		return data;
	}

	public static bool IsNeedNotifyRegulationBattleData(int type)
	{
		// No data from either lookup means no notice.
		SvRegulationBattle data = GetOpenOrNotifyRegulationBattleData(type);
		
		if(data == null){
			return false;
		}
		
		// A notice is needed only when notice_flg is at least 1 and no regulation PvP defence deck
		// has been set.
		return (1 <= data.notice_flg) && !IsSetDefenceDeck(GameDef.DECK_TYPE_REGULATION_PVP_DEFENCE);
	}

	/**
	 * 時間切れ通知を表示
	 */
	public static void OpenTimeOverWindow(System.Action<WindowResponse.Reply> close, System.Action opened = null)
	{
		// A dialog with no cancel; both button labels are OK, and close receives the reply.
		UIDialogData data = new UIDialogData(
			Localization.Get("REGULATION_BATTLE_WINDOW_TITLE"),
			Localization.Get("REGULATION_BATTLE_ERR_TIME_OVER"),
			DialogBase.Type.NoCancel,
			Localization.Get("DIALOG_BUTTON_OK"),
			Localization.Get("DIALOG_BUTTON_OK"));
		
		DialogMessage.Open(data,
		                   opened,
		                   close,
		                   false,
		                   UIAnchor.Side.Center,
		                   PANEL_TYPE.UI_DIALOG,
		                   true);
	}
}
