using UnityEngine;

/// <summary>
/// After a quest fought with a helper: offers to send the helper a friend request. m_end is set
/// once the player has answered.
/// </summary>
public class UIResultFriend : MonoBehaviour
{
	[SerializeField]
	private UIEventListener m_request_button = null;
	[SerializeField]
	private UIEventListener m_cancel_button = null;
	[SerializeField]
	private UILabel m_name = null;
	[SerializeField]
	private UILabel m_level = null;
	[SerializeField]
	private Transform m_icon_root = null;

	public bool m_end = false;

	private SvFriendProfileData m_helper_data = null;
	private ConnectBase m_Connector = new ConnectBase();

	void Awake()
	{
		m_request_button.onClick = OnClicked_Request;
		m_cancel_button.onClick = OnClicked_Cancel;
	}

	public void Open(SvFriendProfileData helper_data)
	{
		m_helper_data = helper_data;
		m_end = false;
		m_name.text = helper_data.name;
		m_level.text = LeagueUtil.GetLvText(helper_data.level);

		HeroIcon icon = HeroIcon.Create();
		icon.transform.parent = m_icon_root;
		icon.transform.localPosition = Vector3.zero;
		icon.transform.localScale = Vector3.one;
		icon.SetHero(helper_data.hero_id, helper_data.hero_level, HeroUtil.IsAwoken((HeroAwakeningTypeDef)helper_data.hero_awakening), 0, 0f, 0f, false);
	}

	/// <summary>
	/// Sends the request; the screen ends when the completion dialog closes, or at once if the
	/// request fails.
	/// </summary>
	private void OnClicked_Request(GameObject go)
	{
		SeManager.PlaySelect();
		// 二重押し防止
		m_request_button.gameObject.SetActive(false);
		m_cancel_button.gameObject.SetActive(false);
		FriendUtil.CreateRequestFriend(m_Connector, (bool success, ServerWebResponse response) =>
		{
			if (success)
			{
				FriendUtil.OpenRequestedCompleteDialog(m_helper_data.name, null, (WindowResponse.Reply reply) => { m_end = true; });
			}
			else
			{
				m_end = true;
			}
		}).SendRequest(m_helper_data.user_id, GameDef.APOLLO_FRIEND_REQ_AFTER_QUEST);
	}

	private void OnClicked_Cancel(GameObject go)
	{
		SeManager.PlayCancel();
		m_end = true;
	}
}
