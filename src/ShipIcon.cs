/*
 * Displays a ship as an icon: its texture, a level label, and a frame sprite taken from the ship's
 * color type. It can also show an embedded hero icon, an HP gauge, a defeated marker and a
 * selection mark. The SetShip overloads and SetSortieShip reset those overlays and then fill the
 * icon. SetSortieShip also builds a small SvShipAllData holding one soldier, so SetHeroIcon can
 * read its hero. Extend_UnableSelect attaches, or reuses, a ShipIconExtend_UnableSelect component
 * that shows why the ship can't be picked.
 */
using UnityEngine;

public class ShipIcon : IconBase
{
	[SerializeField]	private UILabel m_ship_level;
	//	コモンラベル1（主にエラー時に使われる）
	[SerializeField]	private UILabel m_common_label;
	[SerializeField]	private UILabel m_shortage_label;
	[SerializeField]	private UISprite m_selected_single;
	[SerializeField]	private UISprite m_ship_type_frame = null;
	[SerializeField]	private Transform m_hero_node;
	[SerializeField]	private GameObject m_defeat_obj;
	[SerializeField]	private UISlider m_gauge_hp;

	/// <summary>
	/// Set by the data overload and by SetSortieShip, and cleared to null by the id and level
	/// overload. The parameterless SetHeroIcon and the unable-select deck labels read it.
	/// </summary>
	public SvShipAllData m_sv_ship_all_data;

	public HeroIcon m_hero_icon = null;

	/// <summary>
	/// Selection state is just the active flag of the selection sprite.
	/// </summary>
	public bool Selected
	{
		get
		{
			return m_selected_single.gameObject.activeSelf;
		}
		set
		{
			m_selected_single.gameObject.SetActive(value);
		}
	}

	/// <summary>
	/// IIconの実装.
	/// </summary>
	public override IconType IconType
	{
		get { return IconType.Ship; }
	}
	
	/// <summary>
	/// 生成メソッド.
	/// </summary>
	/// <returns></returns>
	public static ShipIcon Create()
	{
		return IconBase.Create<ShipIcon>(IconType.Ship);
	}

	protected override void Awake()
	{
		base.Awake();
	}
	/// <summary>
	/// ユーザー艦船情報でアイコンをセットする.
	/// </summary>
	/// <param name="ship_data">ユーザー艦船情報</param>
	public void SetShip(SvShipAllData ship_data,bool is_button = true)
	{
		SetButtonStyle(is_button);
		// With null data the texture and level are hidden and the common label shows the not-set
		// message.
		SetWidgets(ship_data!=null);
		m_defeat_obj.gameObject.SetActive(false);
		m_gauge_hp.gameObject.SetActive(false);
		Selected = false;
		if(ship_data != null)
		{
			m_sv_ship_all_data = ship_data;
			SetTexture(ship_data.ship_id,ship_data.level);
			SetLevel(ship_data.level);
			SetFrameColor(ship_data.ship_id);
		}
		else
		{
			//艦船が選択されていません
			m_common_label.text = Localization.Get("SHIP_INFO_NOT_SET");
		}
	}
	/// <summary>
	/// 艦船IDとレベルで呼び出す.
	/// </summary>
	/// <param name="ship_id">艦船ID</param>
	/// <param name="level">レベル</param>
	/// <param name="is_button">ボタンにする</param>
	public void SetShip(int ship_id,int level,bool is_button = true)
	{
		Selected = false;
		SetButtonStyle(is_button);
		SetWidgets(true);
		m_defeat_obj.gameObject.SetActive(false);
		m_gauge_hp.gameObject.SetActive(false);
		// After this overload no ship data is stored, so the parameterless SetHeroIcon must not
		// run until data is set again.
		m_sv_ship_all_data = null;
		SetTexture(ship_id,level);
		SetLevel(level);
		SetFrameColor(ship_id);
	}
	/// <summary>
	/// 出撃艦船リストで呼び出す.
	/// </summary>
	/// <param name="sortie_ship">出撃艦船</param>
	/// <param name="is_button">ボタンにする</param>
	public void SetSortieShip(SvSortieShipData sortie_ship,bool is_button = true)
	{
		// The sortie entry's ship_id must be a key in the user's ship dictionary.
		SvShipAllData sv_ship = UserDataManager.Ships[sortie_ship.ship_id];
		SetShip(sv_ship.ship_id,sv_ship.level,is_button);

		// Only the key, id, level and sortie index are copied. Soldiers are filled only when the
		// hero is known; otherwise no hero icon is created and any earlier one is left in place.
		m_sv_ship_all_data = new SvShipAllData();
		m_sv_ship_all_data.key = sv_ship.key;
		m_sv_ship_all_data.ship_id = sv_ship.ship_id;
		m_sv_ship_all_data.level = sv_ship.level;
		m_sv_ship_all_data.sortie_index = sv_ship.sortie_index;

		if(UserDataManager.Heroes.ContainsKey(sortie_ship.hero_id))
		{
			var hero = UserDataManager.Heroes[sortie_ship.hero_id];
			m_sv_ship_all_data.soldiers = new SvSoldierTeamObj[1];
			m_sv_ship_all_data.soldiers[0] = new SvSoldierTeamObj();
			m_sv_ship_all_data.soldiers[0].hero = hero;
			SetHeroIcon();
		}
	}

	private void SetWidgets(bool active)
	{
		m_main_texture.gameObject.SetActive(active);
		m_ship_level.gameObject.SetActive(active);
		// The common label is visible exactly when the ship widgets are hidden, and the shortage
		// label is always hidden.
		m_common_label.gameObject.SetActive(!active);
		m_shortage_label.gameObject.SetActive(false);
	}

	public void SetTexture(int ship_id,int level)
	{
		SetTexture(ShipBase.GetShipTexturePath(ship_id,level));
	}

	/// <summary>
	/// レベルをセットする.
	/// </summary>
	/// <param name="level"></param>
	public void SetLevel(int level)
	{
		string level_text = Localization.Get("COMMON_ICON_LEVEL");
		// Levels of zero or below are displayed as 1.
		if( level <= 0 )
		{
			level = 1;
		}
		m_ship_level.text = string.Format(level_text,level);
	}

	/// <summary>
	/// レベルを表示しなくする.
	/// </summary>
	public void DisableLevel()
	{
		m_ship_level.gameObject.SetActive(false);
	}

	/// <summary>
	/// 船情報に基づいて、船の枠組みの色を変更する.
	/// </summary>
	/// <param name="ship_id"></param>
	public void SetFrameColor(int ship_id)
	{
		// SHIP ID から 船情報取得.
		SvShipData svSd = BaseDataManager.GetBaseData().shipList[ship_id];

		// ベース情報の値から、色のデータを参照する.
		ColorTypeData ctDate = DataTableManager.GetData<ColorTypeData>(svSd.color);

		// 枠組みのスプライト変更.
		this.m_ship_type_frame.spriteName = ctDate.ship_icon_frame_name;

		// Shown again here because SetNone hides the frame.
		this.m_ship_type_frame.gameObject.SetActive(true);
	}

	/// <summary>
	/// ヒーローアイコン表示.
	/// </summary>
	public void SetHeroIcon()
	{
		// A hero icon is built only when the first soldier has a non-zero hero_id; that soldier's
		// hero must be non-null.
		if( m_sv_ship_all_data.soldiers != null &&
			m_sv_ship_all_data.soldiers.Length > 0 && 
			m_sv_ship_all_data.soldiers[0].hero.hero_id != 0	)
		{
			if(m_hero_icon != null)
			{
				// If the same hero is already shown, the existing icon is kept rather than
				// rebuilt.
				if(m_hero_icon.SvData.id == m_sv_ship_all_data.soldiers[0].hero.hero_id )
				{
					return;
				}
				GameObject.Destroy(m_hero_icon.gameObject);
			}
			
			// Awakening is looked up by hero id here, while the other overload derives it from the
			// hero's awakening_type.
			var awake = HeroUtil.IsAwoken( m_sv_ship_all_data.soldiers[0].hero.hero_id );

			m_hero_icon = HeroIcon.Create();
			m_hero_icon.SetHero( m_sv_ship_all_data.soldiers[0].hero,awake,0,0f,0f,false );
			m_hero_icon.SetActiveHeroLevel(false);
			m_hero_icon.SetActiveRarityStars(false);
			// Five above the button sprite's depth, so the hero is drawn over the ship.
			m_hero_icon.SetDepth(m_button_sprite.depth+5);
			m_hero_icon.SetActiveCollider(false);

			Transform tf = m_hero_icon.transform;
			tf.parent        = m_hero_node;
			tf.localPosition = Vector3.zero;
			tf.localRotation = Quaternion.identity;
			tf.localScale    = Vector3.one;
			// Forces the new child to take the icon's current tint. This needs an
			// NGUIColorInheritance component on this object.
			gameObject.GetComponent<NGUIColorInheritance>().ForceUpdateColor();
		}
		else
		{
			if(m_hero_icon != null)
			{
				GameObject.Destroy(m_hero_icon.gameObject);
				m_hero_icon = null;
			}
		}
	}
	/// <summary>
	/// Same as the parameterless version, but it reads the given ship_data and does not store it in
	/// m_sv_ship_all_data.
	/// </summary>
	public void SetHeroIcon(SvShipAllData ship_data)
	{
		if( ship_data.soldiers != null &&
			ship_data.soldiers.Length > 0 && 
			ship_data.soldiers[0].hero.hero_id != 0	)
		{
			if(m_hero_icon != null)
			{
				if(m_hero_icon.SvData.id == ship_data.soldiers[0].hero.hero_id )
				{
					return;
				}
				GameObject.Destroy(m_hero_icon.gameObject);
			}

			var awake = HeroUtil.IsAwoken((HeroAwakeningTypeDef)ship_data.soldiers[0].hero.awakening_type);
			
			m_hero_icon = HeroIcon.Create();
			m_hero_icon.SetHero( ship_data.soldiers[0].hero,awake,0,0f,0f,false );
			m_hero_icon.SetActiveHeroLevel(false);
			m_hero_icon.SetActiveRarityStars(false);
			m_hero_icon.SetDepth(m_button_sprite.depth+5);
			m_hero_icon.SetActiveCollider(false);

			Transform tf = m_hero_icon.transform;
			tf.parent        = m_hero_node;
			tf.localPosition = Vector3.zero;
			tf.localRotation = Quaternion.identity;
			tf.localScale    = Vector3.one;
			gameObject.GetComponent<NGUIColorInheritance>().ForceUpdateColor();
		}
		else
		{
			if(m_hero_icon != null)
			{
				GameObject.Destroy(m_hero_icon.gameObject);
				m_hero_icon = null;
			}
		}
	}

	/// <summary>
	/// 艦船なし.
	/// </summary>
	public void SetNone()
	{
		// Also hides the common label, which SetWidgets(false) had just made visible.
		SetWidgets(false);
		m_common_label.gameObject.SetActive(false);
		m_gauge_hp.gameObject.SetActive(false);
		m_ship_type_frame.gameObject.SetActive(false);
		Selected = false;
	}

	/// <summary>
	/// 戦闘不能表示.
	/// </summary>
	public void SetDefeat()
	{
		m_defeat_obj.gameObject.SetActive(true);
		// A defeated ship also loses its button styling.
		SetButtonStyle(false);
	}

	public void SetHP(float hp)
	{
		m_gauge_hp.gameObject.SetActive(true);
		// hp is written straight to the slider value, which NGUI keeps in the 0 to 1 range.
		m_gauge_hp.value = hp;
	}

	public void SetGeneralCaption(string caption)
	{
		// Only the exact empty string hides the caption; any other value is shown.
		if(caption == string.Empty)
		{
			m_common_label.gameObject.SetActive(false);
		}
		else
		{
			m_common_label.gameObject.SetActive(true);
			m_common_label.text = caption;
		}
	}

	// 艦船アイコンを触れないように見せる Extend.
	public void Extend_UnableSelect(ShipIconExtend_UnableSelect.Situation situation)
	{
		// The component is reused if present, so each icon holds at most one.
		ShipIconExtend_UnableSelect extend = gameObject.GetComponent<ShipIconExtend_UnableSelect>();
		if(extend == null)
		{
			extend = this.gameObject.AddComponent<ShipIconExtend_UnableSelect>();
		}
		extend.situation = situation;

		// None turns the component off without calling Apply.
		if(situation == ShipIconExtend_UnableSelect.Situation.None)
		{
			extend.enabled = false;
		}
		else
		{
			extend.enabled = true;
			extend.Apply();
		}
	}
	public void Extend_UnableSelect_Refresh()
	{
		ShipIconExtend_UnableSelect extend = gameObject.GetComponent<ShipIconExtend_UnableSelect>();
		if(extend == null)
		{
			extend = this.gameObject.AddComponent<ShipIconExtend_UnableSelect>();
		}
		// Reapplies the current situation. Apply turns the component off again if no flag matches.
		extend.enabled = true;
		extend.Apply();
	}
}
