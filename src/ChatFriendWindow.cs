/*
 * Shows a dialog for a chat user's profile, with a hero icon, the user's level, league labels and
 * three buttons. CreateAndOpen builds the prefab and calls Setup, which fills the dialog from the
 * friend data and keeps the connector the buttons use, so Setup has to run before any click. A
 * successful friend request opens a completion dialog whose close also closes this window. The
 * blacklist button opens a confirmation through ChatViewController and closes this window when the
 * reply is No.
 */
using UnityEngine;

public class ChatFriendWindow : WindowContentBase
{
	[SerializeField] private UIEventListener m_request_button;
	[SerializeField] private UIEventListener m_visit_button;
	[SerializeField] private UIEventListener m_bracklist_button;
	[SerializeField] private UILabel m_friend_name;
	[SerializeField] private UILabel m_friend_level;
	[SerializeField] private UILabel m_rank_num;
	[SerializeField] private Transform m_icon_root;
	[SerializeField] private UISprite m_bg;
	[SerializeField] private UILeagueLabel m_league_pvp;
	[SerializeField] private UILeagueLabel m_league_ga;

	private SvFriendProfileData m_friend_data;
	private ConnectBase m_Connector;

	protected override void Awake()
	{
		base.Awake();

		//タップ時リストナー
		m_request_button.onClick = this.OnClicked_Request;
		m_visit_button.onClick = this.OnClicked_Visit;
		m_bracklist_button.onClick = this.OnClicked_BlackList;
	}

	public static ChatFriendWindow CreateAndOpen(SvFriendProfileData friend_data, ConnectBase conn)
	{
		ChatFriendWindow window = Create<ChatFriendWindow>("Assets/Resources/Prefabs/Interfaces/Sim/chat_friend_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
		window.Setup(friend_data, conn);
		window.Open();

		return window;
	}

	public void Setup(SvFriendProfileData friend_data, ConnectBase conn)
	{
		m_friend_data = friend_data;
		m_Connector = conn;

		m_friend_name.text = m_friend_data.name;
		m_friend_level.text = string.Format(Localization.Get("RESULT_FRIEND_REQUEST_PLAYER_LV"), m_friend_data.level);
		// The request button is disabled only when the status is already Friend; every other
		// status leaves it enabled.
		m_request_button.GetComponent<UIButton>().isEnabled = (m_friend_data.status != FriendWindow.FriendStatus.Friend);

		SetIcon();
		SetLeagueLabel();
	}

	public override void DestroyWindow()
	{
		//ここでは解放しない
		base.DestroyWindow();
	}

	/// <summary>
	/// Closing leads straight into DestroyWindow, so each CreateAndOpen builds a new window.
	/// </summary>
	protected override void OnClosed()
	{
		base.OnClosed();
		DestroyWindow();
	}

	private void SetIcon()
	{
		// ヒーローアイコン
		HeroIcon hero_icon = HeroIcon.Create();
		hero_icon.SetFriendHero(m_friend_data, HeroUtil.GetEventEffectValue_ItemDrop(m_friend_data.hero_id), 0f, 0f);
		hero_icon.SetActiveHeroFrame(true);
		this.SetIconParent(hero_icon);
	}

	private void SetIconParent(IconBase icon)
	{
		// The icon is parented under m_icon_root with zero position and unit scale so it sits at
		// the root's origin. Its depth is then set against m_bg.
		icon.gameObject.transform.parent = m_icon_root;
		icon.gameObject.transform.localPosition = Vector3.zero;
		icon.gameObject.transform.localScale = Vector3.one;
		icon.SetDepth(m_bg);
	}

	private void SetLeagueLabel()
	{
		m_league_pvp.SetLeagueData(League.Type.PvP, m_friend_data.pvp);
		m_league_ga.SetLeagueData(League.Type.GA, m_friend_data.ga);
	}

	// Select
	private void OnClicked_Request(GameObject obj)
	{
		FriendUtil.CreateRequestFriend(m_Connector, this.CallbackRequestFriend).SendRequest(m_friend_data.user_id, GameDef.APOLLO_FRIEND_REQ_CHAT);
	}

	private void OnClicked_Visit(GameObject obj)
	{
		FriendUtil.VisitFriend(m_friend_data, m_Connector);
	}

	private void CallbackRequestFriend(bool success, ServerWebResponse response)
	{
		// A failed request does nothing here, and the window stays open.
		if (success)
		{
			System.Action<WindowResponse.Reply> dlg = (reply)=>
			{
				Close();
			};
			FriendUtil.OpenRequestedCompleteDialog(m_friend_data.name, closed:dlg);
		}
	}

	private void OnClicked_BlackList(GameObject obj)
	{
		System.Action<WindowResponse.Reply> dlg = (reply)=>
		{
			// Only a No reply closes this window; any other reply leaves it open.
			if (reply == WindowResponse.Reply.No)
			{
				Close();
			}
		};
		SingletonBase<ChatViewController>.Instance.OpenConfirmBlackListDialog(m_friend_data, closed:dlg);
	}
}
