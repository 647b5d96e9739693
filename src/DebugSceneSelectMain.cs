/*
 * Draws the debug boot screen: debug scene buttons, a server list with a free-entry address field
 * and proxy toggle, and a large Start button leading to the title scene. Server names and
 * addresses are parallel arrays chosen by m_server_index, and each DrawSceneGUI pass copies the
 * chosen address into NetworkContext.rootURL. Awake reads the remembered account ID and proxy
 * flag, Start restores the server index and free address and hands the server and account to the
 * DebugAccountDataSave on the same object, and StartGame stores the server index and free address
 * back. When a DebugTutorial singleton exists, a toolbar switches between this screen with SDK
 * test buttons and the tutorial panel.
 */
using UnityEngine;
using System;

/**
	デバッグシーンのセレクター
*/
public class DebugSceneSelectMain : MonoBehaviour
{
	public const int BTN_WIDTH = 120;
	public const int BTN_HEIGHT = 100;
	public const int BTN_SHIFT_X = 140;
	public const int BTN_SHIFT_Y = 80;

	/// <summary>
	/// Taken from this same object in Awake and used in Start, so the object needs a
	/// DebugAccountDataSave component.
	/// </summary>
	private DebugAccountDataSave account_save;

	// サーバー
	private string[] m_server_name_define = new string[]
	{
		"dev-01_Zenvono",
		"dev-02_Zenvono",
		"dev-03_Zenvono",
		"dev-04_Zenvono",
		"dev-05_Zenvono",
		"stg-01_Zenvono",
		"stg-02_Zenvono",
		"stg-03_Zenvono",
		"stg-04_Zenvono",
		"stg-05_Zenvono",
		"qa_server_Zenvono",
		"localhost",
		"free",
	};

	/// <summary>
	/// Lines up entry for entry with m_server_name_define; the entry at FREE_ADRESS_IDX is the
	/// editable one, replaced from storage in Start and from the text field each GUI pass.
	/// </summary>
	private string[] m_server_address_define = new string[]
	{
		"https://dev-01.game.example/socialsv/",
		"https://dev-02.game.example/socialsv/",
		"https://dev-03.game.example/socialsv/",
		"https://dev-04.game.example/socialsv/",
		"https://dev-05.game.example/socialsv/",
		"https://stg-01.game.example/socialsv/",
		"https://stg-02.game.example/socialsv/",
		"https://stg-03.game.example/socialsv/",
		"https://stg-04.game.example/socialsv/",
		"https://stg-05.game.example/socialsv/",
		"https://qa.game.example/socialsv/",
		"https://localhost:8080/socialsv/",
		"https://10.25.27.33:8080/socialsv/",
	};


	// セレクトするサーバー
	private int m_server_index;

	// サーバー名スクロールビュー
	private Vector2 m_server_scroll_pos;

	public Font 	m_font;

	// SDK用
	private int		toolbar_index;

	// CroPro用
	public Vector2	cropro_debug_scroll_pos;

	// Adjust用
	public Vector2 adjust_debug_scroll_pos;

	/// <summary>
	/// MAX is the count of IDs and bounds the button loop in DrawSceneGUI.
	/// </summary>
	enum DEBUG_SCENE_ID
	{
		ACCOUNT,
		CLEAR_ACCOUNT,
		TUTORIAL,
		MAX
	}

	/// <summary>
	/// Indexed by DEBUG_SCENE_ID; there is no TUTORIAL label, and the loop skips that value so it
	/// is never read.
	/// </summary>
	static string[] s_debug_scene_path =
	{
		"account",
		"clear_account",
	};

	// デバッグビジュアル描画の無効化
	public static bool DEBUG_DRAW_OFF = false;
	
	// 選択中のアカウントID
	private string selecting_account_id = string.Empty;

	// フリー入力アドレスのインデックス
	private static int FREE_ADRESS_IDX = 12;
	// STG用プロキシ利用フラグ
	public static bool stg_use_proxy = true;

	/// <summary>
	/// Toolbar tab 0 shows the scene and SDK panels, tab 1 the tutorial panel.
	/// </summary>
	string[] toolbar_item = new string[]{ "scene", "tutorial" };

	private void Awake()
	{
		account_save = GetComponent<DebugAccountDataSave>();

		{
			// 選択中IDの読み込み(IDを選択中にしてないと、アカウント自体にスイッチしてしまうから、ここを事細かに書いてないと行けないのだ。 )
			selecting_account_id = PlayerPrefs.GetString( "account_id");

			// Stored as an int with 1 meaning on; a missing key reads 0, so the flag starts off
			// even though the field starts true.
			stg_use_proxy = PlayerPrefs.GetInt( "STG_USE_PROXY", 0) == 1;
		}
	}

	private void Start()
	{
		// 前回のサーバー番号の読み込み
		m_server_index = PlayerPrefs.GetInt( "server_index");

		// 前回終了時のサーバーインデックスが現在の配列の個数外だったら、(0:dev)に立ち戻る。
		if( m_server_address_define.Length <= m_server_index)
		{
			// A saved index past the end of the list, such as 13 when there are 13 addresses,
			// falls back to 0.
			m_server_index = 0;
		}


		// アカウント情報の更新
		account_save.UpdateAccountIndex( m_server_name_define[m_server_index], selecting_account_id);

		// 選択したサーバーでサーバーの読み込み
		NetworkContext.rootURL = m_server_address_define[ m_server_index];

		
		
		// フリー入力でのサーバー名込みアドレス
		m_server_address_define[FREE_ADRESS_IDX] = SystemFunction.LoadString( "free_adress", m_server_address_define[FREE_ADRESS_IDX]);

		
		// background color
		Camera cameraComponent = gameObject.AddComponent<Camera>();
		// The added camera clears the view behind the GUI to dark grey.
		cameraComponent.backgroundColor = new Color( 0.2f, 0.2f, 0.2f);
	}


	//----------------------------------------------------------------
	//----------------------------------------------------------------
	private void OnGUI()
	{
		// Without the tutorial singleton only the scene panel is drawn, with no toolbar.
		if( SingletonBase<DebugTutorial>.Instance != null)
		{
			GUILayout.BeginVertical();
			{
					

				toolbar_index = GUILayout.Toolbar( toolbar_index, toolbar_item, GUILayout.Width( Screen.width), GUILayout.Height( 50));
				if( toolbar_index == 0)
				{
					DrawSceneGUI();
					DrawSDKDebugGUI();
				}
				else if( toolbar_index == 1)
				{
					SingletonBase<DebugTutorial>.Instance.DrawGUI_BootStrap();
				}
			}
			GUILayout.EndVertical();
		}
		else
		{
			DrawSceneGUI();
		}
	}

	void DrawSDKDebugGUI()
	{
		GUILayout.BeginHorizontal();
		{
			
			DrawCroProDebugGUI();
			DrawAdjustDebugGUI();
		}
		GUILayout.EndHorizontal();
	}

	void DrawCroProDebugGUI()
	{
		GUILayout.BeginVertical();
		{
			GUILayout.Label( "CroPro Debug");
			
			cropro_debug_scroll_pos = GUILayout.BeginScrollView( cropro_debug_scroll_pos);
			{
				// Each button sends fixed test values; the completion callback ignores its result.
				if( GUILayout.Button( "CroProHelper.SendShares(`dummy_pid`, `dummy_cpn`, true, ()=>{})", GUILayout.MinWidth( 120), GUILayout.MinHeight( 50)))
				{
					CroProHelper.SendShares( "dummy_pid", "dummy_cpn", true, ( string code, bool is_success) =>
					{
					});
				}

				if( GUILayout.Button( "CroProHelper.SendConfig(dummy_pid)"))
				{
					CroProHelper.SendConfig( "dummy_pid");
				}

				if( GUILayout.Button( "CroProHelper.SendPurchase(999)", GUILayout.MinWidth( 120), GUILayout.MinHeight( 50)))
				{
					CroProHelper.SendPurchase( 999, "JPY");
				}
			}
			GUILayout.EndScrollView();
		}
		GUILayout.EndVertical();
	}

	void onCroProCallBack( string code)
	{
	}

	void DrawAdjustDebugGUI()
	{
		GUILayout.BeginVertical();
		{
			GUILayout.Label( "Adjust Debug");
		 
			adjust_debug_scroll_pos = GUILayout.BeginScrollView( adjust_debug_scroll_pos);
			{
				// One button per TOKEN_KEY value, so new enum members get a button with no change
				// here.
				foreach( AdjustHelper.TOKEN_KEY key in Enum.GetValues( typeof(AdjustHelper.TOKEN_KEY)))
				{
					if( GUILayout.Button( key.ToString(), GUILayout.MinWidth( 120), GUILayout.MinHeight( 50)))
					{
						AdjustHelper.TrackEvent( key);
					}
				}

				if( GUILayout.Button( "AdjustHelper Track Revenue (100)", GUILayout.MinWidth( 120), GUILayout.MinHeight( 100)))
				{
					AdjustHelper.TrackRevenue( 100, string.Empty, "JPY");
				}
			}
			GUILayout.EndScrollView();
		}
		GUILayout.EndVertical();

	}

	void DrawSceneGUI()
	{
		GUILayout.BeginHorizontal( GUILayout.Width( Screen.width / 2));
		{
			// Walks the scene IDs in enum order, skipping TUTORIAL.
			for( int i = 0; i < (int)DEBUG_SCENE_ID.MAX; i++)
			{
				// TUTORIAL用画面は使わない
				if( i == (int)DEBUG_SCENE_ID.TUTORIAL)
				{
					continue;
				}

				if( GUILayout.Button( s_debug_scene_path[i], GUILayout.MinWidth( 120), GUILayout.MinHeight( 100)))
				{
					// ここで行けるSceneの振り分けするとして、
					switch( i)
					{
					case (int)DEBUG_SCENE_ID.ACCOUNT:
						SceneManager.ChangeScene( "debug_account", SceneManager.Type.Object, false);
						break;

					case (int)DEBUG_SCENE_ID.CLEAR_ACCOUNT:	
						// 残すのはこのキーのみ(unity5の初回チュートリアル判定に必要なフラグなので、これは消さない)
						int	playerPrefs = PlayerPrefs.GetInt( "UNITY5_READY", 0);

						// ファームのクリアによって、Prefsの中から大切なデータがあったら、ちゃんとした変数を用意してほかのものにして、以下の文字を書き換えること。
						PlayerPrefs.DeleteAll();

						// プレイヤープリファレンスの破棄対象の指定
						PlayerPrefs.SetString( "account_hash", string.Empty);
						// After DeleteAll these keys are set to empty strings, and the server
						// index and selected ID are reset only in memory; StartGame saves the
						// index later.
						PlayerPrefs.SetString( "account_id", string.Empty);
						
						// 消したくない物を再登録
						PlayerPrefs.SetInt( "UNITY5_READY", playerPrefs);

						// 選択中のサーバーもクリア
						m_server_index = 0;
						// 選択中アカウントもクリア
						this.selecting_account_id = string.Empty;

						break;
					}
				}

				GUILayout.Space( 5);
			}
		}
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		{
			// Converting a string gives the current skin's shared style, so the font and size set
			// here apply wherever that style is used.
			GUIStyle	labelStyle = "Label";
			labelStyle.font = m_font;
			labelStyle.fontSize = 32;

			// サーバー名
			string	server_name = m_server_name_define[m_server_index];

			GUILayout.BeginHorizontal( GUILayout.Width( Screen.width / 4));
			{
				// サーバーのセレクション
				m_server_scroll_pos = GUILayout.BeginScrollView( m_server_scroll_pos);
				{

					GUILayout.Label( "trunk ver.3.4.0", labelStyle);


					GUIStyle	toggleStyle = "Toggle";
					toggleStyle.font = m_font;
					toggleStyle.fontSize = 32;

					// サーバーの選択
					int selectGridIndex = GUILayout.SelectionGrid( m_server_index, m_server_name_define, 1, toggleStyle);

					// Choosing another server clears the selected account ID.
					if( selectGridIndex != m_server_index)
					{
						m_server_index = selectGridIndex;

						// アカウントの初期化
						selecting_account_id = string.Empty;

						server_name = m_server_name_define[selectGridIndex];
					}

					// フリー入力でのサーバー名込みアドレス
					m_server_address_define[FREE_ADRESS_IDX] = GUILayout.TextField( m_server_address_define[FREE_ADRESS_IDX]);

					// 選択したサーバーでサーバーの読み込み
					NetworkContext.rootURL = m_server_address_define[ m_server_index];

					// STG用プロキシ利用フラグ
					bool usetoggle = GUILayout.Toggle( stg_use_proxy, "USE PROXY");
					// The toggle changes only the static field, which other code can read through
					// the class.
					if( usetoggle != stg_use_proxy)
					{
						stg_use_proxy = usetoggle;
					}
				}
				GUILayout.EndScrollView();
			}
			GUILayout.EndHorizontal();


			GUILayout.BeginVertical();
			{
				GUILayout.FlexibleSpace();

				string startButtonText = "Start";

				// The tutorial's current choice is added to the Start label.
				if( SingletonBase<DebugTutorial>.Instance != null)
				{
					startButtonText += SingletonBase<DebugTutorial>.Instance.SelectingTutorial();
				}

				if( GUILayout.Button( startButtonText, GUILayout.MinWidth( Screen.width / 3), GUILayout.MinHeight( Screen.height / 2)) == true)
				{
					StartGame();
				}

				GUILayout.FlexibleSpace();
			}
			GUILayout.EndVertical();

			GUILayout.FlexibleSpace();
		}
		GUILayout.EndHorizontal();
	}

	/// <summary>
	/// Saves tutorial settings, server index and free address before changing scene, so Start can
	/// restore them next time.
	/// </summary>
	void StartGame()
	{
		if( SingletonBase<DebugTutorial>.Instance != null)
		{
			SingletonBase<DebugTutorial>.Instance.SavePlayerPrefs();
		}

		// 選択中のサーバーもセーブ
		PlayerPrefs.SetInt( "server_index", m_server_index);

		// フリー入力アドレスをセーブ
		SystemFunction.SaveString( "free_adress", m_server_address_define[FREE_ADRESS_IDX]);
		
		// 執務室へ
		SceneManager.ChangeScene( "top_title", SceneManager.Type.Object, false);
	}

}
