/*
 * Fills the ship section of a ship info window from the user ship record found by unique ID: name,
 * HP gauge, type text and level are set at once, while the base-object and ship-object icon lists
 * are deferred. SetData hands control to the Procedure run from Update, which keeps both list
 * panels transparent until the ShipInfoWindow animation stops, then fades them in and builds the
 * icons. Icon arrays are created on first use and reused across SetData calls until OnClosed
 * destroys them. Clicking a ship-object icon opens an info window, and confirming there spends
 * gold through a server request. Its success callback writes the new level, atk and hp into the
 * shared ship data, the icon, the matching simulator ship and the HP gauge.
 */
using System.Collections.Generic;
using UnityEngine;


public class ShipInfoWindowShipPart : ShipInfoWindowPartBase
{
	// max of ship hp
	const int SHIP_HP_MAX = 100000;
	// max of object of base
	const int BASEOBJ_MAX = 4;
	// max of object of ship
	const int SHIPOBJ_MAX = 3;

	// ship name
	[SerializeField] UILabel m_ship_name;
	// ship total hp
	[SerializeField] UILabel m_ship_total_hp_label;
	[SerializeField] UILabel m_ship_total_hp_value;
	/// <summary>
	/// The background width scales with the ship's max HP and the gauge fill with current HP, both
	/// measured against SHIP_HP_MAX.
	/// </summary>
	[SerializeField] UISprite m_ship_total_hp_gauge_bg;
	[SerializeField] UISprite m_ship_total_hp_gauge;
	// ship type
	[SerializeField] UILabel m_ship_type;

	// set UI params
	[SerializeField] SetUIParam m_set_ui;

	// base object list
	[SerializeField] UILabel m_baseobj_label;
	[SerializeField] UIGrid m_baseobj_grid;
	[SerializeField] UIPanel m_baseobj_panel;
	[SerializeField] UIScrollView m_baseobj_view;
	[SerializeField] UISprite m_baseobj_bg;

	// ship object list
	[SerializeField] UILabel m_shipobj_label;
	[SerializeField] UIGrid m_shipobj_grid;
	[SerializeField] UISprite m_shipobj_bg;
	[SerializeField] UIScrollView m_shipobj_view;
	[SerializeField] UIPanel m_shipobj_panel;

	// user ship data
	SvShipAllData m_user_ship_data;

	// conductor procedure
	Procedure m_Proc = new Procedure();

	/// <summary>last upgraded object data</summary>
	SvShipObjectOne m_last_upgrade_obj_data;
	/// <summary> icons of base object </summary>
	ShipObjIcon[] m_baseobj_icon;
	/// <summary> icons of ship object </summary>
	ShipObjIcon[] m_shipobj_icon;
	/// <summary> icos of used base object </summary>
	List<ShipObjIcon> m_used_baseobj_icons;
	/// <summary>
	/// init value of width that gauge bg sprite
	/// </summary>
	private int m_init_gauge_bg_width;

	/// <summary>
	/// Number of levels asked for by the latest StartUpgrade2 call; CallBackUpgrade2 adds it to the
	/// object's level on success.
	/// </summary>
	private int				m_add_level;
	/// <summary>
	/// Kept from SetData so that SetObjIcons, which runs on a later frame, can pass it to each
	/// ship-object icon.
	/// </summary>
	private bool			m_is_button;
	//----------------------------------
	//!	@brief	Awake
	//----------------------------------
	void Awake()
    {
        // Captured before any SetShipHp call resizes the background, so every resize scales from
        // the prefab width instead of compounding.
        m_init_gauge_bg_width = m_ship_total_hp_gauge_bg.width;

        // リソースを各言語ごとに多く保持しなくて良いようにここで表示テキストをセット.
        m_shipobj_label.text = Localization.Get("SHIP_OBJ_SUB_LIST");
        m_baseobj_label.text = Localization.Get("SHIP_OBJ_LIST_TITLE");
    }

	//----------------------------------
	//! @brief	Update
	//----------------------------------
	void Update()
	{
		// Runs the procedure's current step each frame; SetData installs WaitWindowAnimation,
		// which later installs SetObjIcons.
		this.m_Proc.Execute();
	}

	//----------------------------------
	/// <summary>
	/// Called when closed this window.
	/// </summary>
	public void OnClosed()
	{
		// Destroys the icon objects and nulls the arrays, so the next SetObjIcons run creates them
		// again through CreateBaseObjIcons and CreateShipObjIcons.
		if(this.m_baseobj_icon != null)
		{
			foreach (var icon in this.m_baseobj_icon)
			{
				Destroy(icon.gameObject);
			}
			this.m_baseobj_icon = null;
		}

		if(this.m_shipobj_icon != null)
		{
			foreach (var icon in this.m_shipobj_icon)
			{
				Destroy(icon.gameObject);
			}
			this.m_shipobj_icon = null;
		}
    }

    //-------------------------------------------------------------
    /// <summary>
    /// 船の情報をセットする。
    /// </summary>
    /// <param name="id">船ユニークID</param>
    /// <param name="is_button"></param>
    public override void SetData(long id, bool is_button)
    {
        // An unknown ID clears the ship data and returns before any label is set or the procedure
        // is started, so the window shows whatever it showed before.
        if (UserDataManager.Ships.ContainsKey(id))
        {
            m_user_ship_data = UserDataManager.Ships[id];
        }
        else
        {
            m_user_ship_data = null;
            return;
        }

        SetShipName();

        SetShipHp();

        SetShipType();

        SetLevel();

		this.m_is_button = is_button;

		// Icon setup is deferred until the window's open animation ends; Update drives this step.
		this.m_Proc.FuncExec = this.WaitWindowAnimation;
    }

	/// <summary>ウインドウのオープンアニメーションを待つ</summary>
	private void WaitWindowAnimation()
	{
		// While the window's Animation plays, both list panels are forced to zero alpha. Once it
		// stops, each panel below full alpha gets a 0.2 second tween to 1, and the procedure moves
		// on to SetObjIcons.
		if( ShipInfoWindow.Instance.GetComponent<Animation>().isPlaying )
		{
			this.m_baseobj_panel.alpha = 0.0f;
			this.m_shipobj_panel.alpha = 0.0f;
		}
		else
		{
			if(this.m_baseobj_panel.alpha < 1.0f)
			{
				TweenAlpha.Begin(this.m_baseobj_panel.gameObject, 0.2f, 1.0f);
			}
			if(this.m_shipobj_panel.alpha < 1.0f)
			{
				TweenAlpha.Begin(this.m_shipobj_panel.gameObject, 0.2f, 1.0f);
			}

			this.m_Proc.FuncExec = this.SetObjIcons;
		}
	}

	/// <summary>オブジェクトアイコンをセットする</summary>
	private void SetObjIcons()
	{
		// ウインドウが消えかけの時は無視する
		if(this.m_shipobj_panel.alpha <= 0.0f || this.m_baseobj_panel.alpha <= 0.0f)
			return;

		// A panel at zero alpha, as while the window is fading, makes this step return before this
		// point. Once both have some alpha, the procedure function is cleared and the two lists
		// are filled.
		this.m_Proc.Func = null;

		// 拡張用オブジェクトをセットする.
		this.SetBaseObj();
		// 艦船オブジェクトをセットする.
		this.SetShipObj(this.m_is_button);
	}

    //-------------------------------------------------------------
    /// <summary>
    /// 艦船名をセットする
    /// </summary>
    private void SetShipName()
    {
        // The name comes from the master ship data keyed by the user ship's ship_id.
        SvShipData ship_data = BaseDataManager.GetSvShipData(m_user_ship_data.ship_id);
        m_ship_name.text = ship_data.ship_name;
    }

    //-------------------------------------------------------------
    /// <summary>
    /// 艦船のHPをセットする
    /// </summary>
    private void SetShipHp()
    {
        // 耐久値をセットする。
        m_ship_total_hp_label.text = Localization.Get("SHIP_INFO_SHIP_TOTAL_HP");
        int ship_hp = SimFunc.GetShipHP(m_user_ship_data);
        m_ship_total_hp_value.text = ship_hp.ToString();
        // Both gauge values are fractions of the fixed SHIP_HP_MAX, not of this ship's max.
        // Example: with a 400-pixel prefab background, max HP 50000 and HP 25000, the background
        // becomes (int)(400 * 0.5) = 200 wide and the fill amount is 0.25.
        int ship_hp_max = SimFunc.GetShipHPMax(m_user_ship_data);

        // gaugeの長さ設定
        m_ship_total_hp_gauge_bg.width = (int)(m_init_gauge_bg_width * ((float)ship_hp_max / (float)SHIP_HP_MAX));
        m_ship_total_hp_gauge.fillAmount = (float)ship_hp / (float)SHIP_HP_MAX;
    }

    //-------------------------------------------------------------
    /// <summary>
    /// 艦船のタイプをセットする
    /// </summary>
    private void SetShipType()
    {
        ClShipData shipData = DataTableManager.GetData<ClShipData>(this.m_user_ship_data.ship_id);
        string format = Localization.Get("SHIP_INFO_SHIP_TYPE");
        // The localized format gets one argument, the ship type name looked up in the text table
        // by the ship's type name UID.
        m_ship_type.text = string.Format(format, DataTableManager.GetText(shipData.ship_type_name_uid));
    }

    /// <summary>
    /// 艦船のレベルをセットする。
    /// </summary>
    private void SetLevel()
    {
        // SetUIParam receives the master ship ID together with the user ship's level.
        m_set_ui.SetShip(m_user_ship_data.ship_id, m_user_ship_data.level);
    }

    //-------------------------------------------------------------
    /// <summary>
    /// 拡張父オブジェクトをセットする
    /// </summary>
    private void SetBaseObj()
    {
        m_baseobj_label.text = Localization.Get("SHIP_OBJ_LIST_TITLE");

        // Icons are created once and reused; BaseObjInit then detaches and hides all of them, so
        // each call starts from an empty grid.
        if (m_baseobj_icon == null)
        {
            CreateBaseObjIcons();
        }

        // 一端全てを初期化
        BaseObjInit();

        // Made anew on each call; it holds the icons actually placed in the grid, and the cannon
        // takes the first icon missing from it.
        m_used_baseobj_icons = new List<ShipObjIcon>();
        // 現在の部品データを取得
        ClShipLevelData level_data = DataTableManager.GetLevelData<ClShipLevelData>(m_user_ship_data.ship_id, m_user_ship_data.level);
        // Slot i always uses icon i. A nonzero part ID at the current level shows that part. A
        // zero ID searches higher levels for the first one where slot i gets a part and shows that
        // level and part through SetOpenLevelBaseObj. If no higher level has one, icon i stays
        // hidden.
        for (int i = 0; i < BASEOBJ_MAX; i++)
        {
            // 要求レベルの部品データを取得
            int baseobj_id = level_data.base_obj[i];
            if (baseobj_id != 0)
            {
                AddUsedIcon(m_baseobj_icon[i]);
                m_baseobj_icon[i].SetBaseObj(baseobj_id, m_user_ship_data.level, i, m_user_ship_data.ship_id, m_user_ship_data.level, true);
            }
            else
            {
                // この部品スロットが有効になる次のLVを探して表示する。
                SvShipData ship_data = BaseDataManager.GetSvShipData(m_user_ship_data.ship_id);

                // Only levels below ship_data.level.Length are checked. Example: at level 3 with
                // slot 2 empty until level 5, levels 4 and 5 are looked up and the loop breaks at
                // 5.
                for (int lv = m_user_ship_data.level + 1; lv < ship_data.level.Length; lv++)
                {
                    ClShipLevelData lv_data = DataTableManager.GetLevelData<ClShipLevelData>(m_user_ship_data.ship_id, lv);
                    if (lv_data.base_obj[i] != 0)
                    {
                        AddUsedIcon(m_baseobj_icon[i]);
                        m_baseobj_icon[i].SetOpenLevelBaseObj(lv, lv_data.base_obj[i]);
                        break;
                    }
                }
            }
        }

        // 砲を搭載している？
        if (IsHaveCannon(level_data))
        {
            // The cannon takes the first icon no slot used; with all BASEOBJ_MAX slots in use
            // there is no icon left for it.
            int icon_index = System.Array.FindIndex(m_baseobj_icon, icon => !m_used_baseobj_icons.Contains(icon));
            if (icon_index >= 0)
            {
                AddUsedIcon(m_baseobj_icon[icon_index]);
                m_baseobj_icon[icon_index].SetCannon(m_user_ship_data.ship_id, m_user_ship_data.level, true);
            }
        }

        // Scroll position is reset and the grid repositioned so the icons activated above are laid
        // out from the start.
        m_baseobj_view.ResetPosition();
        m_baseobj_grid.repositionNow = true;
    }

    //-------------------------------------------------------------
    /// <summary>
    /// 使用するアイコンを追加
    /// </summary>
    /// <param name="icon"></param>
    private void AddUsedIcon(ShipObjIcon icon)
    {
        // Moves the icon under the grid with unit scale, activates it and records it in
        // m_used_baseobj_icons, which the cannon lookup in SetBaseObj reads.
        m_baseobj_grid.AddChild(icon.transform);
        icon.transform.localScale = Vector3.one;
        icon.gameObject.SetActive(true);
        m_used_baseobj_icons.Add(icon);
    }

    //-------------------------------------------------------------
    /// <summary>
    /// レベルデータから砲を装備しているか？
    /// </summary>
    /// <param name="level_data"></param>
    /// <returns></returns>
    private bool IsHaveCannon(ClShipLevelData level_data)
    {
        // Any positive entry in the level's cannon array counts; an empty array gives false.
        foreach (int cannon in level_data.cannon)
        {
            if (cannon > 0)
            {
                return true;
            }
        }
        return false;
    }

    //-------------------------------------------------------------
    /// <summary>
    /// 拡張の父オブジェクトアイコンを作成する。
    /// </summary>
    private void CreateBaseObjIcons()
    {
        // Icons start under the panel, not the grid; AddUsedIcon moves only the ones in use into
        // the grid. Each takes its depth from the list background sprite.
        m_baseobj_icon = new ShipObjIcon[BASEOBJ_MAX];
        for (int i = 0; i < BASEOBJ_MAX; i++)
        {
            m_baseobj_icon[i] = ShipObjIcon.Create();
            m_baseobj_icon[i].transform.parent = m_baseobj_panel.transform;
            m_baseobj_icon[i].SetDepth(m_baseobj_bg);
            m_baseobj_icon[i].Extend_TouchInfoFrame();
        }
    }

    //-------------------------------------------------------------
    /// <summary>
    /// 拡張の父オブジェクト初期化
    /// </summary>
    private void BaseObjInit()
    {
        // Every icon goes back under the panel and is hidden, so only icons that AddUsedIcon
        // reparents again appear in the grid; m_used_baseobj_icons is null until SetBaseObj makes
        // a new list.
        m_baseobj_grid.GetChildList().Clear();
        m_used_baseobj_icons = null;
        for (int i = 0; i < m_baseobj_icon.Length; i++)
        {
            m_baseobj_icon[i].transform.parent = m_baseobj_panel.transform;
            m_baseobj_icon[i].gameObject.SetActive(false);
        }
    }

    //-------------------------------------------------------------
    /// <summary>
    /// 艦船拡張オブジェクトをセットする。
    /// </summary>
    private void SetShipObj(bool is_button)
    {
        // 項目名をセットする。
        m_shipobj_label.text = Localization.Get("SHIP_OBJ_SUB_LIST");

        if (m_shipobj_icon == null)
        {
            CreateShipObjIcons();
        }

        // All SHIPOBJ_MAX icons are filled from the user ship data by slot index and share
        // OpenObjInfo as click handler; unlike the base list, none are hidden here.
        for (int i = 0; i < SHIPOBJ_MAX; i++)
        {
            m_shipobj_icon[i].SetShipObj(m_user_ship_data, i, is_button);
            m_shipobj_icon[i].eventClicked = OpenObjInfo;
        }

        m_shipobj_view.ResetPosition();
        m_shipobj_grid.repositionNow = true;
    }

    //-------------------------------------------------------------
    /// <summary>
    /// 艦船拡張オブジェクトアイコンを作成する。
    /// </summary>
    private void CreateShipObjIcons()
    {
        // Unlike base-object icons, these are added to the grid when created and stay there.
        m_shipobj_icon = new ShipObjIcon[SHIPOBJ_MAX];
        for (int i = 0; i < SHIPOBJ_MAX; i++)
        {
            m_shipobj_icon[i] = ShipObjIcon.Create();
            m_shipobj_grid.AddChild(m_shipobj_icon[i].transform);
            m_shipobj_icon[i].transform.localScale = Vector3.one;
            m_shipobj_icon[i].SetDepth(m_shipobj_bg);
        }
    }

    //-------------------------------------------------------------
    /// <summary>
    /// 拡張オブジェクトのアイコン押下時に情報ウインドウを開く
    /// </summary>
    /// <param name="icon">拡張オブジェクトアイコン</param>
    private void OpenObjInfo(IconBase icon)
    {
        // 拡張オブジェクトを検索
        var obj_icon = (ShipObjIcon)icon;
        SvShipObjectOne obj_data = null;
        // Looks for the ship object whose index equals the clicked icon's slot; if none matches,
        // no window opens.
        foreach (SvShipObjectOne data in m_user_ship_data.objdata)
        {
            if (data.index == obj_icon.m_slot)
            {
                obj_data = data;
                break;
            }
        }

        // 拡張オブジェクトが見つかったらウインドウを開く
        if (obj_data != null)
        {
            // The callback gets the reply, the number of levels to add and the cost; only a Yes
            // reply starts an upgrade, through StartUpgrade2.
            SimObjInfoWindow2.Open(obj_data, null, (WindowResponse.Reply rep, int add_level, int lv_up_cost) =>
            {
                if (rep == WindowResponse.Reply.Yes)
                {
                    // アップグレード。
                    StartUpgrade2(obj_data, add_level, lv_up_cost);
                }
            });
        }
    }

    //-------------------------------------------------------------
    /// <summary>アップグレード開始</summary>
    private void StartUpgrade(SvShipObjectOne obj_data)
    {
        // Keeps the object for CallBackUpgrade and requests a one-level upgrade priced at the next
        // level's gold value; if the next level has no level data, nothing is sent.
        m_last_upgrade_obj_data = obj_data;
        SvShipObjectLevelData level_data = BaseDataManager.GetSvShipObjectLevelData(obj_data.obj_id, obj_data.level + 1);
        if (level_data != null)
        {
            ResourceConsumeManager.Consume(
                        ConsumeType.Gold,
                        level_data.gold,
                        null, true,
                        GameUpgradeUserShipObjRequest.Create(obj_data.user_ship_obj_id, obj_data.level, 0),
                        CallBackUpgrade
                    );
        }
    }

	/// <summary>アップグレード開始</summary>
	private void StartUpgrade2(SvShipObjectOne obj_data, int add_level, int lv_up_cost)
	{
		// Stores the object and level count for CallBackUpgrade2, which runs after the server
		// replies. The target level must have level data or no request is made, and the gold
		// charged is the lv_up_cost from the info window. Example: level 4 with add_level 3 checks
		// level 7 and sends 4 and 7 in the request.
		this.m_last_upgrade_obj_data = obj_data;
		this.m_add_level = add_level;
		SvShipObjectLevelData level_data = BaseDataManager.GetSvShipObjectLevelData(obj_data.obj_id, obj_data.level + add_level);
		if (level_data != null)
		{
			ResourceConsumeManager.Consume(
						ConsumeType.Gold,
						lv_up_cost,
						null, true,
						GameUpgradeUserShipObjRequest.Create(obj_data.user_ship_obj_id, obj_data.level, obj_data.level + add_level),
						CallBackUpgrade2
					);
		}
	}

	//-------------------------------------------------------------
	/// <summary>アップグレードコールバック</summary>
	/// <param name="success">成功したかどうか</param>
	/// <param name="response">レスポンス</param>
	private void CallBackUpgrade(bool success, ServerWebResponse response)
    {
        // On failure nothing changes and m_last_upgrade_obj_data stays set.
        if (success)
        {
            SeManager.PlayJingle("ME_03", false);

            SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SHIP_OBJ_COMP_UPGRADE"), ColorType.InstMessage_Accept);

            // 拡張オブジェクトを検索
            SvShipObjectOne obj_data = m_last_upgrade_obj_data;
            // Applies one level locally and copies atk and hp from the new level's data before
            // storing the object in UserDataManager.
            obj_data.level++;

            var level_data = BaseDataManager.GetSvShipObjectLevelData(obj_data.obj_id, obj_data.level);
            obj_data.atk = level_data.atk;
            obj_data.hp = level_data.hp;
            
            UserDataManager.UpdateShipobj(obj_data, obj_data.user_ship_id);
            m_last_upgrade_obj_data = null;

            // Only the icon whose slot matches the upgraded object's index is redrawn.
            foreach (ShipObjIcon obj_icon in m_shipobj_icon)
            {
                if (obj_icon.m_slot == obj_data.index)
                {
                    // 拡張オブジェクトアイコンが見つかったらアイコンの画像を更新
                    obj_icon.SetShipObj(obj_data.obj_id, obj_data.level, obj_icon.m_slot, true);
                    break;
                }
            }

            // シミュレータの艦船の拡張オブジェクトを更新
            SimShip[] sim_ships = FleetSetManager.SimShipList.ToArray();
            // Only the first simulator ship with the same user ship ID is updated.
            foreach (SimShip sim_ship in sim_ships)
            {
                if (sim_ship.m_user_ship_id == obj_data.user_ship_id)
                {
                    sim_ship.UpdateShipObject(obj_data);
                    break;
                }
            }

            // Redraws the HP value and gauge from the updated ship data.
            SetShipHp();
        }
    }

	//-------------------------------------------------------------
	/// <summary>アップグレードコールバック</summary>
	/// <param name="success">成功したかどうか</param>
	/// <param name="response">レスポンス</param>
	private void CallBackUpgrade2(bool success, ServerWebResponse response)
	{
		if (success)
		{
			SeManager.PlayJingle("ME_03", false);
			
			SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SHIP_OBJ_COMP_UPGRADE"), ColorType.InstMessage_Accept);
			
			// 拡張オブジェクトを検索
			SvShipObjectOne obj_data = this.m_last_upgrade_obj_data;
			// Same steps as CallBackUpgrade except that the level rises by m_add_level. Example:
			// level 4 with m_add_level 3 becomes 7, and atk and hp are taken from level 7's data.
			obj_data.level += this.m_add_level;
			
			var level_data = BaseDataManager.GetSvShipObjectLevelData(obj_data.obj_id, obj_data.level);
			obj_data.atk = level_data.atk;
			obj_data.hp = level_data.hp;
			
			UserDataManager.UpdateShipobj(obj_data, obj_data.user_ship_id);
			this.m_last_upgrade_obj_data = null;
			
			foreach (ShipObjIcon obj_icon in this.m_shipobj_icon)
			{
				if (obj_icon.m_slot == obj_data.index)
				{
					// 拡張オブジェクトアイコンが見つかったらアイコンの画像を更新
					obj_icon.SetShipObj(obj_data.obj_id, obj_data.level, obj_icon.m_slot, true);
					break;
				}
			}
			
			// シミュレータの艦船の拡張オブジェクトを更新
			SimShip[] sim_ships = FleetSetManager.SimShipList.ToArray();
			foreach (SimShip sim_ship in sim_ships)
			{
				if (sim_ship.m_user_ship_id == obj_data.user_ship_id)
				{
					sim_ship.UpdateShipObject(obj_data);
					break;
				}
			}
			
			this.SetShipHp();
		}
    }
}
