/*
 * Shows the details of one conquest battle log in a dialog. One row per enemy base is listed for
 * an attack log, and one row per own defending deck for a defence log. The rows are built through
 * UIDynamicContent, which calls ScrollInEvent with a row index. The dialog also offers a visit and
 * a friend request for the other player, using the id, name and level stored from the log.
 */
using System;
using UnityEngine;

public class ConquestLogInfoWindow : WindowContentBase
{	
	CONQUEST_LOG_TYPE m_log_type;
	int m_user_id;
	string m_user_name;
	int m_user_lv;
	SvConquestBattleAttackLogEnemyBaseInfo[] m_enemy_base_info;
	SvConquestBattleDefenceLogMyDeck[] m_logs_defence_deck;
	int[] m_destroyed_base_ids;

	[SerializeField]
	UIButton m_button_visit;
	[SerializeField]
	UIButton m_button_friend;
	[SerializeField]
	UIDynamicContent m_dynamic_list;

	//Appolloの場所のID
	int m_appollo_id;

	/// <summary>
	/// Used by the friend request, and aborted in OnClosed if a request is still connecting.
	/// </summary>
	ConnectBase m_Connector = new ConnectBase();

	public static ConquestLogInfoWindow Create(SvConquestBattleAttackLog logdata)
	{
		ConquestLogInfoWindow window = Create();
		window.SetAttackLog(logdata);
		return window;
	}

	public static ConquestLogInfoWindow Create(SvConquestBattleDefenceLog logdata, SvConquestBattleDefenceLogMyDeck[] logs_defence_deck)
	{
		ConquestLogInfoWindow window = Create();
		window.SetDefenceLog(logdata, logs_defence_deck);
		return window;
	}

	/// <summary>
	/// Loads the dialog prefab and opens it; the public overloads then fill it with attack or
	/// defence data.
	/// </summary>
	private static ConquestLogInfoWindow Create()
	{
		string window_path = "Assets/Resources/Prefabs/Interfaces/ConquestBattles/conquest_log_info_window.prefab";
		var window = WindowBase.Create<ConquestLogInfoWindow>(window_path, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);

		// インスタンスの作成と,ウィンドウのOpen(Setup関数の後に呼ぶ)
		window.Open();
		return window;
	}

	private void SetAttackLog(SvConquestBattleAttackLog logdata)
	{
		m_log_type = CONQUEST_LOG_TYPE.ATTACK;
		m_user_id = logdata.user_id;
		m_user_name = logdata.user_name;
		m_user_lv = logdata.user_level;
		// Sent with the friend request; attack logs use 5 and defence logs use 4.
		m_appollo_id = 5;

		m_enemy_base_info = logdata.enemy_base_info;

		// 行数を取得・リストを作る
		m_dynamic_list.Initialize(m_enemy_base_info.Length, ScrollInEvent, ScrollOutEvent, 0, null);
		m_dynamic_list.Reset(m_enemy_base_info.Length, 0, false);
	}

	private void SetDefenceLog(SvConquestBattleDefenceLog logdata, SvConquestBattleDefenceLogMyDeck[] logs_defence_deck)
	{
		m_log_type = CONQUEST_LOG_TYPE.DEFENCE;
		m_user_id = logdata.user_id;
		m_user_name = logdata.user_name;
		m_user_lv = logdata.user_level;
		m_appollo_id = 4;

		m_logs_defence_deck = logs_defence_deck;
		// The destroyed base ids are kept so that each deck row can check whether its base fell.
		m_destroyed_base_ids = logdata.destroyed_base_ids;

		// 行数を取得・リストを作る
		m_dynamic_list.Initialize(logs_defence_deck.Length, ScrollInEvent, ScrollOutEvent, 0, null);
		m_dynamic_list.Reset(logs_defence_deck.Length, 0, false);
	}

	private void Awake()
	{
		// Clearing before adding leaves one handler on each button.
		m_button_visit.onClick.Clear();
		EventDelegate.Add(m_button_visit.onClick, OnClicked_Visit);
		m_button_friend.onClick.Clear();
		EventDelegate.Add(m_button_friend.onClick, OnClicked_RequestFriend);
	}

	protected override void OnClosed()
	{
		// A friend request still connecting is aborted before the window is destroyed.
		if ( m_Connector.IsConnecting ) {
			m_Connector.Abort();
		}
		
		base.OnClosed();
		DestroyWindow();
	}

	public void Init()
	{
	}
	
	// セルのスクロールイン.
	protected virtual void ScrollInEvent(int index, Transform parent)
	{
		// Rows without a cell component or without children are left as they are.
		var window_cell = parent.GetComponent<ConquestLogInfoWindowCell>();
		if(window_cell == null)
		{
			return;
		}
		if( parent.childCount <= 0)
		{
			return;
		}
		// index selects the entry in the array that matches the log type set by SetAttackLog or
		// SetDefenceLog.
		switch ( m_log_type )
		{
		case CONQUEST_LOG_TYPE.DEFENCE:
			window_cell.SetData( m_logs_defence_deck[index], m_destroyed_base_ids );
			break;
		case CONQUEST_LOG_TYPE.ATTACK:
			window_cell.SetData(m_enemy_base_info[index]);
			break;
		default:
			break;
		}		
	}
	
	// セルのスクロールアウト.
	protected void ScrollOutEvent(int index, Transform parent)
	{
	}
	
	protected void OnClicked_Visit(){
		FriendUtil.VisitFriend(m_user_id, m_user_name, m_user_lv, null);
	}

	/// <summary>
	/// 無賃のフレンド申請が成功すると、フレンド申請済ダイアログを開く
	/// </summary>
	protected void OnClicked_RequestFriend(){
		// Only a successful request opens the request-sent dialog; a failure shows nothing from
		// here.
		System.Action<bool, ServerWebResponse> callback = (success, response) => {
			if ( success )
			{
				FriendUtil.OpenRequestedCompleteDialog(m_user_name, null, null);
			}
		};
		FriendUtil.CreateRequestFriend(m_Connector, callback).SendRequest(m_user_id, m_appollo_id);
	}
}
