/*
 * A ship object info dialog that lets the player choose how many levels to buy in one step.
 * SetInfo sets the step to 1 and the limit to the levels remaining. The up, down and max buttons
 * move the step within those bounds, and each change refreshes the level labels, the summed gold
 * cost and the info cell preview. The upgrade button reports Accept with the chosen step and total
 * cost, and Close reports Deny with zeros. Only one instance is kept, and it is destroyed when
 * closed.
 */
using System;

using UnityEngine;

public class SimObjInfoWindow2 : WindowContentBase
{
    /// <summary>
    /// Smallest step and the step every SetInfo starts from.
    /// </summary>
    private const int INIT_LV = 1;

    #region variable

    /// <summary>
    /// Set by the first Awake; a second window destroys itself, and OnClosed clears the reference.
    /// </summary>
    private static SimObjInfoWindow2 instance = null;

    #endregion

    public static SimObjInfoWindow2 Instance
    {
        get { return instance; }
    }

    #region [SerializeField]

    [SerializeField]
    private ShipObjInfoCell m_obj_info_cell = null;

    [SerializeField]
    private UIButton m_upgrade_button = null;

    [SerializeField]
    private UILabel m_upgrade_label = null;

    [SerializeField]
    private UICustomLabel m_upgrading_label = null;

    [SerializeField]
    private UICustomLabel m_upgrade_cost = null;

    [SerializeField]
    private UILabel m_now_level = null;
    
    [SerializeField]
    private UILabel m_next_level = null;

    [SerializeField]
    private UICustomLabel m_now_gold = null;

    // ボタン.
    [SerializeField]
    private UIButton m_up_button = null;
    [SerializeField]
    private UIButton m_down_button = null;
    [SerializeField]
    private UIButton m_max_button = null;
    [SerializeField]
    private UILabel m_max_button_text = null;

    #endregion

    /// <summary>
    /// Arguments are the reply, the number of levels to add and the total gold cost.
    /// </summary>
    public event Action<WindowResponse.Reply, int, int> eventWindowResponce;

    // OBJデータ.
    public SvShipObjectOne m_obj_data;
    public SimShipInfoSubObjCell m_sub_obj_cell;

    // Lvアップ数.
    [SerializeField]
    int m_add_lv = 0;
    // Lvアップ最大数
    [SerializeField]
    int m_add_max_lv = 0;
    // Lvのみマックス数.
    [SerializeField]
    int m_lv_max = 0;
    // Lvアップ費用.
    [SerializeField]
    int m_lv_up_cost = 0;


    #region MonoBehaviour function
    protected override void Awake()
    {
        base.Awake();
        if (instance == null) {
            instance = this;
        }
        else {
            GameObject.Destroy(gameObject);
        }
    }
    #endregion  // MonoBehaviour function

    #region Window function
    protected override void OnOpend()
    {
        base.OnOpend();
    }

    protected override void OnClosed()
    {
        base.OnClosed();

        instance = null;

        eventWindowResponce = null;

        DestroyWindow();
    }
    #endregion  // Window function

    public static SimObjInfoWindow2 Open(SvShipObjectOne obj_data, SimShipInfoSubObjCell cell, Action<WindowResponse.Reply, int, int> closed = null)
    {
        SimObjInfoWindow2 window = Create<SimObjInfoWindow2>(
            "Assets/Resources/Prefabs/Interfaces/Sim/sim_obj_info_window_2.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);

        if (closed != null) {
            window.eventWindowResponce = closed;
        }

        window.Open();

        window.SetInfo(obj_data, cell);

        return window;
    }

    /// <summary>
    /// Example: with a 10-entry level table at level 7, the limit is 3, the step is 1 and the
    /// labels read 7 and 8. At level 10 the limit is 0, SetLevelMax runs, and the clamp in SetLevel
    /// shows 10 and 10.
    /// </summary>
    public void SetInfo(SvShipObjectOne obj_data, SimShipInfoSubObjCell cell)
    {
        m_obj_data = obj_data;
        m_sub_obj_cell = cell;

        // 現在/次のレベル-------------------------------------
        SvShipObjectData data = BaseDataManager.GetSvShipObjectData(obj_data.obj_id);
        m_lv_max = data.level.Length;
        
        m_add_lv = INIT_LV;
        m_add_max_lv = m_lv_max - obj_data.level;

        // obj情報
        m_obj_info_cell.SetupInfo(obj_data.obj_id, obj_data.level, m_add_lv);
        if (obj_data.level == m_lv_max)
        {
            SetLevelMax();
        }
        else
        {
            SetUpgradeButton();
        }
        SetLevel(m_add_lv);

        // タイトル
        string format = Localization.Get("SHIP_OBJ_TITLE");
        SetTitle(string.Format(format, ShipObjectUtil.GetObjName(obj_data.obj_id)));
    }

    private void SetLevel(int addlv)
    {
        string format = Localization.Get("SHIP_OBJ_LEVEL");
        m_now_level.text = string.Format(format, m_obj_data.level);

        // The next level is clamped to the table length.
        int next_level = (m_obj_data.level + addlv > m_lv_max) ?
                            m_lv_max : m_obj_data.level + addlv;
        m_next_level.text = string.Format(format, next_level);
    }

    /// <summary>
    /// Adds the gold of each level from current plus 1 to current plus addlv, and a missing level
    /// entry adds nothing. Example: at level 7 with addlv 2, the entries for levels 8 and 9 are
    /// summed.
    /// </summary>
    private void SetUpgradeCost(int addlv)
    {
        m_lv_up_cost = 0;
        for (int i = 0; i < addlv; i++)
        {
            SvShipObjectLevelData data = 
                BaseDataManager.GetSvShipObjectLevelData(m_obj_data.obj_id, m_obj_data.level + 1 + i);
            if (data != null)
            {
                m_lv_up_cost += data.gold;
            }
        }

        string cost_str = SimFunc.GetResourcesStr(m_lv_up_cost);
        // The inline colour tag is used only when gold is strictly greater than the cost. Gold
        // exactly equal to the cost gets the LessResource colour.
        if (UserDataManager.Param.gold > m_lv_up_cost)
        {
            cost_str = "[00ff00]" + cost_str + "[-]";
        }
        else
        {
            cost_str = ColorCode.GetTextColorCode(cost_str, ColorType.LessResource);
        }
        cost_str = string.Format(Localization.Get("SHIP_OBJ_USE_GOLD"), cost_str);
        m_upgrade_cost.SetTagText(cost_str);
    }

    /// <summary>
    /// Each onClick list is cleared before its handler is added, so repeated SetInfo calls on the
    /// same window do not stack handlers.
    /// </summary>
    private void SetUpgradeButton()
    {
        m_upgrading_label.gameObject.SetActive(false);

        m_upgrade_label.gameObject.SetActive(true);
        m_upgrade_label.text = Localization.Get("SHIP_OBJ_UPGRADE");

        string gold = Localization.Get("SHIP_OBJ_GOLD");
        m_now_gold.SetTagText(string.Format(gold, 
        	SimFunc.GetResourcesStr(UserDataManager.Param.gold)));

        SetUpgradeCost(m_add_lv);

        UIEventListener.Get(m_upgrade_button.gameObject).onClick = OnClickUpgradeBtn;

        m_up_button.onClick.Clear();
        EventDelegate.Add(m_up_button.onClick, OnClicked_UpButton);
        m_down_button.onClick.Clear();
        EventDelegate.Add(m_down_button.onClick, OnClicked_DownButton);
        m_max_button.onClick.Clear();
        EventDelegate.Add(m_max_button.onClick, OnClicked_MaxButton);

        m_max_button_text.text = Localization.Get("COMMON_MAX");
    }

    /// <summary>
    /// Also hides the step buttons and the current gold, since no levels remain to choose.
    /// </summary>
    private void SetLevelMax()
    {
        m_upgrade_label.gameObject.SetActive(false);
        m_upgrade_cost.gameObject.SetActive(false);

        m_upgrading_label.gameObject.SetActive(true);
        m_upgrading_label.SetTagText(Localization.Get("SHIP_OBJ_LEVEL_MAX"));

        m_up_button.gameObject.SetActive(false);
        m_down_button.gameObject.SetActive(false);
        m_max_button.gameObject.SetActive(false);        
        m_now_gold.gameObject.SetActive(false);        

        SetActiveButotn(m_upgrade_button.gameObject, false);
        UIEventListener.Get(m_upgrade_button.gameObject).onClick = null;
    }

    private void SetActiveButotn(GameObject button_obj, bool active)
    {
        UIButton[] compornents = button_obj.GetComponents<UIButton>();

        foreach(UIButton obj in compornents)
        {
            obj.isEnabled = active;
        }
    }

    // イベント.
    private void OnClicked_UpButton()
    {
        // The guard keeps the step at or below the limit. Example: with a limit of 3 and a step of
        // 3, a press does nothing.
        if (m_add_lv >= m_add_max_lv)
        {
            return;
        }
        m_add_lv++;
        if (m_add_lv > m_add_max_lv)
        {
            m_add_lv = m_add_max_lv;
        }

        SetLevel(m_add_lv);
        SetUpgradeCost(m_add_lv);
        m_obj_info_cell.SetupInfo(m_obj_data.obj_id, m_obj_data.level, m_add_lv);
    }

    /// <summary>
    /// The guard keeps the step at INIT_LV or higher.
    /// </summary>
    private void OnClicked_DownButton()
    {
        if (m_add_lv <= INIT_LV)
        {
            return;
        }
        m_add_lv--;
        if (m_add_lv < INIT_LV)
        {
            m_add_lv = INIT_LV;
        }

        SetLevel(m_add_lv);
        SetUpgradeCost(m_add_lv);
        m_obj_info_cell.SetupInfo(m_obj_data.obj_id, m_obj_data.level, m_add_lv);
    }

    /// <summary>
    /// Jumps straight to the limit and refreshes only if the step changes.
    /// </summary>
    private void OnClicked_MaxButton()
    {
        if (m_add_lv == m_add_max_lv)
        {
            return;
        }
        m_add_lv = m_add_max_lv;

        SetLevel(m_add_lv);
        SetUpgradeCost(m_add_lv);
        m_obj_info_cell.SetupInfo(m_obj_data.obj_id, m_obj_data.level, m_add_lv);
    }

    /// <summary>
    /// The cost sent is the last value computed by SetUpgradeCost. Every step change recomputes it,
    /// so it matches the step shown.
    /// </summary>
    protected void OnClickUpgradeBtn(GameObject go)
    {
        SeManager.PlaySelect();

        if (eventWindowResponce != null) {
            eventWindowResponce(WindowResponse.Reply.Accept, m_add_lv, m_lv_up_cost);
        }
        m_window.Close();
    }

    /// <summary>
    /// Deny carries zero levels and zero cost.
    /// </summary>
    public override void Close()
    {
        SeManager.PlayCancel();
        if (eventWindowResponce != null) {
            eventWindowResponce(WindowResponse.Reply.Deny, 0, 0);
        }
        m_window.Close();
    }
}
