/*
 * Drives the chain of windows that reports a finished league term for PvP, GA and Conquest
 * leagues. A Check_ method resets IsDone and returns false unless the needed features and
 * tutorials are unlocked and the user has an unchecked result. Otherwise it sends a result request
 * and returns true at once. On a successful reply the local check flag is cleared, and callbacks
 * open, in turn, an optional rank-change effect, a term-end dialog, the present box, a new-term
 * dialog and the ranking reward window. IsDone turns true only at the end of that chain, and all
 * steps share one CommonArg.
 */
using System;
using UnityEngine;

/// <summary>
/// リーグランキング結果.
/// </summary>
public class LeagueRankingResult
{
	/// <summary>
	/// 表示完了.
	/// </summary>
	public static bool IsDone { get; private set; }

	#region PvPリーグ

	/// <summary>
	/// PvPリーグの結果を表示できるかどうか.
	/// </summary>
	public static bool Check_PvP()
	{
		// Reset before the gates, so a check that returns false also leaves IsDone false.
		IsDone = false;

		// Only the PvP check also requires the intro tutorial; GA and Conquest skip it.
		if (false == TutorialManager.IsIntroDone)
		{
			return false;
		}

		//機能独占（PvP）
		if (!GameFunction.IsEnabled(GameFunction.EnableType.PVP))
		{
			return false;
		}
		//機能独占（Pvpリーグ）

		if (!GameFunction.IsEnabled(GameFunction.EnableType.LEAGUE_PVP))
		{
			return false;
		}
		//	PvP開放済みならリーグは結果があれば開放.
		if (false == TutorialManager.IsIngameTutorialDone(TutorialIngameDef.MAP_PvP))
		{
			return false;
		}

		var league_type = League.Type.PvP;
		// The request is asynchronous: true is returned before any window opens.
		var exist = ExistResult(league_type);
		if (exist)
		{
			GetLeagueResult(CreateCommonArgData(league_type));
		}

		return exist;
	}

	#endregion

	#region GAリーグ

	/// <summary>
	/// GAリーグの結果を表示できるかどうか.
	/// </summary>
	public static bool Check_GA()
	{
		IsDone = false;

		//機能独占（GA）
		if (!GameFunction.IsEnabled(GameFunction.EnableType.GA))
		{
			return false;
		}
		//機能独占（GAリーグ）
		if (!GameFunction.IsEnabled(GameFunction.EnableType.LEAGUE_GA))
		{
			return false;
		}
		// GAオンライン開放済みならリーグは結果があれば開放.
		if (false == TutorialManager.IsIngameTutorialDone(TutorialIngameDef.SIM_GADefenseSetting))
		{
			return false;
		}

		var league_type = League.Type.GA;
		var exist = ExistResult(league_type);
		if (exist)
		{
			IsDone = false;
			GetLeagueResult(CreateCommonArgData(league_type));
		}

		return exist;
	}
	#endregion
	#region コンクエストリーグ

	/// <summary>
	/// コンクエストリーグの結果を表示できるかどうか.
	/// </summary>
	public static bool Check_Conquest()
	{
		IsDone = false;

		// 機能独占(コンクエスト).
		if (!GameFunction.IsEnabled(GameFunction.EnableType.CONQUEST))
		{
			return false;
		}

		// 機能独占(コンクエストリーグ).
		if (!GameFunction.IsEnabled(GameFunction.EnableType.LEAGUE_CONQUEST))
		{
			return false;
		}

		// Conquest has no tutorial gate, only the two feature flags.
		var league_type = League.Type.Conquest;
		var exist = ExistResult(league_type);
		if (exist)
		{
			IsDone = false;
			GetLeagueResult(CreateCommonArgData(league_type));
		}

		return exist;
	}

	#endregion

	#region 共通

	/// <summary>
	/// ランキング結果があるかどうか.
	/// </summary>
	public static bool ExistResult(League.Type league_type)
	{
		SvUserLeagueData data = null;
		// Unknown league types have no stored data and report no result.
		switch (league_type)
		{
			case League.Type.PvP:
				data = UserDataManager.LeaguePvP;
				break;
			case League.Type.GA:
				data = UserDataManager.LeagueGA;
				break;
			case League.Type.Conquest:
				data = UserDataManager.LeagueConquest;
				break;
			default:
				return false;
		}

		// エントリーしていないなら結果はないので表示しない.
		if (null != data && true == LeagueUtil.IsEntry(data.league_id))
		{
			return LeagueUtil.IsNeedCheckRankingResult(data.check_result);
		}
		return false;
	}

	/// <summary>
	/// State shared by every step of one result chain: the league type, the server result once the
	/// reply arrives, and the rank direction that IsChangedRank fills in.
	/// </summary>
	private class CommonArg
	{
		public League.Type league_type;
		public LeagueRankingResultDirection.State rank_state;
		public SvLeagueResult result;

		public int RequestLeagueType
		{
			get
			{
				return LeagueUtil.GetRequestLeagueType(league_type);
			}
		}

		public int LastRank
		{
			get
			{
				// Read only after the reply has set result.
				return result.before.rank;
			}
		}
		public string LeagueEndDialog_Title
		{
			get
			{
				return string.Format(Localization.Get("LEAGUE_END_DIALOG_TITLE"), LeagueTypeName);
			}
		}
		public string LeagueEndDialog_Context
		{
			get
			{
				return string.Format(Localization.Get("LEAGUE_END_DIALOG_CONTEXT"), LeagueTypeName, LastRank);
			}
		}
		public string LeagueStartDialog_Title
		{
			get
			{
				return string.Format(Localization.Get("LEAGUE_START_DIALOG_TITLE"), LeagueTypeName);
			}
		}
		public string LeagueStartDialog_Context
		{
			get
			{
				return string.Format(Localization.Get("LEAGUE_START_DIALOG_CONTEXT"), LeagueTypeName, TimeUtil.GetDateTime(result.start, true), TimeUtil.GetDateTime(result.end, true));
			}
		}

		/// <summary>
		/// ランクが変化した.
		/// </summary>
		public bool IsChangedRank()
		{
			SvUserLeagueData before = result.before;
			SvUserLeagueData after = result.after;
			if (before == null)
			{
				return false;
			}
			// No rank effect when there is no before data or the league did not change.
			if (before.league_id == after.league_id)
			{
				return false;
			}

			// リーグIDが数値小さい方が上位とする.
			switch (league_type)
			{
				// コンクエストはリーグIDの数値が大きい方が上.
				case League.Type.Conquest:
					// Conquest counts higher ids as higher leagues. Before 2 and after 3 is RankUP
					// here, while for PvP or GA the same move is RankDown.
					rank_state = before.league_id < after.league_id ?
						LeagueRankingResultDirection.State.RankUP :
						LeagueRankingResultDirection.State.RankDown;
					break;
				default:
					rank_state = before.league_id > after.league_id ?
						LeagueRankingResultDirection.State.RankUP :
						LeagueRankingResultDirection.State.RankDown;
					break;
			}

			// rank_state is written as a side effect, so this must run before the direction window
			// reads it.
			return true;
		}

		/// <summary>
		/// 報酬をもらえたかどうか.
		/// </summary>
		public bool IsGotReward()
		{
			if (result.reward == null)
			{
				return false;
			}
			if (result.reward.items != null)
			{
				for (int i = 0; i < result.reward.items.Length; ++i)
				{
					// A reward counts only if some item has a category above zero; a null or empty
					// item list means none.
					if (result.reward.items[i].category > 0)
					{
						return true;
					}
				}
			}
			return false;
		}

		private string LeagueTypeName
		{
			get
			{
				switch (league_type)
				{
					// Unknown types fall back to the PvP name.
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
	}

	private static CommonArg CreateCommonArgData(League.Type league_type)
	{
		CommonArg arg = new CommonArg();
		arg.league_type = league_type;
		// Only a default; IsChangedRank overwrites it when the league changed.
		arg.rank_state = LeagueRankingResultDirection.State.RankUP;
		return arg;
	}

	private static void GetLeagueResult(CommonArg arg)
	{
		var request = GameGetLeagueResultRequest.Create(arg.RequestLeagueType);
		new ConnectBase().Request(request, (success, resp) =>
		{
			if (success)
			{
				var response = (GameGetLeagueResultResponse)resp;
				arg.result = response.result;

				// 結果確認したのでフラグを完了状態に.
				switch (arg.league_type)
				{
					case League.Type.PvP:
						// Cleared locally once the reply arrives, so ExistResult reports nothing
						// for this league on the next check. A failed request opens nothing and
						// leaves the flag and IsDone as they were.
						UserDataManager.LeaguePvP.check_result = 0;
						break;
					case League.Type.GA:
						UserDataManager.LeagueGA.check_result = 0;
						break;
					case League.Type.Conquest:
						UserDataManager.LeagueConquest.check_result = 0;
						break;
				}

				Start(arg);
			}
		});
	}

	/// <summary>
	/// 処理開始.
	/// </summary>
	private static void Start(CommonArg arg)
	{
		// With no league change the effect is skipped and the flow goes straight to the reward
		// branch.
		var is_changed_rank = arg.IsChangedRank();
		if (is_changed_rank)
		{
			OpenLeagueRankDirection(arg);
		}
		else
		{
			CheckGotReward(arg);
		}
	}

	/// <summary>
	/// リーグランク演出をさせるためのオープン処理.
	/// </summary>
	private static void OpenLeagueRankDirection(CommonArg arg)
	{
		Action open_end_action = () => {
			OpenEndLeagueDialog(arg);
		};
		// OK on the effect leads to the new-term dialog; the present-box button leads there too,
		// after the present box closes.
		var rank_up = LeagueRankingResultDirection.Create(arg.league_type, arg.rank_state, arg.result, arg.IsGotReward());
		rank_up.eventClosed += () => {
			OpenStartLeagueDialog(arg);
		};

		rank_up.eventPresentBox += () => {
			OpenPresentBoxWindow(arg);
		};

		rank_up.Start();
	}

	/// <summary>
	/// 報酬を受け取ったかどうかによる分岐処理.
	/// </summary>
	private static void CheckGotReward(CommonArg arg)
	{
		var is_got_reward = arg.IsGotReward();
		// With a reward the term-end dialog offers the present box; without one the flow jumps to
		// the new-term dialog.
		if (is_got_reward)
		{
			OpenEndLeagueDialog(arg);
		}
		else
		{
			OpenStartLeagueDialog(arg);
		}
	}

	/// <summary>
	/// リーグ終了ダイアログ.
	/// </summary>
	private static void OpenEndLeagueDialog(CommonArg arg)
	{
		var request = new UIDialogData(arg.LeagueEndDialog_Title, arg.LeagueEndDialog_Context, DialogBase.Type.Confirm, Localization.Get("LEAGUE_RESULT_BTN_REWARD"));
		Action<WindowResponse.Reply> act = (reply) => {
			// YES opens the present box; any other reply skips to the new-term dialog.
			if (WindowResponse.Reply.YES == reply)
			{
				OpenPresentBoxWindow(arg);
			}
			else
			{
				OpenStartLeagueDialog(arg);
			}
		};
		DialogMessage.Open(request, null, act);

	}

	/// <summary>
	/// 報酬取得窓.
	/// </summary>
	private static void OpenPresentBoxWindow(CommonArg arg)
	{
		var window = PresentBoxWindow.CreateAndOpen();
		// The chain continues only when the present box closes.
		window.ClosedDelegate += () => {
			OpenStartLeagueDialog(arg);
		};
	}

	/// <summary>
	/// リーグスタート場.
	/// </summary>
	private static void OpenStartLeagueDialog(CommonArg arg)
	{
		var request = new UIDialogData(arg.LeagueStartDialog_Title, arg.LeagueStartDialog_Context,
								DialogBase.Type.Confirm, Localization.Get("LEAGUE_START_DIALOG_BUTTON"));
		Action<WindowResponse.Reply> act = (reply) => {
			// YES shows the ranking reward list, which sets IsDone when it closes; any other reply
			// ends the chain here.
			if (WindowResponse.Reply.YES == reply)
			{
					OpenLeagueRankingReward(arg);
			}
			else
			{
				IsDone = true;
			}
		};
		DialogMessage.Open(request, null, act);
	}

	/// <summary>
	/// ランキング報酬表示.
	/// </summary>
	private static void OpenLeagueRankingReward(CommonArg arg)
	{
		// A view-only list: ranking mode, the battle button and league switching are all off.
		var config = new LeagueRankingWindow.StartParam() { RankingMode = false, BattleButtonActive = false, LeagueChangeButtonEnable = false };
		var window = LeagueRankingWindow.Create(arg.league_type, config, PANEL_TYPE.UI_DIALOG);
		// Visiting a friend from this list stops dialog insertion.
		window.eventVisitFriend += () => { SingletonBase<DialogInsertionManager>.Instance.StopInsertion(); };
		window.eventClose += () => { IsDone = true; };
	}

	#endregion
}
