/*
 * Holds one skill-list row and works out its text and unlock state. The constructor resolves the
 * hero master record and, when skill data is given, the client skill record and then the server
 * skill record through it. IsOpenSkill checks job change, awakening, level and crew requirements.
 * Title, SkillName and Context turn the row type into localized text. Event rows (the Sp types)
 * look up the hero's current event effect and its event record on every read, while the other rows
 * read the skill records.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroInfoSkillData
{
	private HeroInfoSkillType m_type;
	private int m_hero_id;
	private int m_hero_level;
	private int m_job_level;
	/// <summary>
	/// Number of crew slots the hero has, compared against the skill's crew requirement.
	/// </summary>
	private int m_crew_slot;

	/// <summary>
	/// May be null; then the two skill records stay null, IsOpenSkill reports true and Context
	/// returns an empty string for skill rows.
	/// </summary>
	private SkillOneData m_skill_data;
	private int m_index;

	private ClHeroSkillData m_cl_skill_data;
	private SvHeroSkillData m_sv_skill_data;
	private SvHeroData m_sv_hero_data;

	public HeroInfoSkillData(HeroInfoSkillType type, int hero_id, int hero_level,int job_level,  SkillOneData skill_data, int crew_slot)
	{
		m_type = type;
		m_hero_id = hero_id;
		m_job_level = job_level;
		m_crew_slot = crew_slot;
		m_sv_hero_data = BaseDataManager.GetBaseData().heroList[hero_id];

		m_hero_level = hero_level;
		m_skill_data = skill_data;
		if(skill_data != null)
		{
			// Two-step lookup: the client record comes from skill_id, and the server record is
			// indexed by that client record's key id.
			m_cl_skill_data = DataTableManager.GetData<ClHeroSkillData>(skill_data.skill_id);
			m_sv_skill_data = BaseDataManager.GetBaseData().heroSkillList[m_cl_skill_data.key.id];
		}
	}

	public HeroInfoSkillType SkillType
	{
		get
		{
			return m_type;
		}
	}

	public int HeroID
	{
		get
		{
			return m_hero_id;
		}
	}

	public int HeroLevel
	{
		get
		{
			return m_hero_level;
		}
	}

	public int JobLevel
	{
		get
		{
			return m_job_level;
		}
	}

	public SkillOneData SkillOneData
	{
		get
		{
			return m_skill_data;
		}
	}

	public SvHeroSkillData SvSkillData
	{
		get
		{
			return m_sv_skill_data;
		}
	}

	public ClHeroSkillData ClSkillData
	{
		get
		{
			return m_cl_skill_data;
		}
	}

	/// <summary>
	/// スキルが開放されているか
	/// </summary>
	/// <value><c>true</c> if this instance is open skill; otherwise, <c>false</c>.</value>
	public bool IsOpenSkill
	{
		get
		{
			// Checks run in order and the first failing one returns false. For example, a skill
			// needing level 30 on a level-25 hero is closed.
			if(m_skill_data != null)
			{
				//転生前なら表記しない
				if(SkillType == HeroInfoSkillType.JobChangeSkill )
				{
					if(!IsJobChanged)
					{
						return false;
					}
				}

				// An awaken value of 1 means the skill opens only after the hero is awoken.
				if(m_skill_data.awaken == 1)
				{
					if(!HeroUtil.IsAwoken(m_hero_id))
					{
						return false;
					}
				}

				if(m_skill_data.level > m_hero_level)
				{
					return false;
				}

				// For example, a skill with crew 2 on a hero with crew slot 1 is closed.
				if(m_crew_slot < m_skill_data.crew)
				{
					return false;
				}
			}

			// Rows without skill data always count as open.
			return true;
		}
	}

	public bool IsJobChanged
	{
		get{ return HeroUtil.IsJobChanged(JobLevel); }
	}

	/// <summary>
	/// 特殊スキルが実装されているか
	/// </summary>
	/// <value><c>true</c> if this instance is special availability; otherwise, <c>false</c>.</value>
	public bool IsSpecialAvailability
	{
		get
		{
			// True if any current effect for this hero matches the row type: EXPERIENCE with
			// SpExp, the item and legend drop effects with their Sp types, and PARAM with SpParam.
			// An empty list gives false.
			List<SvEventHeroEffectData> effect_data = HeroUtil.GetCurrentHeroEffectDatas(m_hero_id);

			foreach(SvEventHeroEffectData one_data in effect_data)
			{
				if(one_data.effect_type == (int)EventEffectTypeDef.EXPERIENCE && m_type == HeroInfoSkillType.SpExp ||
				   one_data.effect_type == (int)EventEffectTypeDef.ITEM_DROP_ADD_NUM && m_type == HeroInfoSkillType.SpItemNum ||
				   one_data.effect_type == (int)EventEffectTypeDef.ITEM_DROP_ADD_RATE && m_type == HeroInfoSkillType.SpItemRate ||
				   one_data.effect_type == (int)EventEffectTypeDef.LEGEND_DROP_ADD_NUM && m_type == HeroInfoSkillType.SpLegendNum ||
				   one_data.effect_type == (int)EventEffectTypeDef.LEGEND_DROP_ADD_RATE && m_type == HeroInfoSkillType.SpLegendRate ||
				   one_data.effect_type == (int)EventEffectTypeDef.PARAM && m_type == HeroInfoSkillType.SpParam
					)
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// スキル名部分のタイトル
	/// </summary>
	/// <value>The title.</value>
	public string Title
	{
		get
		{
			// SpExp, SpItemNum and SpItemRate share one heading, and the two legend types share
			// another.
			switch(m_type)
			{
			case HeroInfoSkillType.Tokusei:
				return Localization.Get("HERO_INFO_TOKUSEI");
			case HeroInfoSkillType.ActiveSkill:
				return Localization.Get("HERO_INFO_ACTIVE_SKILL");
			case HeroInfoSkillType.PassiveSkill:
				return Localization.Get("HERO_INFO_PASSIVE_SKILL");
			case HeroInfoSkillType.JobChangeSkill:
				return Localization.Get("HERO_INFO_JOB_CHANGE_SKILL");
			case HeroInfoSkillType.SpExp:
			case HeroInfoSkillType.SpItemNum:
			case HeroInfoSkillType.SpItemRate:
				return Localization.Get("HERO_INFO_EVENT_SPECIAL");
			case HeroInfoSkillType.SpLegendNum:
			case HeroInfoSkillType.SpLegendRate:
				return Localization.Get("HERO_INFO_EVENT_LEGEND");
			case HeroInfoSkillType.LegendSkill:
				return Localization.Get("HERO_INFO_LEGEND_SKILL");
			case HeroInfoSkillType.SpParam:
				return Localization.Get("HERO_INFO_EVENT_PARAM");
			// Types without a heading here, such as the quest-button row, get an empty title.
			default:
				return string.Empty;
			}
		}
	}

	/// <summary>
	/// スキル名
	/// </summary>
	/// <value>The name of the skill.</value>
	public string SkillName
	{
		get
		{
			// Each event branch fetches the current effect of its own effect type and then the
			// event by the effect's event_id, so it relies on such an effect existing.
			if(m_type == HeroInfoSkillType.SpExp)
			{
				SvEventHeroEffectData effect_data = HeroUtil.GetCurrentHeroEffectData(m_hero_id,EventEffectTypeDef.EXPERIENCE);
				SvEventData event_data = BaseDataManager.GetBaseData().eventList[effect_data.event_id];

				string text = Localization.Get("HERO_INFO_EVENT_SPECIAL_EXP");

				return string.Format(text, event_data.name);
			}
			else if(m_type == HeroInfoSkillType.SpLegendNum)
			{
				SvEventHeroEffectData effect_data = HeroUtil.GetCurrentHeroEffectData(m_hero_id,EventEffectTypeDef.LEGEND_DROP_ADD_NUM);
				SvEventData event_data = BaseDataManager.GetBaseData().eventList[effect_data.event_id];

				string text = Localization.Get("HERO_INFO_EVENT_SPECIAL_LEGEND_NUM");

				// item_drop_val is cast to int, which truncates; for example 2.7 is shown as 2.
				return string.Format(text, event_data.name, (int)effect_data.item_drop_val);
			}
			else if(m_type == HeroInfoSkillType.SpLegendRate)
			{
				SvEventHeroEffectData effect_data = HeroUtil.GetCurrentHeroEffectData(m_hero_id,EventEffectTypeDef.LEGEND_DROP_ADD_RATE);
				SvEventData event_data = BaseDataManager.GetBaseData().eventList[effect_data.event_id];

				string text = Localization.Get("HERO_INFO_EVENT_SPECIAL_LEGEND_RATE");

				return string.Format(text, event_data.name, (int)effect_data.item_drop_val);
			}
			else if(m_type == HeroInfoSkillType.SpItemNum)
			{
				SvEventHeroEffectData effect_data = HeroUtil.GetCurrentHeroEffectData(m_hero_id,EventEffectTypeDef.ITEM_DROP_ADD_NUM);
				SvEventData event_data = BaseDataManager.GetBaseData().eventList[effect_data.event_id];

				string text = Localization.Get("HERO_INFO_EVENT_SPECIAL_ITEM_NUM");
				return string.Format(text, event_data.name);
			}
			else if(m_type == HeroInfoSkillType.SpItemRate)
			{
				SvEventHeroEffectData effect_data = HeroUtil.GetCurrentHeroEffectData(m_hero_id,EventEffectTypeDef.ITEM_DROP_ADD_RATE);
				SvEventData event_data = BaseDataManager.GetBaseData().eventList[effect_data.event_id];

				string text = Localization.Get("HERO_INFO_EVENT_SPECIAL_ITEM_RATE");

				return string.Format(text, event_data.name);
			}
			else if(m_type == HeroInfoSkillType.SpParam)
			{
				SvEventHeroEffectData effect_data = HeroUtil.GetCurrentHeroEffectData(m_hero_id,EventEffectTypeDef.PARAM);
				SvEventData event_data = BaseDataManager.GetBaseData().eventList[effect_data.event_id];

				string text = Localization.Get("HERO_INFO_EVENT_SPECIAL_PARAM_NAME");

				return string.Format(text, event_data.name);
			}
			else if(m_type == HeroInfoSkillType.Tokusei)
			{
				// The Tokusei name depends on both the hero id and the current job level.
				return HeroUtil.GetUnitTypeName(m_sv_hero_data.id, m_job_level);
			}
			else
			{
				// Other skill rows show the server skill name, or an empty string when there is no
				// skill record.
				if(m_sv_skill_data != null)
				{
					return m_sv_skill_data.name;
				}
			}

			return string.Empty;
		}
	}


	/// <summary>
	/// スキルの説明
	/// </summary>
	/// <value>The context.</value>
	public string Context
	{
		get
		{
			if(m_type == HeroInfoSkillType.SpExp)
			{
				SvEventHeroEffectData effect_data = HeroUtil.GetCurrentHeroEffectData(m_hero_id,EventEffectTypeDef.EXPERIENCE);
				SvEventData event_data = BaseDataManager.GetBaseData().eventList[effect_data.event_id];

				string text = Localization.Get("HERO_INFO_EVENT_SPECIAL_EXP_CONTEXT");

				// term_end is turned into a date by TimeUtil; its month, day, hour and minute fill
				// format slots 1 to 4 after the event name.
				var et = TimeUtil.GetDateTime(event_data.term_end, true);

				return string.Format(text, new object[]{
					event_data.name,
					et.Month,
					et.Day,
					et.Hour,
					et.Minute,
					effect_data.exp_coef
				});
			}
			else if(m_type == HeroInfoSkillType.SpLegendNum)
			{
				SvEventHeroEffectData effect_data = HeroUtil.GetCurrentHeroEffectData(m_hero_id,EventEffectTypeDef.LEGEND_DROP_ADD_NUM);
				SvEventData event_data = BaseDataManager.GetBaseData().eventList[effect_data.event_id];

				string text = Localization.Get("HERO_INFO_EVENT_SPECIAL_LEGEND_NUM_CONTEXT");

				string name;
				// A wanted-poster item with item_id 0 uses a generic legend-unit label instead of
				// a specific item name.
				if (effect_data.item_type == ItemDef.HERO_WANTED_POSTER && effect_data.item_id == 0)
				{
					name = Localization.Get("ITEM_HERO_WANTED_POSTER_LEGEND_UNIT");
				} 
				else
				{
					name = ItemUtil.GetItemName(effect_data.item_type,  effect_data.item_id);
				}

				// The argument order here is item name, drop value, event name, unlike the exp and
				// item branches, which put the event name first.
				return string.Format(
					text, 
					name, 
					effect_data.item_drop_val, 
					event_data.name
				);
			}
			else if(m_type == HeroInfoSkillType.SpLegendRate)
			{
				SvEventHeroEffectData effect_data = HeroUtil.GetCurrentHeroEffectData(m_hero_id,EventEffectTypeDef.LEGEND_DROP_ADD_RATE);
				SvEventData event_data = BaseDataManager.GetBaseData().eventList[effect_data.event_id];

				string text = Localization.Get("HERO_INFO_EVENT_SPECIAL_LEGEND_RATE_CONTEXT");

				string name;
				if (effect_data.item_type == ItemDef.HERO_WANTED_POSTER && effect_data.item_id == 0)
				{
					name = Localization.Get("ITEM_HERO_WANTED_POSTER_LEGEND_UNIT");
				} 
				else
				{
					name = ItemUtil.GetItemName(effect_data.item_type,  effect_data.item_id);
				}

				return string.Format(
					text,
					name, //レジェンドドロップ率上昇イベント用同等品
					effect_data.item_drop_val,
					event_data.name);
			}
			else if(m_type == HeroInfoSkillType.SpItemNum)
			{
				SvEventHeroEffectData effect_data = HeroUtil.GetCurrentHeroEffectData(m_hero_id,EventEffectTypeDef.ITEM_DROP_ADD_NUM);
				SvEventData event_data = BaseDataManager.GetBaseData().eventList[effect_data.event_id];

				string text = Localization.Get("HERO_INFO_EVENT_SPECIAL_ITEM_NUM_CONTEXT");

				var et = TimeUtil.GetDateTime(event_data.term_end, true);

				string item_name = ItemUtil.GetItemName(effect_data.item_type, effect_data.item_id);

				return string.Format(text, new object[]{
					event_data.name,
					et.Month,
					et.Day,
					et.Hour,
					et.Minute,
					item_name,
					effect_data.item_drop_val
				});
			}
			else if(m_type == HeroInfoSkillType.SpItemRate)
			{
				SvEventHeroEffectData effect_data = HeroUtil.GetCurrentHeroEffectData(m_hero_id,EventEffectTypeDef.ITEM_DROP_ADD_RATE);
				SvEventData event_data = BaseDataManager.GetBaseData().eventList[effect_data.event_id];

				string text = Localization.Get("HERO_INFO_EVENT_SPECIAL_ITEM_RATE_CONTEXT");

				var et = TimeUtil.GetDateTime(event_data.term_end, true);

				string item_name = ItemUtil.GetItemName(effect_data.item_type, effect_data.item_id);

				return string.Format(text, new object[]{
					event_data.name,
					et.Month,
					et.Day,
					et.Hour,
					et.Minute,
					item_name,
					effect_data.item_drop_val
				});
			} 
			else if(m_type == HeroInfoSkillType.SpParam)
			{
				string text = Localization.Get("HERO_INFO_EVENT_SPECIAL_PARAM_CONTEXT");

				SvEventHeroEffectData effect_data = HeroUtil.GetCurrentHeroEffectData(m_hero_id, EventEffectTypeDef.PARAM);
				SvEventData event_data = BaseDataManager.GetBaseData().eventList[effect_data.event_id];

				float hp = 0.0f;
				float attack = 0.0f;
				float cannon_skill = 0.0f;
				float cannon_interval = 0.0f;

				// The out parameters receive the per-stat multipliers, and the return value seeds
				// the largest bonus shown.
				float high_bonus = HeroUtil.GetEventEffectValue_Param_IgnoreArea(out hp, out attack, out cannon_skill, out cannon_interval, m_hero_id);

				string bonus = string.Empty;
				float tmp = high_bonus;
				// Appends the localized "and" joiner only when a label is already present, so the
				// first label has no leading separator.
				System.Action separator_create = () =>{
					if(!string.IsNullOrEmpty(bonus))
					{
						bonus += Localization.Get("HERO_INFO_EVENT_SPECIAL_PARAM_CONTEXT_AND");
					}
				};

				// Only multipliers above 1.0 are listed, and tmp keeps the largest one seen. For
				// example, with a seed of 1.2, hp 1.5 and attack 1.3, both labels are joined and
				// tmp ends at 1.5.
				if(hp > 1.0f)
				{
					bonus += Localization.Get("HERO_INFO_EVENT_SPECIAL_PARAM_CONTEXT_HP");

					if(hp > tmp)
					{
						tmp = hp;
					}
				}
				if(attack > 1.0f)
				{
					separator_create();
					bonus += Localization.Get("HERO_INFO_EVENT_SPECIAL_PARAM_CONTEXT_ATK");

					if(attack > tmp)
					{
						tmp = attack;
					}
				}
				if(cannon_skill > 1.0f)
				{
					separator_create();
					bonus += Localization.Get("HERO_INFO_EVENT_SPECIAL_PARAM_CONTEXT_CANNON_SKILL");

					if(cannon_skill > tmp)
					{
						tmp = cannon_skill;
					}
				}
				if(cannon_interval > 1.0f)
				{
					separator_create();
					bonus += Localization.Get("HERO_INFO_EVENT_SPECIAL_PARAM_CONTEXT_CANNON_INTERVAL");

					if(cannon_interval > tmp)
					{
						tmp = cannon_interval;
					}
				}


				// Format arguments are the event name, the joined stat labels and the largest
				// multiplier.
				return string.Format(Localization.Get("HERO_INFO_EVENT_SPECIAL_PARAM_CONTEXT"),
					event_data.name,
					bonus,
					tmp
				);
			}
			else if(m_type == HeroInfoSkillType.Tokusei)
			{
				// Tokusei rows describe the unit type for the hero's current job level.
				return HeroUtil.GetUnitTypeDescription(m_sv_hero_data.id, m_job_level);
			}
			else
			{
				string description = string.Empty;
				if(m_skill_data != null)
				{
					// Only the first unmet requirement is explained, in the same order IsOpenSkill
					// checks them: job change, awakening, level, crew.
					if(!IsOpenSkill)
					{
						if(SkillType == HeroInfoSkillType.JobChangeSkill && !IsJobChanged)
						{
							description += Localization.Get("HERO_INFO_JOB_CHANGE_COMPLETE");
						}
						else if(m_skill_data.awaken == 1 && !HeroUtil.IsAwoken(m_hero_id))
						{
							description += Localization.Get("HERO_INFO_ACQUIRED_QUEST_CLEAR");
						}
						else if(m_hero_level < m_skill_data.level)
						{
							description += string.Format(Localization.Get("HERO_INFO_SKILL_NEED_LEVEL"), m_skill_data.level);
						}
						else if(m_crew_slot < m_skill_data.crew)
						{
							description += string.Format(Localization.Get("HERO_INFO_NOT_ENOUGH_CREW_SLOT"), m_skill_data.crew);
						}
					}

					// A newline separates the lock reason from the skill explanation only when a
					// reason was added.
					if(description != string.Empty)
					{
						description += "\n";
					}

					// m_sv_skill_data is set in the constructor whenever m_skill_data is non-null,
					// so this reads the explanation of the same skill.
					description += m_sv_skill_data.explanation;
				}
				return description;
			}
		}
	}

	/// <summary>
	/// The skill's first wait time, or 0 for rows without a server skill record.
	/// </summary>
	public float IntervalTime
	{
		get{
			if(SvSkillData != null)
			{
				return SvSkillData.first_wait_time;
			}
			return (0);
		}
	}
}
