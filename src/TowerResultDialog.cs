/*
 * Dialog that shows the player's tower event rank. Open resets the static IsClosed flag, builds
 * the window, then Setup wires the reward button to open the present box and the close button to
 * open the player ranking, each then closing the dialog. Closing reports Accept to the caller,
 * then sets IsClosed so other code can poll for the dialog's end.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// タワーイベントの順位結果ダイアログ
/// </summary>
public class TowerResultDialog : WindowContentBase {

	[SerializeField] UIEventListener m_close_button;
	[SerializeField] UIEventListener m_reward_button;
	[SerializeField] UILabel m_rank_text;
	System.Action<WindowResponse.Reply> m_event_close;

	public static bool IsClosed {
		get; private set;
	}
	// ウインドウ閉じる
	void OnClick_Close(GameObject go) {
		Close();
	}
	void Setup()
	{
		m_reward_button.onClick = OnClick_Reward;
		m_close_button.onClick = OnClick_Ranking;
	}
		
	public static TowerResultDialog Open(string name, int rank, System.Action<WindowResponse.Reply> closed) {	
		IsClosed = false;
		TowerResultDialog win = WindowBase.Create<TowerResultDialog>("Assets/Resources/Prefabs/Interfaces/Tower/tower_event_rank_info.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
		win.m_event_close = closed;
		win.Open();
		win.Setup();
		// A tap outside the dialog also closes it.
		win.SetEnableWallClose (true);
		win.m_rank_text.text = string.Format(Localization.Get("TOWER_RANKING_RESULT_RANK_FORMAT"), rank);
		win.SetTitle(Localization.Get("TOWER_RANKING_RESULT_TITLE"));

		return win;
	}

	protected override void OnClosed() {
		base.OnClosed ();
		if(m_event_close != null) {
			m_event_close.Invoke(WindowResponse.Reply.Accept);
		}
		// IsClosed is set after the close callback runs, so a caller polling for the close sees it
		// only after that callback.
		IsClosed = true;
		DestroyWindow();
	}

	private void OnClick_Reward(GameObject go) {
		PresentBoxWindow.CreateAndOpen();
		OnClick_Close (go);
	}

	private void OnClick_Ranking(GameObject go) {
		RankingWindow.OpenPlayerRanking(RankingCountTypeDef.TOWER_EVNET_POINT, 0);
		OnClick_Close (go);
	}
}
