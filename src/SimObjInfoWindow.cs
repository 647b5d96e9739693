/*
 * A single-instance dialog that shows one ship object's current and next level and the gold cost
 * of its next upgrade. Open creates it from a prefab, opens it and fills it through SetInfo. The
 * upgrade button reports Accept and Close reports Deny through the optional callback, and OnClosed
 * then drops the instance and the callback and destroys the window. At the last level, the cost is
 * hidden and the upgrade button is disabled.
 */
using System;

using UnityEngine;

public class SimObjInfoWindow : WindowContentBase
{
	#region variable

	/// <summary>
	/// Set by the first Awake. A later instance destroys its own GameObject while this one is still
	/// registered.
	/// </summary>
	private static SimObjInfoWindow instance = null;

	#endregion

	public static SimObjInfoWindow Instance
	{
		get { return instance; }
	}

	#region [SerializeField]

	[SerializeField]
	public ShipObjInfoCell m_obj_info_cell;

	[SerializeField]
	public UIButton m_upgrade_button;

	[SerializeField]
	public UILabel m_upgrade_label;

	[SerializeField]
	public UICustomLabel m_upgrading_label;

	[SerializeField]
	public UICustomLabel m_upgrade_cost;

	[SerializeField]
	private UILabel m_now_level = null;
	
	[SerializeField]
	private UILabel m_next_level = null;

	#endregion

	/// <summary>
	/// Set only through Open; cleared in OnClosed so no reply goes to a stale handler.
	/// </summary>
	public event Action<WindowResponse.Reply> eventWindowResponce;

	public SvShipObjectOne m_obj_data;
	public SimShipInfoSubObjCell m_sub_obj_cell;

	#region MonoBehaviour function
	protected override void Awake()
	{
		base.Awake();
		if (instance == null) {
			instance = this;
		}
		else {
			GameObject.Destroy(gameObject);
		}
	}
	#endregion	// MonoBehaviour function

	#region Window function
	protected override void OnOpend()
	{
		base.OnOpend();
	}

	protected override void OnClosed()
	{
		base.OnClosed();

		instance = null;

		eventWindowResponce = null;

		DestroyWindow();
	}
	#endregion	// Window function

	public static SimObjInfoWindow Open(SvShipObjectOne obj_data, SimShipInfoSubObjCell cell, Action<WindowResponse.Reply> closed = null)
	{
		SimObjInfoWindow window = Create<SimObjInfoWindow>(
			"Assets/Resources/Prefabs/Interfaces/Sim/sim_obj_info_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);

		if (closed != null) {
			window.eventWindowResponce = closed;
		}

		window.Open();

		window.SetInfo(obj_data, cell);

		return window;
	}

	/// <summary>
	/// The maximum level is the length of the object's level table. Example: with 5 entries, level
	/// 5 goes to SetLevelMax and shows 5 and 5, while level 3 shows the upgrade cost and 3 and 4.
	/// Only an exact match counts as the maximum.
	/// </summary>
	public void SetInfo(SvShipObjectOne obj_data, SimShipInfoSubObjCell cell)
	{
		m_obj_data = obj_data;
		m_sub_obj_cell = cell;

		// obj情報
		m_obj_info_cell.SetupInfo(obj_data.obj_id, obj_data.level);

		// 現在/次のレベル
		SvShipObjectData data = BaseDataManager.GetSvShipObjectData(obj_data.obj_id);
		int max_level = data.level.Length;

		if (obj_data.level == max_level)
		{
			SetLevelMax();
		}
		else
		{
			SetUpgradeButton(obj_data);
		}
		SetLevel(obj_data.level, max_level);

		// タイトル
		string format = Localization.Get("SHIP_OBJ_TITLE");
		SetTitle(string.Format(format, ShipObjectUtil.GetObjName(obj_data.obj_id)));
	}

	private void SetLevel(int now_level, int max_level)
	{
		string format = Localization.Get("SHIP_OBJ_LEVEL");
		m_now_level.text = string.Format(format, now_level);

		// The next level is clamped to the maximum, so a maxed object shows the same level twice.
		int next_level = ((now_level + 1) > max_level) ?
							max_level : (now_level + 1);
		m_next_level.text = string.Format(format, next_level);
	}

	/// <summary>
	/// Reads the data for the next level. If none exists, nothing changes: the labels keep their
	/// prefab state and no click handler is attached.
	/// </summary>
	private void SetUpgradeButton(SvShipObjectOne obj_data)
	{
		// アップグレードに必要な情報の取得
		SvShipObjectLevelData data = BaseDataManager.GetSvShipObjectLevelData(obj_data.obj_id, obj_data.level + 1);

		if (data != null)
		{
			m_upgrading_label.gameObject.SetActive(false);

			m_upgrade_label.gameObject.SetActive(true);
			m_upgrade_label.text = Localization.Get("SHIP_OBJ_UPGRADE");

			string gold = Localization.Get("SHIP_OBJ_UPGRADE_COST");
			m_upgrade_cost.SetTagText(string.Format(gold,
				SimFunc.GetResourcesStr(data.gold)));

			UIEventListener.Get(m_upgrade_button.gameObject).onClick = OnClickUpgradeBtn;
		}
	}

	/// <summary>
	/// Besides hiding the cost, this disables every UIButton on the button object and removes its
	/// click handler, so the button can no longer be pressed.
	/// </summary>
	private void SetLevelMax()
	{
		m_upgrade_label.gameObject.SetActive(false);
		m_upgrade_cost.gameObject.SetActive(false);

		m_upgrading_label.gameObject.SetActive(true);
		m_upgrading_label.SetTagText(Localization.Get("SHIP_OBJ_LEVEL_MAX"));

		SetActiveButotn(m_upgrade_button.gameObject, false);
		UIEventListener.Get(m_upgrade_button.gameObject).onClick = null;
	}

	private void SetActiveButotn(GameObject button_obj, bool active)
	{
		UIButton[] compornents = button_obj.GetComponents<UIButton>();

		foreach(UIButton obj in compornents)
		{
			obj.isEnabled = active;
		}
	}

	/// <summary>
	/// The reply is sent before m_window.Close, and OnClosed later drops the handler, so each
	/// window replies at most once through this path.
	/// </summary>
	protected void OnClickUpgradeBtn(GameObject go)
	{
		SeManager.PlaySelect();

		if (eventWindowResponce != null) {
			eventWindowResponce(WindowResponse.Reply.Accept);
		}
		m_window.Close();
	}

	/// <summary>
	/// Every path that closes without upgrading reports Deny.
	/// </summary>
	public override void Close()
	{
		SeManager.PlayCancel();
		if (eventWindowResponce != null) {
			eventWindowResponce(WindowResponse.Reply.Deny);
		}
		m_window.Close();
	}
}
