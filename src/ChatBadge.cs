/*
 * Tracks whether a chat message newer than the last saved UID has arrived in the alliance or GVG
 * categories, and shows a badge for it. All state is static and shared: Setup fills the category
 * list and loads the UID, UpdateUID marks new messages, SaveLastUID stores the seen UID, and
 * ClearUID resets it. The instance that registered itself as s_current in Awake copies s_new onto
 * its badge whenever this state changes.
 */
using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// チャットバッジ
/// </summary>
public class ChatBadge : MonoBehaviour {

	/// <summary>
	/// ローカルストレージに保存するための名称
	/// </summary>
	private const string LOCAL_KEY = "CHAT_LAST_UID";
	
	static bool s_new = false;

	static ChatBadge s_current;

	/// <summary>
	/// 最後のUIDを保持する
	/// </summary>
	static long		 s_uid = -1;

	static List<string> s_target_cats = null;

	[SerializeField]
	GameObject		 m_badge;

	bool m_enable_chat;

	/// <summary>
	/// セットアップ 
	/// </summary>
	public static void Setup() {
		// Setup must run before UpdateUID, because IsTargetCategory reads this list and it is null
		// until then.
		s_target_cats = new List<string> () {
			ChatCategoryName.ALLIANCE,
			ChatCategoryName.GVG,
		};

		// 最後のuidを取り出しておく
		LoadLocalUID ();
	}

	/// <summary>
	/// ロードした最終UIDよりも、最新のメッセージが得られたときに新着とする
	/// </summary>
	/// <param name="msg">受信したメッセージ</param>
	public static void UpdateUID( SSvChatMessage msg ) {
		if ( IsTargetCategory ( msg.cat ) ) { // 対象チャンネル？
			// Only a strictly larger UID counts as new; with 100 stored, 101 sets the badge and
			// 100 is ignored.
			if ( msg.uid > s_uid ) {
				s_new = true;
				s_uid = msg.uid;
				
				UpdateCurrentBadge ();
			}
		}
	}

	/// <summary>
	///  表示した最終UIDを保存する
	/// </summary>
	public static void SaveLastUID() {
		if( s_new == true ) {
			s_new  = false;
			// Storage is written only when something new was seen.
			SaveLocalUID( s_uid );
		}
		UpdateCurrentBadge();
	}

	/// <summary>
	/// 更新状態を初期化する
	/// </summary>
	public static void ClearUID() {
		s_new = false;
		// With -1 stored, any non-negative UID counts as new.
		s_uid = - 1;
		SaveLocalUID( s_uid );
		UpdateCurrentBadge();
	}

	/// <summary>
	/// ローカルストレージから取得してくる
	/// </summary>
	static void LoadLocalUID () {
		string str = PlayerPrefs.GetString( LOCAL_KEY , "-1" );
		// If the stored text does not parse, TryParse leaves s_uid at 0.
		long.TryParse( str , out s_uid );
	}

	/// <summary>
	/// ローカルストレージに書き込む
	/// </summary>
	/// <param name="uid"></param>
	static void SaveLocalUID ( long uid ) {
		PlayerPrefs.SetString( LOCAL_KEY , uid.ToString() );
	}

	/// <summary>
	/// 動いてるバッジがあれば更新
	/// </summary>
	static void UpdateCurrentBadge() {
		if ( s_current ) {
			s_current.UpdateState();
		}
	}

	static bool IsTargetCategory(string cat) {
		return s_target_cats.Contains( cat );
	}

	/// <summary>
	/// 状態を反映する
	/// </summary>
	public void UpdateState() {
		// With chat disabled, the badge stays hidden as Awake left it.
		if( m_enable_chat == false ) {
			return;
		}

		m_badge.SetActive( s_new );
	}
	

	void Awake() {
		s_current = this;
		m_badge.SetActive( false );

		m_enable_chat = GameFunction.IsEnabled( GameFunction.EnableType.CHAT );
	}

	void Start() {
		if( m_enable_chat == true ) {
			UpdateState();
		}
	}

	void OnDestroy() {
		s_current = null;

		StopAllCoroutines();
	}
}
