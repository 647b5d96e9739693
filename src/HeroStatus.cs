/*
 * Fills a hero status panel with the hero's icon, name, HP and attack values with gauges, crew
 * count, cannon skill and cannon interval texts, and a picture-book button. Awake builds the icon
 * hidden under its node and sizes both gauges once. After that, either SetHero overload fills
 * every part in one pass. The raw-parameter overload computes the cannon values and the crew
 * capacity from master data. The overload taking server hero data passes its stored slot count and
 * cannon values straight through. The icon first becomes visible on the first SetHero call.
 */
using UnityEngine;


public class HeroStatus : MonoBehaviour
{

	[SerializeField]
	private Transform m_icon_node = null;

	[SerializeField]
	private UILabel m_name = null;

	[SerializeField]
	private UILabel m_hp = null;

	[SerializeField]
	private UILabel m_atk = null;

	[SerializeField]
	private UILabel m_ship_skill_1 = null;

	[SerializeField]
	private UILabel m_ship_skill_2 = null;

	[SerializeField]
	private UILabel m_crew_num = null;

	[SerializeField]
	private HeroPictureBookButton m_pict_btn = null;
	
	[SerializeField]
	private UIAbsoluteParamGauge m_atk_gauge = null;

	[SerializeField]
	private UIAbsoluteParamGauge m_hp_gauge = null;

	private HeroIcon m_icon = null;

	public int icon_base_depth = 1;

	/// <summary>
	/// Reads the gauge ceiling from define data and truncates it to an int, so 25000.7 gives 25000;
	/// zero or a negative value falls back to 40000.
	/// </summary>
	private int GAUGE_MAX_VALUE
	{
		get
		{
			float gauge_max = BaseDataManager.GetDefineData(DefineDataType.HERO_INFO_GAUGE_MAX);
			if (gauge_max > 0) {
				return (int)gauge_max;
			}
			return 40000;
		}
	}

	/// <summary>
	/// The icon is kept inactive until SetHeroIcon fills it, so an empty placeholder is never
	/// shown. Both gauges get the same ceiling here and are not resized later.
	/// </summary>
	void Awake()
	{
		if (m_icon_node != null) {
			m_icon = HeroIcon.Create();
			m_icon.transform.parent = m_icon_node;
			m_icon.transform.localPosition = Vector3.zero;
			m_icon.transform.localScale = Vector3.one;
			
			m_icon.gameObject.SetActive(false);
		}
		if (m_atk_gauge != null) {
			m_atk_gauge.SetGaugeMax(GAUGE_MAX_VALUE);
			
		}
		if (m_hp_gauge != null) {
			m_hp_gauge.SetGaugeMax(GAUGE_MAX_VALUE);
			
		}
		
	}

	/// <summary>
	/// crew and crew_slot default to 0. A zero slot count is treated as "not given" and replaced
	/// below.
	/// </summary>
	public void SetHero(
		int hero_id,
		int rarity,
		int level,
		int evo_num,
		int jobchange_level,
		bool awoken,
		int add_item,
		float add_exp,
		int crew = 0,
		int crew_slot = 0
	)
	{
		SetHeroIcon(hero_id, level, awoken, add_item, add_exp);
		SetName(hero_id);
		SetHP(hero_id, rarity, level, evo_num, jobchange_level);
		SetAtk(hero_id, rarity, level, evo_num, jobchange_level);
		// Example: crew_slot 0 with rarity 3 shows heroRarityList[3].init_slot_num as the
		// capacity, so rarity must be a valid index into that list.
		if (crew_slot == 0)
		{
			crew_slot = BaseDataManager.GetBaseData().heroRarityList[rarity].init_slot_num;
		}
		SetCrew(crew_slot, crew);
		if (m_pict_btn != null)
		{
			m_pict_btn.SetData(hero_id);
		}
		SetCannonSkill(hero_id, level, rarity, evo_num, jobchange_level);
		SetCannonInterval(hero_id, level, rarity, evo_num, jobchange_level);
    }

	/// <summary>
	/// Uses the server record's slot_num, cannon_skill and cannon_interval as they are, rather than
	/// recomputing them from level and rarity.
	/// </summary>
	public void SetHero(
		SvUserHeroData user_hero_data,
		bool awoken,
		int add_item,
		float add_exp,
		int crew,
		bool is_crew_visible = true
		)
	{
		SetHeroIcon(user_hero_data, awoken, add_item, add_exp);
		SetName(user_hero_data.hero_id);
		SetHP(
			user_hero_data.hero_id,
			user_hero_data.rarity,
			user_hero_data.level,
			user_hero_data.evolve_count,
			user_hero_data.job_level
		);
		SetAtk(
			user_hero_data.hero_id,
			user_hero_data.rarity,
			user_hero_data.level,
			user_hero_data.evolve_count,
			user_hero_data.job_level
		);
		SetCrew( user_hero_data.slot_num, crew);
		SetCannonSkill(user_hero_data.cannon_skill);
		SetCannonInterval(user_hero_data.cannon_interval);
		// Hides the crew label after its text is set. Nothing in this class turns it back on, so a
		// reused panel keeps it hidden.
		if(!is_crew_visible) m_crew_num.gameObject.SetActive(false);
		if (m_pict_btn != null)
		{
			m_pict_btn.SetData(user_hero_data.hero_id);
		}
	}

	/// <summary>
	/// Icon setup is skipped when no icon node was assigned. The depth is reapplied on every call
	/// so that changes to icon_base_depth take effect.
	/// </summary>
	private void SetHeroIcon(
		int hero_id,
		int level,
		bool awoken,
		int add_item,
		float add_exp
	)
	{
		if (m_icon != null)
		{
			m_icon.SetHero(hero_id, level, awoken, add_item, add_exp, 0, false);
			m_icon.SetDepth(icon_base_depth);
			if(!m_icon.gameObject.activeSelf )
			{
				m_icon.gameObject.SetActive(true);
            }
        }
    }

	/// <summary>
	/// Unlike the raw overload, this one also turns on the icon's rental display.
	/// </summary>
	private void SetHeroIcon(SvUserHeroData user_hero_data, bool awoken, int add_item, float add_exp)
	{
		m_icon.SetHero(
			user_hero_data,
			awoken,
			add_item,
			add_exp,
			0,
			false
		);
		m_icon.SetDepth(icon_base_depth);
		m_icon.RentalVisible = true;
		if (!m_icon.gameObject.activeSelf)
		{
			m_icon.gameObject.SetActive(true);
        }
	}

	private void SetName(int hero_id)
	{
		if (m_name != null)
		{
			m_name.text = HeroUtil.GetName(hero_id);
		}
	}

	private void SetHP(
		int hero_id,
		int rarity,
		int level,
		int evo_num,
		int jobchange_level
	)
	{
		// Both the label and the gauge must be assigned, or neither is updated. The max HP depends
		// only on hero, rarity and job level, and it is passed twice to the gauge.
		if (m_hp != null && m_hp_gauge != null)
		{
			int hp = HeroUtil.GetHP(hero_id, rarity, level, evo_num, jobchange_level);
			int max_hp = HeroUtil.GetMaxHP(hero_id, rarity, jobchange_level);
			m_hp.text = string.Format(Localization.Get("HERO_STATUS_HP"), hp);
			m_hp_gauge.SetValue(hp, max_hp, max_hp);
		}
	}

	private void SetAtk(
		int hero_id,
		int rarity,
		int level,
		int evo_num,
		int jobchange_level
	)
	{
		if (m_atk != null && m_atk_gauge != null)
		{
			int atk = HeroUtil.GetATK(hero_id, rarity, level, evo_num, jobchange_level);
			int max_atk = HeroUtil.GetMaxATK(hero_id, rarity, jobchange_level);
			m_atk.text = string.Format(Localization.Get("HERO_STATUS_ATK"), atk);
			m_atk_gauge.SetValue(atk, max_atk, max_atk);
		}
	}
	
	/// <summary>
	/// The format receives the crew count first and the capacity second; for example, crew 2 in 4
	/// slots passes (2, 4).
	/// </summary>
	private void SetCrew(
		int crnt_slot_capacity,
		int crnt_slot_num
	)
	{
		if (m_crew_num != null)
		{
			int make_slot_num = crnt_slot_capacity;
			int set_crew_num = crnt_slot_num;
			m_crew_num.text = string.Format(Localization.Get("HERO_STATUS_CREW"), set_crew_num, make_slot_num);
		}
	}

	/// <summary>
	/// The argument order here is hero_id, level, rarity, which differs from SetHP and SetAtk
	/// (hero_id, rarity, level). Callers must match it.
	/// </summary>
	private void SetCannonSkill(
		int hero_id,
		int level,
		int rarity,
		int evo_num,
		int jobchange_level
	)
	{
		int cannon_skill = HeroUtil.GetHeroCannonSkillValue(hero_id , level , rarity , evo_num , jobchange_level);
		SetCannonSkill( cannon_skill );
    }

	/// 砲スキル設定
	private void SetCannonSkill(int value)
	{
        if (m_ship_skill_1 != null)
		{
			m_ship_skill_1.text = HeroUtil.GetHeroCannonSkillText(value, 0);
		}
	}

	private void SetCannonInterval(
		int hero_id,
		int level,
		int rarity,
		int evo_num,
		int jobchange_level
	)
	{
		int cannon_interval = HeroUtil.GetHeroCannonIntervalValue(hero_id, level, rarity, evo_num, jobchange_level);
		SetCannonInterval(cannon_interval);
	}

	/// 砲インターバル設定
	private void SetCannonInterval(int value)
	{
		if (m_ship_skill_2 != null)
		{
			m_ship_skill_2.text = HeroUtil.GetHeroCannonIntervalText(value, 0);
		}
	}

}
