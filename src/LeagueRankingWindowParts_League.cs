/*
 * Lists the leagues from LeagueCommonData as a vertical table of cells sorted by league order,
 * with an arrow row between neighbours, and scrolls to the player's own league. UpdateParts
 * destroys the old rows, builds new ones, remembers the player's cell and asks the table to
 * reposition. After layout, the table's onReposition callback resets the scroll view, moves it by
 * a distance summed from each row's bounds, and marks the player's cell. Cell buttons forward
 * ranking, reward and replay-log clicks to LeagueCommonData.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeagueRankingWindowParts_League : LeagueRankingWindowParts_Base
{
	// シリアライズ
	[SerializeField]
	private UIScrollView m_scroll_view = null;
	[SerializeField]
	private UITable m_table = null;
	[SerializeField]
	private GameObject m_cell_prefab = null;
	[SerializeField]
	private GameObject m_cell_arrow_prefab = null;
	[SerializeField]
	private UILabel m_league_parts_status_label = null;

	// 内部変数
	private List<LeagueCell> m_cells = new List<LeagueCell>();
	private LeagueCell m_focus_cell = null;
	/// <summary>
	/// Holds the bounds of every row in table order, with cells and arrows interleaved. Its indexes
	/// therefore differ from those in m_cells: cell k is at index 2k.
	/// </summary>
	private List<UIWidgetContainerBounds> m_bounds_list = new List<UIWidgetContainerBounds>();

	//--------------------------------------------------------------
	
	protected override void Awake()
	{
		base.Awake();

		// Scrolling depends on the laid-out row sizes, so it runs in this callback and not in
		// UpdateParts.
		m_table.onReposition = onReposition;

		m_league_parts_status_label.text = LeagueUtil.GetRankingStatusTitleText();
	}
	
	public override void Init(LeagueCommonData comm)
	{
		base.Init(comm);
	}

	//--------------------------------------------------------------

	// リーグ変更時はこんな感じに自分のリーグまでスクロールさせる
	float GetRelativeDistanceY(GameObject focusItem)
	{
		bool IsBeginLeague = false;

		UIWidgetContainerBounds focusWidgetBounds = focusItem.GetComponent<UIWidgetContainerBounds>();
		// 自リーグが見つからなかったら移動しない
		if (focusWidgetBounds == null) return 0f;
		// Index取得
		int focusIndex = m_bounds_list.FindIndex(x => x.GetInstanceID() == focusWidgetBounds.GetInstanceID());

		float padding = 0;
		if (m_table != null) padding = m_table.padding.y;

		// focusのIndexまで移動
		float moveAmount = 0f;
		// Each row above the focus adds its height plus padding on both sides. Example: padding 4
		// and rows of 100 and 20 above give 108 + 28 = 136.
		for (int i = 0; i < focusIndex; i++)
		{
			moveAmount += m_bounds_list[i].CalculateBounds().size.y + padding * 2;
		}

		// フォーカスする要素が上端でなければ微調整
		float distance = -padding;
		if (!IsBeginLeague)
		{
			float offset = m_scroll_view.panel.clipSoftness.y * 2f;
			float scroll_view_height = m_scroll_view.panel.GetViewSize().y - offset;

			// The focus row's height minus the visible height (view size less twice the clip
			// softness) plus padding is added. Example: a row of 100, a view of 500, softness 10
			// and padding 4 give 100 - 480 + 4 = -376, so the total is 136 - 376 = -240.
			distance = m_bounds_list[focusIndex].CalculateBounds().size.y - scroll_view_height + padding;
		}

		// 移動量更新
		return moveAmount + distance;
	}

	//--------------------------------------------------------------

	/// <summary>
	/// Table整列後にこの関数が呼ばれる
	/// </summary>
	private void onReposition()
	{
		// With a focus cell, the view resets and moves by the computed distance, and the
		// own-league effect is turned on only for cells whose LeagueID matches. Without a focus
		// cell, the vertical scrollbar value is set to 1.
		if (m_focus_cell != null) {
			m_scroll_view.ResetPosition();
			m_scroll_view.MoveRelative(new Vector3(0f , GetRelativeDistanceY(m_focus_cell.gameObject) , 0f));

			m_cells.ForEach(delegate (LeagueCell cell){
				cell.SetMyLeagueEffectState(cell.LeagueID == m_focus_cell.LeagueID);
			});

		} else {
			m_scroll_view.verticalScrollBar.value = 1f;
		}
	}

	//--------------------------------------------------------------

	private void ClearScrollView()
	{
		// Iterating the bounds list destroys arrows as well as cells.
		foreach (UIWidgetContainerBounds bounds in m_bounds_list) {
			Destroy(bounds.gameObject);
		}
		m_bounds_list.Clear();
		m_cells.Clear();
		m_focus_cell = null;
	}
	
	public override void UpdateParts()
	{
		ClearScrollView();

		int[] leagues = m_comm.GetCurrentLeagus;

		// Sorts in place, ascending by GetLeagueOrder, using the difference of the two orders. For
		// example, orders 3 and 1 give 2, which puts the second league first.
		System.Array.Sort( leagues, ( int a, int b ) => {
			return LeagueUtil.GetLeagueOrder( a ) - LeagueUtil.GetLeagueOrder( b );
		} );

		for (int i = 0; i < leagues.Length; i++) {
			GameObject clone = NGUITools.AddChild(m_table.gameObject, m_cell_prefab);

			LeagueCell cell = clone.GetComponent<LeagueCell>();
			UIWidgetContainerBounds bounds = clone.GetComponent<UIWidgetContainerBounds>();

			cell.Init(m_comm, leagues[i], OnClicked_Ranking, OnClicked_Reward , OnClicked_ReplayLog);
			m_cells.Add(cell);
			m_bounds_list.Add(bounds);

			// リーグ遷移表示が必要なら
			if (i < leagues.Length - 1) {
				GameObject arrow_clone = NGUITools.AddChild(m_table.gameObject, m_cell_arrow_prefab);
				UIWidgetContainerBounds arrow = arrow_clone.GetComponent<UIWidgetContainerBounds>();
				m_bounds_list.Add(arrow);
			}

			// 現在のリーグなら選択
			if (cell.LeagueID == m_comm.PlayerLeagueID) m_focus_cell = cell;
		}

		// Layout is left to the table, which calls onReposition when it has finished.
		m_table.repositionNow = true;
	}
	
	/// <summary>
	/// 指定のリーグIDを表示
	/// </summary>
	public void SetActiveButtonEff_Ranking(int league_id)
	{
		foreach (LeagueCell cell in m_cells) {
			if (cell.LeagueID == league_id) UILeagueButton.SelectEff(cell.ButtonRanking);
		}
	}
	/// <summary>
	/// 指定のリーグIDを表示
	/// </summary>
	public void SetActiveButtonEff_Reward(int league_id)
	{
		foreach (LeagueCell cell in m_cells) {
			if (cell.LeagueID == league_id) UILeagueButton.SelectEff(cell.ButtonReward);
		}
	}
	
	//--------------------------------------------------------------

	private void OnClicked_Ranking(int league_id)
	{
		m_comm.OpenRankingWithResetSort(league_id);
	}
	
	private void OnClicked_Reward(int league_id)
	{
		m_comm.OpenReward(league_id);
	}

	private void OnClicked_ReplayLog(int league_id)
	{
		m_comm.OpenReplayLog(league_id);
	}
}
