/*
 * Shows a confirmation dialog that compares two of the user's ships before one replaces the other.
 * CreateAndOpen builds the window on the dialog panel, and Setup fills the before and after
 * panels, the message and the OK button, then opens it. OK records Accept and closes; any other
 * way of closing leaves Cancel. OnClosed hands the reply to the caller's callback and then
 * destroys the window.
 */
using System;
using UnityEngine;

public class ShipBuildingWindow : WindowContentBase
{
	[SerializeField]
	private SetUIParam m_before_ship_param;

	[SerializeField]
	private SimShipIcon m_before_ship_icon;

	[SerializeField]
	private UILabel m_before_ship_name;

	[SerializeField]
	private SetUIParam m_after_ship_param;

	[SerializeField]
	private SimShipIcon m_after_ship_icon;

	[SerializeField]
	private UILabel m_after_ship_name;

	[SerializeField]
	private UILabel m_text;

	[SerializeField]
	private UIEventListener m_button;

	[SerializeField]
	private UILabel m_button_text;

	private WindowResponse m_response = new WindowResponse();

	/// <summary>
	/// Defaults to Cancel, so only OnOK turns the reply into Accept.
	/// </summary>
	private WindowResponse.Reply m_reply = WindowResponse.Reply.Cancel;

	public static ShipBuildingWindow CreateAndOpen(long before_ship_id, long after_ship_id, Action<WindowResponse.Reply> closed)
	{
		ShipBuildingWindow result = WindowBase.Create<ShipBuildingWindow>("Assets/Resources/Prefabs/Interfaces/Sim/ship_building_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
		result.Setup(before_ship_id, after_ship_id, closed);
		return result;
	}

	/// <summary>
	/// Both ids are keys into UserDataManager.Ships. The closed callback is stored before Open, so
	/// it is in place before the window can close.
	/// </summary>
	public void Setup(long before_ship_id, long after_ship_id, Action<WindowResponse.Reply> closed)
	{
		this.SetTitle(Localization.Get("SHIP_REPLACE_DIALOG_TITLE"));
		SvShipAllData before_ship_data = UserDataManager.Ships[before_ship_id];
		SvShipAllData after_ship_data = UserDataManager.Ships[after_ship_id];
		this.SetBeforeShip(before_ship_data);
		this.SetAfterShip(after_ship_data);
		this.SetText(before_ship_data, after_ship_data);
		this.m_response.eventClosed = closed;
		this.m_button.onClick = new UIEventListener.VoidDelegate(this.OnOK);
		this.m_button_text.text = Localization.Get("SHIP_REPLACE_DIALOG_OK");
		this.Open();
	}

	private void SetBeforeShip(SvShipAllData ship_data)
	{
		this.m_before_ship_param.SetShip(ship_data.ship_id, ship_data.level);
		this.m_before_ship_icon.SetTexture(ship_data.ship_id, ship_data.level);
	}

	private void SetAfterShip(SvShipAllData ship_data)
	{
		this.m_after_ship_param.SetShip(ship_data.ship_id, ship_data.level);
		this.m_after_ship_icon.SetTexture(ship_data.ship_id, ship_data.level);
	}

	/// <summary>
	/// Names come from the base ship data: {0} is the current ship and {1} is the replacement.
	/// </summary>
	private void SetText(SvShipAllData before_ship_data, SvShipAllData after_ship_data)
	{
		string ship_name = BaseDataManager.GetSvShipData(before_ship_data.ship_id).ship_name;
		string ship_name2 = BaseDataManager.GetSvShipData(after_ship_data.ship_id).ship_name;
		string format = Localization.Get("SHIP_REPLACE_DIALOG_TEXT");
		this.m_text.text = string.Format(format, ship_name, ship_name2);
	}

	private void OnOK(GameObject go)
	{
		this.m_reply = WindowResponse.Reply.Accept;
		this.Close();
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		// The stored callback is invoked without a null check, so callers must pass a non-null
		// closed callback. It runs before DestroyWindow.
		this.m_response.eventClosed(this.m_reply);
		this.DestroyWindow();
	}
}
