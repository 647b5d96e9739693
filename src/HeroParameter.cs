 /*
  * Shows a hero's HP and ATK values with gauges, plus an EXP gauge and two cannon skill texts. It
  * takes either a user hero record, which includes crew bonuses, or raw base stats, which use no
  * bonus. Gauges scale against a configurable ceiling, and each section's root is switched on when
  * it is filled in.
  */
 using UnityEngine;

public class HeroParameter : MonoBehaviour
{
    [SerializeField]
    private GameObject m_hp_root;
    [SerializeField]
    private UILabel m_hp_value;
    [SerializeField]
    private UISprite m_hp_gauge_max;
    [SerializeField]
    private UISprite m_hp_gauge;
    [SerializeField]
    private UISprite m_hp_gauge_up;

    [SerializeField]
    private GameObject m_atk_root;
    [SerializeField]
    private UILabel m_atk_value;
    [SerializeField]
    private UISprite m_atk_gauge_max;
    [SerializeField]
    private UISprite m_atk_gauge;
    [SerializeField]
    private UISprite m_atk_gauge_up;

    [SerializeField]
    private GameObject m_exp_root;
    [SerializeField]
    private ExpGauge m_exp_gauge;

    [SerializeField]
    private GameObject m_skill_root;
    [SerializeField]
    private UILabel m_skill1;
    [SerializeField]
    private UILabel m_skill2;

    /// <summary>
    /// Widths captured in Awake, before any scaling, so each SetHp or SetAtk call scales from the
    /// original width, not from the last one.
    /// </summary>
    int m_init_atk_gauge_width;
    int m_init_hp_gauge_width;

	private float GaugeMaxValue
	{
		// Reads the define table on every access. A value of zero or less falls back to 40000.
		get
		{
			float defineData = BaseDataManager.GetDefineData(DefineDataType.HERO_INFO_GAUGE_MAX);
			return (0f < defineData) ? defineData : 40000f;
		}
	}


    void Awake()
    {
        // Both max-gauge sprites must be assigned. Only the text labels are null-checked here.
        m_init_atk_gauge_width = m_atk_gauge_max.width;
        m_init_hp_gauge_width = m_hp_gauge_max.width;
        if (m_hp_value != null) m_hp_value.text = string.Empty;
        if (m_atk_value != null) m_atk_value.text = string.Empty;
        if (m_skill1 != null) m_skill1.text = string.Empty;
        if (m_skill2 != null) m_skill2.text = string.Empty;
    }

	public void Setup( SvUserHeroData user_hero_data )
	{
		// A null record hides every section instead of showing stale values.
		if( user_hero_data != null )
		{
			SetHp( user_hero_data.hero_id, user_hero_data.rarity, user_hero_data.job_level, user_hero_data.hp, HeroUtil.GetIncrementHpCalculatedCrew( user_hero_data.user_hero_id ), string.Empty );
			SetAtk( user_hero_data.hero_id, user_hero_data.rarity, user_hero_data.job_level, user_hero_data.atk, HeroUtil.GetIncrementATKCalculatedCrew( user_hero_data.user_hero_id ), string.Empty );
			SetExp( user_hero_data.hero_id, user_hero_data.level, user_hero_data.rarity, user_hero_data.exp );

			int add_skill = HeroUtil.GetIncrementCannonSkillCalculatedCrew( user_hero_data.user_hero_id );
			int add_interval = HeroUtil.GetIncrementCanonIntervalCalculatedCrew( user_hero_data.user_hero_id );
			SetSkill( user_hero_data.cannon_skill, add_skill, user_hero_data.cannon_interval, add_interval );
		}
		else
		{
			SetHide();
		}
	}

	public void Setup(int hero_id, int level, int evo_num, int job_level, int rarity = -1, int cannon_skill = -1, int cannon_interval = -1)
	{
		// Any negative rarity is replaced by the base data's initial rarity. The hero_id must
		// exist in heroList.
		if(rarity < 0)
		{
			SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
			rarity = hero_data.init_rarity;
		}

		// HP Exp Skill設定

		int hp = HeroUtil.GetHP(hero_id, rarity, level, evo_num, job_level);
		// This overload always passes job change level 0 and a crew bonus of 0 to the gauges,
		// whatever job_level is.
		SetHp(hero_id, rarity, 0, hp, 0, string.Empty);

		int atk = HeroUtil.GetATK(hero_id, rarity, level, evo_num, job_level);
		SetAtk(hero_id, rarity, 0, atk, 0, string.Empty);

		SetExp(hero_id, level, rarity, 0);

		// Only -1 means "compute from base data". Other values, including other negatives, are
		// shown as given.
		if (cannon_skill == -1)
		{
			cannon_skill = HeroUtil.GetHeroCannonSkillValue(hero_id, level, rarity, 0);
		}
		if (cannon_interval == -1)
		{
			cannon_interval = HeroUtil.GetHeroCannonIntervalValue(hero_id, level, rarity, 0);
		}

		SetSkill(cannon_skill, 0, cannon_interval, 0);
	}

	public void SetHide()
	{
		// Unlike the Set methods, this checks each root, so it tolerates unassigned sections.
		if (m_hp_root)
		{
			m_hp_root.SetActive(false);
		}
		if (m_atk_root)
		{
			m_atk_root.SetActive(false);
		}
		if (m_exp_root)
		{
			m_exp_root.SetActive(false);
		}
		if (m_skill_root)
		{
			m_skill_root.SetActive(false);
		}
	}

    public void SetHp(int hero_id, int rariry, int jobchange_level, int hp, int crew_hp, string aditional_string = "")
    {
        m_hp_root.SetActive(true);

        string str = aditional_string + Localization.Get("HERO_INFO_HP");
        string bonus = string.Empty;
        // A positive bonus uses the plus format, a negative one the minus format, and zero adds no
        // text at all.
        if (crew_hp > 0)
            bonus = Localization.Get("HERO_INFO_BONUS_VALUE");
        else
            bonus = Localization.Get("HERO_INFO_BONUS_VALUE_M");
        string add_hp = crew_hp != 0 ? string.Format(bonus, crew_hp) : string.Empty;
        m_hp_value.text = string.Format(str, hp) + add_hp;
        {
			// Example with the 40000 fallback: a max HP of 20000 halves the track width, HP 10000
			// fills 0.25, and a crew bonus of 2000 fills the upper bar to 0.3.
			int max_hp = HeroUtil.GetMaxHP(hero_id, rariry, jobchange_level );
			float scale = max_hp / GaugeMaxValue;
			// Only the track width is capped at full width. The fill ratios below are not capped
			// in this code.
			if (1f < scale)
			{
				scale = 1f;
			}
			m_hp_gauge_max.width = (int)(m_init_hp_gauge_width * scale);

			float w = hp / GaugeMaxValue;
			m_hp_gauge.fillAmount = w;

			float w_up = (hp + crew_hp) / GaugeMaxValue;
			m_hp_gauge_up.fillAmount = w_up;
		}
	}

	public void SetAtk( int hero_id, int rarity, int jobchange_level, int atk, int crew_atk, string aditional_string = "")
    {
        m_atk_root.SetActive(true);

        string str = aditional_string + Localization.Get("HERO_INFO_ATK");
        string bonus = string.Empty;
        if (crew_atk > 0)
            bonus = Localization.Get("HERO_INFO_BONUS_VALUE");
        else
            bonus = Localization.Get("HERO_INFO_BONUS_VALUE_M");
        string add_atk = crew_atk != 0 ? string.Format(bonus, crew_atk) : string.Empty;
        m_atk_value.text = string.Format(str, atk) + add_atk;
		{
			// Same scaling as SetHp, with the ATK maximum for this hero, rarity and job change
			// level.
			int max_atk = HeroUtil.GetMaxATK( hero_id, rarity, jobchange_level );
			float scale = max_atk / GaugeMaxValue;
			if( 1f < scale )
			{
				scale = 1f; 
			}
			m_atk_gauge_max.width = (int)(m_init_atk_gauge_width * scale);

			float w = atk / GaugeMaxValue;
			m_atk_gauge.fillAmount = w;

			float w_up = (atk + crew_atk) / GaugeMaxValue;
			m_atk_gauge_up.fillAmount = w_up;
		}
    }

	public void SetExp( int hero_id, int level, int rariry, int now_exp )
	{
		m_exp_root.SetActive( true );
		m_exp_gauge.SetExp( hero_id, level, rariry, now_exp );
	}

	public void SetSkill( int cannon_skill, int crew_skill, int cannon_interval, int crew_interval )
	{
		m_skill_root.SetActive( true );
		m_skill1.text = HeroUtil.GetHeroCannonSkillText( cannon_skill, crew_skill );
		m_skill2.text = HeroUtil.GetHeroCannonIntervalText( cannon_interval, crew_interval );
	}

    public static void SetHeroStatusGauge(ref UISprite gauge_max, ref UISprite guage, int max_value, int value)
    {

    }
}
