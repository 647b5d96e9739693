/*
 * Builds the scrollable list of skill rows on a hero's info screen, along with a detail window
 * that pops up while a row is held. Setup rebuilds only when its inputs change. It creates a
 * SkillSetWork, then CreateList clears the grid and appends rows in a fixed order, then
 * CreateMiniWindow makes sure the detail window exists and parks it off screen. AddCell decides
 * for each row type whether a cell is actually created. It wires press and release so that
 * pressing a row fills the mini window with that row's data and releasing hides it again.
 */
using System;
using UnityEngine;

public class HeroInfoSkillList : MonoBehaviour
{
	[SerializeField]
	private UIGrid m_grid;
	[SerializeField]
	private UILabel m_title;
	[SerializeField]
	private UIScrollView m_scroll;
	[SerializeField]
	private GameObject m_cell_prefab;
	[SerializeField]
	private Transform m_mini_window_node;
	/// <summary>
	/// These start at -1 so the first Setup call always builds the list.
	/// </summary>
	private int m_hero_id = -1;
	private int m_level = -1;
	private int m_job_level = -1;
	public HeroInfoSkillMiniWindow m_mini_window;
	private SkillSetWork m_skill_set_work;

	public UIScrollView ScrollView
	{
		get
		{
			return this.m_scroll;
		}
	}

	private void Awake()
	{
		this.m_title.text = Localization.Get("HERO_INFO_SKILL");
	}

	public void Setup(int hero_id, int level, int job_level, long user_hero_id = -1L)
	{
		// Skipping the rebuild when these match keeps the existing cells and the scroll position.
		if (hero_id != this.m_hero_id || this.m_level != level || this.m_job_level != job_level)
		{
			this.m_hero_id = hero_id;
			this.m_level = level;
			this.m_skill_set_work = new SkillSetWork(hero_id, level, job_level);
			this.CreateList(hero_id, level, job_level, user_hero_id);
			this.CreateMiniWindow();
		}
	}

	private void CreateList(int hero_id, int level, int job_level, long user_hero_id)
	{
		this.CrearList();
		// The slot count starts at the hero type's initial value and is replaced by the owned
		// hero's slot_num only when user_hero_id is a key in UserDataManager.Heroes.
		int initSlotNum = HeroUtil.GetInitSlotNum(hero_id);
		if (UserDataManager.Heroes.ContainsKey(user_hero_id))
		{
			initSlotNum = UserDataManager.Heroes[user_hero_id].slot_num;
		}
		// Row order is fixed: Tokusei, then one row per active event effect, then crew skills, the
		// job change skill, the remaining skills, and finally the awoken quest button.
		this.AddCell(new HeroInfoSkillData(HeroInfoSkillType.Tokusei, hero_id, level, job_level, this.m_skill_set_work.Tokusei, initSlotNum));
		if (HeroUtil.GetCurrentHeroEffectData(hero_id, EventEffectTypeDef.ITEM_DROP_ADD_NUM) != null)
		{
			this.AddCell(new HeroInfoSkillData(HeroInfoSkillType.SpItemNum, hero_id, level, job_level, null, initSlotNum));
		}
		if (HeroUtil.GetCurrentHeroEffectData(hero_id, EventEffectTypeDef.ITEM_DROP_ADD_RATE) != null)
		{
			this.AddCell(new HeroInfoSkillData(HeroInfoSkillType.SpItemRate, hero_id, level, job_level, null, initSlotNum));
		}
		if (HeroUtil.GetCurrentHeroEffectData(hero_id, EventEffectTypeDef.EXPERIENCE) != null)
		{
			this.AddCell(new HeroInfoSkillData(HeroInfoSkillType.SpExp, hero_id, level, job_level, null, initSlotNum));
		}
		if (HeroUtil.GetCurrentHeroEffectData(hero_id, EventEffectTypeDef.LEGEND_DROP_ADD_NUM) != null)
		{
			this.AddCell(new HeroInfoSkillData(HeroInfoSkillType.SpLegendNum, hero_id, level, job_level, null, initSlotNum));
		}
		if (HeroUtil.GetCurrentHeroEffectData(hero_id, EventEffectTypeDef.LEGEND_DROP_ADD_RATE) != null)
		{
			this.AddCell(new HeroInfoSkillData(HeroInfoSkillType.SpLegendRate, hero_id, level, job_level, null, initSlotNum));
		}
		if (HeroUtil.GetCurrentHeroEffectData(hero_id, EventEffectTypeDef.PARAM) != null)
		{
			this.AddCell(new HeroInfoSkillData(HeroInfoSkillType.SpParam, hero_id, level, job_level, null, initSlotNum));
		}
		// Example: crew values [0, 2, 0] first give a LegendSkill row for index 1. The
		// JobChangeSkill row follows. The second loop then adds an ActiveSkill row for index 0 and
		// a PassiveSkill row for index 2. If index 0 has crew above zero, there is no ActiveSkill
		// row.
		SkillOneData[] skillData = this.m_skill_set_work.SkillData;
		for (int i = 0; i < skillData.Length; i++)
		{
			if (skillData[i].crew > 0)
			{
				this.AddCell(new HeroInfoSkillData(HeroInfoSkillType.LegendSkill, hero_id, level, job_level, skillData[i], initSlotNum));
			}
		}
		this.AddCell(new HeroInfoSkillData(HeroInfoSkillType.JobChangeSkill, hero_id, level, job_level, this.m_skill_set_work.JCSkill, initSlotNum));
		for (int j = 0; j < skillData.Length; j++)
		{
			HeroInfoSkillType skill_type = HeroInfoSkillType.PassiveSkill;
			if (j == 0)
			{
				skill_type = HeroInfoSkillType.ActiveSkill;
			}
			if (skillData[j].crew <= 0)
			{
				this.AddCell(new HeroInfoSkillData(skill_type, hero_id, level, job_level, skillData[j], initSlotNum));
			}
		}
		// Rental heroes get no awoken quest button row.
		if (!HeroUtil.IsRental(user_hero_id))
		{
			this.AddCell(new HeroInfoSkillData(HeroInfoSkillType.AwokenQuestButton, hero_id, level, job_level, null, initSlotNum));
		}
		this.m_grid.repositionNow = true;
		this.m_scroll.ResetPosition();
	}

	/// <summary>
	/// Returns the created cell, or null when the row is left out. That happens for skill rows with
	/// skill_id 0, special rows whose data is not IsSpecialAvailability, and the quest button when
	/// GetSimMain returns null.
	/// </summary>
	private HeroInfoSkillCell AddCell(HeroInfoSkillData data)
	{
		HeroInfoSkillCell result = null;
		switch (data.SkillType)
		{
		case HeroInfoSkillType.AwokenQuestButton:
			if (SimMain.GetSimMain() != null)
			{
				result = this.CreateCell();
				result.Setup(data);
			}
			break;
		case HeroInfoSkillType.Tokusei:
		case HeroInfoSkillType.JobChangeSkill:
		case HeroInfoSkillType.ActiveSkill:
		case HeroInfoSkillType.PassiveSkill:
		case HeroInfoSkillType.LegendSkill:
			if (data.SkillOneData.skill_id != 0)
			{
				result = this.CreateCell();
				result.Setup(data);
				// Only skill and special rows get press and release handlers; the quest button row
				// is set up without them.
				result.m_press_event = new Action<HeroInfoSkillCell>(this.OnPressCell);
				result.m_release_event = new Action<HeroInfoSkillCell>(this.OnReleaseCell);
			}
			break;
		case HeroInfoSkillType.SpExp:
		case HeroInfoSkillType.SpItemNum:
		case HeroInfoSkillType.SpItemRate:
		case HeroInfoSkillType.SpLegendNum:
		case HeroInfoSkillType.SpLegendRate:
		case HeroInfoSkillType.SpParam:
			if (data.IsSpecialAvailability)
			{
				result = this.CreateCell();
				result.Setup(data);
				result.m_press_event = new Action<HeroInfoSkillCell>(this.OnPressCell);
				result.m_release_event = new Action<HeroInfoSkillCell>(this.OnReleaseCell);
			}
			break;
		}
		return result;
	}

	private HeroInfoSkillCell CreateCell()
	{
		GameObject cell_object = SceneManager.Instantiate(this.m_cell_prefab) as GameObject;
		this.m_grid.AddChild(cell_object.transform);
		cell_object.transform.localScale = Vector3.one;
		return cell_object.GetComponent<HeroInfoSkillCell>();
	}

	private void CrearList()
	{
		foreach (Transform child in this.m_grid.GetChildList())
		{
			this.m_grid.RemoveChild(child);
			UnityEngine.Object.Destroy(child.gameObject);
		}
	}

	private void CreateMiniWindow()
	{
		// The window is loaded and instantiated once and reused by later Setup calls; each call
		// only parks it off screen again.
		if (this.m_mini_window == null)
		{
			GameObject prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/skill_info_window.prefab") as GameObject;
			GameObject window_object = UnityEngine.Object.Instantiate<GameObject>(prefab);
			window_object.transform.parent = this.m_mini_window_node.transform;
			window_object.transform.localScale = Vector3.one;
			window_object.transform.localPosition = Vector3.zero;
			this.m_mini_window = window_object.GetComponent<HeroInfoSkillMiniWindow>();
		}
		this.m_mini_window.SetOffScreen();
	}

	/// <summary>
	/// Press shows the detail for the pressed cell, and release moves the window back off screen,
	/// so the two calls must come in pairs.
	/// </summary>
	private void OnPressCell(HeroInfoSkillCell cell)
	{
		this.m_mini_window.SetSkillInfo(cell);
	}

	private void OnReleaseCell(HeroInfoSkillCell cell)
	{
		this.m_mini_window.SetOffScreen();
	}
}
