/*
 * Shows a detail window for one of the player's or a friend's ships, with a ship panel and a hero
 * panel switched by two toggles. Opening activates the object, plays the window animation forward,
 * zooms the sim camera onto the ship and fills both panels through Setup. Closing plays the same
 * clip backward, restores the camera size captured on the first open, then reports the selected
 * ship id to the caller's callback. m_Proc.Func holds the step that waits for each animation to
 * finish, and m_is_window_fading blocks the back action meanwhile. The left and right buttons
 * cycle through the fleet's ship list, wrapping at both ends.
 */
using UnityEngine;
using System;


public class ShipInfoWindow : WindowSystem
{

	// =============================================
	// インスタンス
	// =============================================
	private static ShipInfoWindow instance;



    [SerializeField]
    private ShipInfoWindowShipPart m_ship_part;

    [SerializeField]
    private ShipInfoWindowHeroPart m_hero_part;

	[SerializeField]
	private UIToggle[] m_toggle;

	[SerializeField]
	private UIButton m_hero_button;

	[SerializeField]
	private UILabel m_ship_label;

	[SerializeField]
	private UILabel m_hero_label;

	[SerializeField]
	private UIMarqee m_marqee;

    [SerializeField]
    private SetUIParam m_set_ui;

	[SerializeField]
	private ShipUpgradeButton m_ship_upgrade_button;

	[SerializeField]
	private GameObject m_ship_info_root;

	[SerializeField]
	private UICustomLabel m_ship_info_label;

	[SerializeField]
	private UIEventListener m_right_button;

	[SerializeField]
	private UIEventListener m_left_button;

    [SerializeField]
    private UISprite m_right_button_bg;

    [SerializeField]
    private UISprite m_left_button_bg;



    /// <summary>
    /// Receives the selected ship id after the close animation ends; passing null to an open call
    /// keeps whatever callback was stored before.
    /// </summary>
    private Action<long> m_ClosedWindow;

    private SimCamera m_sim_camera;

    /// <summary>
    /// Orthographic size read when the camera was first cached; CameraReposit restores it when the
    /// window is closed.
    /// </summary>
    private float m_pre_size;

    private bool m_is_friend;

    /// <summary>
    /// True from the start of an open or close until its animation finishes; SendMessageBack does
    /// nothing while it is set.
    /// </summary>
    private bool m_is_window_fading;

	private long m_selected_ship_id;


	public static ShipInfoWindow Instance
	{
		get { return instance; }
	}



	public long SelectedShipID
	{
		get
		{
			return m_selected_ship_id;
		}
	}




    // =============================================
    // ユニティ関数
    // =============================================
	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			Destroy(this.gameObject);
		}
		
		// Toggle 1 drives the hero panel and toggle 0 the ship panel; each change moves its panel
		// into or out of view.
		EventDelegate.Add(m_toggle[1].onChange,() => { MoveInScreen(m_hero_part.gameObject,m_toggle[1].value); });
		EventDelegate.Add(m_toggle[0].onChange,() => { MoveInScreen(m_ship_part.gameObject,m_toggle[0].value); });

		m_right_button.onClick = OnRightButton;
		m_left_button.onClick = OnLeftButton;

		m_ship_label.text = Localization.Get("SHIP_INFO_SHIP_TITLE");
		m_hero_label.text = Localization.Get("SHIP_INFO_HERO_TITLE");

		base.Awake();
	}

	/// <summary>
	/// Hides a panel by moving it 1000 units up rather than deactivating it, so it stays active and
	/// is shown again by returning it to the origin.
	/// </summary>
	private void MoveInScreen(GameObject obj,bool active)
	{
		if(active)
		{
			obj.transform.localPosition = Vector3.zero;
		}
		else
		{
			obj.transform.localPosition = Vector3.up * 1000.0f;
		}
	}

	/// <summary>
	/// 破棄
	/// </summary>
	protected override void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
		
        base.OnDestroy();
	}


	/// <summary>
	/// 作成
	/// </summary>
	public static ShipInfoWindow Create()
	{
		// The instance is parented to the centre dialog anchor, registered with UIManager and left
		// inactive until OpenWindow or OpenWindowFriend activates it.
		GameObject prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/sim_ship_info_new.prefab") as GameObject;
		GameObject instObj = UnityEngine.Object.Instantiate(prefab);
		Transform root = UIManager.GetAnchorTransform(PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
		
		instObj.transform.parent = root;
		instObj.transform.localScale = Vector3.one;
		
		ShipInfoWindow script = instObj.GetComponent<ShipInfoWindow>();
		UIManager.Manage(script.gameObject);
		
		instObj.SetActive(false);

		return script;
	}


	public void OpenWindow(long user_ship_id, Action<long> closed = null)
	{
        // Set before the animation starts so a back request during the open animation is ignored.
        m_is_window_fading = true;

        m_is_friend = false;

		this.gameObject.SetActive(true);

        PlayAnim(true);

        // Hides the main sim UI and clears any ship selection in the fleet UI;
        // PlayMainUITween(true) brings the sim UI back on close.
        SimMain.GetSimMain().GetSimUI.m_sim_main_ui.PlayAllTween(false, 0f);

        SimMain.GetSimMain().GetSimUI.m_fleet_set_ui.CancellSelectShip();

        // Re-enabled in OnClosed after the close animation.
        SingletonBase<UIPlayerParameter>.Instance.SetButtonEnabled(false);

		if (closed != null)
		{
			m_ClosedWindow = closed;
		}
		// The camera and its size are cached only on the first open, so every later close restores
		// the size seen then.
		if (m_sim_camera == null)
		{
            m_sim_camera = SimMain.GetSimMain().GetCamera;

            m_pre_size = m_sim_camera.m_camera.orthographicSize;
		}


        // Must come after the camera is cached, because CameraMove returns early without it.
        Setup(user_ship_id);

        // When the window system reports the open, OnOpened installs WaitOpenAnimEnd to wait for
        // the animation.
        this.OpenedDelegate = OnOpened;
        
        // ウィンドウを開けるよ
        this.Open();
	}



    /// <summary>
    /// Friend variant: the camera comes from FriendSimMain and Setup runs with buttons hidden;
    /// unlike OpenWindow it does not set the fading flag, hide the sim UI or disable the player
    /// parameter buttons.
    /// </summary>
    public void OpenWindowFriend(long friend_ship_id, Action<long> closed = null)
    {
        m_is_friend = true;

        this.gameObject.SetActive(true);

        PlayAnim(true);

        if (closed != null)
        {
            m_ClosedWindow = closed;
        }
        if (m_sim_camera == null)
        {
            m_sim_camera = FriendSimMain.GetFriendSimMain.GetCamera;
            m_pre_size = m_sim_camera.m_camera.orthographicSize;
        }


        Setup(friend_ship_id,false);

        this.OpenedDelegate = OnOpened;

        // ウィンドウを開けるよ
        this.Open();
    }





    private void OnOpened()
	{
        m_Proc.Func = WaitOpenAnimEnd;
	}



    private void CloseWindow()
    {
        m_is_window_fading = true;

        PlayAnim(false);

        m_Proc.Func = WaitCloseAnimEnd;

        PlayMainUITween(true);
    }



    private void PlayMainUITween(bool forward)
    {

        // SIM のUIを表示
        if (SimMain.GetSimMain() != null)
        {
            SimMain.GetSimMain().GetSimUI.m_sim_main_ui.PlayAllTween(forward,0f);
        }
    }


    /// <summary>
    /// Plays the component's default clip forward from time 0, or backward from its end at speed
    /// -1, so closing reuses the opening clip in reverse.
    /// </summary>
    private void PlayAnim(bool forward)
    {
        string name = GetComponent<Animation>().clip.name;

        if(forward)
        {
            GetComponent<Animation>()[name].time = 0.0f;
            GetComponent<Animation>()[name].speed = 1.0f;
        }
        else
        {
            GetComponent<Animation>()[name].time = GetComponent<Animation>()[name].length;
            GetComponent<Animation>()[name].speed = -1.0f;
        }

        GetComponent<Animation>().Play(name);
    }


	/// <summary>
	/// Returns while the clip plays; once it stops it removes itself from m_Proc, clears the fading
	/// flag and, inside the main sim only, requests the ship tutorial.
	/// </summary>
	private void WaitOpenAnimEnd()
	{
		if (GetComponent<Animation>().isPlaying)
		{
			return;
		}

		m_Proc.Func = null;

        m_is_window_fading = false;

        if (SimMain.GetSimMain() != null)
        {
            TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.SIM_ShipObj);
        }
	}



    /// <summary>
    /// ClosedDelegate is assigned just before Close so OnClosed runs once the window system
    /// finishes closing.
    /// </summary>
    private void WaitCloseAnimEnd()
    {
        if (GetComponent<Animation>().isPlaying)
        {
            return;
        }

        m_Proc.Func = null;

        ClosedDelegate = OnClosed;

        Close();
    }



	/// <summary>
	/// Both panels clean up first; the id reported is the ship shown last, which differs from the
	/// one opened after left or right browsing.
	/// </summary>
	private void OnClosed()
	{
		m_hero_part.OnClosed();

        m_ship_part.OnClosed();

        if (m_ClosedWindow != null)
        {
			m_ClosedWindow(SelectedShipID);
        }

        gameObject.SetActive(false);

        SingletonBase<UIPlayerParameter>.Instance.SetButtonEnabled(true);

        m_is_window_fading = false;
	}


    /// <summary>
    /// Zooms to the camera size from the ship's level data and centres on the deck position plus
    /// GetOffset, placing the ship left of screen centre.
    /// </summary>
    private void CameraMove(long user_ship_id)
    {
        if (m_sim_camera == null)
        {
            return;
        }

        SimShip sim_ship = GetSimShip(user_ship_id);
        SvShipAllData ship_data = UserDataManager.Ships[user_ship_id];
        ClShipLevelData level_data = DataTableManager.GetLevelData<ClShipLevelData>(ship_data.ship_id, ship_data.level);
        m_sim_camera.m_camera.orthographicSize = level_data.camera_size;
        Vector3 offset = GetOffset(sim_ship.m_ship_id, sim_ship.m_ship_level);
        m_sim_camera.MoveHorizontal(sim_ship.DeckCenter.position + offset, m_sim_camera.transform.rotation, level_data.camera_size);
    }


    private SimShip GetSimShip(long user_ship_id)
    {
        // Linear search of the fleet's sim ships by user ship id; returns null when none matches.
        SimShip[] sim_ship_list = FleetSetManager.SimShipList.ToArray();
        if (sim_ship_list != null)
        {
            foreach (SimShip sim_ship in sim_ship_list)
            {
                if (sim_ship.m_user_ship_id == user_ship_id)
                {
                    return sim_ship;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Casts rays from two screen points onto the ocean layer: the left-quarter point shifted by
    /// the level data offsets, and the screen centre. Their hit difference, added to the deck
    /// position, moves the camera so the ship lands on that left-quarter point. For a 1920x1080
    /// view with zero offsets the points are (480,540) and (960,540). If either ray misses, the
    /// offset is zero.
    /// </summary>
    private Vector3 GetOffset(int ship_id,int ship_level)
    {
        ClShipLevelData data = DataTableManager.GetLevelData<ClShipLevelData>(ship_id,ship_level);

        int pixel_width = m_sim_camera.GetComponent<Camera>().pixelWidth;

        int pixel_height = m_sim_camera.GetComponent<Camera>().pixelHeight;

        // カメラから見た場合の左1/4となる位置(OceanPlane上の投影点)を求める。
        Vector2 pos1 = new Vector2(pixel_width/4 + data.offset_x,pixel_height / 2 + data.offset_y);

        Vector3 ocean_point1 = Vector3.zero;

        if (!TryGetScreenToOceanPoint(pos1, out ocean_point1))
        {
            return Vector3.zero;
        }

        // カメラから見た場合の画面中央となる位置(OceanPlane上の投影点)を求める。
        Vector2 pos2 = new Vector2(pixel_width / 2 , pixel_height / 2);

        Vector3 ocean_point2 = Vector3.zero;

        if (!TryGetScreenToOceanPoint(pos2, out ocean_point2))
        {
            return Vector3.zero;
        }

        Vector3 result = ocean_point2 - ocean_point1;

        return result;
    }

    private bool TryGetScreenToOceanPoint(Vector2 pos,out Vector3 ocean_point)
    {
        Ray ray = m_sim_camera.GetComponent<Camera>().ScreenPointToRay(pos);

        RaycastHit hit;
        // Mask selecting only the ocean layer, so colliders on other layers cannot stop the ray.
        LayerMask layer_mask = 1 << LayersDefine.BTL_OCEAN;

        if (Physics.Raycast(ray, out hit, float.PositiveInfinity, layer_mask))
        {
            ocean_point = hit.point;
            return true;
        }
        else
        {
            ocean_point = Vector3.zero;
            return false;
        }
    }

    private void CameraReposit()
    {
        // Keeps the current position and rotation and restores only the size saved at first open.
        m_sim_camera.MoveHorizontal(m_sim_camera.transform.position, m_sim_camera.transform.rotation, m_pre_size);
    }


	public void Setup(long user_ship_id,bool is_button = true)
	{
        // Stored first, because the panels' callbacks and the upgrade and browsing handlers read
        // SelectedShipID.
        m_selected_ship_id = user_ship_id;

        SvShipAllData user_ship_data = UserDataManager.Ships[user_ship_id];

        // -1 when no hero is aboard; the hero panel then shows its not-set state.
        long user_hero_id = GetHeroId(user_ship_data);

		m_ship_part.Setup(user_ship_id,OnCloseButton,this,is_button);

		m_hero_part.Setup(user_hero_id,OnCloseButton,this,is_button);

		SetMarqee(user_ship_data.ship_id);

		SetTypeText(user_ship_data.ship_id);

		CameraMove(user_ship_id);
	
		m_set_ui.SetShip(user_ship_data.ship_id,user_ship_data.level);

		// The info root is centred horizontally between the two arrow buttons; its y and z stay
		// unchanged.
		Transform right_trans = m_left_button.transform;
		Transform left_trans = m_right_button.transform;

		Vector3 root_pos = (right_trans.position + left_trans.position) / 2;
		m_ship_info_root.transform.position = new Vector3(root_pos.x,m_ship_info_root.transform.position.y,m_ship_info_root.transform.position.z);

		// is_button false, as for friend ships, hides the upgrade button.
		m_ship_upgrade_button.gameObject.SetActive(is_button);

        if(is_button)
            m_ship_upgrade_button.Setup(user_ship_data.ship_id,user_ship_data.level,OnShipUpgrade);

        CheckCanSetHero(user_ship_id);
	}

    /// <summary>
    /// Ship types returned by SimFunc.CantSetShipList cannot carry a hero: the ship tab is forced
    /// on, and the hero tab button is disabled along with its collider so it cannot be clicked.
    /// </summary>
    private void CheckCanSetHero(long user_ship_id)
    {
        bool can_set_hero = true;

        ClShipData ship_data = DataTableManager.GetData<ClShipData>(UserDataManager.Ships[user_ship_id].ship_id);

        var cant_set_ships = SimFunc.CantSetShipList();

        foreach (var cant_set_ship in cant_set_ships)
        {
            if (ship_data.ship_type == cant_set_ship)
            {
                can_set_hero = false;
                break;
            }
        }

        if (!can_set_hero)
        {
            m_toggle[0].value = true;
            m_hero_button.SetState(UIButtonColor.State.Disabled, true);
            m_hero_button.GetComponent<Collider>().enabled = false;
        }
        else
        {
            m_hero_button.SetState(UIButtonColor.State.Normal, true);
            m_hero_button.GetComponent<Collider>().enabled = true;
        }
    }

    /// <summary>
    /// Scans all heroes for one whose user_ship_id equals the ship's key; if several match, the
    /// last one found wins.
    /// </summary>
    private long GetHeroId(SvShipAllData user_ship_data)
    {
        long user_hero_id = -1;


        foreach (SvUserHeroData user_hero_data in UserDataManager.Heroes.Values)
        {
            if (user_hero_data.user_ship_id == user_ship_data.key)
            {
                user_hero_id = user_hero_data.user_hero_id;
            }
        }

        return user_hero_id;
    }

    /// <summary>
    /// Re-runs Setup for another ship, keeping buttons hidden when the window was opened for a
    /// friend.
    /// </summary>
    public void Resetup(long user_ship_id)
    {
        CheckCanSetHero(user_ship_id);
        Setup(user_ship_id,!m_is_friend);
    }

	private void SetMarqee(int ship_id)
	{
		m_marqee.gameObject.SetActive(true);

		ClShipData data = DataTableManager.GetData<ClShipData>(ship_id);
		string text = DataTableManager.GetText(data.ship_caption_uid);
		m_marqee.SetText(text);
	}



	private void SetTypeText(int ship_id)
	{
		ClShipData data = DataTableManager.GetData<ClShipData>(ship_id);
		m_ship_info_label.SetTagText(DataTableManager.GetText(data.ship_type_text_uid));
	}




    // =============================================
    // コールバック
    // =============================================
	void OnCloseButton(GameObject go)
	{
        // The camera size is restored immediately, while the close animation is still playing.
        CloseWindow();

        CameraReposit();
	}


	/// <summary>
	/// Opens the upgrade confirmation; on a decision the fleet manager upgrades the current ship in
	/// the main sim, and when that completes the window closes and the camera is restored.
	/// </summary>
	void OnShipUpgrade()
	{
		Action comp = () =>
		{
			CloseWindow();
			CameraReposit();
		};

		Action decided = () =>
		{
			if (SimMain.GetSimMain() != null)
			{
				SimMain.GetSimMain().GetFleetSetManager.StartUpgradeUserShip(GetSimShip(SelectedShipID), comp);
			}
		};
		ShipUpgradeInfoWindow.Open(SelectedShipID, decided);
	}

	void OnRightButton(GameObject go)
	{
		ChangeShip(1);
	}


	void OnLeftButton(GameObject go)
	{
		ChangeShip(-1);
	}

	/// <summary>
	/// Finds the current ship's index in the fleet list, steps by value and wraps: with 3 ships, +1
	/// from index 2 gives 3, which exceeds 2 and becomes 0; -1 from index 0 gives -1, which becomes
	/// 2.
	/// </summary>
	void ChangeShip(int value)
	{
		SeManager.PlaySelect();

		var shipList = FleetSetManager.SimShipList.ToArray();

		int index = 0;
		foreach(SimShip sim_ship in shipList)
		{
			if(sim_ship.m_user_ship_id == SelectedShipID)
			{
				break;
			}
			++index;
		}

		int shipCount = shipList.Length - 1;

		index += value;

		if(index < 0)
		{
			index = shipCount;
		}
		else if(index > shipCount)
		{
			index = 0;
		}

		long cSelectedShipID =shipList[index].m_user_ship_id;

		Resetup(cSelectedShipID);
	}


    /// <summary>
    /// Behaves like the close button unless an open or close animation is running.
    /// </summary>
    private void SendMessageBack()
    {
        if(m_is_window_fading)
        {
            return;
        }

        OnCloseButton(null);
    }
}
