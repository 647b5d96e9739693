/*
 * Result panel shown after a conquest battle. Open stores the opponent data, connector and back
 * callback, writes the destroy rate text, and then calls SetResultData. SetResultData fills both
 * players' names, ranks and rank points, picks the win or lose title and jingle, describes the
 * player's rank change and places the leader hero icon. The buttons go back through the stored
 * callback, send a friend request to the opponent, or visit the opponent through FriendUtil.
 */
using System;
using UnityEngine;

public class UIResultContentsConquest : MonoBehaviour
{
	[SerializeField]
	private UILabel m_title_win_label;

	[SerializeField]
	private UILabel m_title_lose_label;

	[SerializeField]
	private Transform m_enemy_icon_root;

	[SerializeField]
	private UILabel conquestDestroyRateTextLable;

	[SerializeField]
	private UIEventListener goBackToSimButtonListener;

	[SerializeField]
	private UILabel userPlayerNameLabel;

	[SerializeField]
	private UILabel userCurrentRankLable;

	[SerializeField]
	private UILabel opponentPlayerNameLabel;

	[SerializeField]
	private UILabel opponentCurrentRankLable;

	[SerializeField]
	private UICustomLabel opponentRankPointLabel;

	[SerializeField]
	private UIEventListener m_request_button;

	[SerializeField]
	private UIEventListener m_visit_button;

	[SerializeField]
	private UISprite leagueSprite;

	[SerializeField]
	private UICustomLabel m_rank_up_label;

	[SerializeField]
	private UICustomLabel m_rank_point_label;

	[SerializeField]
	private int m_rank_anim_play_frame;

	[SerializeField]
	private AnimationCurve m_rank_anim_curve;

	[SerializeField]
	private Color m_rankup_color = Color.green;

	[SerializeField]
	private Color m_rankdown_color = Color.red;

	[SerializeField]
	private Color m_rankequal_color = Color.white;

	/// <summary>
	/// Back callback passed to Open; clicking back does nothing when it is null.
	/// </summary>
	private Action onAction;

	private ConquestResult conquestResult;

	private SvConquestHeroIcon leaderHeroIcon;

	private UILabel beforeRankLabel;

	private ConnectBase m_Connector;

	private int opponentUserId;

	private int opponentUserLevel;

	private string opponentUserName;

	private void Awake()
	{
		this.goBackToSimButtonListener.onClick = new UIEventListener.VoidDelegate(this.OnClickGoBackToSimButton);
		this.m_request_button.onClick = new UIEventListener.VoidDelegate(this.OnClicked_Request);
		this.m_visit_button.onClick = new UIEventListener.VoidDelegate(this.OnClicked_Visit);
	}

	/// <summary>
	/// All parameters are stored before SetResultData runs, because it reads the opponent name and
	/// leader icon from these fields.
	/// </summary>
	public void Open(ConquestResult conquestResult, SvConquestHeroIcon leaderHeroIcon, string opponentUserName, int opponentUserId, int opponentUserLevel, ConnectBase connector, Action onAction)
	{
		this.opponentUserName = opponentUserName;
		this.opponentUserId = opponentUserId;
		this.opponentUserLevel = opponentUserLevel;
		this.m_Connector = connector;
		this.conquestResult = conquestResult;
		this.leaderHeroIcon = leaderHeroIcon;
		// Uses the same localized destroy rate sentence as the ending confirmation dialog, filled
		// with clear_rate.
		this.conquestDestroyRateTextLable.text = string.Format(Localization.Get("CONQUEST_BATTLES_ATTACK_SUSPEND_DIALOG_CONTEXT"), conquestResult.clear_rate);
		this.onAction = onAction;
		this.SetResultData();
	}

	private void SetResultData()
	{
		if (this.conquestResult != null)
		{
			this.userPlayerNameLabel.text = UserDataManager.Param.name;
			this.userCurrentRankLable.text = string.Format(Localization.Get("CONQUEST_USER_RANK_TEXT"), this.conquestResult.my_rank);
			this.m_rank_point_label.SetTagText(UIResultContentsConquest.CreatePointText((int)this.conquestResult.my_rank_point_before, (int)this.conquestResult.my_rank_point));
			this.opponentPlayerNameLabel.text = this.opponentUserName;
			this.opponentCurrentRankLable.text = string.Format(Localization.Get("CONQUEST_USER_RANK_TEXT"), this.conquestResult.opponent_rank);
			this.opponentRankPointLabel.SetTagText(UIResultContentsConquest.CreatePointText((int)this.conquestResult.opponent_rank_point_before, (int)this.conquestResult.opponent_rank_point));
			int my_rank_before = this.conquestResult.my_rank_before;
			int my_rank = this.conquestResult.my_rank;
			string tagText = string.Empty;
			Color color = Color.white;
			this.m_title_win_label.text = Localization.Get("CONQUEST_RESULT_VICTORY_TEXT");
			this.m_title_lose_label.text = Localization.Get("CONQUEST_RESULT_LOSE_TEXT");
			// Equivalent to clear_rate >= 50: a rate of 50 wins and 49.9 loses.
			bool is_victory = this.conquestResult.clear_rate / 100f >= 0.5f;
			this.m_title_win_label.gameObject.SetActive(is_victory);
			this.m_title_lose_label.gameObject.SetActive(!is_victory);
			if (is_victory)
			{
				SeManager.PlayJingle("ME_04", false);
			}
			else
			{
				SeManager.PlayJingle("ME_02", false);
			}
			// A before rank of zero or less shows the RANK_IN text in the rank-up color. Otherwise
			// a smaller rank number counts as going up: 12 to 9 shows up by 3, and 9 to 12 shows
			// down by 3.
			if (my_rank_before > 0)
			{
				int rank_change = Mathf.Abs(my_rank_before - my_rank);
				if (my_rank_before == my_rank)
				{
					tagText = Localization.Get("CONQUEST_RESULT_RANK_EQUAL");
					color = this.m_rankequal_color;
				}
				else if (my_rank_before > my_rank)
				{
					tagText = string.Format(Localization.Get("CONQUEST_RESULT_RANK_UP"), rank_change);
					color = this.m_rankup_color;
				}
				else
				{
					tagText = string.Format(Localization.Get("CONQUEST_RESULT_RANK_DOWN"), rank_change);
					color = this.m_rankdown_color;
				}
			}
			else
			{
				tagText = Localization.Get("CONQUEST_RESULT_RANK_IN");
				color = this.m_rankup_color;
			}
			// The tag text and color chosen above apply only to the player's own rank label.
			this.m_rank_up_label.SetTagText(tagText);
			this.m_rank_up_label.color = color;
			// The leader icon is built as a friend profile from the passed hero fields and then
			// parented under m_enemy_icon_root.
			SvFriendProfileData leader_profile = new SvFriendProfileData();
			leader_profile.hero_id = this.leaderHeroIcon.hero_id;
			leader_profile.hero_level = this.leaderHeroIcon.hero_level;
			leader_profile.hero_rarity = this.leaderHeroIcon.hero_rarity;
			leader_profile.hero_awakening = this.leaderHeroIcon.hero_awakening;
			leader_profile.hero_job_level = this.leaderHeroIcon.hero_job_level;
			HeroIcon leader_icon = HeroIcon.Create();
			leader_icon.SetFriendHero(leader_profile, 0, 0f, 0f, false);
			leader_icon.SetActiveHeroFrame(true);
			int league_id = UserDataManager.Conquest.league_id;
			// The league sprite comes from the user's current league id, not from the result.
			this.leagueSprite.spriteName = LeagueUtil.GetLeagueIconSprite(league_id);
			this.SetIconParent(leader_icon);
		}
	}

	private void SetIconParent(IconBase icon)
	{
		// Position and scale are reset after reparenting so the icon sits at the root's origin at
		// unit scale.
		icon.gameObject.transform.parent = this.m_enemy_icon_root;
		icon.gameObject.transform.localPosition = Vector3.zero;
		icon.gameObject.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Example: before 1200 and after 1250 gives 1250pt (+50); before 1250 and after 1200 gives
	/// 1200pt (-50).
	/// </summary>
	public static string CreatePointText(int before, int after)
	{
		return string.Format("{0}pt {1}", after, UIResultContentsConquest.CreateDiffText(before, after, false));
	}

	private static string CreateDiffText(int before, int after, bool enable_campain)
	{
		int diff = after - before;
		// Mathf.Sign returns 1 for zero as well as for positive values, so an unchanged value
		// shows +0; negative values already carry their minus sign.
		string sign = (Mathf.Sign((float)diff) != 1f) ? string.Empty : "+";
		string diff_text = sign + diff.ToString();
		if (enable_campain)
		{
			diff_text = ColorCode.GetTextColorCode(diff_text, ColorType.CampaignNo);
		}
		return string.Format("({0})", diff_text);
	}

	private void OnClickGoBackToSimButton(GameObject go)
	{
		if (this.onAction != null)
		{
			this.onAction();
		}
	}

	private void OnClicked_Request(GameObject obj)
	{
		// Sends a friend request for the opponent id through the stored connector;
		// CallbackRequestFriend shows the completion dialog only on success.
		FriendUtil.CreateRequestFriend(this.m_Connector, new Action<bool, ServerWebResponse>(this.CallbackRequestFriend)).SendRequest(this.opponentUserId, GameDef.APOLLO_FRIEND_REQ_AFTER_PVP);
	}

	private void OnClicked_Visit(GameObject obj)
	{
		// When the regulation battle flag is set, that work is re-initialized before the visit
		// call.
		if (GameWork.GetWork<StaticWorkRegulation>().IsRegulationBattle)
		{
			GameWork.GetWork<StaticWorkRegulation>().Init();
		}
		FriendUtil.VisitFriend(this.opponentUserId, this.opponentUserName, this.opponentUserLevel, this.m_Connector);
	}

	private void CallbackRequestFriend(bool success, ServerWebResponse response)
	{
		if (success)
		{
			// The dialog's reply is ignored.
			Action<WindowResponse.Reply> decide_callback = delegate(WindowResponse.Reply reply)
			{
			};
			FriendUtil.OpenRequestedCompleteDialog(this.opponentUserName, null, decide_callback);
		}
	}
}
