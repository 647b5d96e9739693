/*
 * Opens the lineup preview dialog for one gacha pack and hands its lineup, explanation and rate
 * text to the list.
 */
using UnityEngine;

public class GachaItemPreviewWindow : WindowContentBase
{
	public GachaItemPreviewList list;

	protected override void OnClosed()
	{
		base.OnClosed();
		// Closing ends the window's life, so each call to Open builds a fresh window.
		DestroyWindow();
	}

	public static GachaItemPreviewWindow Open(SvGachaPack pack)
	{
		string path = "Assets/Resources/Prefabs/Interfaces/Gacha/gacha_hero_preview_window.prefab";
		GachaItemPreviewWindow window =
			GachaItemPreviewWindow.Create<GachaItemPreviewWindow>(path, PANEL_TYPE.UI_DIALOG);
		window.list.SetItems(pack.lineup_list);
		window.list.SetExplanation(pack.explanation);
		window.list.SetRate(pack.probability);
		window.SetTitle(Localization.Get("GACHA_LIENUP_TITLE"));
		return window;
	}
}
