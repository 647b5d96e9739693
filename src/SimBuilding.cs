/*
 * Runs one building in the sim view. It loads the building's landmark data, places its floating
 * icon, reacts to taps on the building and on its icon, and drives upgrade timers. The managing
 * class calls Load and then Exec repeatedly, and Exec updates the button UI, the build countdown
 * and the resource icon in that order. Resource buildings alternate between a leave coroutine
 * after collection and an arrive coroutine once more can be collected. The shared flags
 * m_is_disp_icon and m_enable, plus the saved m_coroutine and m_playing_animation, let OnEnable
 * resume that cycle. Upgrades start in StartUpgrade, count down in ExecLandmarkTime and finish in
 * CompleteUpgrade, either by server request or by immediate build; CancelUpgrade can stop one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Derives from SimTapObject and overrides its tap, icon-tap, cancel and placement hooks; m_index
/// and the two-argument Load are inherited from it.
/// </summary>
public class SimBuilding : SimTapObject {

	// 建物強化エフェクト
	const int BUILDING_EFFECT_NUM = 112;

	// 建物番号
	public int m_sim_building_type;
	// シムアイコン
	public SimIcon m_sim_icon;
	// シム建物ボタン管理クラス
	SimBuildingSetUI m_building_set_ui;
	// シム建物管理
	SimBuildingManager m_manager;
	// 建設時間
	public float m_build_time;
	// 開始時間
	public long m_last_build_start_time;
	// 終了時間
	public long m_last_build_end_time;
	// タップアニメーション
	Animation m_tap_animation;
	// タップエフェクト
	public ParticleManager m_tap_effect;
	// ランドマークid
	int m_landmark_id;
	// ランドマークユーザーid
	public long m_landmark_user_id;
	// アイコン表示したかどうか
	bool m_is_disp_icon;
	// 使用できるかどうか
	bool m_enable;
	// プレイして居るアニメーション
	string m_playing_animation;
	/// <summary>
	/// Playback position of m_playing_animation, written every frame while the arrive or leave clip
	/// runs, so OnEnable can replay the clip from the same point.
	/// </summary>
	float m_playing_animation_time;
	// コルーチン
	IEnumerator m_coroutine;
	// 通信クラス
	ConnectBase m_connector = new ConnectBase();

	// 建物強化のエフェクトのindex,uniq
	int m_building_effect_index = -1;
	/// <summary>
	/// Handle pair from the effect manager for the construction effect; -1 in both means none is
	/// live, which ExecLandmarkTime checks before creating or ending one.
	/// </summary>
	int m_building_effect_uniq = -1;

	// Use this for initialization
	void Awake()
	{
		// シム背景前面
		gameObject.layer = 17;
	}

	/// <summary>
	/// Coroutines stop when a GameObject is deactivated, so this restarts the saved iterator and
	/// replays the saved clip at its saved time.
	/// </summary>
	void OnEnable()
	{
		// Without a SimMain instance nothing is resumed, and the saved clip and coroutine stay as
		// they were for a later enable.
		if (null == SimMain.GetSimMain())
		{
			return;
		}

		// アニメーション再生を再開する
		if (!String.IsNullOrEmpty(m_playing_animation))
		{
			this.GetComponent<Animation>().Play(m_playing_animation);
			this.GetComponent<Animation>()[m_playing_animation].time = m_playing_animation_time;
		}

		// コルーチンの再開
		if (null != m_coroutine)
		{
			// Restarting the same IEnumerator continues after its last yield rather than from the
			// top, so an arrive or leave sequence picks up mid-way.
			this.StartCoroutine(m_coroutine);
		}
	}

    /// <summary>
    /// Toggles this building's action buttons: the first tap opens them with sound and tap
    /// animation, and a later tap closes them with the cancel sound.
    /// </summary>
    public override void OnTapEvent()
    {
        // m_building_set_ui doubles as the open flag: null means this tap opens the buttons,
        // non-null means this tap closes them through Cancel.
        if (m_building_set_ui == null)
        {
            m_building_set_ui = SimMain.GetSimMain().GetSimUI.m_building_set_ui;
            // The tutorial lock, select sound and tap animation apply only when the button set
            // accepts this building.
            if (m_building_set_ui.SetActiveButtonObj(this, m_landmark_id, m_landmark_user_id))
            {
                //チュートリアル解放判定
                UIButtonLock_Tutorial unlocker = m_building_set_ui.ActionButton.GetComponentInChildren<UIButtonLock_Tutorial>();
                if(unlocker != null)
                {
                    // Training and Vortex map to their tutorial triggers; every other type gets
                    // None, overwriting whatever trigger the shared action button held before.
                    if (m_sim_building_type == SimBuildingDef.Training) unlocker.unlockTrigger = TutorialIngameDef.SIM_Training;
                    else if (m_sim_building_type == SimBuildingDef.Vortex) unlocker.unlockTrigger = TutorialIngameDef.SIM_JobChange;
                    else unlocker.unlockTrigger = TutorialIngameDef.None;
                    
                    //解放判定ロジックを走らせる
                    unlocker.IsLock();

                    //OnEnableが実行済みだったら、再度実行させる
                    if (m_building_set_ui.ActionButton.activeInHierarchy) { m_building_set_ui.ActionButton.SendMessage("OnEnable"); }
                }

                SeManager.PlaySelect();
                // m_tap_animation is filled by SetTapEffect from the parent object, so
                // SetTapEffect must have run before the first tap.
                m_tap_animation.Play();
            }
        }
        else
        {
            SeManager.PlayCancel();
            // Cancel nulls m_building_set_ui, so the following tap opens the buttons again.
            Cancel();
        }
    }

    /// <summary>
    /// Dispatches an icon tap by building type to a scene change, a window or resource collection;
    /// types without a case only close the building's buttons.
    /// </summary>
    public override void OnIconTapEvent()
    {
        switch (m_sim_building_type)
        {
            case SimBuildingDef.Pub:
                SeManager.PlaySelect();
                ChangeScene();
                break;

            case SimBuildingDef.HeroList:
                SimMain.GetSimMain().GetSimUI.m_hero_list.OpenWindow();
                break;

            case SimBuildingDef.Training:
                SeManager.PlaySelect();
                SimMain.ChangeSceneFromSim("compose", SceneManager.Type.Object, false, false, false, true, true, ComposeAssets.GetPaths());
                break;
                
            case SimBuildingDef.Vortex:
                SimMain.ChangeSceneFromSim("vortex_map", SceneManager.Type.Object, true);
                break;

            // Each resource building passes its own ResourceType: SilverResource collects BRONZE,
            // GoldResource SILVER, PointResource RECYCLE_MATERIAL and PlayerPointResource
            // PLAYER_PT; OnTapResourceShip picks its message and flying label from that value.
            case SimBuildingDef.SilverResource:	    // 銀貨
                OnTapResourceShip((int)ResourceType.BRONZE);
                break;

            case SimBuildingDef.GoldResource:		// 金貨
                OnTapResourceShip((int)ResourceType.SILVER);
                break;

            case SimBuildingDef.PointResource:		// PT
                OnTapResourceShip((int)ResourceType.RECYCLE_MATERIAL);
                break;

            case SimBuildingDef.PlayerPointResource:// StPt
                OnTapResourceShip((int)ResourceType.PLAYER_PT);
                break;

            case SimBuildingDef.Dockyard:
                SeManager.PlaySelect();
                SimMain.ChangeSceneFromSim(SceneUtil.GetSceneChangeParam(Scene.dockyard));
                break;

            case SimBuildingDef.InformationCenter:
                InfoWindow.Open(null);
                break;

            case SimBuildingDef.RestHouse:
                SimMain.GetSimMain().GetSimUI.m_hero_list_new_rest.OpenWindow();
                break;

            case SimBuildingDef.Investigator:
                ScoutListWindow window = ScoutListWindow.Create();
                window.OpenWindow();
                break;
				
            case SimBuildingDef.CharacterRanking:
                CharacterRankingWindow.CreateAndOpen();
                break;
                
            // 交換所
            case SimBuildingDef.ExchangeStore:
                // Always opens the exchange store on the NOMAL tab.
                ExchangeStoreUI.Tab eType = ExchangeStoreUI.Tab.NOMAL;
                ExchangeStoreUtil.ChangeScene(eType);
                break;

            default:
                Cancel();
                break;
        }
    }

	/// <summary>
	/// Collects one resource. In order, it computes the amount, returns early on zero, sizes the
	/// tap effect, removes the icon (which starts the ship leaving), plays the HUD effect and
	/// spawns the amount label.
	/// </summary>
	void OnTapResourceShip(int resource_type)
	{
		// キャンペーンタイプ(タップ回数).				
		bool is_campaign = CampaignUtil.IsCampaignValid(CampaignTypeDef.SIM_RESOURCE_SHIP_RATE);

		// キャンペーンチェック.
		SvCampaignData campaign;
		// The multiplier defaults to 1 and is replaced by the campaign's param1 only when
		// HasCampaign finds one; is_campaign above only marks the label.
		int camp_tap = 1;
		// SIM施設への移動キャンペーン.
		if( CampaignUtil.HasCampaign(out campaign, CampaignTypeDef.SIM_RESOURCE_SHIP_RATE, 0, 0, 0) == true ) 
		{
			camp_tap = campaign.param1;
		}

		// キャンペーン中は 回収できる量を変動させる
		int num = SimFunc.CorrectUserResource(resource_type, camp_tap);
		// show_num keeps the amount before the clamp below, so the label shows the full number
		// while only the effect length is capped.
		int show_num = num;

		// 回収数は「キャンペーン考慮前」量から判断するように変更
		if (num == 0 && TutorialManager.IsIngameTutorialPlaying(TutorialIngameDef.MAP_EarnResource) == false)
		{
			// A zero amount outside the earn-resource tutorial ends the tap; only BRONZE and
			// SILVER show a message, and the point types return silently. During that tutorial a
			// zero amount carries on to the effect and label.
			switch ((ResourceType)resource_type)
			{
				case ResourceType.BRONZE: // 銀貨消費
					SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("LANDMARK_ERROR_NO_MORE_COLLECT_GOLD"));
					break;

				case ResourceType.SILVER: // 金貨消費
					SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("LANDMARK_ERROR_NO_MORE_COLLECT_FOOD"));
					break;

				default:
					break;
			}
			return;
		}

		// 演出に使用する秒数を、元の比率から変更する(Effを表示しないまでも値取得は行いたい為)
		int per_hour = UserDataManager.Products[resource_type].per_hour;
		// Caps the effect length at two hours of output. Example: per_hour 100 and num 250 clamp
		// to 200, giving 200/100 + 0.3 = 2.3 s; num 50 gives 0.8 s.
		if( num > (per_hour * 2)) num = per_hour * 2;
		float time = (float)num / (float)per_hour + 0.3f;

		// Only SilverResource and GoldResource get a tap effect from SetTapEffect; other types
		// hold null and skip it.
		if (m_tap_effect != null)
            // 時間変更時にこの関数内で時間管理部分を計算しなおすように変更
			m_tap_effect.StartWithDuraration(time);
		
		// ResetIcon removes the icon and, for SilverResource and GoldResource, starts
		// ResourceShipLeave, which hides the ship and clears m_enable.
		ResetIcon();

		SingletonBase<UIPlayerParameter>.Instance.PlayResourceEffect(resource_type);

		// Maps the ResourceType to the label's RESOURCE_TYPE; BRONZE and any unlisted value fall
		// to GOLD.
		RESOURCE_TYPE fly_type = RESOURCE_TYPE.GOLD;
		switch ((ResourceType)resource_type)
		{
		case ResourceType.BRONZE:	// 銀貨取得
		default:
			fly_type = RESOURCE_TYPE.GOLD;
			break;

		case ResourceType.SILVER:	// 金貨取得
			fly_type = RESOURCE_TYPE.FOOD;
			break;

		case ResourceType.RECYCLE_MATERIAL:	// PtとStPt取得
		case ResourceType.PLAYER_PT:
			fly_type = RESOURCE_TYPE.CP;
			break;
		}

		CollectResourceValueLabel.Create(fly_type, show_num, this.gameObject, Vector3.zero, is_campaign);
	}

	/// <summary>
	/// Pub icon path: ground objects are released from the sim ground before switching to the gacha
	/// scene.
	/// </summary>
	void ChangeScene()
	{
		SimGround.UnmanageObject();
		SimMain.ChangeSceneFromSim("gacha", SceneManager.Type.Object, false, true);
	}

	/// <summary>
	/// Closes this building's buttons and clears the reference that OnTapEvent and Exec test; does
	/// nothing when no buttons are open.
	/// </summary>
	public override void Cancel()
	{
		if (m_building_set_ui != null)
		{
			m_building_set_ui.SetActiveButtonObj(null, 0);
			m_building_set_ui = null;
		}
	}

	/// <summary>
	/// Placement is always accepted for this object.
	/// </summary>
	public override bool IsSetOK()
	{
		return true;
	}

	// データロード
	public void Load(int index, int type, int id, long user_id, SimBuildingManager manager)
	{
		// The base-class load as an OBJECT tap target at this index runs first, then the
		// per-instance state below is reset to defaults.
		Load(TAP_OBJ_TYPE.OBJECT, index);

		m_enable = true;
		m_landmark_id = id;
		m_landmark_user_id = user_id;
		m_index = index;
		m_manager = manager;
		m_sim_building_type = type;
		m_is_disp_icon = false;
		m_playing_animation = String.Empty;
		// Clearing the saved clip and coroutine keeps OnEnable from resuming anything left from
		// earlier state.
		m_coroutine = null;

		if (this.GetComponent<Animation>() != null)
		{
			this.GetComponent<Animation>().Stop();
		}

		// アイコンセット
		SetIcon();
		
		// 建設エフェクト用動的効果変数を初期化
		m_building_effect_index = -1;
		// -1 marks no construction effect, so ExecLandmarkTime creates a fresh one if a build is
		// running.
		m_building_effect_uniq  = -1;
		// 建設中かチェック
		SvLandmarkAllData land_data = UserDataManager.Landmarks[m_landmark_user_id];
		// is_building == 1 marks an upgrade in progress for this landmark.
		if (land_data.is_building == 1)
		{
			// In the friend view only the construction effect is shown, through FriendSimMain; no
			// times are copied and LoadBuildTime is not called, so no countdown or completion
			// request comes from here.
			if( FriendSimMain.GetFriendSimMain != null )
			{
                FriendSimMain.GetFriendSimMain.GetEffectManager.SetEffect(ref m_building_effect_index,
                    ref m_building_effect_uniq, BUILDING_EFFECT_NUM, this.transform.position, 0.0f, false);
			}
			else
			{
				// For the player's own base the server times are copied and LoadBuildTime derives
				// the remaining seconds, or requests completion if the end time has passed.
				m_last_build_start_time = land_data.last_build_start_time;
				m_last_build_end_time = land_data.last_build_end_time;
				LoadBuildTime();
			}
		}

		// 個別テクスチャ設定
		LoadSpecialTexture(type, (FriendSimMain.GetFriendSimMain != null));
	}

	// テクスチャロード
	void LoadSpecialTexture(int sim_building_type, bool is_friend)
	{

		// Only building type 9 has a special texture; its file name comes from SimTimeZone for the
		// current agito model.
		switch (sim_building_type)
		{
			case 9:	// 温泉
			{
				MeshRenderer[] mesh_rend_array = this.transform.GetComponentsInChildren<MeshRenderer>();
				if( mesh_rend_array != null )
				{
					SvAgitoModel agito = SimTimeZone.GetCurrentAgito();
					string texture_path = "Assets/Download/Models/Sim/Texture/" + SimTimeZone.GetHotspring( agito );

					if( !String.IsNullOrEmpty( texture_path ) )
					{
						// Loading runs as a coroutine because the asset bundle can take several
						// frames to finish.
						this.StartCoroutine( _LoadSpecialTexture( mesh_rend_array, texture_path, is_friend ) );
					}
				}
			}
			break;
		}
	}

	/// <summary>
	/// Waits for the asset bundle only when LoadFile returns true, registers the path in the
	/// manager's own or friend list, then loads the texture and sets it as main texture on every
	/// child MeshRenderer.
	/// </summary>
	IEnumerator _LoadSpecialTexture( MeshRenderer[] mesh, string path, bool is_friend )
	{
		if (AssetBundleManager.LoadFile(path))
		{
			while (!AssetBundleManager.IsDone)
			{
				yield return null;
			}
		}
		
		if (is_friend) SimBuildingManager.AddAssetBundleLoadTargetPaths_Friend(path);
		else SimBuildingManager.AddAssetBundleLoadTargetPaths(path);

		Texture tex = (Texture)ResourceLoader.Load(path);

		foreach( MeshRenderer m in mesh )
		{
			m.material.mainTexture = tex;
		}
	}

	// アイコン設定
	void SetIcon()
	{
		// The friend scene shows no icons, so all per-type setup is skipped there, including
		// resource ship visibility.
		if( SceneManager.CurrentScene.name == "sim_friend" )
		{
			return;
		}

		ClLandmarkData landmark_data = DataTableManager.GetData<ClLandmarkData>(m_landmark_id);

		// Default offsets of 10 and 0 apply when the landmark table has no row for m_landmark_id.
		float icon_height = 10.0f;
		float icon_left = 0.0f;

		if (landmark_data != null)
		{
			icon_height = (float)landmark_data.icon_height;
			icon_left = (float)landmark_data.icon_left;
		}

		// タイプにより違うアイコンをセットする
		switch (m_sim_building_type)
		{
			case SimBuildingDef.SilverResource://銀貨取得アイコン
				// Resource buildings are visible only while something can be collected. A positive
				// UpdateUserResource value shows the icon, idle clip, collider, renderers and name
				// tag; zero or less hides them all and clears m_enable.
				if (SimFunc.UpdateUserResource(SimFunc.SILVER_RESOURCE) > 0)
				{
					m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(SIM_RESOURCE_ICON_TYPE.GOLD, gameObject, icon_height, icon_left);

					GetComponent<Animation>().Play("resourceship_idle");
					m_playing_animation = "resourceship_idle";
					m_is_disp_icon = true;
					m_enable = true;
					GetComponent<Collider>().enabled = true;
					MeshRenderer[] mesh_rend_array = this.transform.GetComponentsInChildren<MeshRenderer>();
					foreach (MeshRenderer mr in mesh_rend_array)
					{
						mr.enabled = true;
					}

					SimBuildingNameTagManager3D.Instance.SetActive(m_landmark_id, true);
				}
				else
				{
					m_enable = false;
					GetComponent<Collider>().enabled = false;
					MeshRenderer[] mesh_rend_array = this.transform.GetComponentsInChildren<MeshRenderer>();
					foreach (MeshRenderer mr in mesh_rend_array)
					{
						mr.enabled = false;
					}

					SimBuildingNameTagManager3D.Instance.SetActive(m_landmark_id, false);
				}
				break;

			case SimBuildingDef.GoldResource://金貨取得アイコン
				// Same as SilverResource, but with GOLD_RESOURCE and the FOOD icon.
				if (SimFunc.UpdateUserResource(SimFunc.GOLD_RESOURCE) > 0)
				{
					m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(SIM_RESOURCE_ICON_TYPE.FOOD, gameObject, icon_height, icon_left);

					GetComponent<Animation>().Play("resourceship_idle");
					m_playing_animation = "resourceship_idle";
					m_is_disp_icon = true;
					m_enable = true;
					GetComponent<Collider>().enabled = true;
					MeshRenderer[] mesh_rend_array = this.transform.GetComponentsInChildren<MeshRenderer>();
					foreach (MeshRenderer mr in mesh_rend_array)
					{
						mr.enabled = true;
					}

					SimBuildingNameTagManager3D.Instance.SetActive(m_landmark_id, true);
				}
				else
				{
					// 何もとれるものがないなら非アクティブ化
					m_enable = false;
					GetComponent<Collider>().enabled = false;
					MeshRenderer[] mesh_rend_array = this.transform.GetComponentsInChildren<MeshRenderer>();
					foreach (MeshRenderer mr in mesh_rend_array)
					{
						mr.enabled = false;
					}
					SimBuildingNameTagManager3D.Instance.SetActive(m_landmark_id, false);
				}
				break;

			case SimBuildingDef.Pub://居酒屋アイコン
				m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(SIM_ICON_TYPE.PUB, gameObject, icon_height, icon_left);
				m_is_disp_icon = true;
				break;

			case SimBuildingDef.HeroList://ユニット一覧アイコン
				m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(SIM_ICON_TYPE.HERO_LIST, gameObject, icon_height, icon_left);
				m_is_disp_icon = true;
				break;

			case SimBuildingDef.Vortex:
				m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(SIM_ICON_TYPE.VORTEX, gameObject, icon_height, icon_left);
                // Vortex and Training icons carry a tutorial lock whose trigger is set and
                // evaluated at once; the component is used without a null check, so the icon
                // prefab needs it.
                UIButtonLock_Tutorial unlocker0 = m_sim_icon.gameObject.GetComponentInChildren<UIButtonLock_Tutorial>();
                unlocker0.unlockTrigger = TutorialIngameDef.SIM_JobChange;
                unlocker0.IsLock();
				m_is_disp_icon = true;
				break;

			case SimBuildingDef.Training://研究所アイコン
				m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(SIM_ICON_TYPE.TRAINING, gameObject, icon_height, icon_left);
                UIButtonLock_Tutorial unlocker1 = m_sim_icon.gameObject.GetComponentInChildren<UIButtonLock_Tutorial>();
                unlocker1.unlockTrigger = TutorialIngameDef.SIM_Training;
                unlocker1.IsLock();
				m_is_disp_icon = true;
				break;

			case SimBuildingDef.Dockyard://造船所アイコン
				m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(SIM_ICON_TYPE.DOCKYARD, gameObject, icon_height, icon_left);
				m_is_disp_icon = true;
				break;

			case SimBuildingDef.InformationCenter://案内所アイコン
				m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(SIM_ICON_TYPE.INFO, gameObject, icon_height, icon_left);
				m_is_disp_icon = true;
				break;

			case SimBuildingDef.RestHouse: // 待機所アイコン
				m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(SIM_ICON_TYPE.REST_HOUSE, gameObject, icon_height, icon_left);
				m_is_disp_icon = true;
				break;

            case SimBuildingDef.Investigator:
                m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(SIM_ICON_TYPE.GUILLOTINE, gameObject, icon_height, icon_left);
                m_is_disp_icon = true;
                break;

            case SimBuildingDef.CharacterRanking:
                m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(SIM_ICON_TYPE.RANKING, gameObject, icon_height, icon_left);
                m_is_disp_icon = true;
                break;
                
            // 交換所
            case SimBuildingDef.ExchangeStore:
                m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(SIM_ICON_TYPE.EXCHANGE_STORE, gameObject, icon_height, icon_left);
                m_is_disp_icon = true;
                break;

			// Other types get no icon here; StrangeResource and StrangePointResource receive
			// theirs later from ExecResourceIcon.
			default:
				break;
		}
	}

	// タップエフェクト設定
	public void SetTapEffect()
	{		
		// Only the two resource buildings get a particle effect, and every other type sets
		// m_tap_effect to null, which OnTapResourceShip checks; the tap animation is taken from
		// the parent object afterwards.
		switch (m_sim_building_type)
		{
			case SimBuildingDef.SilverResource:	// 銀貨取得者の太鼓
				m_tap_effect = LoadEffect("eff_collect_coin_homeport");
				break;

			case SimBuildingDef.GoldResource:	// 金貨取得者の太鼓
				m_tap_effect = LoadEffect("eff_collect_food_homeport");
				break;

			default:
				m_tap_effect = null;
				break;
		}

		// アニメーションを取得
		m_tap_animation = transform.parent.gameObject.GetComponent<Animation>();
	}

	// エフェクトのロード
	ParticleManager LoadEffect(string effect_name)
	{
		// Instantiates the effect prefab, parents it to this building with identity local
		// position, rotation and scale, and returns its ParticleManager.
		UnityEngine.Object obj = ResourceLoader.Load("Assets/Download/Prefabs/Effects/" + effect_name + ".prefab");
		GameObject effect_obj = SceneManager.Instantiate(obj) as GameObject;

		Transform tf = effect_obj.transform;
		tf.parent = gameObject.transform;
		tf.localPosition = Vector3.zero;
		tf.localRotation = Quaternion.identity;
		tf.localScale = Vector3.one;

		return effect_obj.GetComponent<ParticleManager>();
	}

	// アイコンをなくす
	public void ResetIcon()
	{
		// Removes the icon for the listed types. Resource ships also start ResourceShipLeave, kept
		// in m_coroutine so OnEnable can restart it. Vortex, InformationCenter, CharacterRanking
		// and ExchangeStore keep their icons.
		switch (m_sim_building_type)
		{
			case SimBuildingDef.Pub:
			case SimBuildingDef.HeroList:
			case SimBuildingDef.Training:
			case SimBuildingDef.StrangeResource:
			case SimBuildingDef.StrangePointResource:
			case SimBuildingDef.Dockyard:
			case SimBuildingDef.RestHouse:
            case SimBuildingDef.Investigator:
				SimMain.GetSimMain().GetIconManager.ResetIcon(gameObject);
				m_sim_icon = null;
				m_is_disp_icon = false;
				break;

			case SimBuildingDef.SilverResource:
			case SimBuildingDef.GoldResource:
				SimMain.GetSimMain().GetIconManager.ResetIcon(gameObject);
				m_sim_icon = null;
				m_is_disp_icon = false;
				m_coroutine = ResourceShipLeave();
				StartCoroutine(m_coroutine);
				break;
		}
	}

	// 管理クラスからの初期化
	public void Init()
	{
	}

	// 管理クラスからの実行処理
	public void Exec()
	{
		// Inactive buildings skip all per-frame work, since coroutines cannot be started on an
		// inactive object.
		if (!gameObject.activeInHierarchy)
		{
			return;
		}

		if (m_building_set_ui != null)
		{
			m_building_set_ui.ExecButtonObj();
		}
		
		// Runs after the button UI update: the build countdown first, then the resource icon
		// check.
		ExecLandmarkTime();
		ExecResourceIcon();
	}

	// リソース取得関係のアイコン更新
	public void ExecResourceIcon()
	{
		// Decides whether a hidden resource icon should come back. m_is_disp_icon is set before
		// the arrival coroutine runs, so the check fires once per leave/arrive cycle rather than
		// every frame.
		switch (m_sim_building_type)
		{
			case SimBuildingDef.SilverResource://銀貨の取得アイコン最新チェック

				if (m_is_disp_icon == false &&
					SimFunc.UpdateUserResource(SimFunc.SILVER_RESOURCE) > 0)
				{
					m_is_disp_icon = true;
					m_coroutine = ResourceShipArrive(SIM_RESOURCE_ICON_TYPE.GOLD, 0.0f);
					StartCoroutine(m_coroutine);
				}
				break;

			case SimBuildingDef.GoldResource://金貨の取得アイコン最新チェック

				if (m_is_disp_icon == false &&
					SimFunc.UpdateUserResource(SimFunc.GOLD_RESOURCE) > 0)
				{
					m_is_disp_icon = true;
					// GoldResource waits 0.5 s longer than SilverResource before its ship arrives.
					m_coroutine = ResourceShipArrive(SIM_RESOURCE_ICON_TYPE.FOOD, 0.5f);
					StartCoroutine(m_coroutine);
				}
				break;

			case SimBuildingDef.StrangeResource://名称未定の取得アイコン最新チェック

				if (m_is_disp_icon == false &&
					SimFunc.UpdateUserResource(SimFunc.STRANGE_RESOURCE) > 0)
				{
					// Strange resource types have no ship animation; the GEM icon is placed
					// directly with the table offsets or the 10/0 defaults.
					ClLandmarkData landmark_data = DataTableManager.GetData<ClLandmarkData>(m_landmark_id);

					float icon_height = 10.0f;
					float icon_left = 0.0f;

					if (landmark_data != null)
					{
						icon_height = (float)landmark_data.icon_height;
						icon_left = (float)landmark_data.icon_left;
					}

					m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(SIM_RESOURCE_ICON_TYPE.GEM, gameObject, icon_height, icon_left);
					m_is_disp_icon = true;
				}
				break;

			case SimBuildingDef.StrangePointResource://名称未定害取得アイコン最新チェック

				if (m_is_disp_icon == false &&
					SimFunc.UpdateUserResource(SimFunc.STRANGE_POINT_RESOURCE) > 0)
				{
					ClLandmarkData landmark_data = DataTableManager.GetData<ClLandmarkData>(m_landmark_id);

					float icon_height = 10.0f;
					float icon_left = 0.0f;

					if (landmark_data != null)
					{
						icon_height = (float)landmark_data.icon_height;
						icon_left = (float)landmark_data.icon_left;
					}

					m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(SIM_RESOURCE_ICON_TYPE.GEM, gameObject, icon_height, icon_left);
					m_is_disp_icon = true;
				}
				break;
		}
	}

	// リソース取得建物の資源船の到着動作
	IEnumerator ResourceShipArrive(SIM_RESOURCE_ICON_TYPE icon_type, float delay)
	{
		// The collider stays off for the whole arrival, so the ship cannot be tapped
		// mid-animation.
		GetComponent<Collider>().enabled = false;

		// Waits for a running leave clip to end first, so the two clips never overlap.
		while (GetComponent<Animation>().IsPlaying("resourceship_move"))
		{
			yield return null;
		}

		yield return new WaitForSeconds(delay);

		m_enable = true;
		MeshRenderer[] mesh_rend_array = this.transform.GetComponentsInChildren<MeshRenderer>();

		foreach (MeshRenderer mr in mesh_rend_array)
		{
			mr.enabled = true;
		}

		GetComponent<Animation>().Play("resourceship_arrive");
		m_playing_animation = "resourceship_arrive";

		// Saves the playback time each frame for OnEnable and stops once the arrive clip ends.
		while (GetComponent<Animation>().isPlaying)
		{
			m_playing_animation_time = GetComponent<Animation>()[m_playing_animation].time;
			yield return null;
		}

		GetComponent<Collider>().enabled = true;

		GetComponent<Animation>().Play("resourceship_idle");
		m_playing_animation = "resourceship_idle";

		ClLandmarkData landmark_data = DataTableManager.GetData<ClLandmarkData>(m_landmark_id);

		float icon_height = 10.0f;
		float icon_left = 0.0f;

		if (landmark_data != null)
		{
			icon_height = (float)landmark_data.icon_height;
			icon_left = (float)landmark_data.icon_left;
		}
		
		SimMain main = SimMain.GetSimMain();
		// When main does not convert to true, the icon and name tag are skipped, but the idle clip
		// and collider stay on.
		if( !!main )
		{
			m_sim_icon = main.GetIconManager.SetIcon(icon_type, gameObject, icon_height, icon_left);
			SimBuildingNameTagManager3D.Instance.SetActive(m_landmark_id, true);
		}

		// Clearing m_coroutine tells OnEnable there is nothing left to resume.
		m_coroutine = null;
	}
	// リソース取得建物の資源船の去った後動作
	IEnumerator ResourceShipLeave()
	{
		// Blocks taps and hides the name tag, then plays the departure clip and records its time
		// for OnEnable.
		GetComponent<Collider>().enabled = false;

		SimBuildingNameTagManager3D.Instance.SetActive(m_landmark_id, false);

		GetComponent<Animation>().Play("resourceship_move");
		m_playing_animation = "resourceship_move";

		while (GetComponent<Animation>().isPlaying)
		{
			m_playing_animation_time = GetComponent<Animation>()[m_playing_animation].time;
			yield return null;
		}

		// The clip name is cleared so OnEnable does not replay the finished move clip.
		m_playing_animation = String.Empty;

		MeshRenderer[] mesh_rend_array = this.transform.GetComponentsInChildren<MeshRenderer>();

		foreach (MeshRenderer mr in mesh_rend_array)
		{
			mr.enabled = false;
		}

		// トリッキーですが、ここで使えなくしないと、タップイベントによって効果が2倍になってしまうので、
		// 入っておいて下さい。
		m_enable = false;
		// With m_enable false, ExecLandmarkTime also takes its disabled branch and ends any
		// construction effect still held.
		m_coroutine = null;
	}

	// 建設開始
	public void StartUpgrade()
	{
		// Starts an upgrade locally. m_build_time becomes the level's total time, and a value
		// above zero makes ExecLandmarkTime start the effect and countdown on the next Exec.
		SeManager.PlaySE("SIM_03");

		SvLandmarkData landmark_data = BaseDataManager.GetBaseData().landmarkList[m_landmark_id];
		SvLandmarkAllData land_data = UserDataManager.Landmarks[m_landmark_user_id];
		// Indexes level data by the current level, the same entry CancelUpgrade reads for its
		// refund.
		m_build_time = landmark_data.level[land_data.level].time;
		m_last_build_start_time = land_data.last_build_start_time;
		m_last_build_end_time = land_data.last_build_end_time;
	}

	// 建設時間の実行
	void ExecLandmarkTime()
	{
		// 経過時間
		TimeSpan diff_time = TimeUtil.GetDateTime(m_last_build_end_time) - TimeUtil.Now;
		// diff_time is end minus now, so a positive value means seconds remain; an end time 30 s
		// ahead gives TotalSeconds 30.
		if (m_enable)
		{
			if (m_build_time > 0.0f)
			{
				// The effect is created only while no handle is held.
				if (m_building_effect_index == -1 &&
					m_building_effect_uniq == -1)
				{
                    SimMain.GetSimMain().GetEffectManager.SetEffect(ref m_building_effect_index, 
                        ref m_building_effect_uniq, BUILDING_EFFECT_NUM, transform.position, 0.0f, false);
                }

                if (diff_time.TotalSeconds > 0)
                {
                    // From here m_build_time holds the remaining seconds, not the total; the gauge
                    // gets the level's total and this remaining value.
                    this.m_build_time = (float)diff_time.TotalSeconds;

                    SvLandmarkData landmark_data = BaseDataManager.GetBaseData().landmarkList[m_landmark_id];
                    // If the landmark is no longer in UserDataManager, the frame ends before the
                    // gauge and effect position are updated.
                    if( !UserDataManager.Landmarks.ContainsKey(m_landmark_user_id) )
                    {
                        return ;
                    }
                    SvLandmarkAllData land_data = UserDataManager.Landmarks[m_landmark_user_id];
                    SimMain.GetSimMain().GetSimUI.m_sim_build_product.SetBuildGauge(
                        gameObject, landmark_data.level[land_data.level].time, this.m_build_time);

                    SimMain.GetSimMain().GetEffectManager.SetPos(BUILDING_EFFECT_NUM,
                        m_building_effect_index, m_building_effect_uniq, this.transform.position);
                }
                else
                {
                    // Zeroing m_build_time before the request makes the outer check false on later
                    // frames, so only one completion request is sent; the callback calls
                    // CompleteUpgrade without reading its flag.
                    m_build_time = 0;
                    SimMain.GetSimMain().GetSimUI.m_sim_build_product.SetBuildGauge(gameObject, 0, 0);

                    m_connector.Request(
                        req: GameGetUserLandmarkRequest.Create(m_landmark_user_id),
                        dlgt: (b, resp) => CompleteUpgrade());
                }
            }
        }
        else
        {
            // When disabled, a live construction effect is ended with 0.2 passed as its end time,
            // the gauge is cleared and the handles return to -1.
            if (m_building_effect_index != -1 &&
                m_building_effect_uniq != -1)
            {
                SimMain.GetSimMain().GetSimUI.m_sim_build_product.SetBuildGauge(gameObject, 0, 0);
                SimMain.GetSimMain().GetEffectManager.EndEffect(BUILDING_EFFECT_NUM,
                    m_building_effect_index, m_building_effect_uniq, 0.2f);
                m_building_effect_index = -1;
                m_building_effect_uniq = -1;
            }
        }
    }

    // 建設時間のロード
    void LoadBuildTime()
    {
        // 経過時間
        TimeSpan diff_time = TimeUtil.GetDateTime(m_last_build_end_time) - TimeUtil.Now;
        // Applies the same remaining-time rule as ExecLandmarkTime once, at Load, without touching
        // the effect or gauge.
        if (diff_time.TotalSeconds > 0)
        {
            this.m_build_time = (float)diff_time.TotalSeconds;
        }
        else
        {
            m_build_time = 0;
            SvLandmarkAllData land_data = UserDataManager.Landmarks[m_landmark_user_id];
            // The request is sent only while the local record still marks the landmark as
            // building.
            if (land_data.is_building == 1)
            {
                // 通信直前にm_build_timeが0であることだけを確認します 他の項目のチェックはサーバアクセスに任せます
                m_connector.Request(
                    req: GameGetUserLandmarkRequest.Create(m_landmark_user_id),
                    dlgt: (b, resp) => CompleteUpgrade());
            }
        }
    }

    // 建設完了
    void CompleteUpgrade()
    {
        // Disables taps while the manager's LevelUp coroutine runs for this index and landmark.
        GetComponent<Collider>().enabled = false;
        SvLandmarkAllData land_data = UserDataManager.Landmarks[m_landmark_user_id];
        // The local record gains one level and loses its building mark, so later Load and
        // LoadBuildTime calls request nothing for this build.
        land_data.level++;
        land_data.is_building = 0;
        StartCoroutine(m_manager.LevelUp(m_index, m_landmark_user_id));		// 建物設置
        SeManager.PlaySE("SIM_04");

        // SFXによる終了SE
        SeManager.PlayJingle("ME_03", false);

        // Ends the construction effect and resets its handles, then plays a one-shot effect and
        // the level-up animation on the parent.
        SimMain.GetSimMain().GetEffectManager.EndEffect(BUILDING_EFFECT_NUM,
            m_building_effect_index, m_building_effect_uniq, 0.2f);
        m_building_effect_index = -1;
        m_building_effect_uniq = -1;
        SimMain.GetSimMain().GetEffectManager.SetEffectOneshot(49,
            this.transform.position, 0.0f);
        SimLevelUpAnimation.Create(transform.parent.gameObject, Vector3.zero);

        // Closes any open buttons the same way Cancel does.
        if (m_building_set_ui != null)
        {
            m_building_set_ui.SetActiveButtonObj(null, 0);
            m_building_set_ui = null;
        }
    }

    // 建設キャンセル
    public void CancelUpgrade()
    {
        // Asks for confirmation; only a YES reply with time still remaining cancels the build.
        DialogMessage.Open(DIALOG_KIND.UPGRADE_QUIET, null, rep =>
        {
            if (rep == WindowResponse.Reply.YES)
            {
                if ( m_build_time > 0 )
                {
                    // 通信直後のみ、m_build_timeを見るようにしないと、通信中も処理を走らせるようになってしまう。
                    SimMain.GetSimMain().m_sim_com.CancelUserLandmark(m_landmark_user_id);

                    SvLandmarkData landmark_data = BaseDataManager.GetBaseData().landmarkList[m_landmark_id];
                    SvLandmarkAllData land_data = UserDataManager.Landmarks[m_landmark_user_id];
                    SvLandmarkLevelData level_data = landmark_data.level[land_data.level];
                    // 建設エフェクトの終了処理
                    SimMain.GetSimMain().GetEffectManager.EndEffect(BUILDING_EFFECT_NUM,
                        m_building_effect_index, m_building_effect_uniq, 0.2f);
                    m_building_effect_index = -1;
                    m_building_effect_uniq = -1;

                    if (level_data != null)
                    {
                        // Refunds half the level's gold cost by integer division, so a cost of 301
                        // returns 150.
                        UserDataManager.Param.gold += level_data.gold / 2;
                    }

                    // Clears the time, the building flag and the gauge locally; with m_build_time
                    // at 0, ExecLandmarkTime stops counting.
                    this.m_build_time = 0;
                    land_data.is_building = 0;
                    SimMain.GetSimMain().GetSimUI.m_sim_build_product.SetBuildGauge(gameObject, 0, 0);
                }
            }
        } );
    }
    
    // 即完了要求
    public void BuildImmediate()
    {
        // The jewel cost is converted from the remaining seconds. The consume call gets those
        // seconds truncated to int (12.7 becomes 12), and the server request carries the jewel
        // count.
        int jewel = ResourceConsumeManager.GetExchangeResult(ExchangeType.TIME, m_build_time);

        ResourceConsumeManager.Consume(
            ConsumeType.Time,
            (int)m_build_time,
            b => { }, true,
            GameImmediateBuildUserLandmarkRequest.Create(m_landmark_user_id, jewel),
            CallbackImmediateBuild);
    }

    /// <summary>
    /// Only success finishes the build: time and gauge are cleared, then CompleteUpgrade runs; on
    /// failure the countdown carries on unchanged.
    /// </summary>
    void CallbackImmediateBuild(bool success, ServerWebResponse response)
    {
        if (success)
        {
            m_build_time = 0;
            SimMain.GetSimMain().GetSimUI.m_sim_build_product.SetBuildGauge(gameObject, 0, 0);
            CompleteUpgrade();
        }
    }
}
