/*
 * Fills the conquest result panel. Open stores the connector and opponent, shows the win or lose
 * title from the owner's result (playing a jingle on a win), and writes both names and the
 * opponent's level. The buttons, hooked up in Awake, use the stored connector and opponent to send
 * a friend request or visit the opponent, and each button hides once pressed.
 */
using UnityEngine;

/// <summary>
/// Result contents of a conquest battle: the outcome and the opponent, with a friend request and
/// a visit to the opponent.
/// </summary>
public class UIResultConquest : MonoBehaviour
{
	/// <summary>
	/// Pairs the result screen with the opponent whose data Open reads.
	/// </summary>
	public class UIResultConquestBattleParam
	{
		public UIResult m_owner;
		public SvOpponentParam m_opponent;

		public UIResultConquestBattleParam(UIResult owner, SvOpponentParam opponent)
		{
			m_owner = owner;
			m_opponent = opponent;
		}
	}

	[SerializeField]
	private UILabel m_title_win_label = null;
	[SerializeField]
	private UILabel m_title_lose_label = null;
	[SerializeField]
	private UILabel m_user_name_label = null;
	[SerializeField]
	private UILabel m_opponent_name_label = null;
	[SerializeField]
	private UILabel m_opponent_level_label = null;
	[SerializeField]
	private UIEventListener m_request_button = null;
	[SerializeField]
	private UIEventListener m_visit_button = null;

	private ConnectBase m_Connector;
	private SvOpponentParam m_opponent;

	void Awake()
	{
		m_request_button.onClick = OnClicked_Request;
		m_visit_button.onClick = OnClicked_Visit;
	}

	/// <summary>
	/// Must run before either button is pressed, since both click handlers use the connector and
	/// opponent stored here.
	/// </summary>
	public void Open(UIResult ui_result, ConnectBase connector, UIResultConquestBattleParam param)
	{
		m_Connector = connector;
		m_opponent = param.m_opponent;

		bool is_win = param.m_owner.IsWin();
		m_title_win_label.text = Localization.Get("CONQUEST_RESULT_VICTORY_TEXT");
		m_title_lose_label.text = Localization.Get("CONQUEST_RESULT_LOSE_TEXT");
		m_title_win_label.gameObject.SetActive(is_win);
		m_title_lose_label.gameObject.SetActive(!is_win);
		if (is_win)
		{
			SeManager.PlayJingle("ME_04", false);
		}

		m_user_name_label.text = UserDataManager.Param.name;
		m_opponent_name_label.text = m_opponent.user_name;
		m_opponent_level_label.text = LeagueUtil.GetLvText(m_opponent.level);
	}

	private void OnClicked_Request(GameObject go)
	{
		// 二重押し防止
		m_request_button.gameObject.SetActive(false);
		// The completion dialog opens only on success; the button stays hidden either way.
		FriendUtil.CreateRequestFriend(m_Connector, (bool success, ServerWebResponse response) =>
		{
			if (success)
			{
				FriendUtil.OpenRequestedCompleteDialog(m_opponent.user_name);
			}
		}).SendRequest(m_opponent.user_id, GameDef.APOLLO_FRIEND_REQ_AFTER_PVP);
	}

	private void OnClicked_Visit(GameObject go)
	{
		// Any regulation battle state is reset before leaving to visit the opponent.
		if (GameWork.GetWork<StaticWorkRegulation>().IsRegulationBattle)
		{
			GameWork.GetWork<StaticWorkRegulation>().Init();
		}
		FriendUtil.VisitFriend(m_opponent.user_id, m_opponent.user_name, m_opponent.level, m_Connector);
		m_visit_button.gameObject.SetActive(false);
	}
}
