/*
 * Fills and animates the PvP battle result panel from the server result data, the opponent's
 * parameters and the battle start data. Open stores its inputs and checks the deco-point campaign.
 * It then sets the win/lose title and picks either the normal or the league-aggregating pair of
 * info setters before it starts PlayAnimation. PlayAnimation runs in a fixed order: stars, damage
 * ratio, rank count-up (skipped while aggregating), then the aggregating dialog. Player labels are
 * written to both the ranking root and the regulation root, and is_regulated only chooses which
 * root is visible.
 */
using UnityEngine;
using System.Collections;

public class UIResultPvP : MonoBehaviour
{
	// 勝敗タイトルオブジェクト
	[SerializeField]
	private UILabel m_title_win_label = null;
	
	[SerializeField]
	private UILabel m_title_lose_label = null;

	// ユーザー名
	[SerializeField]
	private UILabel m_name_label = null;

	// ユーザーランク
	[SerializeField]
	private UILabel m_rank_num_label = null;

	// ユーザーランク増減
	[SerializeField]
	private UICustomLabel m_rank_up_label = null;

	// ユーザーランクポイント
	[SerializeField]
	private UICustomLabel m_rank_point_label = null;

	// ユーザー装飾ポイント
	[SerializeField]
	private UICustomLabel m_decoration_point_label = null;

	// 昇格ぶきだしオブジェクト
	[SerializeField]
	private GameObject m_win_ballon_obj = null;

	// 昇格ぶきだし数値
	[SerializeField]
	private UILabel m_win_ballon_label = null;

	// 星アニメーション
	[SerializeField]
	private GameObject[] m_star_obj = null;

	/// <summary>
	/// Seconds to wait after the stars are shown, indexed by the earned star count, so it needs an
	/// entry at every count from zero up to the star count a battle can give.
	/// </summary>
	[SerializeField]
	private float[] m_star_anim_wait_time = null;

	// ダメージ割合
	[SerializeField]
	private UILabel m_damage_ratio = null;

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

	// 敵のランクポイント
	[SerializeField]
	private UILabel m_enemy_rank_point_num_label = null;

	// フレンド申請するボタンEventListener
	[SerializeField]
	private UIEventListener m_request_button = null;

	// 訪問するボタンEventListener
	[SerializeField]
	private UIEventListener m_visit_button = null;

	[SerializeField]
	private UILabel m_request_button_label = null;
	
	[SerializeField]
	private UILabel m_visit_button_label = null;

	[SerializeField]
	private UIButton m_visit_ui_button = null;

	[SerializeField]
	private UIButton m_request_ui_button = null;

	// ランクアニメーションのコマ数
	[SerializeField]
	private int m_rank_anim_play_frame = 0;

	/// <summary>
	/// Maps the frame fraction 0..1 to the interpolation weight between the old and new rank;
	/// PlayRankAnimation evaluates it once per frame.
	/// </summary>
	[SerializeField]
	private AnimationCurve m_rank_anim_curve = null;
	
	// 連勝ランクアップの色
	[SerializeField]
	private Color m_rankup_color = Color.green;
	
	// ランクダウン色
	[SerializeField]
	private Color m_rankdown_color = Color.red;
	
	// ランク変化なし
	[SerializeField]
	private Color m_rankequal_color = Color.white;

	// キャンペーンオブジェクト
	[SerializeField]
	private GameObject m_campaign_obj = null;
	[SerializeField]
	private UILabel m_campaign_label = null;
	
	// リーグランク
	[SerializeField]
	private UILeagueLabelWithIcon m_league = null;
	
	// プレイヤー情報関連オブジェクト（ランキング用　編成戦の場合はOFFにする）
	[SerializeField]
	private GameObject m_rank_root = null;

	// プレイヤー情報関連オブジェクト（編成戦用　ランキング戦の場合はOFFにする）
	[SerializeField]
	private GameObject m_regulation_root = null;
	[SerializeField]
	private UILabel m_regu_name_label = null;
	[SerializeField]
	private UILabel m_regu_rank_num_label = null;
	[SerializeField]
	private UICustomLabel m_regu_rank_up_label = null;

	/// <summary>
	/// Set by Open; it supplies IsWin, the earned star count and Next, so every method that uses it
	/// must run after Open.
	/// </summary>
	private UIResult m_owner = null;
	private ConnectBase m_Connector;
	/// <summary>
	/// Holds the before and after values of rank, rank points and deco points for both players,
	/// read by the info setters and by PlayAnimation.
	/// </summary>
	private SvPvPResultData m_pvp_result_data = null;
	// 相手情報
	private SvOpponentParam m_opponet_param = null;

	// キャンペーン有効か
	private bool m_enable_campaign = false;

	//----------------------------------------------------------------

	void Awake()
	{
		// Static labels are localized once here. The damage ratio starts hidden and is shown only
		// by SetDamageRatio after a win.
		this.m_enemy_info_title_label.text = Localization.Get("RESULT_PVP_FRIEND_TITLE");
		this.m_request_button_label.text = Localization.Get("RESULT_PVP_FRIEND_REQUEST_BTN");
		this.m_visit_button_label.text = Localization.Get("RESULT_PVP_FRIEND_VISIT_BTN");
		this.m_enemy_rank_label.text = Localization.Get("RESULT_PVP_FRIEND_RANK");

		this.m_damage_ratio.gameObject.SetActive(false);
		// The handlers are hooked in Awake, so they are in place before Open fills the opponent
		// data they read.
		this.m_request_button.onClick = this.OnClicked_Request;
		this.m_visit_button.onClick = this.OnClicked_Visit;
	}
	
	//----------------------------------------------------------------

	public void Open(UIResult ui_result, ConnectBase connector, SvPvPResultData pvp_result_data, SvOpponentParam opponet_param, bool is_regulated)
	{
		// Inputs are stored before any setter runs, because the win/lose, info and animation steps
		// all read these fields.
		this.m_owner = ui_result;
		this.m_Connector = connector;
		this.m_pvp_result_data = pvp_result_data;
		this.m_opponet_param = opponet_param;
		// キャンペーンチェック
		SvCampaignData campaign_data;
		// Computed before the info setters, which pass it to CreatePointText to color the deco
		// point difference; campaign_data is read only when the check returned true.
		this.m_enable_campaign = CampaignUtil.IsBattleCampaign( out campaign_data, CampaignTypeDef.QUEST_PVP_DECO_POINT_RATE);
		this.m_campaign_obj.SetActive( this.m_enable_campaign);
		if (this.m_enable_campaign)
		{
			this.m_campaign_label.text = campaign_data.text;
		}

		this.SetWinLoseLabel();

		// リーグ戦中の集計状態かどうか
		bool is_aggregating = LeagueUtil.IsAggregating(League.Type.PvP);

		// Both roots get their labels filled below; this flag only decides which one is shown: the
		// ranking root for normal matches, the regulation root for regulated ones.
		this.m_rank_root.SetActive(!is_regulated);
		this.m_regulation_root.SetActive(is_regulated);

		// While the league is aggregating, rank numbers are replaced with aggregating text, and
		// PlayAnimation skips the rank count-up and opens a dialog instead.
		if (is_aggregating)
		{
			this.SetMyInfo_InAggregating();
			this.SetOpponentInfo_InAggregating();
		}
		else
		{
			this.SetMyInfo();
			this.SetOpponentInfo();
		}
		
		// Started last so that every label is already filled when the animation sequence begins.
		this.StartCoroutine(this.PlayAnimation(is_aggregating));
	}
	
	//----------------------------------------------------------------
	// 勝敗ラベル設定
	//----------------------------------------------------------------
	private void SetWinLoseLabel()
	{
		// ラベル設定
		if (this.m_owner.IsWin())
		{
			this.m_title_win_label.gameObject.SetActive( true);
			this.m_title_lose_label.gameObject.SetActive( false);

			this.m_title_win_label.text = Localization.Get("RESULT_PVP_WIN");
		}
		else
		{
			this.m_title_win_label.gameObject.SetActive( false);
			this.m_title_lose_label.gameObject.SetActive( true);

			this.m_title_lose_label.text = Localization.Get("RESULT_PVP_LOSE");
		}
	}

	//----------------------------------------------------------------
	// 自分の情報表示設定
	//----------------------------------------------------------------
	private void SetMyInfo()
	{
		// Ranks are positions where a smaller number is better; a rank of 0 or less means the
		// player was outside the ranking before the battle.
		int rank_before			= this.m_pvp_result_data.my_rank_before;
		int rank_after			= this.m_pvp_result_data.my_rank;
		int rank_point_before	= this.m_pvp_result_data.my_rank_point_before;
		int rank_point_after	= this.m_pvp_result_data.my_rank_point;
		int deco_point_before	= this.m_pvp_result_data.my_deco_point_before;
		int deco_point_after	= this.m_pvp_result_data.my_deco_point;

		// The rank label starts at the old rank; PlayRankAnimation later counts it to the new one.
		string rank_num_text = LeagueUtil.GetRankText(rank_before);
		string rank_up_text;
		Color rank_up_color;
		
		// ランキング外の場合とそうでない場合
		if (rank_before > 0)
		{
			// Example: before 50 and after 42 give a gap of 8, and since 50 > 42 the rank-up text
			// shows 8 in the up color; before 42 and after 50 give the rank-down text with 8.
			var rank_num_disparity = Mathf.Abs(rank_before - rank_after);
			
			// ランクアップ.ダウン
			if (rank_before == rank_after)
			{
				rank_up_text = Localization.Get("RESULT_PVP_RANK_EQUAL");
				rank_up_color = this.m_rankequal_color;
			}
			else if (rank_before > rank_after)
			{
				rank_up_text = string.Format(Localization.Get("RESULT_PVP_RANK_UP"), rank_num_disparity);
				rank_up_color = this.m_rankup_color;
			}
			else
			{
				rank_up_text = string.Format(Localization.Get("RESULT_PVP_RANK_DOWN"), rank_num_disparity);
				rank_up_color = this.m_rankdown_color;
			}
		}
		else
		{
			// Starting from outside the ranking shows the entering-the-ranking text in the up
			// color, whatever rank_after is.
			rank_up_text = Localization.Get("RESULT_PVP_RANK_IN");
			rank_up_color = this.m_rankup_color;
		}

		// 名前設定
		this.m_name_label.text = UserDataManager.Param.name;
		this.m_regu_name_label.text = UserDataManager.Param.name;
		
		// ランキング設定
		this.m_rank_num_label.text = rank_num_text;
		this.m_regu_rank_num_label.text = rank_num_text;
		this.m_rank_up_label.SetTagText(rank_up_text);
		this.m_regu_rank_up_label.SetTagText(rank_up_text);
		
		// ランクアップ色
		this.m_rank_up_label.color = rank_up_color;
		this.m_regu_rank_up_label.color = rank_up_color;

		// Points show as the new value followed by the signed change; for example, 120 to 135
		// gives 135(+15).
		this.m_rank_point_label.SetTagText(CreatePointText(rank_point_before, rank_point_after));
		this.m_decoration_point_label.SetTagText(CreatePointText(deco_point_before, deco_point_after,this.m_enable_campaign));

		int count = 0;
		this.m_win_ballon_label.text = string.Format(Localization.Get("RESULT_PVP_WINNING_STREAK"), count);

		// リーグ情報
		this.m_league.SetLeagueData(League.Type.PvP, UserDataManager.LeaguePvP);
	}


	//----------------------------------------------------------------
	// 相手のプレイヤー情報表示
	//----------------------------------------------------------------	
	private void SetOpponentInfo()
	{
		// The opponent's rank is shown as a plain number without LeagueUtil.GetRankText, and only
		// its points show a before/after change.
		int rank			= this.m_pvp_result_data.opponent_rank;
		int rank_point_before	= this.m_pvp_result_data.opponent_rank_point_before;
		int rank_point_after	= this.m_pvp_result_data.opponent_rank_point;
		
		this.m_enemy_name_label.text = this.m_opponet_param.user_name;
		this.m_enemy_rank_num_label.text = rank.ToString();
		this.m_enemy_rank_point_num_label.text = CreatePointText(rank_point_before, rank_point_after);

		// Adds a new hero icon under the enemy icon root; Open reaches this once, through
		// whichever opponent setter it picks.
		this.SetEnemyHeroIcon();
	}
	
	//----------------------------------------------------------------
	// 自分の情報表示設定（リーグ戦集計中用）
	//----------------------------------------------------------------
	private void SetMyInfo_InAggregating()
	{
		// Same layout as SetMyInfo but without rank numbers: both rank labels get the aggregating
		// text and no rank color is set, while point changes are still shown.
		int rank_point_before = this.m_pvp_result_data.my_rank_point_before;
		int rank_point_after = this.m_pvp_result_data.my_rank_point;
		int deco_point_before = this.m_pvp_result_data.my_deco_point_before;
		int deco_point_after = this.m_pvp_result_data.my_deco_point;
		
		// 名前設定
		this.m_name_label.text = UserDataManager.Param.name;
		
		// ランキング設定（集計中用）
		this.m_rank_num_label.text = Localization.Get("LEAGUE_BTL_RESULT_RANK_NUM_AGGREGATING");
		this.m_rank_up_label.SetTagText(Localization.Get("LEAGUE_BTL_RESULT_RANK_AGGREGATING"));
		this.m_regu_name_label.text = UserDataManager.Param.name;
		this.m_regu_rank_num_label.text = Localization.Get("LEAGUE_BTL_RESULT_RANK_NUM_AGGREGATING");
		this.m_regu_rank_up_label.SetTagText(Localization.Get("LEAGUE_BTL_RESULT_RANK_AGGREGATING"));
		
		this.m_rank_point_label.SetTagText(CreatePointText(rank_point_before, rank_point_after));
		this.m_decoration_point_label.SetTagText(CreatePointText(deco_point_before, deco_point_after, this.m_enable_campaign));
		
		int count = 0;
		this.m_win_ballon_label.text = string.Format(Localization.Get("RESULT_PVP_WINNING_STREAK"), count);

		// リーグ情報
		this.m_league.SetLeagueData(League.Type.PvP, UserDataManager.LeaguePvP);
	}

	//----------------------------------------------------------------
	// 相手のプレイヤー情報表示（リーグ戦集計中用）
	//----------------------------------------------------------------	
	private void SetOpponentInfo_InAggregating()
	{
		int rank_point_before	= this.m_pvp_result_data.opponent_rank_point_before;
		int rank_point_after	= this.m_pvp_result_data.opponent_rank_point;
		
		this.m_enemy_name_label.text = this.m_opponet_param.user_name;
		
		// The opponent's rank number is hidden behind the same aggregating text as the player's.
		this.m_enemy_rank_num_label.text = Localization.Get("LEAGUE_BTL_RESULT_RANK_NUM_AGGREGATING");
		this.m_enemy_rank_point_num_label.text = CreatePointText(rank_point_before, rank_point_after);

		this.SetEnemyHeroIcon();
	}

	//----------------------------------------------------------------
	// ダメージ割合
	//----------------------------------------------------------------
	private void SetDamageRatio()
	{
		// 計算
		// 敵の耐久力移行一部割り算で説明
		//残りの敵の耐久力 / 敵の与えたダメージ全体から計算
		if (this.m_owner.IsWin())
		{
			 // Shown only on a win. The ratio is 1 minus the GetRatio value of the second
			 // m_ship_hps entry, so 0.25 displays as 0.75 through the localized format. On a loss
			 // the label stays hidden, as Awake left it.
			 float a         = BtlMain.GetBtlMain().m_game_param.m_ship_hps[1].GetRatio();
			 float ratio     = 1.0f - a;
			
			this.m_damage_ratio.text = string.Format( Localization.Get("RESULT_PVP_DAMAGE_RATIO"), ratio);

			this.m_damage_ratio.gameObject.SetActive(true);
		}
	}
	
	//----------------------------------------------------------------
	// 相手のリーダーアイコン設定
	//----------------------------------------------------------------	
	private void SetEnemyHeroIcon()
	{
		// 敵のデータ設定
		SvPvPLeaderData enemy_data = GameWork.s_btl_start_data.pvp_leader_data;

		// The opponent's leader is copied field by field from the battle start data into a friend
		// profile, so that HeroIcon.SetFriendHero can display it.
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
		// After reparenting, local position and scale are reset so the icon sits at the root's
		// origin at unit size; SetDepth is then given the enemy frame sprite.
		icon.gameObject.transform.parent = this.m_enemy_icon_root;
		icon.gameObject.transform.localPosition = Vector3.zero;
		icon.gameObject.transform.localScale    = Vector3.one;
		
		icon.SetDepth(m_enemy_bg);
	}

	//----------------------------------------------------------------

	private IEnumerator PlayAnimation(bool is_aggregating)
	{
		// 星のアニメーション
		yield return StartCoroutine(this.PlayStarAnimation());

		// Runs after the star wait ends, so the ratio appears only once the stars are done.
		this.SetDamageRatio();

		// 集計中の場合は、ランク変更アニメーションなし
		if (is_aggregating == false)
		{
			// ランクアニメーション
			int rank_before = this.m_pvp_result_data.my_rank_before;
			int rank_new    = this.m_pvp_result_data.my_rank;

			// Waits for the whole count-up before the balloon and dialog steps.
			yield return StartCoroutine(this.PlayRankAnimation(rank_before, rank_new));
		}

		// 昇格演出
		int win_streak_count = 0;
		this.m_win_ballon_obj.SetActive(win_streak_count > 0);

		// リーグ戦集計中の場合　ダイアログ表示
		if (is_aggregating)
		{
			// The aggregating dialog opens last, after the stars and damage ratio, with no reply
			// handler.
			DialogMessage.Open(
				DIALOG_KIND.LEAGUE_BTL_RESULT_AGGREGATING,
				null,
				null
			);
		}
	}
	
	//----------------------------------------------------------------
	// 星のアニメーション
	//----------------------------------------------------------------

	private IEnumerator PlayStarAnimation()
	{
		// Stars with an index below the earned count are activated and the rest deactivated; for
		// example, count 2 with three star objects shows the first two.
		int count	= this.m_owner.m_result_data.m_got_star_count;

		for (int i = 0; i < this.m_star_obj.Length ; ++i)
		{
			if (i < count)
			{
				this.m_star_obj[i].SetActive( true);
			}
			else
			{
				this.m_star_obj[i].SetActive( false);
			}
		}
		
		// Then waits the time configured for that count, which needs m_star_anim_wait_time to have
		// an entry at index count.
		yield return new WaitForSeconds(this.m_star_anim_wait_time[count]);
	}

	//----------------------------------------------------------------
	// ランクのアニメーション
	//----------------------------------------------------------------

	private IEnumerator PlayRankAnimation(int from, int to)
	{

		int frame = 0;

		// ランキング外の場合は0なので適当なランクに変化
		if (from < 1)
		{
			// An unranked start (0 or less) is replaced by a very large rank, so the label counts
			// down from far away to the new rank.
			from = 9999999;
		}

		// The loop runs m_rank_anim_play_frame + 1 frames, from fraction 0 to fraction 1, and
		// writes one label value per rendered frame.
		while (frame <= this.m_rank_anim_play_frame)
		{
			float t = this.m_rank_anim_curve.Evaluate((1.0f * frame) / this.m_rank_anim_play_frame);
			// Mathf.Lerp clamps t to 0..1 and the result is rounded up. For example, from 50 to 42
			// with t 0.5 gives 46, and the last frame lands on `to` when the curve ends at 1.
			int count = Mathf.CeilToInt(Mathf.Lerp(from, to, t));
			
			this.m_rank_num_label.text = LeagueUtil.GetRankText(count);
			this.m_regu_rank_num_label.text = LeagueUtil.GetRankText(count);
			
			frame++;
			yield return null;
		}
	}

	//----------------------------------------------------------------
	//----------------------------------------------------------------
	// フレンド申請ボタン
	private void OnClicked_Request(GameObject obj)
	{		
		// Sends a friend request to the opponent, with the result going to CallbackRequestFriend;
		// both buttons are then disabled together, and nothing in this class enables them again.
		FriendUtil.CreateRequestFriend(this.m_Connector, this.CallbackRequestFriend).SendRequest(this.m_opponet_param.user_id, GameDef.APOLLO_FRIEND_REQ_AFTER_PVP);
		
		// 二重押し防止
		this.m_request_ui_button.isEnabled = false;
		this.m_visit_ui_button.isEnabled = false;
	}
	
	//----------------------------------------------------------------
	// 訪問するボタン
	private void OnClicked_Visit(GameObject obj)
	{
		// 編成戦中は編成戦デッキを解除
		if(GameWork.GetWork<StaticWorkRegulation>().IsRegulationBattle){
			// Init is called on the regulation work only when a regulation battle is active,
			// before the visit starts.
			GameWork.GetWork<StaticWorkRegulation>().Init();
		}
		FriendUtil.VisitFriend(this.m_opponet_param.user_id,
		                       this.m_opponet_param.user_name,
		                       this.m_opponet_param.level,
		                       this.m_Connector);
		
		// 二重押し防止
		this.m_request_ui_button.isEnabled = false;
		this.m_visit_ui_button.isEnabled = false;
	}

	//----------------------------------------------------------------
	// フレンド申請サーバーへ送信
	private void CallbackRequestFriend(bool success, ServerWebResponse response)
	{
		// Only a success opens the completion dialog, and any reply to it calls Next on the owner.
		// On failure nothing happens here, and the buttons stay disabled.
		if(success) {
			System.Action<WindowResponse.Reply> event_handler = delegate(WindowResponse.Reply reply)
			{
				this.m_owner.Next();
			};
			
			FriendUtil.OpenRequestedCompleteDialog(this.m_opponet_param.user_name, null, event_handler);		
		}
	}
	
	//----------------------------------------------------------------

	void OnDestroy()
	{
		// Stops the animation coroutines started on this component, so they stop writing to its
		// labels once it is destroyed.
		StopAllCoroutines();
	}

	//----------------------------------------------------------------
	// 文字列の作成
	//----------------------------------------------------------------
	public static string CreatePointText(int before, int after, bool enable_campain = false)
	{
		// Example: before 135 and after 120 give 120(-15); the default false leaves the difference
		// uncolored.
		return string.Format("{0}{1}", after, CreateDiffText(before, after, enable_campain));
	}

	//----------------------------------------------------------------
	// 間の色付き文字列
	//----------------------------------------------------------------
	private static string CreateDiffText(int before, int after, bool enable_campain)
	{
		int calc = after - before;

		// Mathf.Sign returns 1 for zero as well as for positive values, so an unchanged value
		// shows +0; negative values get their minus sign from ToString.
		string sing = Mathf.Sign(calc) == 1 ? "+" : string.Empty;

		string diff = sing + calc.ToString();
		if(enable_campain) {
			// With a campaign active, only the difference text is wrapped in the campaign color
			// code, not the surrounding parentheses.
			diff = ColorCode.GetTextColorCode(diff,ColorType.CampaignNo);
		}

		return string.Format("({0})", diff);
	}
}
