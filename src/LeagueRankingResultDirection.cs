/*
 * Plays the effect shown when a league term moves the player to another league. Create builds the
 * prefab inside a named UI group, and Init fills the old league's icon, rank and points, the
 * rank-up or rank-down panel and the two buttons. Start plays the enter animation for the rank
 * state along with a jingle. Pressing OK or the present-box button plays the matching exit
 * animation, starts the SIM_01 BGM, raises eventClosed or eventPresentBox and then clears the UI
 * group, calling only the listener of the button pressed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LeagueRankingResultDirection : WindowSystem
{
	/// <summary>
	/// The value indexes ANIM_NAME_START and ANIM_NAME_END, so RankUP (0) and RankDown (1) must
	/// stay in the same order as those arrays.
	/// </summary>
	public enum State
	{
		/// <summary>ランクアップ.</summary>
		RankUP,
		/// <summary>ランクダウン.</summary>
		RankDown,
	}

	private const string UI_GROUP_NAME = "league_rank_direction";

	private const string Path_UI = "Assets/Resources/Prefabs/Interfaces/League/league_rank_info_eff.prefab";

	/// <summary>リーグ演出生成.</summary>
	public static LeagueRankingResultDirection Create(League.Type league_type, State rank_state, SvLeagueResult result, bool is_got_reward)
	{
		// The group name is the one Close later passes to ClearGroup.
		UIManager.BeginGroup(UI_GROUP_NAME);
		var obj = UIManager.Create(Path_UI, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
		var component = obj.GetComponent<LeagueRankingResultDirection>();
		UIManager.EndGroup();

		component.Init(league_type, rank_state, result, is_got_reward);
		return component;
	}

	#region 初期化
	private void Init(League.Type league_type, State rank_state, SvLeagueResult result, bool is_got_reward)
	{
		m_league_type = league_type;
		m_rank_state = rank_state;
		// The header always shows the league before the change, read from result.before.
		m_icon.spriteName = LeagueUtil.GetLeagueIconSprite(result.before.league_id);
		m_rank.text = LeagueUtil.GetRankText(result.before.rank);
		m_point.text = LeagueUtil.GetPointText(result.before.point);
		m_button_ok.onClick.Clear();
		m_button_presentbox.onClick.Clear();
		EventDelegate.Add(m_button_ok.onClick, OnClose);
		EventDelegate.Add(m_button_presentbox.onClick, OnOpenPresentBox);
		m_direction_parts.Set(league_type, rank_state, result);

		// The present-box button is clickable only when the term gave a reward.
		m_button_presentbox.isEnabled = is_got_reward;
	}
	#endregion

	#region 演出
	public void Start()
	{
		m_animation.Play(ANIM_NAME_START[(int)m_rank_state]);
		PlayJingle();
	}

	private void PlayJingle()
	{
		// BGM is stopped for the jingle and started again in Close.
		BgmManager.StopBGM();

		switch (m_rank_state)
		{
			case State.RankUP:
				SeManager.PlaySE("SIM_04");
				SeManager.PlayJingle("ME_03", false);
				break;
			case State.RankDown:
				SeManager.PlayJingle("ME_02", false);
				break;
		}
	}

	private IEnumerator Close(Action closed_action)
	{
		m_animation.Play(ANIM_NAME_END[(int)m_rank_state]);
		// Waits for the exit animation before the callback, so the next window opens only after
		// the effect has finished.
		yield return new WaitWhile(() => m_animation.isPlaying);

		BgmManager.StartBGM("SIM_01");

		// The callback runs before ClearGroup, so listeners fire while this window's group is
		// still in place.
		closed_action.Invoke();
		UIManager.ClearGroup(UI_GROUP_NAME);
	}

	private void OnOpenPresentBox()
	{
		// Clicks are ignored while any animation plays, including the enter animation and an exit
		// already running.
		if (!m_animation.isPlaying)
			StartCoroutine(Close(() => {
				if (eventPresentBox != null)
				{
					eventPresentBox();
				}
			}));
	}

	private void OnClose()
	{
		if (!m_animation.isPlaying)
			StartCoroutine(Close(() => {
				if (eventClosed != null)
				{
					eventClosed();
				}
			}));
	}
	#endregion

	/// <summary>Ok.</summary>
	public event System.Action eventPresentBox;
	/// <summary>終了.</summary>
	public event System.Action eventClosed;

	#region SERIALIZE_FIELD
	[SerializeField]
	private UISprite m_icon;
	[SerializeField]
	private UILabel m_name;
	[SerializeField]
	private UILabel m_rank;
	[SerializeField]
	private UILabel m_point;
	[SerializeField]
	private DirectionParts m_direction_parts;
	[SerializeField]
	private UIButton m_button_presentbox;
	[SerializeField]
	private UIButton m_button_ok;
	[SerializeField]
	private UIEventListener m_event_bg;
	[SerializeField]
	private Animation m_animation;
	#endregion

	#region  Animationパラメーター
	/// <summary>
	/// Indexed by (int)State: entry 0 for RankUP, entry 1 for RankDown.
	/// </summary>
	private static readonly string[] ANIM_NAME_START = new string[] { "LeagueRankInfoUpEnter", "LeagueRankInfoDownEnter" };
	private static readonly string[] ANIM_NAME_END = new string[] { "LeagueRankInfoUpExit", "LeagueRankInfoDownExit" };
	#endregion

	#region プライベートメンバー
	private State m_rank_state = State.RankUP;
	private League.Type m_league_type;
	#endregion

	#region ランク変動演出処理
	/// <summary>
	/// ランク変動演出処理.
	/// </summary>
	[System.Serializable]
	private class DirectionParts
	{
		[SerializeField]
		private UILabel m_title;
		[SerializeField]
		private UILabel m_league_name;	// リーグ名
		[SerializeField]
		private UISprite m_league_icon_before;  // リーグアイコン(変動前)
		[SerializeField]
		private UISprite m_league_icon_after;   // リーグアイコン(変動後)
		[SerializeField]
		private UISprite[] m_ornaments_before;	// 装飾(変動前)
		[SerializeField]
		private UISprite[] m_ornaments_after;	// 装飾(変動後)

		public void Set(League.Type league_type, State rank_state, SvLeagueResult result)
		{
			if (State.RankUP == rank_state)
			{
				SetRankUp(league_type, result);
			}
			else
			{
				SetRankDown(league_type, result);
			}
		}

		private void SetRankUp(League.Type league_type, SvLeagueResult result)
		{
			SvUserLeagueData before = result.before;
			SvUserLeagueData after = result.after;
			// The title and name show the league the player moved into, and both the before and
			// after slots get their icons and ornaments.
			string league_name = LeagueUtil.GetLeagueName(after.league_id);
			string title_format = Localization.Get("LEAGUE_RESULT_RANK_UP");
			m_title.text = string.Format(title_format, LeagueTypeName(league_type), league_name);
			m_league_name.text = league_name;
			SetIconSprite(m_league_icon_before, LeagueUtil.GetLeagueIconSprite(before.league_id));
			SetIconSprite(m_league_icon_after, LeagueUtil.GetLeagueIconSprite(after.league_id));

			SetOrnamentSprite(m_ornaments_before, LeagueUtil.GetLeagueBgSprite(before.league_id));
			SetOrnamentSprite(m_ornaments_after, LeagueUtil.GetLeagueBgSprite(after.league_id));
		}

		private void SetRankDown(League.Type league_type, SvLeagueResult result)
		{
			// The value read here is result.after. Rank-down fills only the before icon and
			// ornaments, using the new league's sprites, and leaves the after slots as they are.
			SvUserLeagueData before = result.after;
			string league_name = LeagueUtil.GetLeagueName(before.league_id);
			string title_format = Localization.Get("LEAGUE_RESULT_RANK_DOWN");
			m_title.text = string.Format(title_format, LeagueTypeName(league_type), league_name);
			m_league_name.text = league_name;
			SetIconSprite(m_league_icon_before, LeagueUtil.GetLeagueIconSprite(before.league_id));
			SetOrnamentSprite(m_ornaments_before, LeagueUtil.GetLeagueBgSprite(before.league_id));
		}

		private void SetIconSprite(UISprite sprite, string name)
		{
			sprite.spriteName = name;
		}

		private void SetOrnamentSprite(UISprite[] sprites, string name)
		{
			for (int i = 0; i < sprites.Length; i++)
			{
				sprites[i].spriteName = name;
			}
		}

		/// <summary>
		/// Unknown types fall back to the PvP name.
		/// </summary>
		private string LeagueTypeName(League.Type league_type)
		{
			switch (league_type)
			{
				case League.Type.PvP:
				default:
					return Localization.Get("LEAGUE_PVP");
				case League.Type.GA:
					return Localization.Get("LEAGUE_GA");
				case League.Type.Conquest:
					return Localization.Get("LEAGUE_CONQUEST");
			}
		}
	}
	#endregion
}
