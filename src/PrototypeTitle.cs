/*
 * Runs a debug scene for choosing a player and an enemy ship formation from the data tables and
 * starting a test battle with them. The Start coroutine waits for the battle table loader, then
 * for m_load_completed, which SendCompleteWait sets, initializes FormationData if needed and loads
 * the formation lists; only then does m_started turn true, which IsSceneLoadCompleted reports and
 * OnGUI waits for. OnGUI draws the lists, a toolbar that switches between debug and product
 * tables, and buttons that call StartBattle or change to the "sim" scene. The selections, scroll
 * positions and toolbar choice are static, so they survive reloading the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PrototypeTitle : SceneObject
{
	#region define
	const int ENEMY_PL_IDX = 1;     // 敵プレイヤーリストのインデックス
	const int BTN_HEIGHT = 100;	  // ボタン縦サイズ
	const int CELL_HEIGHT = 50;	   // リストノード縦サイズ
	#endregion

	#region inspector
	public Vector3 m_enemy_initial_pos_offset = new Vector3(0,0,0);
	public float m_enemy_speed = 0.0f;
	public float m_cannon_damage_rate = 0.0f;
	public BtlTblLoad m_tbl_loader = null;
	public BtlCamera m_btl_camera = null;
	public UIWidget m_widget = null;
	#endregion

	#region private param
	bool m_started = false;
	bool m_load_completed = false;
	string m_account_id;
	string[] toolbar_item = { "Debug", "Product" };

	string[] m_player_formation_name = null;
	string[] m_enemy_formation_name = null;
	#endregion

	// テストデータ関連
	List<FortmaionTempData> m_player_formatin_list;	//!< リストの項目に対応した数字と表記を設定
	List<FortmaionTempData> m_enemy_formaion_list;	//!< リストの項目に対応した数字と表記を設定
	Dictionary<IPrimaryKey, object> m_all_formation_data = null;        //!< 味方フォーメーションデータ

	#region static member
	/// <summary>
	/// Static, so the last setup built by StartBattle outlives this scene object.
	/// </summary>
	public static BtlStartData s_btl_start_data = null;
	/// <summary>
	/// 0 selects debug formation data and 1 product data; like the indices and scroll positions
	/// below, it keeps its value across scene loads.
	/// </summary>
	static int toolbar_index = 0;
	static Vector2 s_p_scroll_pos = Vector2.zero;
	static Vector2 s_e_scroll_pos = Vector2.zero;
	static int s_p_id = 0;
	static int s_e_id = 0;
	#endregion

	#region public method
	// StateManager からの呼び出し用.
	public override bool IsSceneLoadCompleted()
	{
		if (m_started) return true; return false;
	}
	#endregion

	#region unity callback
	IEnumerator Start () {
		m_load_completed = false;

		// テーブルデータ読み込み (教育係)
		m_tbl_loader = BtlTblLoad.Instance;
		// Waits frame by frame first for the table loader, then for SendCompleteWait to set
		// m_load_completed.
		while (m_tbl_loader.IsLoading){
			yield return null;
		}

		while (!m_load_completed)
		{
			yield return null;
		}

		if (FormationData.IsInitialized == false)
		{
			yield return StartCoroutine(FormationData.Initialize());
		}

		UICamera.mainCamera.enabled = true;

		// フォーメーションデータの読み込み
		LoadFormationData();

		m_started = true;

		yield break;
	}

	void OnDestroy()
	{
		UIManager.ClearGroup ("title");
	}
	#endregion

	#region private method
	void SendCompleteWait(){
		m_load_completed = true;
	}

	//! フォーメーションデータの読み込み
	void LoadFormationData()
	{
		// Toolbar index 1 reads BtlShipFormationData; 0 reads BtlShipFormationDebugData.
		if (toolbar_index == 1)
		{
			m_all_formation_data = DataTableManager.GetDatas<BtlShipFormationData>();
		}
		else
		{
			m_all_formation_data = DataTableManager.GetDatas<BtlShipFormationDebugData>();
		}

		int num = m_all_formation_data.Count;

		m_player_formatin_list = new List<FortmaionTempData>(num);
		m_enemy_formaion_list = new List<FortmaionTempData>(num);

		// Every key must be an IdKey and every value castable to BtlShipFormationData, or the
		// casts throw.
		foreach (IdKey idkey in m_all_formation_data.Keys) {
			BtlShipFormationData befd = (BtlShipFormationData)m_all_formation_data[idkey];

			int format_id = idkey.id;

			// A formation whose init_x and init_y are both 0 goes to the player list; any other
			// start point, e.g. (10, 0), makes it an enemy formation.
			if (befd.init_x == 0 && befd.init_y == 0) {
				m_player_formatin_list.Add(new FortmaionTempData(format_id, befd.code_name));
			} else {
				m_enemy_formaion_list.Add(new FortmaionTempData(format_id, befd.code_name));
			}
		}

		// The name arrays follow list order, so a GUI selection index picks the same entry in the
		// name array and in the formation list.
		m_player_formation_name = new string[m_player_formatin_list.Count];
		for (int i = 0; i < m_player_formation_name.Length; i++) {
			m_player_formation_name[i] = m_player_formatin_list[i].formation_name;
		}

		m_enemy_formation_name = new string[m_enemy_formaion_list.Count];
		for (int i = 0; i < m_enemy_formation_name.Length; i++) {
			m_enemy_formation_name[i] = m_enemy_formaion_list[i].formation_name;
		}
	}

	// フォーメーションデータ一時格納用のクラスfor リスト
	private class FortmaionTempData
	{
		public int formation_id;       //数字部分
		public string formation_name;  //表記部分

		public FortmaionTempData( int formation_id, string formation_name )
		{
			this.formation_id = formation_id;
			this.formation_name = formation_name;
		}
	}

	//! 戦闘の開始
	void StartBattle()
	{
		// 戦闘開始データ作成
		BtlStartData btl_start_data = new BtlStartData();
		btl_start_data.Init();
		btl_start_data.battle_id = BATTLE_ID.TEST;
		btl_start_data.star_ship_idx = 0; //startのデフォは 0;

		// Slot 0 takes the selected player formation as the attacking side and slot 1 the selected
		// enemy formation; an empty list makes the index lookup throw.
		SetPlayerData( out btl_start_data.player_data[0], m_player_formatin_list[s_p_id].formation_id, true);
		SetPlayerData( out btl_start_data.player_data[1], m_enemy_formaion_list[s_e_id].formation_id, false);

		btl_start_data.battle_id = BATTLE_ID.TEST;
		btl_start_data.bg_model = "_other_rtsarea_ocean_01_01_";
		btl_start_data.bgm_name = "RTS_02";

		s_btl_start_data = btl_start_data;

		// Clears the other two static start-data holders so only s_btl_start_data holds a setup
		// when the battle scene loads.
		GameWork.s_btl_start_data = null;
		EditMain.s_btl_start_data = null;

		SceneManager.ChangeScene("battle", SceneManager.Type.Object);
	}

	//! プレイヤーのデータ作成
	void SetPlayerData( out BtlStartPlayerData bspd, int formation_id, bool is_attack )
	{
		IdKey idkey = new IdKey(formation_id);

		BtlShipFormationData befd = (BtlShipFormationData)m_all_formation_data[idkey];

		Vector3 formation_positon = Vector3.zero;
		float formation_direction = 0.0f;
		int[] ordering_queue = null;
		int[] after_layout_positon = null;

		// ConvertShipAllData fills the formation position, direction, ordering queue and layout
		// positions through the ref arguments and returns the ship data array.
		SvShipAllData[] ship_all_data = FormationData.ConvertShipAllData(ref formation_positon, ref formation_direction, ref ordering_queue, ref after_layout_positon, befd);

		// 攻撃側は AIを止める
		if (is_attack)
		{
			foreach (SvShipAllData sh in ship_all_data)
			{
				foreach(SvSoldierTeamObj sv in sh.soldiers)
				{
					sv.hero.ai_type = 0;
				}
			}
		}

		bspd = new BtlStartPlayerData();
		bspd.init_pos = formation_positon;
		bspd.init_dir = formation_direction;
		bspd.active_ship_idx = 0;
		bspd.ship_data = new BtlStartShipData[ship_all_data.Length];
		// Ships are named by index, e.g. three ships become SHIP0, SHIP1 and SHIP2, and all get
		// speed 15 and curve 0.
		for (int i = 0; i < ship_all_data.Length; i++)
		{
			SvShipAllData sad = ship_all_data[i];
			BtlStartShipData bssd = new BtlStartShipData();
			bssd.btl_ship_id = sad.ship_id;
			bssd.name = "SHIP" + i;
			bssd.ship_all_data = sad;
			bssd.speed = 15.0f;
			bssd.curve = 0.0f;

			bspd.ship_data[i] = bssd;
		}
	}
	#endregion

	#region debug gui
	//! UI処理
	void OnGUI ()
	{
		//UID設定
		m_account_id = PlayerPrefs.GetString ("account_id");
		// The account ID label is drawn on every GUI pass, even before loading finishes; the rest
		// waits for m_started.
		GUI.Label (new Rect (0, Screen.height - 20, 100, 20), "ID:" + m_account_id);
        
        if ( m_started == false ) return;

		// リストのスクロールバースタイルを設定
		GUIStyle vs = GUI.skin.verticalScrollbar;
		// This changes the shared skin's vertical scrollbar style, so every vertical scrollbar
		// drawn with GUI.skin gets the 35-pixel width.
		vs.fixedWidth = 35;

        // 縦に配置
        GUILayout.BeginVertical( "box" , GUILayout.MaxWidth( Screen.width ));
        {
            GUILayout.FlexibleSpace();

			#region 本来ならハードウェアーボタンBackで帰ってくるはずだが、暫定対処で戻るボタン実装
			if (GUILayout.Button("Back", GUILayout.Height(BTN_HEIGHT)))
			{
				SceneManager.ChangeScene("sim", SceneManager.Type.Object, false, true, false, true, true );
			}
			#endregion
			
			if (GUILayout.Button("Battle Start", GUILayout.Height(BTN_HEIGHT)))
			{
				StartBattle();
			}

			// Switching tables reloads the lists and resets both selections and scroll positions,
			// because the old indices may not exist in the new lists.
			int toolbar_index_tmp = GUILayout.Toolbar(toolbar_index, toolbar_item, GUILayout.Width(Screen.width), GUILayout.Height(BTN_HEIGHT));
			// インデックスが変わった場合はデータを読み直す
			if ( toolbar_index != toolbar_index_tmp )
			{
				toolbar_index = toolbar_index_tmp;
				LoadFormationData();

				s_p_scroll_pos = Vector2.zero;
				s_e_scroll_pos = Vector2.zero;
				s_p_id = 0;
				s_e_id = 0;
			}

			GUILayout.BeginHorizontal();
			{
				DrawList("PLAEYR", ref s_p_id, ref s_p_scroll_pos, m_player_formation_name);
				DrawList("ENEMY", ref s_e_id, ref s_e_scroll_pos, m_enemy_formation_name);
			}
			GUILayout.EndHorizontal();

            GUILayout.FlexibleSpace();
        }
        GUILayout.EndVertical();
	}

	/// <summary>
	/// listを描画（自分と敵の両方が描画できる）
	/// </summary>
	/// <param name="label_name">ラベル テキスト</param>
	/// <param name="id">選択したリスト番号の保管場所</param>
	/// <param name="scroll_pos">スクロール位置の保管場所</param>
	/// <param name="items">表記用の文字列列</param>
	void DrawList( string label_name, ref int id, ref Vector2 scroll_pos, string[] items)
	{
		GUILayout.BeginVertical();
		{
			GUILayout.Label(label_name);
			
			scroll_pos = GUILayout.BeginScrollView(scroll_pos);
			// One column with 50 pixels per item, e.g. 8 names make a 400-pixel grid, so longer
			// lists scroll inside the scroll view.
			int list_id_tmp = GUILayout.SelectionGrid(id, items, 1, GUILayout.Height(items.Length * CELL_HEIGHT));
			if (id != list_id_tmp)
			{
				// Writes the new choice back through ref into the static index passed in.
				id = list_id_tmp;
			}
			GUILayout.EndScrollView();
		}
		GUILayout.EndVertical();
	}
	#endregion
}
