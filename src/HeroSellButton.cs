/*
 * Sells one owned hero through a button, after a series of guards and confirmation dialogs. Setup
 * stores the hero's user id and up to three caller callbacks, and hides the button when the hero
 * is no longer owned. A click walks an ordered list of blocking states, and the first match shows
 * a short message and ends the flow. Otherwise the caller's check, a price dialog, a high-rarity
 * warning, a crew warning and the caller's pre-sell hook run in that order, each handing on to the
 * next. A successful server reply shows the result, reloads the hero and removes it from local
 * data.
 */
using UnityEngine;

/// <summary>
/// ヒーロー売却ボタン.
/// </summary>
public class HeroSellButton : MonoBehaviour
{
	/// <summary>
	/// Awake attaches the click handler through this button's game object, so it has to be assigned
	/// in the inspector.
	/// </summary>
	[SerializeField]	private UIButton	m_sell_button;
	/// <summary>
	/// Optional; when set, Awake fills it with the localized sell caption.
	/// </summary>
	[SerializeField]	private UILabel		m_sell_label;

	// 売却可能チェック
	private System.Func<bool>		m_can_sell_request = null;
	// 売却完了コールバック.
	private System.Action			mSellComplete = null;
	// 売却のAPIリクエスト前に呼び出されるデリゲート（お気に入り登録等）
	private System.Action<System.Action>	m_before_sell_request = null;
	// ユニークなヒーローID.
	private long					m_selected_hero_id = 0;
	//  通信管理.
	private ConnectBase				m_Connector = new ConnectBase();

	/// <summary>
	/// 初期化.
	/// </summary>
	void Awake()
	{
		// 売却ボタンラベル初期化.
		if(m_sell_label != null)
			m_sell_label.text = Localization.Get("HERO_SELL_BUTTON");

		// ボタンにハンドラ設定.
		UIEventListener.Get(m_sell_button.gameObject).onClick = OnSellButton;
	}

	/// <summary>
	/// セットアップ.
	/// </summary>
	public void Setup(long user_hero_id, System.Action sell_comp = null, System.Func<bool> can_cell = null, System.Action<System.Action> before_sell = null)
	{
		// 削除チェック.
		gameObject.SetActive(UserDataManager.Heroes.ContainsKey(user_hero_id));

		// 選択されたヒーローデータ取得.
		m_selected_hero_id = user_hero_id;
		// All three callbacks are optional and are replaced on every Setup, so passing null clears
		// a callback left from an earlier hero.
		mSellComplete = sell_comp;
		m_can_sell_request = can_cell;
		m_before_sell_request = before_sell;
	}

	//--------------------------------------------------------------------
	/**
	 *	ボタン押下らへん.
	 */
	private void OnSellButton(GameObject go)
	{
		//  持っていないヒーローは飛ばす.
		if(!UserDataManager.Heroes.ContainsKey(m_selected_hero_id))
			return;

		//  選択されたヒーローオブジェクト取得.
		SvUserHeroData _hero = UserDataManager.Heroes[m_selected_hero_id];

		// リーダー.
		if(_hero.is_leader == 1)
		{
			// リーダー時の表示.
			DisplayLeader();
			// 終了.
			return;
		}
		// レンタルか.
		if(HeroUtil.IsRental(_hero))
		{
			// レンタル時の表示.
			DisplayRental();
			// 終了.
			return;
		}

		// お気に入り.
		if(_hero.is_locked == 1)
		{
			// お気に入り表示.
			DisplayLocked();
			return;
		}
		// 防衛.
		if(0 != _hero.defense_user_ship_id)
		{
			// 防衛時の表示.
			DisplayDefense();
			// 終了.
			return;
		}

		// GA用防衛から外した状態で帰っているか.
		if(HeroUtil.IsSetDeck( GameDef.DECK_TYPE_GA_DEFENCE, m_selected_hero_id ) == true )
		{
			// 表示及び建物防衛設定へのリンクボタン.
			DisplayGADefense();

			// 終了.
			return;
		}

		// GA用攻撃から外した状態で帰っているか.
		if(HeroUtil.IsSetDeck( GameDef.DECK_TYPE_GA_ATTACK, m_selected_hero_id ) == true )
		{
			// 表示及び建物防衛設定へのリンクボタン.
			DisplayGAAttack();

			// 終了.
			return;
		}

		// GVG防衛にセットされているかどうか(GVGでは選択肢が多いためHeroUtil.IsSetDeckを使用しない)
		if(GvGUtil.IsSetGvgDeckHero(m_selected_hero_id) == true )
		{
			// 表示及び設定へのリンクボタン.
			DisplayGvGDefense();

			// 終了.
			return;
		}

		// 魔獣大戦防衛から外した状態で帰っているか.
		if(HeroUtil.IsSetDeck( GameDef.DECK_TYPE_REGULATION_PVP_DEFENCE, m_selected_hero_id ) == true || HeroUtil.IsSetDeck( GameDef.DECK_TYPE_REGULATION_GA_DEFENCE, m_selected_hero_id ) == true )
		{
			// 表示.
			DisplayRegulationDefense();
			// 終了.
			return;
		}
		
		// 遠征防衛隊から外した状態で帰っているか.
		if(HeroUtil.IsSetConquestDefenseDeckHero(m_selected_hero_id) == true )
		{
			// 遠征防衛隊に所属しているときはプリセットでも売却不可.
			DisplayConquestDefense();
			// 終了.
			return;
		}

		// The caller's check runs only after every built-in guard has passed; a false result ends
		// the flow with no message from this class.
		if(m_can_sell_request != null)
		{
			// 売却可能か.
			if(!m_can_sell_request())
				return;
		}

		// 売却確認.
		SellConfirm();
	}

	/// <summary>	リーダーの時表示.	</summary>
	private void DisplayLeader()
	{
		// Each Display method only posts one localized line to the shared instant message queue;
		// the caller has already decided to stop the sale.
		SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("HERO_SELL_CANT_SELL_IS_LEADER"));
	}
	private void DisplayLocked()
	{
		SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("HERO_SELL_CANT_SELL_IS_LOCKED"));
	}
	/// <summary>	防衛時の表示.	</summary>
	private void DisplayDefense()
	{
		SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("HERO_SELL_CANT_SELL_IS_DEFENSE"));
	}

	/// <summary>
	/// GA防衛時の表示.
	/// </summary>
	private void DisplayGADefense()
	{
		SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("HERO_SELL_CANT_SELL_IS_GA_DEFENSE"));
	}
	/// <summary>
	/// GA攻撃時の表示.
	/// </summary>
	private void DisplayGAAttack()
	{
		SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("HERO_SELL_CANT_SELL_IS_GA_ATTACK"));
	}

	/// <summary>
	/// GVG防衛時の表示.
	/// </summary>
	private void DisplayGvGDefense()
	{
		SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("HERO_SELL_CANT_SELL_IS_GVG_DEFENSE"));
	}
	/// <summary>
	/// レンタル中の表示.
	/// </summary>
	private void DisplayRental()
	{
		SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("HERO_SELL_CANT_SELL_IS_RENTED"));
	}
	/// <summary>
	/// 魔獣大戦時の表示.
	/// </summary>
	private void DisplayRegulationDefense()
	{
		SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("HERO_SELL_CANT_SELL_IS_REGULATED"));
	}
	/// <summary>
	/// 遠征防衛隊設定時の表示.
	/// </summary>
	private void DisplayConquestDefense()
	{
		SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("CONQUEST_CANNOT_SELL_HERO_UNDER_DEFENSE"));
	}

	/// <summary>
	/// 売却確認ダイアログ.
	/// </summary>
	private void SellConfirm()
	{
		// The HERO_SELL_CONFIRM template is filled with the star count, the hero name and the
		// formatted sell price as placeholders 0, 1 and 2.
		string _conf = string.Empty;
		string _temp = Localization.Get("HERO_SELL_CONFIRM");
		SvUserHeroData _seled_hero = UserDataManager.Heroes[m_selected_hero_id];
		int _rare = HeroUtil.RarityStarCount(_seled_hero.rarity);
		string _name = HeroUtil.GetName(_seled_hero.hero_id);
		int mSellPrice = HeroUtil.GetSellPrice( m_selected_hero_id ) ;
		_conf += string.Format(_temp, _rare, _name, SimFunc.GetResourcesStr(mSellPrice));

		// The soldier team is looked up with the same user hero id, so Soldiers is expected to
		// hold an entry for this hero.
		SvSoldierTeamObj _team = UserDataManager.Soldiers[m_selected_hero_id];
		if(_team.crew_list != null && _team.crew_list.Length > 0)
		{
			// クルー情報あれば計算して追加.
			int _crew_price = 0;
			// Crew prices are summed one by one, e.g. crews worth 100 and 250 add a second line
			// with 350; that total goes in as a plain number, not through GetResourcesStr.
			foreach (SvUserCrewData _crew in _team.crew_list)
			{
				_crew_price += CrewUtil.GetSellPrice(_crew.user_crew_id);
			}

			string _temp2 = Localization.Get("HERO_SELL_CONFIRM_CONTAIN_CREW");
			_conf += "\n" + string.Format(_temp2, _crew_price);
		}

		// 確認ダイアログ作成.
		UIDialogData	_data = new UIDialogData(string.Empty, _conf, DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK"));

		// 確認ダイアログを表示して次の処理へ.
		System.Action<WindowResponse.Reply> _done = rep =>
		{
			// Any reply other than YES ends the flow; only YES moves on to the rarity warning.
			if(rep == WindowResponse.Reply.YES)
				ConfirmHeroHighRare();	// ２枚目確認.
		};
		DialogMessage.Open(_data, null, _done);
	}

	/// <summary>
	/// ２枚目以降の上位ヒーロー警告ダイアログ.
	/// </summary>
	private void ConfirmHeroHighRare()
	{
		SvUserHeroData _seled_hero = UserDataManager.Heroes[m_selected_hero_id];
		// Rarity 3 and up needs a second confirmation; lower rarities go straight to the crew
		// check, so the chain only stops when a dialog is declined.
		if(_seled_hero.rarity >= 3)
		{
			// 確認ダイアログ.
			string _conf = Localization.Get("HERO_SELL_CONFIRM_HIGH_RARE");
			UIDialogData	_data = new UIDialogData( string.Empty, _conf, DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK") );

			// 確認ダイアログを表示して次の処理へ.
			System.Action<WindowResponse.Reply> _done = rep =>
				{
					if(rep == WindowResponse.Reply.YES)
						ConfirmCrewHighRare();
				};
			DialogMessage.Open(_data, null, _done);
		}
		else
		{
			ConfirmCrewHighRare();
		}
	}

	/// <summary>
	/// 乗っているクルーが強い場合の警告ダイアログ.
	/// </summary>
	private void ConfirmCrewHighRare()
	{
		SvSoldierTeamObj _team = UserDataManager.Soldiers[m_selected_hero_id];
		bool _exist_crew = false;
		if(_team.crew_list != null && _team.crew_list.Length > 0)
		{
			// Stops at the first crew of rarity 3 or more, since one such crew is enough to show
			// the warning.
			foreach (SvUserCrewData _crew in _team.crew_list)
			{
				if(_crew.rarity >= 3)
				{
					_exist_crew = true;
					break;
				}
			}
		}

		if(_exist_crew)
		{
			// 確認ダイアログ.
			string _conf = Localization.Get("HERO_SELL_CONFIRM_HIGH_RARE_CONTAIN_CREW");
			UIDialogData	_data = new UIDialogData( string.Empty, _conf, DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK") );

			// 確認ダイアログを表示して次の処理へ.
			System.Action<WindowResponse.Reply> _done = rep =>
				{
					if(rep == WindowResponse.Reply.YES)
						FavoriteHero();
				};
			DialogMessage.Open(_data, null, _done);
		}
		else
		{
			FavoriteHero();
		}
	}

	/// <summary>
	/// お気に入りへ登録後にヒーロー売却を実アクションを行う.
	/// </summary>
	private void FavoriteHero()
	{
		// The pre-sell hook receives SellHero as its continuation, so the sale happens only if and
		// when the hook invokes it; without a hook the sale starts at once.
		if(m_before_sell_request != null)
			m_before_sell_request( this.SellHero ) ;
		else
			SellHero() ;
	}

	/// <summary>
	/// ヒーロー売却.
	/// </summary>
	private void SellHero()
	{
		// The request takes an array even though one hero is sold; the same array is handed on so
		// the completion step can read and delete its entries.
		long [] _ids = {m_selected_hero_id} ;
	
		m_Connector.Request(
					GameSellUserHeroesRequest.Create( _ids ),
					( _success, _response ) =>
					{
						// On failure nothing follows here: no dialog, no deletion and no
						// completion callback.
						if( _success )
						{
							GameSellUserHeroesResponse response = (GameSellUserHeroesResponse)_response;
							CallbackSellHero( _ids, response.total_hero_price, response.total_crew_price );
						}
					},
					false, 	//	ローディングを出すか
					true, null
						);
	}

	/// <summary>	売却コールバック.	</summary>
	private void CallbackSellHero( long [] ids, int hero_price, int crew_price )
	{
		// 結果表示へ.
		CompSellHero( ids, hero_price, crew_price );
	}

	// 売却完了表示.
	private void CompSellHero(long [] ids, int hero_price, int crew_price)
	{
		// 売却完了ダイアログ.
		SvUserHeroData _seled_hero = UserDataManager.Heroes[ids[0]];
		// Rarity and name are read before the delete loop below removes the hero from
		// UserDataManager, so this read has to stay ahead of it.
		int _rare = HeroUtil.RarityStarCount(_seled_hero.rarity);
		string _name = HeroUtil.GetName(_seled_hero.hero_id);

		// クルーも売れたか.
		string _comp = string.Empty;
		// The crew wording is used only when the server reports a crew price above zero, e.g. hero
		// 500 and crew 0 gives the plain HERO_SELL_COMPLETE text.
		if(crew_price > 0)
		{
			// ヒーローとクルー売却.
			_comp = Localization.Get("HERO_SELL_COMPLETE_CONTAIN_CREW");
			_comp = string.Format(_comp, _rare, _name, SimFunc.GetResourcesStr(hero_price), crew_price);
		}
		else
		{
			// ヒーロー売却.
			_comp = Localization.Get("HERO_SELL_COMPLETE");
			_comp = string.Format(_comp, _rare, _name, SimFunc.GetResourcesStr(hero_price));
		}

		// 売却完了ダイアログ.
		UIDialogData _data = new UIDialogData(string.Empty, _comp, DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK"));
		System.Action<WindowResponse.Reply> _done = rep =>
		{
			// The caller's completion callback waits for the user to close the result dialog,
			// while the reload and deletion below run right after the dialog is opened.
			if(mSellComplete != null)
				mSellComplete();	// 完了通知.
		};
		DialogMessage.Open(_data, null, _done);

		// ヒーロ再取得.
		// データ初期化.
		if(SimMain.GetSimMain() != null)
		{
			// The hero is reloaded only when a SimMain instance exists.
			SimMain.GetSimMain().GetCharaManager.ReloadHero(_seled_hero.user_hero_id, 0);
		}

		// 売却したヒーローを削除して終了.
		foreach (long _id in ids)
		{
			// Local data is removed last, after every read of the hero in this method.
			UserDataManager.DeleteHero(_id);
		}
	}
}
