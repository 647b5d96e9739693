/*
 * Runs an in-game editor for a ship's cell grid. Start waits for the data tables, builds a list of
 * every stored grid, narrows it to the selected ship sorted by level, then loads that grid and
 * spawns the ship with it. Each frame Update turns mouse input into edits of the live cells
 * (passability, landing, height level), and OnDrawGizmos paints the cells by their flags. OnGUI
 * offers the edit modes, grid creation by downward raycasts against the ship model, save, add,
 * delete, and the ship and level lists. A ship change re-runs ExtractWorkListByShipID,
 * LoadGridData and LoadShip in that order, a level change only the last two, and none of the
 * per-frame callbacks act until m_started is set at the end of Start.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ExtensionMethods;

/// <summary>
/// 船のグリッド編集用.
/// </summary>
public class EditGrid : MonoBehaviour
{
    #region  SerializeField variables.

    /// <summary>
    /// 編集用エディットカラー.
    /// </summary>
    [System.Serializable]
    public class EditColor
    {
        /// <summary>
        /// Gizmo colours for OnDrawGizmos, which draws in this order: obstacle, landing, jump-up,
        /// ship cell, objects, then the selection and jump-down highlight.
        /// </summary>
        public UnityEngine.Color m_grid_line    = Color.white;
        public UnityEngine.Color m_obstacle_cell = Color.red;
        public UnityEngine.Color m_landing_cell  = Color.blue;
        public UnityEngine.Color m_select_cell   = Color.blue;
        public UnityEngine.Color m_jumpup_cell   = Color.cyan;
        public UnityEngine.Color m_jumpdown_cell = Color.yellow;
        public UnityEngine.Color m_baseobj_cell  = Color.green;
        public UnityEngine.Color m_shipobj_cell  = Color.grey;
        public UnityEngine.Color m_is_ship_cell  = Color.blue;
    }
    public EditColor m_edit_color = new EditColor();

    /// <summary>
    /// CreateGrid uses these rows, columns and cell size to size a new grid. LoadGridData
    /// overwrites them from the loaded grid, CalcAdjustGridSize from the mesh bounds, and the OnGUI
    /// text fields from input. m_numberOfColumns is also the row stride in IsJumpUpPoint,
    /// GetSelectIndexs and the jump-down highlight.
    /// </summary>
    [Header("ShipAllGrid : Row")]
    public int      m_numberOfRows = 10;
    [Header("ShipAllGrid : Col")]
    public int      m_numberOfColumns = 10;
    [Header("ShipAllGrid : CellSize")]
    public float    m_cellSize = BtlDef.CELL_SIZE;
    /// <summary>
    /// Side length, in cells, of the square brush used in SetPass and SetLanding modes. A value of
    /// 1 edits only the hovered cell; 2 edits that cell, the one at index+1, and the two at
    /// index+columns and index+columns+1.
    /// </summary>
    [Header("ShipAllGrid : FillCell")]
    public int      m_fill_cell = 1;
    /// <summary>
    /// When false, all gizmo drawing stops, including the selection highlight.
    /// </summary>
    [Header("GridLine : Draw?")]
    public bool     m_draw_grid = true;

    #endregion  SerializeField variables.

    #region  script private variables.

    /// <summary>
    /// エディットカメラ.
    /// </summary>
    public Camera[]     m_camera;
    /// <summary>
    /// Initialised in Init and driven by ExecCamera only while no edit mode is selected.
    /// </summary>
    public EditCamera   m_edit_ship_camera;

    /// <summary>
    /// 編集モード.
    /// </summary>
    private enum EditMode : int
    {
        None = 0,
        SET_PASS,
        SET_LANDING,
        SET_HEIGHT_LV,
    }
    /// <summary>
    /// Chosen in OnGUI; ExecInput and OnDrawGizmos branch on it.
    /// </summary>
    private EditMode m_edit_mode;
    /// <summary>
    /// Order must match the EditMode values, because OnGUI casts the SelectionGrid index straight
    /// to EditMode.
    /// </summary>
    private string[] m_mode_captions = new string[]
    {
        "None",
        "SetPass",
        "SetLanding",
        "SetHeight"
    };

    /// <summary>
    /// Grid選択インデックス.
    /// </summary>
    private int         m_grid_idx;

    /// <summary>
    /// Ship選択インデックス.
    /// </summary>
    private int         m_ship_idx;

    /// <summary>
    /// 船のレベル.
    /// </summary>
    private int         m_level;

    /// <summary>
    /// 編集対象の船.
    /// </summary>
    private EditGridShip     m_ship;

    /// <summary>
    /// 編集対象の船グリッドのデータ.
    /// </summary>
    private ShipGridData    m_grid_data;

    /// <summary>
    /// 選択インデクス.
    /// </summary>
    private int             m_select_index;
    /// <summary>
    /// m_select_index is -1 when the mouse is off the grid or right after an edit; otherwise it is
    /// the hovered cell. m_select_indexs is a reused buffer for GetSelectIndexs, cleared on every
    /// call and handed out as a new array.
    /// </summary>
    private List<int>       m_select_indexs = new List<int>();

    /// <summary>
    /// Grid名リスト.
    /// </summary>
    private string[]    m_grid_names;

    /// <summary>
    /// Gridリスト用スクロール.
    /// </summary>
    private Vector2     m_grid_names_pos;

    /// <summary>
    /// ShipID名リスト.
    /// </summary>
    private string[]    m_ship_names;

    /// <summary>
    /// ShipIDリスト用スクロール.
    /// </summary>
    private Vector2     m_ship_names_pos;

    /// <summary>
    /// メッセージ.
    /// </summary>
    private string      m_message;

    /// <summary>
    /// シップのプレハブ.
    /// </summary>
    private GameObject  m_prefab_ship;

    /// <summary>
    /// 初期化済みかどうか?
    /// </summary>
    private bool        m_started;

    /// <summary>
    /// 着陸能力表示?
    /// </summary>
    private bool        m_show_landing;

    /// <summary>
    /// ジャンプアップ情報表示?
    /// </summary>
    private bool        m_show_jump_up;

    /// <summary>
    /// オブジェクト表示?
    /// </summary>
    private bool        m_show_obj    = false;

    /// <summary>
    /// 船の存在箇所表示?
    /// </summary>
    private bool        m_show_is_ship    = false;

    /// <summary>
    /// 船CLデータ.
    /// </summary>
    private ClShipData[]    m_cl_ship_data_all;

    /// <summary>
    /// 船ID名称対象テーブル.
    /// </summary>
    private Dictionary<int, int>    m_ship_id_to_index;

    /// <summary>
    /// 保存対象ID.
    /// </summary>
    private HashSet<int>        m_saved_id;

    /// <summary>
    /// 削除対象ID.
    /// </summary>
    private HashSet<int>        m_removed_id;

    /// <summary>
    /// The rays in CreateGrid, SetCellType and SetHeightByModelMesh start at this world height and
    /// go straight down, so collider parts lying entirely above it are never hit.
    /// </summary>
    private const float     RAY_POS_Y   = 100f;

    /// <summary>
    /// データラッパークラス.
    /// </summary>
    private class ShipGridDataWrapper
    {
        /// <summary>
        /// Keeps a grid id beside its data so CurrentGridID can read the id back from a list
        /// position.
        /// </summary>
        public int id;
        public ShipGridData data;
        public ShipGridDataWrapper(int id, ShipGridData data)
        {
            this.id = id;
            this.data = data;
        }
    }

    /// <summary>
    /// 全船グリッドのデータリスト.
    /// </summary>
    private List<ShipGridDataWrapper>   m_wrok_list;
    /// <summary>
    /// m_wrok_list holds every stored grid. m_work_by_ship is a separate list with only the current
    /// ship's grids, sorted by level; m_grid_idx, m_grid_names and the Lv list all index into it.
    /// Entries made by AddGridData or the empty-ship fallback live only in this list until saved.
    /// </summary>
    private List<ShipGridDataWrapper>   m_work_by_ship;

    #endregion  script private variables.

    #region accessor

    /// <summary>
    /// Reads the ship at m_ship_idx, so m_cl_ship_data_all must be loaded and non-empty before
    /// anything uses it.
    /// </summary>
    private int CurrentShipID
    {
        get
        {
            return m_cl_ship_data_all[m_ship_idx].key.id;
        }
    }

    /// <summary>
    /// Valid only while m_grid_idx lies inside m_work_by_ship. Ship changes and RemoveGridData
    /// reset m_grid_idx to 0 before rebuilding the list, and LoadGridData adds a placeholder entry
    /// when the list is empty.
    /// </summary>
    private int CurrentGridID
    {
        get
        {
            return m_work_by_ship[m_grid_idx].id;
        }
    }

    #endregion accessor

    /// <summary>
    /// 初期化.
    /// </summary>
    IEnumerator Start()
    {
        // デバッグを非表示.
        DebugManager.Instance.enabled = false;
        // モーダルメッセージ表示停止.
        UIManager.Instance.gameObject.SetActive(false);

        // ローカル変数初期化.
        Init();

        // マスタとグリッドデータ読み込み.
        DataTableManager.LoadCommonLoad();
        // Loads the common tables and the "battle" tables, then yields one frame at a time until
        // DataTableManager reports that loading is done.
        DataTableManager.Load("battle");
        while (DataTableManager.IsLoading())
        {
            yield return null;
        }
        // Grid data and the ship list are read only once the tables are ready. LoadClShipDataAll
        // must run before ExtractWorkListByShipID, because CurrentShipID reads its array.
        GridDataManager.LoadGriDataAll();
        LoadClShipDataAll();

        // レベル違いを含めたグリッド一覧を作成.
        CreateWorkList();
        // 対象となる船の一覧を抽出.
        ExtractWorkListByShipID();

        // 各種データを読み込み.
        LoadPrefab();
        // LoadPrefab has to run before this, because LoadGridData calls LoadShip itself when the
        // ship has no grids, and LoadShip instantiates m_prefab_ship.
        LoadGridData();
        LoadShip();
        // Grid一覧を作成.
        CreateNameList();

        // Set last, so Update, OnGUI and OnDrawGizmos skip the frames spent loading.
        // CreateNameList also relies on it still being false here to build the ship name list
        // once.
        m_started = true;
    }

    /// <summary>
    /// 毎フレームの更新.
    /// </summary>
    private void Update()
    {
        // Start is a coroutine, so frames run before loading ends; without this guard m_ship would
        // still be unset.
        if( m_started == false )
            return;

        ExecInput();
        ExecCamera();
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    private void Init()
    {
        // 各種フラグ情報を初期化.
        m_started       = false;
        m_edit_mode     = EditMode.None;
        m_grid_idx      = 0;
        m_ship_idx      = 0;
        // Level 1 and landing overlay on by default; the other overlays start hidden.
        m_level         = 1;
        m_select_index  = -1;
        m_grid_names_pos    = Vector2.zero;
        m_ship_names_pos    = Vector2.zero;
        m_show_jump_up      = false;
        m_show_landing      = true;
        m_show_obj          = false;
        m_show_is_ship      = false;
        m_saved_id      = new HashSet<int>();
        m_removed_id    = new HashSet<int>();

        // カメラ初期化.
        m_edit_ship_camera.Init();
    }

    /// <summary>
    /// 全船データ読み込み.
    /// </summary>
    private void LoadClShipDataAll()
    {
        // add_index counts only the ships that are kept, so the map gives each id its position in
        // m_cl_ship_data_all. That position is the same as m_ship_idx and the row in the ship
        // list.
        int add_index = 0;

        m_ship_id_to_index = new Dictionary<int, int>();
        List<ClShipData> ret = new List<ClShipData>();
        foreach (ClShipData ship_data in DataTableManager.GetDatas<ClShipData>().Values)
        {
            // 拡張船、レイドボス、砦、NPC、ネメシスは除く.
            if (ship_data.key.id < 10010000)
            {
                continue;
            }

            // Dictionary.Add throws if two kept ships share an id; the exception ends the Start
            // coroutine and m_started stays false.
            ret.Add(ship_data);

            // 固有IDのインデックス対象テーブルを作成.
            m_ship_id_to_index.Add(ship_data.key.id, add_index++);
        }

        m_cl_ship_data_all = ret.ToArray();
    }

    /// <summary>
    /// ワークリスト生成.
    /// </summary>
    private void CreateWorkList()
    {
        // Rebuilt from GridDataManager after each save or delete, so it mirrors the stored data.
        m_wrok_list = new List<ShipGridDataWrapper>();

        foreach (int id in GridDataManager.GetGridIDs())
        {
            // ID昇順に組み込んでいく.
            m_wrok_list.Add(new ShipGridDataWrapper(id, GridDataManager.GetGridData(id)));
        }
    }

    /// <summary>
    /// 船ID指定によるワークリスト抽出.
    /// </summary>
    private void ExtractWorkListByShipID()
    {
        // Keeps the current ship's grids and sorts them by level; OrderBy is stable, so equal
        // levels keep their work-list order. ToList makes a new list, so additions to it leave
        // m_wrok_list untouched. Example: levels 5, 1, 10 become rows Lv_1, Lv_5, Lv_10, and
        // m_grid_idx 0 selects level 1.
        m_work_by_ship = m_wrok_list.Where(n => n.data.m_ship_id == this.CurrentShipID).OrderBy(n => n.data.m_level).Select(n => n).ToList();
    }

    /// <summary>
    /// プレハブ読み込み.
    /// </summary>
    private void LoadPrefab()
    {
        // Template for every ship that LoadShip spawns; loaded once in Start.
        m_prefab_ship   = Resources.Load("Prefabs/ShipScript") as GameObject;
    }

    /// <summary>
    /// グリッドデータ読み込み.
    /// </summary>
    private void LoadGridData()
    {
        // When the ship has grids, the one at m_grid_idx becomes m_grid_data. The size fields,
        // m_ship_idx and m_level are synced from it, so the OnGUI fields show the loaded grid.
        if (m_work_by_ship.Any())
        {
            m_grid_data = m_work_by_ship[m_grid_idx].data;

            m_numberOfRows      = m_grid_data.m_numberOfRows;
            m_numberOfColumns   = m_grid_data.m_numberOfColumns;
            m_cellSize          = m_grid_data.m_cellSize;
            m_ship_idx          = m_ship_id_to_index[m_grid_data.m_ship_id];
            m_level             = m_grid_data.m_level;
        }
        else
        {
            // No grid for this ship: a 10x10 grid with cell size 1 at level 1 is made under an id
            // from NextGridID and added only to m_work_by_ship. The name list and ship are
            // refreshed here, and nothing is stored until Save; the size fields are not synced in
            // this branch.
            m_select_index      = -1;
            m_grid_idx          = 0;
            m_grid_data         = new ShipGridData();
            m_grid_data.CreateCell(10, 10, 1f);
            m_grid_data.m_ship_id = CurrentShipID;
            m_grid_data.m_level   = 1;
            int grid_id = GridDataManager.NextGridID();

            m_work_by_ship.Add(new ShipGridDataWrapper(grid_id, m_grid_data));
            CreateNameList();
            LoadShip();
            m_message = "GridData is not define!";
        }
    }

    /// <summary>
    /// 船データ読み込み.
    /// </summary>
    private void LoadShip()
    {
        // Unity's null check on the component. Destroy takes effect at the end of the frame, so
        // only the newly spawned ship remains afterwards.
        if( m_ship )
        {
            Destroy(m_ship.gameObject);
        }
        GameObject go   = Instantiate(m_prefab_ship);
        m_ship          = go.AddComponent<EditGridShip>();

        // Loadを利用して読み込み.
        m_ship.m_sv_ship_data   = new SvShipData();
        // Load gets the ship id and level from this record plus the current m_grid_data. Typing a
        // level and pressing Lv_Change therefore respawns the ship at that level with the same
        // grid; the soldier array is empty.
        SvShipAllData ship_data = new SvShipAllData();
        ship_data.ship_id   = CurrentShipID;
        ship_data.level     = m_level;
        ship_data.soldiers  = new SvSoldierTeamObj[0];
        m_ship.Load(null, null, CurrentShipID, 0, 0, ship_data, m_grid_data);

        // 基地ｵﾌﾞｼﾞｪｸﾄのために当たり判定は消しておく.
        foreach(ShipObject obj in m_ship.GetShipObject())
        {
            if(obj.IsBasicFacility)
            {
                obj.GetComponent<Collider>().enabled = false;
            }
        }

        // Activated only after Load and the collider change have run.
        go.SetActive(true);

        // Stops every Animation under the model node, inactive ones included, so the model holds
        // still while cells are edited.
        Animation[] anim_all = m_ship.GetMdlNode().GetComponentsInChildren<Animation>(true);
        foreach (Animation anim in anim_all)
        {
            anim.Stop();
        }
    }

    /// <summary>
    /// 船一覧を作成.
    /// </summary>
    private void CreateNameList()
    {
        // Ship names depend only on m_cl_ship_data_all, so they are built once before m_started is
        // set; grid names are rebuilt on every call.
        if (m_started == false)
        {
            m_ship_names = new string[m_cl_ship_data_all.Count()];
            int count = 0;
            foreach (ClShipData data in m_cl_ship_data_all)
            {
                m_ship_names[count++]   = data.code_name;
            }
        }

        m_grid_names    = new string[m_work_by_ship.Count];
        for (int i = 0; i < m_grid_names.Length; i++)
        {
            // One entry per m_work_by_ship element, in the same order, so a Lv list row equals
            // m_grid_idx; level 5 shows as "Lv_5～".
            m_grid_names[i] = string.Format("Lv_{0}～", m_work_by_ship[i].data.m_level.ToString());
        }
    }

    /// <summary>
    /// 入力処理.
    /// </summary>
    private void ExecInput()
    {
        // The mouse position is mapped to world space with Camera.main. Outside the grid's bounds
        // the selection is cleared and no edit happens this frame.
        Vector3     plane_pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if( m_ship.Grid.IsInBounds(plane_pos) == false)
        {
            m_select_index = -1;
            return;
        }

        // Index of the hovered cell; the tip panel in OnGUI and the highlight in OnDrawGizmos both
        // read it.
        m_select_index  = m_ship.Grid.GetCellIndex(plane_pos);

        ShipCell[]  ship_cell   = m_ship.Grid.ShipCells;

        // Left button held: SetPass marks the brush cells as blocked and SetLanding marks them
        // landable. This repeats every frame the button stays down, so dragging paints.
        if (Input.GetMouseButton(0) == true)
        {
            switch(m_edit_mode)
            {
                case EditMode.None :
                default :
                    // 何もしない.
                    break;
                case EditMode.SET_PASS :
                    foreach (int index in GetSelectIndexs(m_select_index))
                    {
                        if (ship_cell[index] != null)
                        {
                            ship_cell[index].m_pass_flg = false;
                        }
                    }
                    // Clearing the selection after an edit hides the tip panel and highlight while
                    // the button is held; the next frame picks up the hovered cell again.
                    m_select_index = -1;
                    break;
                case EditMode.SET_LANDING :
                    foreach (int index in GetSelectIndexs(m_select_index))
                    {
                        if (ship_cell[index] != null)
                        {
                            ship_cell[index].m_landing = true;
                        }
                    }
                    m_select_index = -1;
                    break;
            }
        }

        // Height uses the press event, so one click raises the cell one level and raises m_height
        // by one SHIP_GRID_BASE_HEIGHT_SIZE. The jump flags of the whole grid are then recomputed.
        if( Input.GetMouseButtonDown(0) == true )
        {
            switch(m_edit_mode)
            {
                case EditMode.None:
                case EditMode.SET_PASS:
                case EditMode.SET_LANDING:
                default:
                    break;
                case EditMode.SET_HEIGHT_LV:
                    if (ship_cell[m_select_index] != null)
                    {
                        ship_cell[m_select_index].m_height_level++;
                        ship_cell[m_select_index].m_height += BtlDef.SHIP_GRID_BASE_HEIGHT_SIZE;
                        SetJumpPoint(ship_cell);
                    }
                    m_select_index = -1;
                    break;
            }
        }

        // Right button held reverses the left button: cells become passable again in SetPass and
        // not landable in SetLanding.
        if (Input.GetMouseButton(1) == true)
        {
            switch (m_edit_mode)
            {
                case EditMode.None:
                default :
                    break;
                case EditMode.SET_PASS:
                    foreach (int index in GetSelectIndexs(m_select_index))
                    {
                        if(ship_cell[index] != null)
                        {
                            ship_cell[index].m_pass_flg = true;
                        }
                    }
                    m_select_index = -1;
                    break;
                case EditMode.SET_LANDING:
                    foreach (int index in GetSelectIndexs(m_select_index))
                    {
                        if (ship_cell[index] != null)
                        {
                            ship_cell[index].m_landing = false;
                        }
                    }
                    m_select_index = -1;
                    break;
            }
        }

        // A right click in SetHeight lowers the cell one level and one height step. The level is
        // not clamped, so repeated clicks can take it below 0.
        if (Input.GetMouseButtonDown(1) == true)
        {
            switch (m_edit_mode)
            {
                case EditMode.None:
                case EditMode.SET_PASS:
                case EditMode.SET_LANDING:
                default:
                    break;
                case EditMode.SET_HEIGHT_LV:
                    if(ship_cell[m_select_index] != null)
                    {
                        ship_cell[m_select_index].m_height_level--;
                        ship_cell[m_select_index].m_height -= BtlDef.SHIP_GRID_BASE_HEIGHT_SIZE;
                        SetJumpPoint(ship_cell);
                    }
                    m_select_index = -1;
                    break;
            }
        }
    }

    /// <summary>
    /// カメラ制御.
    /// </summary>
    private void ExecCamera()
    {
        // The edit camera runs only in mode None, so clicks and drags in an edit mode change cells
        // without moving the view.
        if(m_edit_mode == EditMode.None)
        {
            m_edit_ship_camera.Exec(false);
        }
    }

    /// <summary>
    /// ジャンプファイルの設定.
    /// </summary>
    /// <param name="ship_cell">船グリッドのﾃﾞｰﾀ.</param>
    private void SetJumpPoint(ShipCell[] ship_cell)
    {
        // Recomputes jump_up for every cell from its four neighbours. As a side effect,
        // IsJumpUpPoint sets jump_down on each neighbour that is higher.
        for( int i = 0; i < ship_cell.Length; i++)
        {
            ship_cell[i].m_jump_up  = IsJumpUpPoint(ref ship_cell, i, ship_cell[i].m_height_level);
        }
    }

    /// <summary>
    /// ジャンプ可能ポイント?
    /// </summary>
    /// <param name="ship_cells">船グリッドデータ.</param>
    /// <param name="index">現在の配列のindex.</param>
    /// <param name="hight_level">現在の高さレベル.</param>
    /// <returns></returns>
    private bool IsJumpUpPoint(ref ShipCell[] ship_cells, int index, int hight_level)
    {
        bool ret    = false;

        // Neighbours use m_numberOfColumns as the row stride: up is index+columns, down is
        // index-columns, left and right are index-1 and index+1, and each is checked against the
        // grid's valid range. Example: with 10 columns, cell 23 at level 0 and cell 33 at level 1
        // make cell 23 jump_up and cell 33 jump_down.
        int up = index + m_numberOfColumns;
        if (IsValidIndexRangeInGrid(up) == true && ship_cells[up].m_height_level > hight_level)
        {
            ship_cells[up].m_jump_down = true;
            ret = true;
        }
        int down = index - m_numberOfColumns;
        if (IsValidIndexRangeInGrid(down) == true && ship_cells[down].m_height_level > hight_level)
        {
            ship_cells[down].m_jump_down = true;
            ret = true;
        }
        int left = index - 1;
        if(IsValidIndexRangeInGrid(left) == true && ship_cells[left].m_height_level > hight_level)
        {
            ship_cells[left].m_jump_down = true;
            ret = true;
        }
        int right = index + 1;
        if (IsValidIndexRangeInGrid(right) == true && ship_cells[right].m_height_level > hight_level)
        {
            ship_cells[right].m_jump_down = true;
            ret = true;
        }

        return ret;
    }

    /// <summary>
    /// グリッド範囲内か?
    /// </summary>
    /// <param name="index">検査配列.</param>
    /// <returns>true:有効な配列, false:無効な配列.</returns>
    private bool IsValidIndexRangeInGrid(int index)
    {
        return m_ship.Grid.IsValidIndexRange(index);
    }

    /// <summary>
    /// 選択グリッドの範囲を取得.
    /// </summary>
    /// <param name="start_index">選択開始インデックス.</param>
    /// <returns></returns>
    private int[] GetSelectIndexs(int start_index)
    {
        // Collects an m_fill_cell by m_fill_cell block whose first cell is start_index, stepping
        // rows by m_numberOfColumns and dropping indices outside the valid range. Example: fill 2
        // with 10 columns and start 34 gives 34, 35, 44, 45.
        m_select_indexs.Clear();

        for (int i = 0; i < m_fill_cell; i++)
        {
            for (int j = 0; j < m_fill_cell; j++)
            {
                int index = start_index + (m_numberOfColumns * i + j);
                if (m_ship.Grid.IsValidIndexRange(index))
                {
                    m_select_indexs.Add(index);
                }
            }
        }

        return m_select_indexs.ToArray();
    }

    /// <summary>
    /// コライダーから船かどうか?
    /// </summary>
    /// <param name="ship_cell">船グリッドデータ.</param>
    private void SetCellType(ShipCell[] ship_cell)
    {
        // mesh_for_shipmdl is switched on only for these casts and switched off again after the
        // loop.
        m_ship.mesh_for_shipmdl.SetActive(true);

        // The BTL_SHIP bit plus bit 0 means the ray hits colliders on BTL_SHIP and 0 (Default) only;
        // the sum is 513.
        int layer_mask = 1 << LayersDefine.BTL_SHIP;
        layer_mask += 1;

        float dist = float.MaxValue;

        // A cell is Ship if a ray straight down from RAY_POS_Y above its centre hits any collider
        // on the mask, otherwise Ocean. Passability and height are left unchanged.
        for(int i = 0; i < ship_cell.Length; i++)
        {
            ShipCell    cell    = ship_cell[i];

            Vector3     world_local_pos = m_ship.Grid.GetCellCenter(i);
            world_local_pos.y = RAY_POS_Y;

            RaycastHit  hit;
            if(Physics.Raycast(world_local_pos, Vector3.down, out hit, dist, layer_mask))
            {
                cell.m_cell_type    = ShipCellType.Ship;
            }
            else
            {
                cell.m_cell_type    = ShipCellType.Ocean;
            }
        }

        m_ship.mesh_for_shipmdl.SetActive(false);
    }

    /// <summary>
    /// モデルのメッシュから高さを調べる.
    /// </summary>
    /// <param name="ship_cell">船グリッドデータ.</param>
    /// <param name="ignore_pass_through">true:通り抜け可能エリアを除外, false:除外しない.</param>
    private void SetHeightByModelMesh(ShipCell[] ship_cell, bool ignore_pass_through = false)
    {
        // 当たり判定を使って船の高さを決める処理.
        // スキニングするとモデルのポリゴンが消えるので、代わりを用意しておく
        m_ship.mesh_for_shipmdl.SetActive(true);

        // Same unlimited distance and layer mask as SetCellType.
        float dist = float.MaxValue;

        int layer_mask = 1 << LayersDefine.BTL_SHIP;
        layer_mask += 1;

        for( int i = 0; i < ship_cell.Length; i++ )
        {
            ShipCell    cell    = ship_cell[i];

            // With ignore_pass_through true, as the GUI button passes, only blocked cells are
            // re-sampled. CreateGrid passes false, so every cell is a candidate there.
            if (ignore_pass_through == true && cell.m_pass_flg == true)
            {
                // 通り抜け可能エリアは飛ばす.
                continue;
            }
            // Cells that already have a positive height are kept, so only cells at 0 or below are
            // filled.
            if( cell.m_height > 0f )
            {
                continue;
            }

            Vector3     world_local_pos = m_ship.Grid.GetCellCenter(i);
            world_local_pos.y = RAY_POS_Y;

            RaycastHit  hit;
            if( Physics.Raycast( world_local_pos, Vector3.down, out hit, dist, layer_mask ) == true )
            {
                int diff_height_level = 0;
                // Height is the hit point's Y relative to the grid node, truncated to two decimals
                // by FloorFloat. The level is the whole part divided by SHIP_GRID_BASE_HEIGHT_SIZE
                // with integer division, and heights under 1 give level 0. Example: a hit 3.456
                // above the node gives height 3.45, and with a step of 2 gives level 1.
                float diff_height = hit.point.y - m_ship.GridNode.position.y;
                int base_height = Mathf.FloorToInt(diff_height);
                if (base_height > 0)
                {
                    diff_height_level = base_height / BtlDef.SHIP_GRID_BASE_HEIGHT_SIZE;
                }
                cell.m_height       = FloorFloat(diff_height, -2);
                cell.m_height_level = diff_height_level;
            }
        }

        m_ship.mesh_for_shipmdl.SetActive(false);
    }

    /// <summary>
    /// グリッドのサイズ調整.
    /// </summary>
    private void CalcAdjustGridSize()
    {
        // A zero or negative cell size, which the Cell field accepts, falls back to
        // BtlDef.CELL_SIZE here.
        if (m_cellSize <= 0f)
        {
            m_cellSize = BtlDef.CELL_SIZE;
        }

        // シップオブジェクトより自動調整.
        Bounds mesh_bound = m_ship.mesh_for_grid.bounds;
        // The column count covers the bounds' X extent and the row count its Z extent, rounded up;
        // a width of 10.3 with cell size 1 gives 11 columns. Only the fields change, and the grid
        // is rebuilt by Create.
        m_numberOfColumns   = Mathf.CeilToInt(mesh_bound.size.x / m_cellSize);
        m_numberOfRows      = Mathf.CeilToInt(mesh_bound.size.z / m_cellSize);
    }

    /// <summary>
    /// グリッドの生成.
    /// </summary>
    private void CreateGrid()
    {
        // Builds a fresh grid from the current Row, Col, Cell and Lv fields and replaces
        // m_grid_data; nothing is stored until Save.
        m_grid_data = new ShipGridData();
        m_grid_data.CreateCell(m_numberOfRows, m_numberOfColumns, m_cellSize);
        m_grid_data.m_ship_id = CurrentShipID;
        m_grid_data.m_level   = m_level;

        // 船の中央にグリッド生成.
        m_ship.GridNode.position = ShipGrid.CalcGridBaseNodePosition(m_ship.GridCenterNode, m_numberOfColumns, m_numberOfRows, m_cellSize);

        // 生成.
        m_ship.SetGrid(new ShipGrid(m_ship.GridNode, m_grid_data));

        // 高さの判定先が大きいように.
        float dist          = float.MaxValue;

        // 当たり判定不要のレイヤーを加えて．
        int layer_mask = 1 << LayersDefine.BTL_SHIP;
        layer_mask += 1;

        // 一定間隔のセル情報を作成.
        ShipCell[]      ship_cell = m_ship.Grid.ShipCells;
        // Each cell gets a new ShipCell. A hit from above its centre makes it passable, with
        // height and level computed as in SetHeightByModelMesh; a miss makes it blocked with
        // default values. This pass does not switch on mesh_for_shipmdl.
        for (int i = 0; i < ship_cell.Length; i++)
        {
            ShipCell    _cell   = new ShipCell();

            Vector3     world_local_pos = m_ship.Grid.GetCellCenter(i);
            world_local_pos.y = RAY_POS_Y;

            RaycastHit  hit;
            if (Physics.Raycast(world_local_pos, Vector3.down, out hit, dist, layer_mask) == true)
            {
                float   diff_height = hit.point.y - m_ship.GridNode.position.y;
                _cell.m_height  = FloorFloat(diff_height, -2);
                int diff_height_level = 0;
                int base_height = Mathf.FloorToInt(diff_height);
                if (base_height > 0)
                {
                    diff_height_level = base_height / BtlDef.SHIP_GRID_BASE_HEIGHT_SIZE;
                }
                _cell.m_height_level = diff_height_level;
                _cell.m_pass_flg = true;
            }
            else
            {
                _cell.m_pass_flg    = false;
            }

            ship_cell[i]    = _cell;
        }

        // Jump flags and cell types are derived only after every cell is filled, because both read
        // neighbouring cells or the whole grid.
        SetJumpPoint(ship_cell);

        //メッシュからでは上手く判定できないと思うので直接セルを走査して判定する
        SetCellType(ship_cell);

        // Forts, monsters and the two dragon types get a second pass with mesh_for_shipmdl on. It
        // fills only the cells whose height is still 0 or below.
        if(ShipUtil.IsFort(CurrentShipID) || ShipUtil.IsMonster(CurrentShipID) ||
            ShipUtil.GetShipType(CurrentShipID) == BTL_SHIP_TYPE.DRAGON_TRANS ||
            ShipUtil.GetShipType(CurrentShipID) == BTL_SHIP_TYPE.DRAGON_ARMOR)
        {
            SetHeightByModelMesh(ship_cell, false);//砦/知らない砦/原住民の船/ドラゴンは形が複雑なので，既存のグリッドを参考に追加する感じにします.
        }
    }

    /// <summary>
    /// グリッドデータの保存.
    /// </summary>
    private void SaveGridData()
    {
        // Snapshots the live grid's size, cell size and cells, together with the current ship id
        // and the Lv field's level, and stores them under the selected grid id.
        ShipGridData    save_data = new ShipGridData(m_ship.Grid.RowCount, m_ship.Grid.ColumnCount, m_ship.Grid.CellSize, m_ship.Grid.ShipCells);
        save_data.m_ship_id = CurrentShipID;
        save_data.m_level   = m_level;

        // モデルから取得したメッシュクライドから当たり判定を行って
        // グリッドをアップデートする判定を行う.
        GridDataManager.UpdateGridData(CurrentGridID, save_data);

        m_saved_id.Add(CurrentGridID);

        // 表示更新.
        CreateWorkList();
        // The lists are rebuilt from GridDataManager and the ship respawned, so the grid shown
        // afterwards is the stored one; the message reads CurrentGridID after this rebuild.
        ExtractWorkListByShipID();
        LoadGridData();
        LoadShip();

        m_message   = string.Format("Saved GridData ID : {0}", CurrentGridID);
    }

    /// <summary>
    /// グリッドデータの追加.
    /// </summary>
    private void AddGridData()
    {
        // The new level is one past the last entry's level. Because m_work_by_ship is sorted by
        // level, that is the highest plus one; levels 1 and 5 give 6. The list is never empty
        // here, since LoadGridData adds a placeholder.
        m_select_index = -1;

        // 新規用データの作成.
        m_level = m_work_by_ship.Last().data.m_level + 1;

        // The new 10x10 grid with cell size 1 exists only in m_work_by_ship under a fresh id and
        // becomes the selection; Save stores it.
        m_grid_data = new ShipGridData();
        m_grid_data.CreateCell(10, 10, 1f);
        m_grid_data.m_ship_id = CurrentShipID;
        m_grid_data.m_level = m_level;
        int grid_id = GridDataManager.NextGridID();

        m_work_by_ship.Add(new ShipGridDataWrapper(grid_id, m_grid_data));
        m_grid_idx      = m_work_by_ship.Count() - 1;

        // 表示更新.
        CreateNameList();
        LoadShip();

        m_message   = string.Format("Add GridData ID : {0}", CurrentGridID);
    }

    /// <summary>
    /// グリッドデータの削除.
    /// </summary>
    private void RemoveGridData()
    {
        // The id is read before the rebuild, because CurrentGridID points at a different entry
        // afterwards.
        int grid_id = CurrentGridID;

        m_removed_id.Add(grid_id);

        // Lvを削除する.
        GridDataManager.RemoveGridData(grid_id);
        // The selection returns to the first level; if the ship has no grids left, LoadGridData
        // makes a placeholder.
        m_grid_idx   = 0;

        // 表示更新.
        CreateWorkList();
        ExtractWorkListByShipID();
        LoadGridData();
        LoadShip();

        CreateNameList();

        m_message   = string.Format("Remove GridData ID : {0}", grid_id);
    }

    private void OnDrawGizmos()
    {
        if (m_started == false)
        {
            return;
        }

        if (m_draw_grid == false)
        {
            return;
        }

        // Draws the spawned ship's grid, the one ExecInput edits, so unsaved edits show.
        ShipGrid    grid    = m_ship.Grid;

        // グリッドラインを書く
        Gizmos.color    = m_edit_color.m_grid_line;
        grid.OnDrawGizmos();

        // Each marker is a flat box one cell wide and deep and 0.5 high, placed at the cell
        // centre.
        Vector3     cube_size = new Vector3(grid.CellSize, 0.5f, grid.CellSize);
        ShipCell[]  ship_cell = grid.ShipCells;

        if (ship_cell.IsAny())
        {
            // 特定位置以外のマスを書いていく.
            Gizmos.color    = m_edit_color.m_obstacle_cell;

            for(int i = 0; i < ship_cell.Length; i++)
            {
                // Blocked cells are drawn first, in the obstacle colour.
                if (ship_cell[i] != null && ship_cell[i].m_pass_flg == false)
                {
                    Vector3 center  = grid.GetCellCenter(i);

                    Gizmos.DrawCube(center, cube_size);
                }
            }
        }

        if (m_show_landing && ship_cell.IsAny())
        {
            // 着陸許可地点.
            Gizmos.color    = m_edit_color.m_landing_cell;
            for (int i = 0; i < ship_cell.Length; i++)
            {
                if (ship_cell[i] != null && ship_cell[i].m_landing == true)
                {
                    Vector3 center = grid.GetCellCenter(i);

                    Gizmos.DrawCube(center, cube_size);
                }
            }
        }

        if (m_show_jump_up && ship_cell.IsAny())
        {
            // ジャンプアップポイント表示
            Gizmos.color = m_edit_color.m_jumpup_cell;
            for (int i = 0; i < ship_cell.Length; i++)
            {
                if (ship_cell[i] != null && ship_cell[i].m_jump_up == true)
                {
                    Vector3 center = grid.GetCellCenter(i);

                    Gizmos.DrawCube(center, cube_size);
                }
            }
        }

        if (m_show_is_ship && ship_cell.IsAny())
        {
            // 船が存在する架空のグリッド.
            Gizmos.color = m_edit_color.m_is_ship_cell;
            for (int i = 0; i < ship_cell.Length; i++)
            {
                if (ship_cell[i] != null && ship_cell[i].IsShip == true)
                {
                    Vector3 center = grid.GetCellCenter(i);

                    Gizmos.DrawCube(center, cube_size);
                }
            }
        }

        if (m_show_obj && ship_cell.IsAny())
        {
            // オブジェクトがどの位置にあるか?.
            foreach (ShipObject ship_obj in m_ship.GetShipObject())
            {
                // 基本施設のサイズを表示.
                if (ship_obj.IsBasicFacility)
                {
                    Gizmos.color    = m_edit_color.m_baseobj_cell;
                    // Footprint: the object's cell minus half the width and half the height (in
                    // rows) gives the block's first cell, then col_max rows of row_max cells are
                    // drawn. Example: an object at cell 55 with a 3x3 range and 10 columns starts
                    // at 55-1-10 = 44 and draws 44-46, 54-56 and 64-66. An object off the grid
                    // ends the facility loop.
                    int obj_index = m_ship.Grid.GetCellIndex(ship_obj.GetPosition());
                    if(obj_index == -1)
                    {
                        // エラーになっても進行しているように.
                        break;
                    }

                    ClShipObjectLevelData   obj_lv_data = ship_obj.m_cl_level_data;
                    // インスペクター上にはXY座標で表示されているが，実際はZX座標.
                    // ShipGrid.CalcGridBaseNodePosition()を参照して.
                    int     row_max = obj_lv_data.grid_range_w;
                    int     col_max = obj_lv_data.grid_range_h;
                    int     half_w  = Mathf.FloorToInt(row_max * 0.5f);
                    int     half_h  = Mathf.FloorToInt(col_max * 0.5f);
                    int     out_column  = m_ship.Grid.ColumnCount;
                    int     center_index    = obj_index - half_w - (half_h * out_column);
                    for(int i = 0; i < col_max; i++)
                    {
                        for (int j = 0; j < row_max; j++)
                        {
                            int     index   = center_index + i * out_column + j;
                            Vector3 center  = grid.GetCellCenter(index);

                            Gizmos.DrawCube(center, cube_size);
                        }
                    }
                }
            }

            // SkinnedMeshは本来Resourcesにあり実行時にインスタンス化しています.
            // ですがここはEditorなので、子キャラクターのSkinnedMeshをグリッドを崩さないよう表示させるには、
            // 結構面倒な処理になります.
            // 一律3×3.
            foreach (Transform node in m_ship.GetShipObjNode)
            {
                if (node == null)
                {
                    continue;
                }

                // 他ｵﾌﾞｼﾞｪｸﾄのグリッドサイズの表示.
                Gizmos.color    = m_edit_color.m_shipobj_cell;
                // Other object nodes get a fixed 3x3 block placed the same way. A node off the
                // grid logs a warning and ends the whole gizmo pass, which skips the selection
                // highlight.
                int     obj_index   = m_ship.Grid.GetCellIndex(node.transform.position);
                if (obj_index == -1)
                {
                    // 親オブジェクトのグリッドが子より小さい？.
                    Debug.LogWarning(string.Format("{0}のグリッドは,船のグリッド内に納まりません.", node.name));
                    return;
                }
                int     row_max = 3;
                int     col_max = 3;
                int     half_w  = Mathf.FloorToInt(row_max * 0.5f);
                int     half_h  = Mathf.FloorToInt(col_max * 0.5f);
                int     out_column  = m_ship.Grid.ColumnCount;
                int     center_index    = obj_index - half_w - (half_h * out_column);
                for (int i = 0; i < col_max; i++)
                {
                    for (int j = 0; j < row_max; j++)
                    {
                        int index = center_index + i * out_column + j;
                        Vector3 center = grid.GetCellCenter(index);

                        Gizmos.DrawCube(center, cube_size);
                    }
                }
            }
        }

        // Nothing to highlight before a grid exists.
        if (m_grid_data == null)
            return;

        // Same bounds test as ExecInput; this pass also clears the selection when the mouse is off
        // the grid.
        Vector3 pos_on_plane = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if( grid.IsInBounds(pos_on_plane) == false)
        {
            m_select_index = -1;
            return;
        }

        if ( m_select_index >= 0 )
        {
            Gizmos.color    = m_edit_color.m_select_cell;
            // SetPass and SetLanding highlight the whole brush block; other modes highlight only
            // the hovered cell.
            if (m_edit_mode == EditMode.SET_PASS || m_edit_mode == EditMode.SET_LANDING)
            {
                foreach(int index in GetSelectIndexs(m_select_index))
                {
                    Vector3 center = grid.GetCellCenter(index);
                    Gizmos.DrawCube(center, cube_size);
                }
            }
            else
            {
                Vector3 center = grid.GetCellCenter(m_select_index);
                Gizmos.DrawCube(center, cube_size);
            }
                
            // When the selected cell is a jump-up cell, its jump-down neighbours are highlighted,
            // found with the same four offsets as IsJumpUpPoint.
            if( m_edit_mode == EditMode.None || 
                m_edit_mode == EditMode.SET_HEIGHT_LV )
            {
                // 登坂ポイントだった場合、ジャンプダウンポイントを色付けする.
                if( ship_cell[m_select_index].m_jump_up == true)
                {
                    Gizmos.color    = m_edit_color.m_jumpdown_cell;
                    int up_index    = m_select_index + m_numberOfColumns;
                    if(IsValidIndexRangeInGrid(up_index) == true && ship_cell[up_index].m_jump_down == true )
                    {
                        Vector3 center  = grid.GetCellCenter(up_index);
                        Gizmos.DrawCube(center, cube_size);
                    }
                    int down_index  = m_select_index - m_numberOfColumns;
                    if (IsValidIndexRangeInGrid(down_index) == true && ship_cell[down_index].m_jump_down == true)
                    {
                        Vector3 center  = grid.GetCellCenter(down_index);
                        Gizmos.DrawCube(center, cube_size);
                    }
                    int left_index  = m_select_index - 1;
                    if (IsValidIndexRangeInGrid(left_index) == true && ship_cell[left_index].m_jump_down == true)
                    {
                        Vector3 center  = grid.GetCellCenter(left_index);
                        Gizmos.DrawCube(center, cube_size);
                    }
                    int right_index = m_select_index + 1;
                    if (IsValidIndexRangeInGrid(right_index) == true && ship_cell[right_index].m_jump_down == true)
                    {
                        Vector3 center  = grid.GetCellCenter(right_index);
                        Gizmos.DrawCube(center, cube_size);
                    }
                }
            }
        }
    }

    private void OnGUI()
    {
        if (m_started == false)
        {
            return;
        }

        GUIStyle    mode_style  = "Toggle";
        mode_style.fontSize     = 13;

        int mode_w = 120;
        int mode_h = 60;

        int set_row = 0;
        int set_col = 0;

        // 編集モード.
        GUI.color = Color.yellow;
        GUI.Label(new Rect((0f + (50f)), (0f + (60.0f)), (float)mode_w * m_mode_captions.Length, (float)mode_h), "EditMode : ");
        GUI.color = Color.white;

        GUILayout.BeginArea(new Rect(
            (0f + (150f)),
            (0f + (60.0f)),
            (float)mode_w * m_mode_captions.Length,
            (float)mode_h));

        // The selected button index is cast straight to EditMode.
        m_edit_mode     = (EditMode)GUILayout.SelectionGrid((int)m_edit_mode, m_mode_captions, m_mode_captions.Length, mode_style);
        GUILayout.EndArea();

        // 表示切替ボタン.
        int show_temp_w = 120;
        int show_temp_h = 30;
        // The overlay toggles stack down the right edge, one row per set_row step.
        m_show_landing  = GUI.Toggle(new Rect(Screen.width - 150f,  50f + (float)(show_temp_h * set_row++), show_temp_w, show_temp_h), m_show_landing, "Show_Landing",  mode_style);
        m_show_obj      = GUI.Toggle(new Rect(Screen.width - 150f,  50f + (float)(show_temp_h * set_row++), show_temp_w, show_temp_h), m_show_obj,      "Show_Obj",      mode_style);
        m_show_is_ship  = GUI.Toggle(new Rect(Screen.width - 150f,   50f + (float)(show_temp_h * set_row++), show_temp_w, show_temp_h), m_show_is_ship,  "Show_ShipCell", mode_style);

        int base_w  = 50;
        int base_h  = 100;

        // The action buttons sit on one row, 140 px apart, in the order Create, Save, Add, Delete,
        // SetHeight.
        set_row = 0;
        // グリッド作成.
        if (GUI.Button(new Rect((base_w + ((set_row++) * 140)), (base_h + (100 * set_col)), mode_w, mode_h), "Create"))
        {
            CreateGrid();
        }

        // グリッド保存.
        if (GUI.Button(new Rect((base_w + (set_row++ * 140)), (base_h + (100 * set_col)), mode_w, mode_h), "Save"))
        {
            SaveGridData();
        }

        // Grid新規追加.
        if (GUI.Button(new Rect((base_w + (set_row++ * 140)), (base_h + (100 * set_col)), mode_w, mode_h), "Add"))
        {
            AddGridData();
        }

        // Grid削除.
        if (GUI.Button(new Rect((base_w + (set_row++ * 140)), (base_h + (100 * set_col)), mode_w, mode_h), "Delete"))
        {
            RemoveGridData();
        }

        // 高さリセットボタン.
        if (GUI.Button(new Rect((base_w + (set_row++ * 140)), (base_h + (100 * set_col)), mode_w, mode_h), "SetHeight\nByModelMesh"))
        {
            // Re-samples only blocked cells that have no positive height; jump flags are not
            // recomputed by this button.
            SetHeightByModelMesh(m_ship.Grid.ShipCells, true);
        }

        // レベル設定.
        set_col++;
        set_row = 0;

        GUI.color = Color.yellow;
        GUI.Label(new Rect(base_w + (set_row * 150), 120 + (70 * set_col), 80, 30), "ShipID : ");
        GUI.color = Color.white;
        GUI.Label(new Rect(base_w + 80 + (set_row * 150), 120 + (70 * set_col), 80, 30), CurrentShipID.ToString());
        set_row ++;
        GUI.color = Color.yellow;
        GUI.Label(new Rect(base_w + (set_row * 150), 120 + (70 * set_col), 80, 30), "GridID : ");
        GUI.color = Color.white;
        GUI.Label(new Rect(base_w + 80 + (set_row * 150), 120 + (70 * set_col), 50, 30), CurrentGridID.ToString());
        set_row++;
        GUI.color = Color.yellow;
        GUI.Label(new Rect(base_w + (set_row * 150), 120 + (70 * set_col), 80, 30), "Lv : ");
        GUI.color = Color.white;
        // The text is limited to 2 characters and converted with ToInt, and any result outside
        // 1..30 resets to 1. The value feeds LoadShip, CreateGrid and SaveGridData.
        m_level = GUI.TextField(new Rect(base_w + 80 + (set_row * 150), 120 + (70 * set_col), 50, 30), m_level.ToString(), 2).ToInt();
        if (m_level < 1 || m_level > 30)
        {
            m_level = 1;
        }
        set_row++;

        // LV切替ボタン.
        if (GUI.Button(new Rect(base_w + (set_row * 150), 120 + (70 * set_col), 100, 25), "Lv_Change"))
        {
            // Respawns the ship at the typed level with the current grid; it does not switch
            // grids.
            LoadShip();
        }

        // グリッド.
        set_row = 0;
        set_col++;
        GUI.color = Color.yellow;
        GUI.Label(new Rect(base_w + (set_row * 150), base_h + (70 * set_col), 80, 30), "Row : ");
        GUI.color = Color.white;
        // The Row and Col fields take up to 3 characters and are clamped to at least 1. They size
        // the next Create, and Col is also the stride for the brush and jump code.
        m_numberOfRows = GUI.TextField(new Rect(base_w + 80 + (set_row * 150), base_h + (70 * set_col), 50, 30), m_numberOfRows.ToString(), 3).ToInt();
        if (m_numberOfRows < 1)
        {
            m_numberOfRows = 1;
        }
        set_row++;

        GUI.color = Color.yellow;
        GUI.Label(new Rect(base_w + (set_row * 150), base_h + (70 * set_col), 80, 30), "Col : ");
        GUI.color = Color.white;
        m_numberOfColumns = GUI.TextField(new Rect(base_w + 80 + (set_row * 150), base_h + (70 * set_col), 50, 30), m_numberOfColumns.ToString(), 3).ToInt();
        if (m_numberOfColumns < 1)
        {
            m_numberOfColumns = 1;
        }
        set_row++;

        GUI.color = Color.yellow;
        GUI.Label(new Rect(base_w + (set_row * 150), base_h + (70 * set_col), 80, 30), "Cell : ");
        GUI.color = Color.white;
        // The cell size changes only when the text parses as a float; 0 and negative values are
        // accepted here.
        string cellSize = GUI.TextField(new Rect(base_w + 80 + (set_row * 150), base_h + (70 * set_col), 50, 30), m_cellSize.ToString(), 3).ToString();
        float f;
        if (float.TryParse(cellSize, out f) == true)
        {
            m_cellSize = f;
        }
        set_row ++;

        // グリッドサイズ調整ボタン.
        if (GUI.Button(new Rect(base_w + (set_row * 150), base_h + (70 * set_col), 100, 25), "AdjustSize"))
        {
            CalcAdjustGridSize();
        }

        // Shows the last save, add, delete or missing-grid message until a ship or level switch
        // clears it.
        if (m_message.IsAny())
        {
            GUI.color = Color.yellow;
            GUI.Label(new Rect(Screen.width / 2f - 200f, 170, 350, 50), m_message);
            GUI.color = Color.white;
        }

        int scroll_w        = 300;
        int scroll_h        = 60;

        int scroll_count    = 0;

        // 船切り替え
        BeginScrollArea("ShipList", scroll_count++, scroll_w, scroll_h, 10, ref m_ship_names_pos);

        // One ship per row; the row number is m_ship_idx.
        int ship_select = GUILayout.SelectionGrid(m_ship_idx, m_ship_names, 1, mode_style);
        // グリッド切り替え
        if (ship_select != m_ship_idx)
        {
            // The filtered list is rebuilt before LoadGridData reads m_work_by_ship[m_grid_idx],
            // the ship is respawned only after the grid is chosen, and the grid names are rebuilt
            // last.
            m_message           = string.Empty;
            m_ship_idx          = ship_select;
            m_grid_idx          = 0;
            ExtractWorkListByShipID();
            LoadGridData();
            LoadShip();
            CreateNameList();
        }

        EndScrollArea();

        // レベル切り替え
        BeginScrollArea("Lv", scroll_count++, scroll_w, scroll_h, 10, ref m_grid_names_pos);

        int grid_select = GUILayout.SelectionGrid(m_grid_idx, m_grid_names, 1, mode_style);
        // グリッド切り替え
        if (grid_select != m_grid_idx)
        {
            m_message = string.Empty;
            m_grid_idx = grid_select;

            // The ship is unchanged, so the filtered list is reused and only the grid and ship are
            // reloaded.
            LoadGridData();
            LoadShip();
        }

        EndScrollArea();

        // The tip panel lists the hovered cell's details; in SetHeight mode the height level line
        // is yellow.
        if( m_select_index >= 0 )
        {
            int tip_window_w    = Screen.width - 300;
            int tip_window_h    = 200;

            int set_window_row  = 0;
            int window_h        = 20;
            GUI.Label(new Rect(tip_window_w, tip_window_h + (window_h * set_window_row), 350, 50), "Index     : " + m_select_index);
            set_window_row++;
            GUI.Label(new Rect(tip_window_w, tip_window_h + (window_h * set_window_row), 350, 50), "Pos: " + m_ship.Grid.GetCellPosition(m_select_index));
            set_window_row++;
            GUI.Label(new Rect(tip_window_w, tip_window_h + (window_h * set_window_row), 350, 50), "Pass      : " + m_ship.Grid.ShipCells[m_select_index].m_pass_flg);
            set_window_row++;

            if (m_edit_mode == EditMode.SET_HEIGHT_LV)
            {
                GUI.color = UnityEngine.Color.yellow;
            }
            GUI.Label(new Rect(tip_window_w, tip_window_h + (window_h * set_window_row), 350, 50), "HeightLv  : " + m_ship.Grid.ShipCells[m_select_index].m_height_level);
            set_window_row++;
            if (m_edit_mode == EditMode.SET_HEIGHT_LV)
            {
                GUI.color = UnityEngine.Color.white;
            }


            GUI.Label(new Rect(tip_window_w, tip_window_h + (window_h * set_window_row), 350, 50), "Landing   : " + m_ship.Grid.ShipCells[m_select_index].m_landing);
            set_window_row++;
            GUI.Label(new Rect(tip_window_w, tip_window_h + (window_h * set_window_row), 350, 50), "Type      : " + m_ship.Grid.ShipCells[m_select_index].m_cell_type.ToString());
        }
    }

    /// <summary>
    /// 【静的インスペクター】指定桁数で切り捨て.
    /// </summary>
    private static float FloorFloat(float value, int digit = -2)
    {
        // Truncates toward negative infinity at a step of 10^digit. 1.2345 with -2 becomes 123.45,
        // then 123, then 1.23; -0.004 becomes -0.4, then -1, then -0.01.
        float calc_value = value * Mathf.Pow(10, -digit);
        float floor_num = Mathf.Floor(calc_value);
        float ret = floor_num * Mathf.Pow(10, digit);

        return ret;
    }

    /// <summary>
    /// 【静的インスペクター】スクロールエリアを精製.
    /// </summary>
    private static void BeginScrollArea(
        string label, 
        int scroll_count, 
        int scroll_w, 
        int scroll_h, 
        int elem_count,
        ref UnityEngine.Vector2 scroll_pos)
    {
        // Each scroll area sits 350 px right of the previous one and 250 px below mid-screen, with
        // its label on top and the list 20 px lower.
        float   label_x = (0f + 100f) + (scroll_count * 350);
        float   label_y = (0f + Screen.height * 0.5f) + 250f;
        GUI.color   = Color.yellow;
        GUI.Label(new Rect(label_x, label_y, (float)scroll_w, (float)scroll_h), label);
        GUI.color   = Color.white;

        // The area height is scroll_h times elem_count (600 px for 60 and 10), while the scroll
        // view inside it is fixed at 310x200.
        GUILayout.BeginArea(new Rect(label_x, (label_y + 20f), (float)scroll_w, (float)(scroll_h * elem_count)));

        scroll_pos = GUILayout.BeginScrollView(scroll_pos, GUILayout.Width(310), GUILayout.Height(200));
    }

    /// <summary>
    /// 【静的インスペクター】スクロールエリアを終了させる.
    /// </summary>
    private static void EndScrollArea()
    {
        // Closes the scroll view and then the area, the reverse of BeginScrollArea; every Begin
        // call needs this call in the same OnGUI pass.
        GUILayout.EndScrollView();
        GUILayout.EndArea();
    }
}
