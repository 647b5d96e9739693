/*
 * Shows the result of one grand-arena round: a win or lose title, a win/loss tally and a trophy
 * per round played. It reads the current round index and the per-round results array from
 * GameWork.s_btl_start_data, where 1 counts as a win, 0 as a loss and any other value as neither.
 * Create builds the prefab inside a named UI group so that Clear can remove it. The Next button
 * plays the close animation and sets IsEnd, which outside code can poll. The Exploit button opens
 * the exploit UI.
 */
using UnityEngine;

public class UIResultGrandArenaRound : MonoBehaviour
{
	/// <summary>
	/// Reset by Open and set by ClickNextCore as soon as the close animation starts, not when it
	/// finishes.
	/// </summary>
	public bool IsEnd { get; private set; }

	/// <summary> UIグループ名 </summary>
	protected const string UI_GROUP_NAME = "result_grand_arena";

	/// <summary> アニメーション集 </summary>
	protected class WindowAnimation
	{
		public const string Open = "ResultFriendWindowOpen";
		public const string Close = "ResultFriendWindowClose";
	}

	[SerializeField] UIGrandArenaTrophy[] m_trophys;
	[SerializeField] GameObject m_win;
	[SerializeField] GameObject m_lose;
	[SerializeField] UILabel m_round_text;
	[SerializeField] UIEventListener m_button_exploit;
	[SerializeField] UIEventListener m_button_next;

	UIResultExploit m_ui_result_exploit;

	/// <summary> 生成 </summary>
	public static UIResultGrandArenaRound Create()
	{
		// Objects created between BeginGroup and EndGroup belong to the group that Clear removes.
		UIManager.BeginGroup(UI_GROUP_NAME);
		GameObject go = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Battle/result_arena_round.prefab", PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center, null);
		UIResultGrandArenaRound result = go.GetComponent<UIResultGrandArenaRound>();
		result.Open();
		UIManager.EndGroup();

		return result;
	}
	
	/// <summary> クリア </summary>
	public static void Clear()
	{
		UIManager.ClearGroup(UI_GROUP_NAME);
	}

	/// <summary> 起動 </summary>
	void Awake()
	{
		// Each button is wired only if it is assigned.
		if (m_button_exploit)
		{
			m_button_exploit.onClick = OnClickExploit;
		}
		if (m_button_next)
		{
			m_button_next.onClick = OnClickNext;
		}
	}

	/// <summary> 開く </summary>
	public virtual void Open()
	{
		IsEnd = false;
		SetContents();
	}

	/// <summary> 各パーツのセット </summary>
	protected virtual void SetContents()
	{
		int round = GameWork.s_btl_start_data.round;
		int[] ga_win = GameWork.s_btl_start_data.ga_win;
		// ga_win is indexed by round, so round must be a valid index; this round is a win only if
		// its entry equals 1.
		int result = ga_win[round];

		int win, lose;
		CalcWinAndLoseCount(round, ga_win, out win, out lose);

		SetTitle(result == 1);
		SetRoundText(win, lose);
		GetComponent<Animation>().Play(WindowAnimation.Open);
		SetTrophy(round, ga_win, 0.5f);
	}

	/// <summary> 勝敗 </summary>
	protected void SetTitle(bool is_win)
	{
		m_win.SetActive(is_win);
		m_lose.SetActive(!is_win);
	}

	/// <summary> トロフィーセット </summary>
	protected void SetTrophy(int round, int[] ga_win, float anim_wait_sec, bool force_play_anim = false)
	{
		// Only trophies up to the current round are set. Only the current one animates, after
		// anim_wait_sec, unless force_play_anim is set. At round 2, trophies 0 and 1 show still
		// and trophy 2 animates after 0.5 s.
		for (int i = 0; i < m_trophys.Length; ++i)
		{
			if (i > round) break;

			bool play_flag = (i == round || force_play_anim);
			float wait_sec = (play_flag ? anim_wait_sec : 0.0f);
			m_trophys[i].Set(ga_win[i], play_flag, wait_sec);
		}
	}

	/// <summary> 勝ち負けセット </summary>
	protected void SetRoundText(int win, int lose)
	{
		// Zero counts add nothing, so the text is empty before any result; the win part always
		// comes before the loss part.
		string text_str = string.Empty;
		if (win > 0)
		{
			text_str += string.Format(Localization.Get("RESULT_GRAND_ARENA_ROUND_TEXT_WIN"), win);
		}
		if (lose > 0)
		{
			text_str += string.Format(Localization.Get("RESULT_GRAND_ARENA_ROUND_TEXT_LOSE"), lose);
		}
		m_round_text.text = text_str;
	}

	/// <summary> 勝ち負けカウント </summary>
	protected void CalcWinAndLoseCount(int round, int[] ga_win, out int win, out int lose)
	{
		win = 0;
		lose = 0;
		// Rounds 0 through round are counted: ga_win {1, 0, 1, -1} at round 2 gives 2 wins and 1
		// loss.
		for (int i = 0; i < ga_win.Length; ++i)
		{
			if (i > round) break;

			if (ga_win[i] == 1)
			{
				++win;
			}
			else if (ga_win[i] == 0)
			{
				++lose;
			}
		}
	}

	/// <summary> 次へボタンが押された </summary>
	void OnClickNext(GameObject go)
	{
		ClickNextCore();
	}

	/// <summary> 搾取ボタンが押された </summary>
	void OnClickExploit(GameObject go)
	{
		SeManager.PlaySelect();
		OpenContentsExploit();
		// Zeroes the battle's m_ga_skip_timer whenever the exploit UI is opened from here.
		BtlMain.GetBtlMain().m_ga_skip_timer = 0.0f;
	}

	/// <summary> 搾取開く </summary>
	void OpenContentsExploit()
	{
		m_ui_result_exploit = UIResultExploit.CreateAndOpen( BtlMain.GetBtlMain().m_game_param );
	}

	/// <summary> 次へ押下 </summary>
	public void ClickNextCore()
	{
		SeManager.PlaySelect();
		GetComponent<Animation>().Play(WindowAnimation.Close);
		IsEnd = true;
	}

	/// <summary> 搾取ＵＩ表示中か </summary>
	public bool IsUIResultExploitOpen()
	{
		// True only if the exploit UI has been created and its own open flag is set.
		if (m_ui_result_exploit == null)
		{
			return false;
		}

		if (m_ui_result_exploit.m_is_exploit_open == false)
		{
			return false;
		}

		return true;
	}
}
