/*
 * Keeps a per-server list of debug login accounts, read from a JSON file in the persistent data
 * path on Awake and rewritten whole after each update, add or removal. Awake groups stored entries
 * by server name and puts one shared blank placeholder at position 0 of every list it builds, so
 * the first grid row stands for a new account; account_ids holds those lists as display strings.
 * DrawGUI runs each GUI pass, tracking the selected row in m_account_index, which
 * UpdateAccountIndex also sets from a saved ID. StartGame refreshes an existing entry or records a
 * new one, sometimes through a registration coroutine, before changing scene.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;
using System.Linq;
using System.Collections;

/**
	デバッグ用アカウント管理
*/
public class DebugAccountDataSave : DebugAccount
{
	/// <summary>
	/// Row height for labels, fields and each grid row, a twentieth of the screen height by integer
	/// division, fixed when the component is created; a 1080-pixel-high screen gives 54.
	/// </summary>
	private int default_height = Screen.height / 20;

	// セーブデータの個数限界
	private const int SAVE_DATA_NUM = int.MaxValue;

	// 新規追加用アカウント番号
	private const int NEW_ACCOUNT_INDEX = 0;

	// 新規追加用アカウントプレフィックス
	private const string NEW_ACCOUNT_PREFIX_KEY = "new_account_prefix";

	// 新規追加アカウントのデフォルトメモ
	private const string NEW_ACCOUNT_DEF_MEMO = "新規アカウント";

	// デバッグGUI用のスキン
	public GUISkin skin;

	// アカウント取得先のファイル
	private string savePath = Application.persistentDataPath + "/account.txt";

	// 全アカウントセーブデータ
	private Dictionary<string, List<DebugAccountData>> account_data = new Dictionary<string, List<DebugAccountData>>();

	// 全アカウントのデバッグ用表示分データ
	private Dictionary<string, string[]> account_ids;

	// メモ
	private string m_memo;
	// プレフィックス
	private string m_new_ac_prefix;
	// アカウントのインデックス
	private int m_account_index;
	// スクロールビュー位置
	private Vector2 m_account_scroll_pos;

	/// <summary>
	/// True while the delete confirmation dialog is open; DrawGUI then draws nothing inside its
	/// group until the dialog callback sets it back to false.
	/// </summary>
	private bool is_dialog_opening = false;

	// デバッグ用データ初期化
	private void Awake()
	{
		m_new_ac_prefix = PlayerPrefs.GetString( NEW_ACCOUNT_PREFIX_KEY);

			
		account_ids = new Dictionary<string, string[]>();

		// デバッグ用新規アカウント追加データ
		DebugAccountData new_account_data = new DebugAccountData( string.Empty, 0, string.Empty);
		// The placeholder keeps an empty ID, so Save skips it and GetAccountData can never return
		// it.
		new_account_data.memo = NEW_ACCOUNT_DEF_MEMO;

		// 保存データを読み込む
		try
		{
			// A missing or unreadable file only logs in the catch blocks, leaving account_data
			// empty, so GetAccountIds then gives a single blank entry for every server.
			using( StreamReader sr = new StreamReader( savePath))
			{
				string data = sr.ReadToEnd();
				DebugAccountDataCollection debug_account_data = JsonUtility.FromJson<DebugAccountDataCollection>( data);

				if( debug_account_data != null)
				{
					// Entries keep file order within each server, after the placeholder that the
					// first entry for a server puts at the front of its list.
					foreach( var account in debug_account_data.datas)
					{
						string server_name = account.server_name;
						if( account_data.ContainsKey( server_name))
						{
							account_data[server_name].Add( account);
						}
						else
						{
							List<DebugAccountData> add_data = new List<DebugAccountData>();
							account_data.Add( server_name, add_data);

							// 新規アカウント追加用
							add_data.Add( new_account_data);

							add_data.Add( account);
						}
					}
				}
			}
		}
		catch( FileNotFoundException e)
		{
			Debug.Log( e);
		}
		catch( Exception e)
		{
			Debug.Log( e);
		}

		foreach( var ac_data in this.account_data)
		{
			// Each array lists IDs in the same order as its account list, with the placeholder's
			// empty string first, which the grid draws as the new-account row.
			account_ids.Add( ac_data.Key, ac_data.Value.Select( i => { return i.account_id; }).ToArray());
		}
	}

	// アカウントのデータ番号取得
	public int GetAccountIndex( string server, string account_id)
	{
		// An unknown server or ID falls back to row 0, the new-account row; a match returns the
		// entry's stored index field, not its list position.
		if( !account_data.ContainsKey( server))
		{
			return NEW_ACCOUNT_INDEX;
		}

		DebugAccountData ac_data = account_data[server].Where( i => { return i.account_id == account_id; }).FirstOrDefault();

		if( ac_data == null)
		{
			return NEW_ACCOUNT_INDEX;
		}

		return ac_data.index;
	}

	/// <summary>
	/// アカウント保存情報有無
	/// </summary>
	public bool HasAccount( string server, string account_id)
	{
		return GetAccountData( server, account_id) != null;
	}

	/// <summary>
	/// アカウント保存情報取得
	/// </summary>
	public DebugAccountData GetAccountData( string server, string account_id)
	{
		// An empty ID returns null before any lookup, so StartGame treats an empty ID as a new
		// account.
		if( account_id == string.Empty)
		{
			return null;
		}

		if( !account_data.ContainsKey( server))
		{
			return null;
		}

		return account_data[server].Where( i => { return i.account_id == account_id; }).FirstOrDefault();
	}

	// アカウントID一覧の取得
	public string[] GetAccountIds( string server)
	{
		if( !account_ids.ContainsKey( server))
		{
			// An unknown server still gets one empty entry, so the grid draws a single new-account
			// row and index 0 stays valid.
			return new string[]{ string.Empty};
		}

		// ToArray hands back a copy, so callers cannot change the cached array.
		return account_ids[server].ToArray();
	}

	// アカウントメモの取得
	public string GetMemo( string server, int index)
	{
		if( !account_data.ContainsKey( server))
		{
			return NEW_ACCOUNT_DEF_MEMO;
		}

		return account_data[server][index].memo;
	}

	// アカウントIDの取得
	public string GetAccountId( string server, int index)
	{
		if( !account_ids.ContainsKey( server))
		{
			return string.Empty;
		}

		return account_ids[server][index];
	}

	/**
		アカウント更新
	*/
	public void UpdateAccountIndex( string server, string account_id)
	{
		// アカウントのデータ番号取得
		m_account_index = GetAccountIndex( server, account_id);
		// アカウントメモの取得
		m_memo = GetMemo( server, m_account_index);
	}

	// ロビースタート
	public void StartGame( string server, string account_id, string memo, Action savePlayerPrefs)
	{
		// A server met for the first time gets an empty list here, without the placeholder Awake
		// adds.
		if( !account_data.ContainsKey( server))
		{
			account_data.Add( server, new List<DebugAccountData>());
		}

		List<DebugAccountData> ac_data = account_data[ server];

		DebugAccountData save_data = GetAccountData( server, account_id);
		// Timestamps are the local time as 14 digits, year first down to seconds, parsed to a long
		// so later times compare greater.
		if( save_data != null)
		{
			save_data.update_time = long.Parse( DateTime.Now.ToString( "yyyyMMddHHmmss"));
			save_data.memo = memo;

			// The caller's PlayerPrefs callback runs before the file is rewritten, and only on
			// this branch.
			savePlayerPrefs();

			Save();
		}
		else
		{
			// アカウント番号省略時の自動生成機能
			if( account_id == string.Empty)
			{
				// An empty ID becomes the prefix plus a 10-digit minute stamp, so only a prefix of
				// five characters or fewer keeps the result under the 16-character limit below.
				account_id = m_new_ac_prefix + DateTime.Now.ToString( "yyMMddHHmm");
			}

			// 簡単な長さチェック
			if( account_id.Length >= 16)
			{
				// IDs of 16 characters or more end the call without saving or changing scene.
				return;
			}

			// 保存情報の上限チェック
			if( ac_data.Count < SAVE_DATA_NUM)
			{
                // 選択してるアカウント名が送られてきた場合は新規データを作らないようにする
                if( PlayerPrefs.GetString("account_id") == account_id)
                {
                    // An ID equal to the one stored under account_id is recorded at once and skips
                    // the server registration steps.
                    _AddAccount(server, account_id, memo);

                    // 執務室へ
                    SceneManager.ChangeScene("top_title", SceneManager.Type.Object, false);
                }else
                {
                    // The placeholder label is not kept as the memo of a newly registered account.
                    if (memo == NEW_ACCOUNT_DEF_MEMO)
                    {
                        memo = string.Empty;
                    }

					// APIの追加によるアカウント情報の登録分
					StartCoroutine( AddAccount( server, account_id, memo));
                }
			}
			else
			{
				Debug.LogWarning( "これ以上アカウント追加できません");
				// 執務室へ
				SceneManager.ChangeScene( "top_title", SceneManager.Type.Object, false);
			}
		}
	}

	// アカウント追加処理
	private IEnumerator AddAccount( string server, string account_id, string memo)
	{
		// アカウント登録前にサーバーが生きてるかチェックする
		SceneManager.LoadAdditive( "get_url");
		// Polls once per frame until the additively loaded get_url scene reports it is done.
		while( SingletonBase<GetUrlMain>.Instance.isDone == false)
		{
			yield return null;
		}

		// アカウントID登録
		RegisterID( account_id);
		// RegisterID comes from the base class and this loop waits on its isDone flag; only then
		// is the account recorded and the scene changed.
		while( this.isDone == false)
		{
			yield return null;
		}

		// 追加したデータを書き込む
		_AddAccount( server, account_id, memo);

		// 執務室へ
		SceneManager.ChangeScene("top_title", SceneManager.Type.Object, false);
	}

	// アカウント追加処理
	private void _AddAccount( string server, string account_id, string memo)
	{
		// Needs a list for the server already, which StartGame creates before reaching here.
		List<DebugAccountData> ac_data = account_data[ server];

		// The new index is the list size before adding; a list holding the placeholder and two
		// accounts gives index 3, its position after the Add.
		DebugAccountData save_data = new DebugAccountData( server, ac_data.Count, account_id);
		save_data.memo = memo;
		save_data.create_time = long.Parse( DateTime.Now.ToString( "yyyyMMddHHmmss"));
		save_data.update_time = save_data.create_time;
		ac_data.Add( save_data);

		Save();
	}

	// アカウント削除
	private void RemoveAcount( string server, string account_id)
	{
		List<DebugAccountData> ac_data = account_data[server];
		string[] ids = account_ids[server];

		// The loop below relies on ids and ac_data lining up position for position, as Awake
		// builds them.
		int removeIndex = ac_data.FindIndex( a => a.account_id == account_id);

		ac_data.RemoveAt( removeIndex);

		// Rebuilds the ID array without the removed slot and renumbers each index field to its new
		// position; removing position 2 from placeholder, A, B, C leaves placeholder, A, C with
		// C's index now 2.
		string[] newIds = new string[ids.Length - 1];
		int new_index = 0;
		for( int i = 0; i < ids.Length; i++)
		{
			if( i != removeIndex)
			{
				newIds[new_index] = ids[i];
				ac_data[new_index].index = new_index;

				new_index++;
			}
		}

		account_ids[server] = newIds;

		Save();
	}

	// 記録保存
	private void Save()
	{

			
		// 新規追加用の文字情報にプレフィックスを保存
		if( m_account_index == NEW_ACCOUNT_INDEX)
		{
			PlayerPrefs.SetString( NEW_ACCOUNT_PREFIX_KEY, m_new_ac_prefix);
		}

		// 配列に当てはめ変換
		List<DebugAccountData> daic = new List<DebugAccountData>();

		foreach( List<DebugAccountData> ac_data in account_data.Values)
		{
			foreach( DebugAccountData data in ac_data)
			{
				// データ無し除外
				if( data.account_id == string.Empty)
				{
					continue;
				}

				// クラスデータのインデックス情報編集用
				if( data.index == NEW_ACCOUNT_INDEX)
				{
					data.index = ac_data.Count;
				}

				// 配列に当てはめ変換
				daic.Add( data);
			}
		}

		// 保存データを書き込む
		try
		{
			// The file is overwritten each time with pretty-printed JSON of every server's entries
			// in one array; write errors are only logged.
			using( StreamWriter tx = new StreamWriter( savePath))
			{
				// サーバー名ごとのデータ配列
				DebugAccountDataCollection save_data = new DebugAccountDataCollection( daic.ToArray());

				// JSON化
				string jstr = JsonUtility.ToJson( save_data, true);
				// データ書き込み
				tx.Write( jstr);
				tx.Close();
			}
		}
		catch( Exception e)
		{
			Debug.Log( e.Message);
		}
	}


	//----------------------------------------------------------------
	// デバッグ用GUI処理
	//----------------------------------------------------------------
	public struct DebugAccountReturnWork
	{
		public string	account_id;
		public string	memo;
	}

	/// <summary>
	/// Immediate-mode drawing meant for OnGUI; returns the account ID and memo the user has chosen
	/// or typed, starting from the caller's ID and the stored memo.
	/// </summary>
	public DebugAccountReturnWork DrawGUI( string server_name, string selecting_account_id)
	{
		DebugAccountReturnWork	work = new DebugAccountReturnWork();

		work.account_id = selecting_account_id;
		work.memo = m_memo;

		GUILayoutOption height = GUILayout.Height( default_height);

		GUILayout.BeginHorizontal( GUILayout.Width( Screen.width / 4));
		{

				
			if( !is_dialog_opening)
			{
				GUILayout.BeginVertical();
				{
					GUILayout.BeginHorizontal();
					{
						GUILayout.Label( "Account", skin.label, height);
						// 新規アカウントの追加プレフィックス入力

						// テキストフィールドが選択されていたら
						// アカウント名は手入力しない
						if( m_account_index == NEW_ACCOUNT_INDEX)
						{
							// On the new-account row the prefix field is greyed out once an ID is
							// typed, because StartGame only adds the prefix when the ID is empty.
							if( work.account_id != string.Empty)
							{
								GUI.enabled = false;
							}

							m_new_ac_prefix = GUILayout.TextField( m_new_ac_prefix, skin.textField, height);

							// The prefix is cut to six characters, e.g. abcdefgh becomes abcdef.
							if( 6 < m_new_ac_prefix.Length)
							{
								m_new_ac_prefix = m_new_ac_prefix.Substring( 0, 6);
							}

							GUI.enabled = true;

							work.account_id	= GUILayout.TextField( work.account_id, skin.textField, height);
						}
						else if( GUILayout.Button( work.account_id, skin.button, height))
						{
                            // For a saved account the ID is a button that copies it instead of an
                            // editable field.
                            Clipboard.SetTextToClipboard(work.account_id);
                            if( SingletonBase<UIInstantMessage>.Instance != null){
                                SingletonBase<UIInstantMessage>.Instance.Add("クリップボードにアカウント名をコピーしました", ColorType.InstMessage_Accept);
                            }
						}
					}
					GUILayout.EndHorizontal();
					
					GUILayout.BeginHorizontal();
					{
						GUILayout.Label( "Memo", skin.label, height);
						// Memo edits go to both m_memo and the returned value, so they last across
						// frames.
						work.memo = m_memo = GUILayout.TextArea( m_memo, skin.textField, GUILayout.Height( Screen.height / 10));
					}
					GUILayout.EndHorizontal();

					GUILayout.BeginHorizontal();
					{
						m_account_scroll_pos = GUILayout.BeginScrollView( m_account_scroll_pos);
						{
							string[]	ids = GetAccountIds( server_name);
							// The grid height is rows times row height; three IDs with 54-pixel
							// rows give 162.
							int selectGridIndex = GUILayout.SelectionGrid( m_account_index, ids, 1, GUILayout.Height( default_height * ids.Length));
							if( selectGridIndex != m_account_index)
							{
								// 切り替わる前のインデックスが新規アカウント用
								// 新規アカウント追加用のプレフィックスを保存
								if( m_account_index == NEW_ACCOUNT_INDEX)
								{
									// Leaving the new-account row stores the prefix before the
									// selection moves away.
									PlayerPrefs.SetString( NEW_ACCOUNT_PREFIX_KEY, m_new_ac_prefix);
								}


								work.account_id	= GetAccountId( server_name, selectGridIndex);
								work.memo = m_memo = GetMemo( server_name, selectGridIndex);

								m_account_index = selectGridIndex;
							}
						}
						GUILayout.EndScrollView();
					}
					GUILayout.EndHorizontal();

					if( m_account_index != NEW_ACCOUNT_INDEX)
					{
						if( GUILayout.Button( "選択アカウントを削除"))
						{
							is_dialog_opening = true;

							DialogMessage.Open( DialogBase.Type.YesNo, "リストからアカウント削除しますか？\n" + work.account_id, string.Empty, "はい", "いいえ", null,
												delegate( WindowResponse.Reply rep)
												{
													if( rep == WindowResponse.Reply.Yes)
													{
														// The ID is read again inside the callback, since
														// the answer arrives on a later frame.
														RemoveAcount( server_name, GetAccountIds( server_name)[m_account_index]);
				
														// 削除したアカウントが、リストの末尾にあった場合は末尾を選択させる
														// ( リストの外側を選択してないか
														if( m_account_index >= GetAccountIds( server_name).Length)
														{
															m_account_index--;
														}
													}

													// Cleared for both answers so the panel draws again.
													is_dialog_opening = false;
												});
						}
					}
				}
				GUILayout.EndVertical();
			}
		}
		GUILayout.EndHorizontal();

		return work;
	}
}
