/*
 * Dialog that previews a ship's next upgrade: before and after parameters and icons, a cell for
 * each part slot of the next level plus a cannon cell, the gold and drawing costs, and a shortcut
 * to the quest area where the needed drawing can be obtained. Open creates the window from its
 * prefab, stores the optional upgrade and close callbacks, runs Setup and then opens it. Setup
 * reads the user's ship record once and passes it to each section builder. The first instance is
 * kept in a static field, and a window that wakes while one is stored destroys itself. Pressing
 * upgrade runs the callback and then closes; closing runs the close callback and destroys the
 * window.
 */
using UnityEngine;
using Diag = System.Diagnostics;


/// <summary>
///　艦船強化ウィンドウ
/// </summary>
public class ShipUpgradeInfoWindow : WindowContentBase
{
    [SerializeField, Tooltip("強化前パラメーター表示")]
    private SetUIParam m_before_param;

    [SerializeField, Tooltip("強化後パラメーター表示")]
    private SetUIParam m_after_param;

    [SerializeField, Tooltip("強化前のラベル")]
    private UILabel m_before_label;

    [SerializeField, Tooltip("強化後のラベル")]
    private UILabel m_after_label;

    [SerializeField, Tooltip("強化前の艦船")]
    private SimShipIcon m_before_ship_icon;

    [SerializeField, Tooltip("強化後の艦船")]
    private SimShipIcon m_after_ship_icon;

    [SerializeField, Tooltip("強化後の部位のグリッド")]
    private UIGrid m_baseobj_grid;

    [SerializeField, Tooltip("部位情報セルのプレハブ")]
    private GameObject m_obj_info_cell_prefab;

    [SerializeField, Tooltip("強化ボタンのラベル")]
    private UILabel m_upgrade_label;

    [SerializeField, Tooltip("強化に必要な資金数")]
    private UICustomLabel m_upgrade_gold_cost;

    [SerializeField, Tooltip("強化に必要な設計図数")]
    private UICustomLabel m_upgrade_drawing_cost;

    [SerializeField, Tooltip("設計図を強化できない場合にcostの背景が暗い色になる")]
    private UISprite m_upgrade_drawing_bg;

    [SerializeField, Tooltip("海域取得ボタンを表示するか")]
    private GameObject m_marine_area_root;

    [SerializeField, Tooltip("海域取得を促すラベル")]
    private UILabel m_marine_area_get_drawing;

    [SerializeField, Tooltip("")]
    private MapAreaJumpCell m_map_area_junp_cell;

    [SerializeField]
    private UIEventListener m_upgrade_button;

    [SerializeField]
    private UIEventListener m_marine_area_button;

    private System.Action UpgradeDelegate;

    private System.Action ClosedDelegate;

    // クエストID
    private int m_quest_id;

    public GameObject UpgradeButton { get { return m_upgrade_button.gameObject; } }

    // Instance
    private static ShipUpgradeInfoWindow instance;
    public static ShipUpgradeInfoWindow Instance { get { return instance; } }

    protected override void Awake()
    {
        base.Awake();

        // インスタンス化
        if (instance == null)
        {
            // The first window to wake becomes the shared instance, and any later one is destroyed
            // in its own Awake.
            instance = this;
        }
        else
        {
            DestroyWindow();
        }
    }

    protected override void OnClosed()
    {
        base.OnClosed(); 

        if(ClosedDelegate != null)
        {
            // The close callback runs before the window is destroyed.
            ClosedDelegate();
        }

        DestroyWindow();
    }

    public static ShipUpgradeInfoWindow Open(long user_ship_id, System.Action upgrade = null, System.Action closed = null)
    {
        // ウィンドウの生成
        ShipUpgradeInfoWindow window = WindowBase.Create<ShipUpgradeInfoWindow>(
            "Assets/Resources/Prefabs/Interfaces/Sim/sim_ship_level_up_window_2.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);

        // デリゲートの登録
        if( upgrade != null){
            // Callbacks are stored before Setup and Open, so they are in place before the buttons
            // can be pressed.
            window.UpgradeDelegate = upgrade;
        }

        if (closed != null)
        {
            window.ClosedDelegate = closed;
        }

        window.Setup(user_ship_id);
        window.Open();

        return window;
    }

    /// <summary>
    /// ウィンドウの内容を艦船のIDから取得する
    /// </summary>
    /// <param name="user_ship_id">艦船のID</param>
    public void Setup(long user_ship_id)
    {
        // Plain assignment replaces any earlier handler, so calling Setup again does not stack
        // click handlers.
        m_upgrade_button.onClick = OnUpgrade;
        m_marine_area_button.onClick = OnMarine;

        // The ship must be in the user's ship table; every section below reads from this one
        // record.
        SvShipAllData user_ship_data = UserDataManager.Ships[user_ship_id];

        // パラメーターの取得
        SetBeforeShip(user_ship_data);
        SetAfterShip(user_ship_data);
        SetBaseObj(user_ship_data);
        SetUpgradeButton(user_ship_data);
        SetMarineArea(user_ship_data);
        SetTitle(user_ship_data);
    }

    /// <summary>
    /// 艦船のタイトルをセットする
    /// </summary>
    /// <param name="user_ship_data">艦船情報</param>
    private void SetTitle(SvShipAllData user_ship_data)
    {
        SvShipData ship_data = BaseDataManager.GetSvShipData(user_ship_data.ship_id);
        SetTitle(ship_data.ship_name);
    }

    /// <summary>
    /// 艦船の強化前の情報を艦船から取得して表示する
    /// </summary>
    /// <param name="user_ship_data">艦船情報</param>
    private void SetBeforeShip(SvShipAllData user_ship_data)
    {
        // パラメーターの設定
        m_before_param.SetShip(user_ship_data.ship_id, user_ship_data.level);

        // 「強化前」のテキストを設定
        m_before_label.text = Localization.Get("SHIP_UPGRADE_BEFORE");

        // テクスチャを取得
        m_before_ship_icon.SetTexture(user_ship_data.ship_id, user_ship_data.level);
    }

    /// <summary>
    /// 艦船の強化後の情報を艦船から取得して表示する
    /// </summary>
    /// <param name="user_ship_data">艦船情報</param>
    private void SetAfterShip(SvShipAllData user_ship_data)
    {
        // パラメーターの設定
        m_after_param.SetShip(user_ship_data.ship_id, user_ship_data.level +1);

        // 「強化後」のテキストを設定
        m_after_label.text = Localization.Get("SHIP_UPGRADE_AFTER");

        // テクスチャを取得
        m_after_ship_icon.SetTexture(user_ship_data.ship_id, user_ship_data.level + 1);
    }

    /// <summary>
    /// 艦船に存在するベースオブジェクトを取得して表示する
    /// </summary>
    /// <param name="user_ship_data">艦船情報</param>
    private void SetBaseObj(SvShipAllData user_ship_data)
    {
        // レベルIDの取得
        ClShipLevelData level_data = DataTableManager.GetLevelData<ClShipLevelData>(user_ship_data.ship_id, user_ship_data.level + 1);

        // ベースオブジェクトのぶんループ、値が存在するテーブルの分だけ生成する
        for (int i = 0; i < level_data.base_obj.Length; i++)
        {
            // Slots come from the next level's table, so a cell is made for each part the ship
            // will have after the upgrade; each cell then checks the current level itself to
            // decide how to show that part.
            if (level_data.base_obj[i] != 0)
            {
                // セルを生成して表示
                ShipObjInfoCell cell = CreateCell(user_ship_data, i);
                m_baseobj_grid.AddChild(cell.transform);

                // 座標を初期化
                cell.transform.localPosition = Vector3.zero;
                // Position and scale are reset after parenting so the prefab's own transform does
                // not offset or resize the cell inside the grid.
                cell.transform.localScale = Vector3.one;
            }
        }
        
        // 艦砲を表示する場合は新たに生成して表示する
        foreach (int cannon in level_data.cannon)
        {
            // At most one cannon cell is added, because the loop breaks at the first entry above
            // -1.
            if (cannon > -1)
            {
                ShipObjInfoCell cell = CreateCellCannon(user_ship_data);
                m_baseobj_grid.AddChild(cell.transform);

                // 座標を初期化
                cell.transform.localPosition = Vector3.zero;
                cell.transform.localScale = Vector3.one;
                break;
            }
        }

        // 座標を再設定
        m_baseobj_grid.repositionNow = true;
    }

    /// <summary>
    /// 艦船情報セルを生成し、取得した情報を渡して設定する
    /// </summary>
    /// <param name="user_ship_data"></param>
    /// <param name="slot"></param>
    /// <returns></returns>
    private ShipObjInfoCell CreateCell(SvShipAllData user_ship_data, int slot)
    {
        // セルを生成
        GameObject obj = Instantiate(m_obj_info_cell_prefab);
        // The prefab must carry a ShipObjInfoCell component for the setup call below.
        ShipObjInfoCell cell = obj.GetComponent<ShipObjInfoCell>();

        // セルに情報を渡して再設定
        cell.SetupInfo(user_ship_data, slot);

        return cell;
    }

    /// <summary>
    /// 艦砲情報セルを生成し、取得した情報を渡して設定する
    /// </summary>
    private ShipObjInfoCell CreateCellCannon(SvShipAllData user_ship_data)
    {
        // セルを生成
        GameObject obj = Instantiate(m_obj_info_cell_prefab);
        ShipObjInfoCell cell = obj.GetComponent<ShipObjInfoCell>();

        // セルに情報を渡して再設定
        cell.SetupInfoCannon(user_ship_data);

        return cell;
    }

    /// <summary>
    /// 艦船の強化にかかるコストをボタンに表示する
    /// </summary>
    /// <param name="user_ship_data">艦船情報</param>
    private void SetUpgradeButton(SvShipAllData user_ship_data)
    {
        // ボタンのラベルを設定
        m_upgrade_label.text = Localization.Get("SHIP_UPGRADE_BUTTON");

        // ゴールドを取得
        string cost = SimFunc.ShipUpgradeCostTagText(user_ship_data.ship_id, user_ship_data.level);
        // Gold and drawing text are built from the current level, while the drawing requirement
        // check below reads the next level's row.
        m_upgrade_gold_cost.SetTagText(cost);

        // 設計図
        SvShipLevelData level_data = BaseDataManager.GetSvShipLevelData(user_ship_data.ship_id, user_ship_data.level + 1);

        // 設計図不要なレベルの場合は色を変える
        bool is_need_drawing = false;
        // The drawing background is shown only when a next-level row exists and asks for more than
        // zero drawings.
        if (level_data != null && level_data.req_drawings > 0)
        {
            is_need_drawing = true;
        }

        m_upgrade_drawing_bg.gameObject.SetActive(is_need_drawing);

        // 設計図表示用のテキストを作る
        string drawing_cost = null;
        drawing_cost = SimFunc.ShipUpgradeDrawingCostTagText(level_data.req_item_category, user_ship_data.ship_id, user_ship_data.level);

        m_upgrade_drawing_cost.SetTagText(drawing_cost);

        // The drawing cost is white when the player has enough drawings and red otherwise.
        m_upgrade_drawing_cost.color = (SimFunc.IsHaveEnoughDrawing(user_ship_data.ship_id, user_ship_data.level)) ? Color.white : Color.red;
    }

    /// <summary>
    /// 強化するのに素材が足りない場合はクエストへのジャンプボタン表示
    /// </summary>
    /// <param name="user_ship_data">強化する艦船の情報</param>
    private void SetMarineArea(SvShipAllData user_ship_data)
    {
        // 素材が必要なレベルがあるか
        bool is_install = false;

        // The area shortcut is shown if any level of the ship needs drawings, not only the next
        // one.
        SvShipData ship_data = BaseDataManager.GetSvShipData(user_ship_data.ship_id);

        // 素材が必要か調べる
        foreach (var level in ship_data.level)
        {
            if (level.req_drawings > 0)
            {
                is_install = true;
                break;
            }
        }

        m_marine_area_root.SetActive(is_install);

        // 必要にあわせてボタンの初期化
        if (is_install)
        {
            m_marine_area_get_drawing.text = Localization.Get("SHIP_UPGRADE_GET_DRAWING_AREA");

            // アイテム情報を生成
            SvItemData item = new SvItemData();
            // The drawing wanted for the next level fills a temporary item record, which is then
            // used to find a quest where that item can be obtained.
            ShipUtil.GetDesingDrawingForNextUpgrade(user_ship_data.ship_id, user_ship_data.level + 1, out item.category, out item.id);

            // 入手できる場所の情報を取得する
            string place;
            SvQuestData quest = ItemUtil.GetMethodString(item, out place);

            // 存在する場合はタイトル、バックの設定
            if (quest != null)
            {
                // クエストIDの取得
                m_quest_id = quest.id;

                // The quest's area supplies both the shortcut title and the background passed to
                // SetBG.
                MapArea map_area = DataTableManager.GetData<MapArea>(quest.area_id);

                m_map_area_junp_cell.m_title.text = map_area.GetTitle();

                // 背景はエリアごとで違わせたいのであれば用意しておく
                m_map_area_junp_cell.m_area_bg.gameObject.SetActive(true);
                m_map_area_junp_cell.SetBG(quest.area_id);
            }
            else
            {
                // クエストIDをリセットしておく
                m_quest_id = -1;

                // 不明の文字を移しておく
                m_map_area_junp_cell.m_title.text = Localization.Get("SHIP_UPGRADE_UNKNOWN");
                // With no quest found, the title shows the unknown text and the area background is
                // hidden.
                m_map_area_junp_cell.m_area_bg.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 強化ボタンを押したら強化処理を呼び、ウィンドウを閉じる
    /// </summary>
    /// <param name="go"></param>
    private void OnUpgrade(GameObject go)
    {
        if(UpgradeDelegate != null)
        {
            UpgradeDelegate();
        }

        // Close is called after the callback, whether or not a callback was registered.
        Close();
    }

    // マリンボタンを押したら要請を行うクエストのジャンプを行う
    private void OnMarine(GameObject go)
    {
        // The jump runs only when the stored quest ID is in the quest list; when JumpAreaMap
        // reports failure, a localized message is shown instead.
        if (BaseDataManager.GetBaseData().questList.ContainsKey(m_quest_id))
        {
            // ジャンプするボタンを押してみる
            if (!QuestUtil.JumpAreaMap(m_quest_id, false, DIALOG_KIND.NONE))
            {
                SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SHIP_UPGRADE_NOT_OPEN"));
            }
        }
    }
}
