/*
 * Shows a small popup with a name, a flavor text, a stats line and a copy of the icon, for a ship,
 * hero or ship-object icon. Create builds the window hidden and without a close button. Open
 * dispatches on the icon type to OpenShip, OpenHero or OpenShipObj. Each of these makes a new
 * icon, binds it through SetData, positions the window and activates it. OnDisable destroys that
 * icon, so every Close also frees it. OpenRTS is a variant with a fade background, and clicking
 * the background destroys the whole window.
 */
using UnityEngine;

/// <summary>
/// アイコンの簡易情報を表示するウィンドウ
/// </summary>
public class SimpleInfoWindow : TouchInfoFrameBase
{
	//アイコンを表示するノード
	[SerializeField]
	protected Transform m_icon_node;

	//船の名前表示
	[SerializeField]
	protected UILabel m_name;

	//船のレベル
	[SerializeField]
	protected UILabel m_level;

	[SerializeField]
	protected UICustomLabel m_flavor;

	[SerializeField]
	protected GameObject m_root;

	[SerializeField]
	protected GameObject m_fade_obj;

	[SerializeField]
	protected GameObject m_close_button;

	//実体化したアイコン
	private GameObject m_icon;

	public static SimpleInfoWindow Create()
	{
		GameObject obj = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Common/simple_info_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
		UIManager.Unmanage(obj);
		SimpleInfoWindow window = obj.GetComponent<SimpleInfoWindow>();
		obj.SetActive(false);

		// A null action hides the close button, so a window made here has none until
		// SetCloseButton is called with an action.
		window.SetCloseButton(null);

		return window;
	}

	/// <summary>
	/// パネルの深さを設定するメソッド.
	/// </summary>
	/// <param name="depth">Depth.</param>
	public void SetPanelDepth(int depth)
	{
		UIPanel panel = this.gameObject.GetComponent<UIPanel>();

		panel.depth = depth;
	}

	/// <summary>
	/// アイコンから情報ウィンドウを開く
	/// </summary>
	public override void Open(IconBase target_icon)
	{
		// Removes the handler a previous hero may have set, so it can't move the window for this
		// icon.
		m_flavor.onChange = null;

		// An icon of any other type opens nothing and leaves the window hidden.
		if (target_icon.IconType == IconType.Ship)
		{
			this.OpenShip(((ShipIcon)target_icon).m_sv_ship_all_data, target_icon.gameObject);
		}
		else if (target_icon.IconType == IconType.Hero)
		{
			var hero_icon = (HeroIcon)target_icon;
			this.OpenHero(hero_icon.UserData, hero_icon.Awoken, target_icon.gameObject,hero_icon.IsFriend);
		}
		else if (target_icon.IconType == IconType.Obj)
		{
			this.OpenShipObj((ShipObjIcon)target_icon);
		}

	}

	/// <summary>
	/// 同盟戦用ウィンドウ表示
	/// </summary>
	public void OpenRTS(SvUserHeroData user_hero_data, bool awoken)
	{
		m_flavor.onChange = null;
		// Moved far off-screen first. With a null icon, OpenHero positions the window only through
		// the flavor onChange handler, which calls SetPositionCenter.
		m_root.transform.localPosition = Vector3.up * 3000;
		m_fade_obj.SetActive(true);

		System.Action<GameObject> close = (GameObject obj) =>
		{
			// Destroys the whole window, not just hiding it as Close does.
			GameObject.Destroy(gameObject);
		};

		UIEventListener.Get(m_fade_obj).onClick = (GameObject go) =>
		{
			close(go);
		};

		OpenHero(user_hero_data, awoken, null, false);

		SetCloseButton(close);
	}

	/// <summary>
	/// 目標でないなら中央に表示
	/// </summary>
	private void SetPositionCenter()
	{

		m_root.transform.localPosition = Vector3.zero;

		//情報窓描画cameraから見て画面外に出てたら修正する
		var pos = UIManager.MainCamera.WorldToScreenPoint(m_bg.worldCorners[0]);
		if (pos.y < 0)
		{
			m_root.transform.localPosition = Vector3.up * (-1 * pos.y + 20);
		}
		else
		{
			m_root.transform.localPosition = Vector3.up * 50;
		}
		// This method runs from the onChange handler, so clearing it here makes the centring
		// happen at most once.
		m_flavor.onChange = null;
	}

	/// <summary>
	/// 閉じるメソッド.
	/// </summary>
	public override void Close()
	{
		// Deactivating the object fires OnDisable, which destroys the icon built for this view.
		base.gameObject.SetActive(false);
	}

	//船を開く
	public void OpenShip(SvShipAllData ship, GameObject icon)
	{

		// A null ship returns before anything is built, so the window stays as it was.
		if (ship == null)
		{
			return;
		}
		//クライアント船データ
		ClShipData cl_ship_data = DataTableManager.GetData<ClShipData>(ship.ship_id);

		//プレイヤー船データ
		SvShipData ship_data = BaseDataManager.GetBaseData().shipList[ship.ship_id];

		//アイコン表示
		ShipIcon asset_icon = ShipIcon.Create();
		asset_icon.SetShip(ship, false);

		SetData(
			ship_data.ship_name,
			DataTableManager.GetText(cl_ship_data.ship_type_text_uid),
			"Lv." + ship.level + "\n" + Localization.Get("SHIP_INFO_SHIP_TOTAL_HP") + ":" + SimFunc.GetShipHP(ship),
			asset_icon.gameObject
		);

		// Offset 0, unlike heroes, which pass the flavor label's height.
		SetPosition(icon, 0);

		base.gameObject.SetActive(true);

	}

	public void OpenHero(SvUserHeroData hero, bool awoken, GameObject icon, bool isfriend)
	{
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero.hero_id];
		HeroIcon hero_icon = HeroIcon.Create();
		hero_icon.SetHero(hero, awoken, 0, 0f, 0f, false);
		// Crew bonuses are looked up by user_hero_id and shown next to the base stats.
		int increment_hp = HeroUtil.GetIncrementHpCalculatedCrew(hero.user_hero_id);
		int increment_atk = HeroUtil.GetIncrementATKCalculatedCrew(hero.user_hero_id);
		int increment_skill = HeroUtil.GetIncrementCannonSkillCalculatedCrew(hero.user_hero_id);
		int increment_interval = HeroUtil.GetIncrementCanonIntervalCalculatedCrew(hero.user_hero_id);

		// Entry 0 of skill_data is shown as the normal skill, so a hero needs at least one skill
		// entry.
		var normal_skill = hero_data.skill_data[0];
		var normal_data = BaseDataManager.GetBaseData().heroSkillList[normal_skill.skill_id];

		string exp = string.Empty;
		exp += normal_data.name + "\n" + normal_data.explanation;

		// Only for non-friend heroes with a changed job. The define value minus one is used as the
		// index into job_change_skills.
		if (!isfriend && HeroUtil.IsJobChanged(hero.job_level))
		{
			//大業スキル取得
			var job_change_index = (int)BaseDataManager.GetDefineData(DefineDataType.JOB_CHANGE_HIGH_GRADE_LEVEL) - 1;
			var skill_beta = DataTableManager.GetData<ClHeroSkillData>(hero_data.job_change_skills[job_change_index]);
			var job_change_skill = BaseDataManager.GetBaseData().heroSkillList[skill_beta.key.id];
			var job_change_exp = "[00ff00]" + Localization.Get("HERO_INFO_JOB_CHANGE_SKILL") + "[-]";
			exp += "\n\n" + job_change_exp + "\n"
										  + job_change_skill.name + "\n" + job_change_skill.explanation;
		}

		var key = Localization.Get("HERO_INFO_BONUS_VALUE");
		var write = Localization.Get("HERO_INFO_BONUS_VALUE_M");
		// A positive bonus uses the first format and any other value uses the _M format. A bonus
		// of 0 gives an empty string: -30 formats with the _M key, and 0 shows nothing.
		var hp_sign = increment_hp > 0 ? key : write;
		var atk_sign = increment_atk > 0 ? key : write;

		string hpbonus = increment_hp == 0 ? string.Empty : string.Format(hp_sign, increment_hp);
		string atkbonus = increment_atk == 0 ? string.Empty : string.Format(atk_sign, increment_atk);

		// Runs when the flavor label changes. With a source icon it places the window using the
		// label's new height; without one it centres the window.
		m_flavor.onChange = () =>
		{
   			if (icon != null)
			{
				SetPosition(icon, m_flavor.height);
			}
			else
			{
				SetPositionCenter();
			}
		};

		SetData
		(
		   HeroUtil.GetName(hero.hero_id),
		   exp,
		"Lv." + hero.level + "\nHP:" + hero.hp + hpbonus + " ATK:" + hero.atk + atkbonus + "\n" + HeroUtil.GetHeroCannonSkillText(hero.cannon_skill, increment_skill) + " " + HeroUtil.GetHeroCannonIntervalText(hero.cannon_interval, increment_interval),
		   		hero_icon.gameObject
		);

		// Without a source icon no position is set here; only the onChange handler places the
		// window.
		if (icon != null)
		{
			SetPosition(icon, m_flavor.height);
		}
		base.gameObject.SetActive(true);
	}

	public void OpenShipObj(ShipObjIcon icon)
	{
		ShipObjIcon asset_icon = ShipObjIcon.Create();

		if (icon.IsCannon)
		{
			asset_icon.SetCannon(icon.m_ship_id, icon.m_ship_level, false);
		}
		else
		{
			asset_icon.SetBaseObj(icon.m_obj_id, icon.m_level, icon.m_slot, icon.m_ship_id, icon.m_ship_level, false);
		}

		SetData(icon.GetTitle(), icon.GetFlavor(), icon.GetParam(), asset_icon.gameObject);

		SetPosition(icon.gameObject, 0);
		base.gameObject.SetActive(true);
	}

	/// <summary>
	/// 情報をもとに各ガジェットに値をバインド
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="flavor">Flavor.</param>
	/// <param name="level">Level.</param>
	/// <param name="icon">Icon.</param>
	private void SetData(string name, string flavor, string level, GameObject icon)
	{
		m_name.text = name;
		m_flavor.SetTagText(flavor);
		m_level.text = level;

		// Reparents the icon under m_icon_node and resets its local transform, so it sits at the
		// node's origin at unit scale.
		Transform trans = icon.transform;
		trans.parent = m_icon_node;
		trans.localPosition = Vector3.zero;
		trans.localRotation = Quaternion.identity;
		trans.localScale = Vector3.one;
		m_icon = icon;
		// Only objects that have an IconBase get their depth set relative to m_bg.
		IconBase base_class = icon.GetComponent<IconBase>();
		if (base_class != null)
		{
			base_class.SetDepth(m_bg);
		}
	}

	/// <summary>
	/// オブジェクトが非表示になった時に呼ばれるやつ
	/// </summary>
	private void OnDisable()
	{
		if (m_icon != null)
		{
			Destroy(m_icon);
			m_icon = null;
		}
	}

	/// <summary>
	/// 閉じるボタンをセットする
	/// </summary>
	public void SetCloseButton(System.Action<GameObject> close)
	{
		// A non-null action shows the button and sends its click to the action; null hides it.
		if (close != null)
		{
			m_close_button.gameObject.SetActive(true);

			UIEventListener.Get(m_close_button).onClick = (GameObject go) =>
			{
				close(go);
			};
		}
		else
		{
			m_close_button.gameObject.SetActive(false);
		}
	}
}
