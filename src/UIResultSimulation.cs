/*
 * Shows the result of a simulated battle against another player, with all battle-specific data
 * taken from a UIResultSimulationParam subclass. The PvP variant uses earned stars and flags; the
 * grand arena variant uses per-round results and trophies. Open wires the next and exploit buttons
 * to the owning UIResult, records the win state, fills the title and opponent info, then starts
 * PlayAnimation. PlayAnimation shows the damage ratio text first and then staggers each slot's
 * win, lose or none animation. AnimeItem holds the three alternative objects for one flag or
 * trophy slot.
 */
using UnityEngine;
using System.Collections;


public class UIResultSimulation : MonoBehaviour
{
	// 次へボタンEventListener
	public UIEventListener m_exploit_button = null;
	public UIEventListener m_next_button = null;

	// 勝敗タイトルオブジェクト
	[SerializeField]
	private UILabel m_title_win_label = null;
	
	[SerializeField]
	private UILabel m_title_lose_label = null;

	/// <summary>
	/// Per-slot delays in seconds. PlayStarAnimation uses index i for slot i and the last index for
	/// its final wait, so it needs at least as many entries as the item array.
	/// </summary>
	[SerializeField]
	private float[] m_star_anim_wait_time = null;

	// 星アニメーション
	[SerializeField]
	private GameObject m_star_obj_root = null;

	// トロフィアニメーション
	[SerializeField]
	private GameObject m_troffy_obj_root = null;

	// ダメージ割合
	[SerializeField]
	private UILabel m_damage_ratio = null;

	// flags.01-06 - で使われます
	[SerializeField]
	private AnimeItem[] m_star_anime_items = null;

	// troffy.01-03 - で使われます
	[SerializeField]
	private AnimeItem[] m_troffy_anime_items = null;

	// 敵アイコンルート
	[SerializeField]
	private Transform m_enemy_icon_root = null;

	// 敵枠
	[SerializeField]
	private UISprite m_enemy_bg = null;

	// 敵情報
	[SerializeField]
	private UILabel m_enemy_info_title_label = null;

	// 敵のユーザー名
	[SerializeField]
	private UILabel m_enemy_name_label = null;

	[SerializeField]
	private UILabel m_enemy_rank_label = null;

	// 敵のランク
	[SerializeField]
	private UILabel m_enemy_rank_num_label = null;
	
	[SerializeField]
	private UILeagueLabel m_enemy_rank_num_league = null;

	// 敵のランクポイント
	[SerializeField]
	private UILabel m_enemy_rank_point_num_label = null;

	// 訪問するボタンEventListener
	[SerializeField]
	private UIEventListener m_visit_button = null;

	[SerializeField]
	private UILabel m_visit_button_label = null;

	private ConnectBase m_Connector;
	private UIResultSimulationParam m_data;
	private UIResult m_ui_result;

	/// <summary>
	/// Set once in Open from the param, so it reads false until Open runs.
	/// </summary>
	public bool IsWin { get; private set; }

	void Awake()
	{
		this.m_enemy_info_title_label.text = Localization.Get("RESULT_PVP_FRIEND_TITLE");
		this.m_visit_button_label.text = Localization.Get("RESULT_PVP_FRIEND_VISIT_BTN");
		this.m_enemy_rank_label.text = Localization.Get("RESULT_PVP_FRIEND_RANK");

		this.m_visit_button.onClick = this.OnClicked_Visit;
	}

	public void Open(UIResult ui_result, ConnectBase connector, UIResultSimulationParam data)
	{
		// Next and exploit are hooked here rather than in Awake because their handlers belong to
		// the UIResult passed in.
		this.m_next_button.onClick = ui_result.OnClickNext;
		this.m_exploit_button.onClick = ui_result.OnClickExploit;

		this.m_Connector = connector;
		this.m_data = data;
		this.m_ui_result = ui_result;
		this.IsWin = data.IsWin();
		// The param must be stored before these calls, since both read m_data.
		this.SetWinLoseLabel();
		this.SetOpponentInfo();
		this.StartCoroutine(this.PlayAnimation());
	}

	//----------------------------------------------------------------
	// 勝敗ラベル設定
	//----------------------------------------------------------------
	public void SetWinLoseLabel()
	{
		// ラベル設定
		if (this.m_data.IsWin())
		{
			this.m_title_win_label.gameObject.SetActive(true);
			this.m_title_lose_label.gameObject.SetActive(false);

			this.m_title_win_label.text = Localization.Get("RESULT_PVP_WIN");
		}
		else
		{
			this.m_title_win_label.gameObject.SetActive(false);
			this.m_title_lose_label.gameObject.SetActive(true);

			this.m_title_lose_label.text = Localization.Get("RESULT_PVP_LOSE");
		}
	}

	//----------------------------------------------------------------
	// 相手のプレイヤー情報表示
	//----------------------------------------------------------------	
	public void SetOpponentInfo()
	{
		this.m_enemy_name_label.text = this.m_data.GetOpponentParam().user_name;
		// The opponent's rank number always shows the aggregating text here; the league label and
		// the point string come from the param.
		this.m_enemy_rank_num_label.text = Localization.Get("LEAGUE_BTL_RESULT_RANK_NUM_AGGREGATING");
		this.m_enemy_rank_num_league.SetLeagueData( this.m_data.GetLeagueType(), this.m_data.GetLeague());
		this.m_enemy_rank_point_num_label.text = this.m_data.GetOpponentRankPointString();

		this.SetEnemyHeroIcon();
	}

	//----------------------------------------------------------------
	// ダメージ割合
	//----------------------------------------------------------------
	void SetDamageRatio()
	{
		string text = this.m_data.GetDamageRatioString();
		// An empty string, such as a PvP loss or a grand arena result with no counted rounds,
		// hides the label.
		if (!string.IsNullOrEmpty(text))
		{
			this.m_damage_ratio.gameObject.SetActive(true);
			this.m_damage_ratio.text = text;
		}
		else
		{
			this.m_damage_ratio.gameObject.SetActive(false);
		}
	}

	//----------------------------------------------------------------
	// 相手のリーダーアイコン設定
	//----------------------------------------------------------------	
	void SetEnemyHeroIcon()
	{
		// 敵のデータ設定
		SvPvPLeaderData enemy_data = GameWork.s_btl_start_data.pvp_leader_data;

		// Copies the leader's hero fields from the battle start data into a friend profile for the
		// icon.
		SvFriendProfileData profile_data = new SvFriendProfileData();

		profile_data.hero_id = enemy_data.hero_id;
		profile_data.hero_level = enemy_data.hero_level;
		profile_data.hero_rarity = enemy_data.hero_rarity;
		profile_data.hero_awakening = enemy_data.hero_awakening;
		profile_data.hero_job_level = enemy_data.hero_job_level;
		HeroIcon icon = HeroIcon.Create();
		icon.SetFriendHero(profile_data,0,0,0,false);
		icon.SetActiveHeroFrame(true);
		this.SetIconParent(icon);

	}

	//----------------------------------------------------------------
	//アイコンをAssignParent
	//----------------------------------------------------------------
	private void SetIconParent(IconBase icon)
	{
		// The icon is placed at the root's origin at unit scale, and the frame sprite is cast to
		// UIWidget for SetDepth.
		icon.gameObject.transform.parent = this.m_enemy_icon_root;
		icon.gameObject.transform.localPosition = Vector3.zero;
		icon.gameObject.transform.localScale    = Vector3.one;
		
		icon.SetDepth((UIWidget)m_enemy_bg);
	}

	//----------------------------------------------------------------

	private IEnumerator PlayAnimation()
	{
		// ダメージ割合だけ最初に表示
		this.SetDamageRatio();

		// Only the root for the param's pattern is activated; the other root keeps whatever state
		// the scene gives it.
		if (this.m_data.GetAnimePattern() == UIResultSimulationParam.ANIME_PATTERN.FLAGS)
		{
			this.m_star_obj_root.SetActive(true);
			// 星のアニメーション
			yield return StartCoroutine(this.PlayStarAnimation(this.m_data, this.m_star_anime_items));
		}
		else if (this.m_data.GetAnimePattern() == UIResultSimulationParam.ANIME_PATTERN.TROFFYS)
		{
			this.m_troffy_obj_root.SetActive(true);
			// トロフィのアニメーション
			yield return StartCoroutine(this.PlayStarAnimation(this.m_data, this.m_troffy_anime_items));
		}
	}

	//----------------------------------------------------------------
	// 勝敗のアニメーション
	//----------------------------------------------------------------

	private IEnumerator PlayStarAnimation(UIResultSimulationParam param, AnimeItem[] items)
	{
		int[] info = param.GetAnimeInfo();
		int i = 0;
		// Slots beyond the info array, and info values other than 0, 1 and -1, leave item null and
		// play nothing.
		for (i = 0; i < items.Length; i++)
		{
			GameObject item = null;
			if (info.Length > i)
			{
				if (info[i] == 0)
				{
					// 負けなら負ける用のアニメをON
					item = items[i].GetAnimeItem(AnimeItem.AnimeItemType.LOSE);
				}
				else if (info[i] == 1)
				{
					// 勝ちなら勝つ用のアニメをON
					item = items[i].GetAnimeItem(AnimeItem.AnimeItemType.WIN);
				}
				else if (info[i] == -1)
				{
					// -1の場合は何も処理が走らないようのダミー。何もしないアニメをON
					item = items[i].GetAnimeItem(AnimeItem.AnimeItemType.NONE);
				}

				if (item != null)
				{
					// GetAnimeItem has just activated the object. It is hidden again here, and
					// PlayAnimeFile shows and plays it after that slot's delay, so each slot
					// appears at its own time.
					var anim = item.GetComponent<Animation>();
					if (anim != null)
					{
						anim.gameObject.SetActive(false);
						// These delayed coroutines run on the UIResult, so they do not depend on
						// this component and are not stopped by its OnDestroy.
						this.m_ui_result.StartCoroutine(this.PlayAnimeFile(anim, this.m_star_anim_wait_time[i]));
					}
				}
			}
		}

		// After the loop, i equals items.Length, so this waits the last slot's delay. For example,
		// info {1,1,0} with delays 0.2, 0.4 and 0.6 shows win, win, lose at those times and
		// returns after 0.6 s; this needs items to be non-empty.
		yield return new WaitForSeconds(this.m_star_anim_wait_time[i - 1]);
	}
	
	private IEnumerator PlayAnimeFile(Animation anim, float wait_sec)
	{
		yield return new WaitForSeconds(wait_sec);

		anim.gameObject.SetActive(true);
		
		// 勝敗のアニメ開始
		anim.Play();
	}
	
	//----------------------------------------------------------------
	/// 訪問する
	private void OnClicked_Visit(GameObject obj)
	{
		FriendUtil.VisitFriend(this.m_data.GetOpponentParam().user_id,
		                       this.m_data.GetOpponentParam().user_name,
		                       this.m_data.GetOpponentParam().level,
		                       this.m_Connector);
	}

	//----------------------------------------------------------------

	void OnDestroy()
	{
		// Stops only this component's coroutines; the PlayAnimeFile coroutines started on the
		// UIResult keep running.
		StopAllCoroutines();
	}

	[System.Serializable]
	private class AnimeItem
	{
		[SerializeField]
		private GameObject none;

		[SerializeField]
		private GameObject win;

		[SerializeField]
		private GameObject lose;

		public enum AnimeItemType
		{
			NONE = 0,
			WIN = 1,
			LOSE = 2,
		}

		/// <summary>
		/// Returns the serialized object for the requested type and activates it as a side effect;
		/// an unassigned object gives null, which PlayStarAnimation skips.
		/// </summary>
		public GameObject GetAnimeItem(AnimeItemType anime)
		{
			GameObject r_object = null;
			switch (anime)
			{
			case AnimeItemType.NONE:
				r_object = none;
				break;

			case AnimeItemType.WIN:
				r_object = win;
				break;

			case AnimeItemType.LOSE:
				r_object = lose;
				break;
			}

			if (r_object != null)
			{
				r_object.SetActive(true);
			}
            
			return r_object;
		}
	}

    /// <summary>
    /// Source of everything the simulation panel shows. Subclasses set m_ui_result and
    /// m_opponent_param in their constructors, and GetAnimeInfo returns per-slot values: 1 for win,
    /// 0 for lose, -1 for none.
    /// </summary>
    public abstract class UIResultSimulationParam
    {
		protected UIResult m_ui_result;
		protected SvOpponentParam	m_opponent_param;
		public SvOpponentParam GetOpponentParam() { return this.m_opponent_param; }

		public abstract League.Type GetLeagueType();
		public abstract SvUserLeagueData GetLeague();
		public abstract string GetOpponentRankPointString();
		public abstract string GetDamageRatioString();
		public abstract bool IsWin();
		public abstract ANIME_PATTERN GetAnimePattern();
		public abstract int[] GetAnimeInfo();
		
		public enum ANIME_PATTERN
		{
			FLAGS, TROFFYS
		}
	}

	public class UIResultSimulationPvPParam : UIResultSimulationParam
	{
		public UIResultSimulationPvPParam(UIResult ui_result, SvOpponentParam opponet_param)
		{
			this.m_ui_result = ui_result;
			this.m_opponent_param = opponet_param;
		}

		public override ANIME_PATTERN GetAnimePattern() { return ANIME_PATTERN.FLAGS; }
		public override int[]			GetAnimeInfo()
		{
			// The array holds one entry per star a battle can earn: 1 for each star earned, 0 for
			// each one missed.
			int[] _r_flag = new int[BitEnumExtension.BitEnum.GetEnumFlagCount(STAR_GET_STATE.MAX)];

			for (int i = 0; i < _r_flag.Length; ++i)
			{
				// Example: with three slots and two stars earned, the result is {1,1,0}.
				if(i < m_ui_result.m_result_data.m_got_star_count)
				{
					_r_flag[i] = 1;
				}
				else{
					_r_flag[i] = 0;
				}
			}
			return _r_flag;
		}
		public override string GetDamageRatioString()
		{
			string return_value = string.Empty;
			// 計算
			// 敵の耐久力移行一部割り算で説明
			//残りの敵の耐久力 / 敵の与えたダメージ全体から計算
			if (this.IsWin())
			{
				// Same computation as UIResultPvP.SetDamageRatio: 1 minus the GetRatio value of
				// the second m_ship_hps entry, done only on a win.
				float a = BtlMain.GetBtlMain().m_game_param.m_ship_hps[1].GetRatio();
				float ratio = 1.0f - a;

				return_value = string.Format(Localization.Get("RESULT_PVP_DAMAGE_RATIO"), ratio);
			}

			return return_value;
		}

		public override bool IsWin()
		{
			return this.m_ui_result.IsWin();
		}

		public override League.Type GetLeagueType()
		{
			return League.Type.PvP;
		}

		public override SvUserLeagueData GetLeague()
		{
			return GameWork.s_map_start_data.m_simulation_data.GetOpponentLeaguePvP();
		}

		public override string GetOpponentRankPointString()
		{
			// A negative league point shows the not-entry text; zero or more shows the point
			// number.
			string _r_value = LeagueUtil.GetNotEntryText();
			if (GameWork.s_map_start_data.m_simulation_data.GetOpponentLeaguePvP().point >= 0)
			{
				_r_value = GameWork.s_map_start_data.m_simulation_data.GetOpponentLeaguePvP().point.ToString();
			}
			return _r_value;
		}
	}

    /// <summary>
    /// グランドアリーナ用
    /// </summary>
    public class UIResultSimulationGAParam : UIResultSimulationParam
    {
    	private bool m_is_win = false;
    	private int[] m_active_star_array = null;
    	private string m_damage_ration = string.Empty;

    	/// <summary>
    	/// Win/lose and the round text are computed once here from the battle start data and cached
    	/// for the getters.
    	/// </summary>
    	public UIResultSimulationGAParam(UIResult ui_result, SvOpponentParam opponet_param)
    	{
    		this.m_ui_result = ui_result;
    		this.m_opponent_param = opponet_param;

    		// カウント
    		// 何回目の戦闘か
    		bool[] ga_win = new bool[3];

    		// round is the zero-based index of the current round into ga_win.
    		int round = GameWork.s_btl_start_data.round;

    		int [] game_data = GameWork.s_btl_start_data.ga_win;
                            
    		int a_win_flag = game_data[round];
    		int win;
    		int lose;

    		this.CalcWinAndLoseCount(round, game_data, out win, out lose);

    		// A tie counts as a loss. For example, ga_win {1,0,1} at round 2 gives two wins to one
    		// loss, which is a win; at round 1 it gives one of each, which is a loss.
    		this.m_is_win = win > lose;
    		this.m_active_star_array = game_data;
    		this.m_damage_ration = this.GetRoundText(win, lose);
    	}
		
    	public override ANIME_PATTERN GetAnimePattern() { return ANIME_PATTERN.TROFFYS; }
    	public override int[]			GetAnimeInfo()
    	{
    		// Returns the array from the battle start data, so values 1, 0 and -1 pick trophy
    		// animations and any other value shows nothing for that slot.
    		return GameWork.s_btl_start_data.ga_win;
    	}

		public override string GetDamageRatioString()
		{
			return this.m_damage_ration;
		}

		public override bool IsWin()
		{
			return this.m_is_win;
		}
		
		public override League.Type GetLeagueType()
		{
			return League.Type.GA;
		}
		
		public override SvUserLeagueData GetLeague()
		{
			return GameWork.s_map_start_data.m_simulation_data.GetOpponentLeagueGA();
		}

		private void CalcWinAndLoseCount(int round, int[] ga_win, out int win, out int lose)
		{
			win	 = 0;
			lose = 0;

            // Counts only indices 0 through round inclusive; values other than 1 and 0 add to
            // neither total.
            for (int i = 0; i < ga_win.Length; i++)
            {
				// 敵強化で2にしてるので無視
				// 現在進行形のラウンドを超えたら計算終了
				if (i > round)
				{
					break;
				}

				if (ga_win[i] == 1)
				{
					win = win + 1;
				}
				else if (ga_win[i] == 0)
				{
					lose = lose + 1;
				}				
			}
		}

		private string GetRoundText(int win, int lose)
		{
			string r_value = string.Empty;

			// The win fragment and then the lose fragment are appended, each omitted when its
			// count is zero, so with no counted rounds the result is empty and the damage ratio
			// label is hidden.
			if (win > 0)
			{
				r_value += string.Format(Localization.Get("RESULT_GRAND_ARENA_ROUND_TEXT_WIN"), win);
			}

			if (lose > 0)
			{
				r_value += string.Format(Localization.Get("RESULT_GRAND_ARENA_ROUND_TEXT_LOSE"), lose);
			}


			return r_value;
		}

		public override string GetOpponentRankPointString()
		{
			// Same rule as the PvP variant, applied to the opponent's grand arena league data.
			string _r_value = LeagueUtil.GetNotEntryText();
			if (GameWork.s_map_start_data.m_simulation_data.GetOpponentLeagueGA().point >= 0)
			{
				_r_value = GameWork.s_map_start_data.m_simulation_data.GetOpponentLeagueGA().point.ToString();
			}
			return _r_value;
		}
	}
}
