/*
 * Opens the ticket info dialog prefab as a UI dialog, sets its title and returns it. Closing the
 * window destroys it.
 */
using UnityEngine;

public class GachaTicketInfoWindow : WindowContentBase
{
	public GachaTicketInfoList list;

	protected override void OnClosed()
	{
		base.OnClosed();
		DestroyWindow();
	}

	public static GachaTicketInfoWindow Open(SvGachaPack pack)
	{
		string path = "Assets/Resources/Prefabs/Interfaces/Gacha/gacha_hero_preview_window.prefab";
		path = "Assets/Resources/Prefabs/Interfaces/Gacha/gacha_ticket_info_window.prefab";
		GachaTicketInfoWindow window =
			WindowBase.Create<GachaTicketInfoWindow>(path, PANEL_TYPE.UI_DIALOG);
		window.SetTitle("入手方法");
		return window;
	}
}
