/*
 * Shows the parties of each Grand Arena round in a preview window built from the sortie preview
 * prefab. Either Open overload creates the window, sets the title, fills one GrandAreanaDeck per
 * round and opens it. An optional callback runs when the window is closed through Close, and the
 * event is cleared when the window is destroyed.
 */
using System;
using UnityEngine;

/// <summary>
/// グランドアリーナのプレビューウインドウ
/// </summary>
public class GrandArenaPreviewWindow : WindowContentBase
{
	[SerializeField]	protected GrandAreanaDeck[]		m_deck;			//各ラウンドの隊列
	public event Action eventWindowResponce;

	//--------------------------------------------------
	// WindowContentBase用
	//--------------------------------------------------
	protected override void OnClosed()
	{
		base.OnClosed();
		
		DestroyWindow();
	}

	public override void DestroyWindow()
	{
		base.DestroyWindow();
		eventWindowResponce = null;
	}

	/// <summary>
	/// ウインドウを開く
	/// </summary>
	public static GrandArenaPreviewWindow Open(SvDeckData[] decks, string title, System.Action closed = null)
	{
		GrandArenaPreviewWindow window = WindowBase.Create<GrandArenaPreviewWindow>(UIPrefabPath.sortie_party_preview_window);
		window.SetTitle(title);
		window.SetupInfo(decks);

		if (closed != null)
		{
			window.eventWindowResponce = closed;
		}

		window.Open();
		return window;
	}
	
	/// <summary>
	/// Same as the overload above, but takes round data and shows each round's party.
	/// </summary>
	public static GrandArenaPreviewWindow Open(SvGARoundData[] decks, string title, System.Action closed = null)
	{
		GrandArenaPreviewWindow window = WindowBase.Create<GrandArenaPreviewWindow>(UIPrefabPath.sortie_party_preview_window);
		window.SetTitle(title);
		window.SetupInfo(decks);
		
		if (closed != null)
		{
			window.eventWindowResponce = closed;
		}
		
		window.Open();
		return window;
	}
	
	/// <summary>
	/// 戻るボタンからの閉じ要求
	/// </summary>
	public override void Close()
	{
		// The caller's callback runs before the window closes.
		if (this.eventWindowResponce != null)
		{
			this.eventWindowResponce();
		}
		m_window.Close();
	}

	/// <summary>
	/// Deckに情報を渡す
	/// </summary>
	/// <param name="decks"></param>
	private void SetupInfo(SvDeckData[] decks)
	{
		// decks needs at least as many entries as m_deck, and extra entries are ignored. Button
		// captions number rounds from 1, so index 0 shows 1.
		for (int n = 0; n < m_deck.Length; n++)
		{
			m_deck[n].SetData(decks[n]);
			m_deck[n].SetButtonText(string.Format(Localization.Get("SORTIE_SELECT_CAPTION_GA_DECK"), (n + 1)));
		}
	}
	
	private void SetupInfo(SvGARoundData[] decks)
	{
		for (int n = 0; n < m_deck.Length; n++)
		{
			m_deck[n].SetData(decks[n].party);
			m_deck[n].SetButtonText(string.Format(Localization.Get("SORTIE_SELECT_CAPTION_GA_DECK"), (n + 1)));
		}
	}
}
