/*
 * Shows the buttons above a tapped building. SetActiveButtonObj shows set 1 (action and info) when
 * the landmark table gives a button text, and set 2 (info only) otherwise. ExecButtonObj keeps the
 * buttons at the building's position. The info button opens the landmark info window, then the
 * upgrade window, and sends the upgrade request only after both are accepted. The building starts
 * its upgrade only when that request succeeds.
 */
using UnityEngine;

/// <summary>
/// 建物をタップした時に建物の上に出すボタン. 施設を使える建物は「施設を使う」と「情報」(セット1),
/// それ以外は「情報」だけ(セット2).
/// </summary>
public class SimBuildingSetUI : MonoBehaviour
{
	[SerializeField]
	private GameObject m_set_01 = null;
	[SerializeField]
	private GameObject m_set_02 = null;
	[SerializeField]
	private UIEventListener m_action_button = null;		// 施設を使う
	[SerializeField]
	private UILabel m_action_label = null;
	[SerializeField]
	private UIEventListener m_info_button_01 = null;	// ランドマーク情報
	[SerializeField]
	private UIEventListener m_info_button_02 = null;

	// 対象の建物
	SimBuilding m_building;
	/// <summary>
	/// OnClickInfo copies this and m_building into locals, so the window callbacks that run later
	/// use the building and id chosen at tap time.
	/// </summary>
	long m_landmark_user_id;
	// 通信クラス
	ConnectBase m_connector = new ConnectBase();

	public GameObject ActionButton
	{
		get { return m_action_button.gameObject; }
	}

	public GameObject InfoButton1
	{
		get { return m_info_button_01.gameObject; }
	}

	public GameObject InfoButton2
	{
		get { return m_info_button_02.gameObject; }
	}

	void Awake()
	{
		m_action_button.onClick = OnClickAction;
		m_info_button_01.onClick = OnClickInfo;
		m_info_button_02.onClick = OnClickInfo;
	}

	/// <summary>
	/// 建物のボタンを出す. nullなら消す. ボタンのない建物ならfalse.
	/// </summary>
	public bool SetActiveButtonObj(SimBuilding building, int landmark_id, long landmark_user_id = 0)
	{
		// Cleared first, so hidden buttons never keep following a previous building.
		m_building = null;
		if (building == null || BaseDataManager.GetBaseData().landmarkList[landmark_id].need_button == 0)
		{
			gameObject.SetActive(false);
			return false;
		}

		m_building = building;
		m_landmark_user_id = landmark_user_id;

		int button_text = DataTableManager.GetData<ClLandmarkData>(landmark_id).button_text;
		// Exactly one set is shown. For example, button_text 0 shows set 2 and leaves the action
		// label with text id 0.
		m_set_01.SetActive(button_text != 0);
		m_set_02.SetActive(button_text == 0);
		m_action_label.text = DataTableManager.GetText(button_text);
		gameObject.SetActive(true);
		// Places the buttons at once instead of waiting for the next follow call.
		ExecButtonObj();
		return true;
	}

	/// <summary>
	/// 建物に追随.
	/// </summary>
	public void ExecButtonObj()
	{
		if (m_building != null)
		{
			transform.position = m_building.transform.position;
		}
	}

	void OnClickAction(GameObject go)
	{
		SimBuilding building = m_building;
		building.Cancel();
		building.OnIconTapEvent();
	}

	void OnClickInfo(GameObject go)
	{
		SeManager.PlaySelect();
		SimBuilding building = m_building;
		long landmark_user_id = m_landmark_user_id;
		// 強化ボタンで強化確認を開き, 強化するなら要求して建設を始める
		SimLandmarkInfoWindow.Open(landmark_user_id, building.gameObject, rep =>
		{
			if (rep != WindowResponse.Reply.Accept) return;
			SimLandmarkUpgradeInfoWindow.Open(landmark_user_id, null, rep_upgrade =>
			{
				if (rep_upgrade != WindowResponse.Reply.Accept) return;
				// The local upgrade starts only when the request reports success.
				m_connector.Request(
					req: GameUpgradeUserLandmarkRequest.Create(landmark_user_id),
					dlgt: (success, resp) => { if (success) building.StartUpgrade(); });
			});
		});
	}
}
