/*
 * Draws one cell in the hero skill list. Setup stores the HeroInfoSkillData, resets the optional
 * parts through Init, and then either shows the awakening-quest button or fills the title, skill
 * name, open or locked look and background sprite. Unlocked rows use m_btn_obj; locked rows use
 * m_def_obj with a key icon and a grey background. Presses and releases on both listeners are
 * forwarded through m_press_event and m_release_event with the cell itself, so the owner can read
 * Data from it.
 */
using UnityEngine;
using System;

public class HeroInfoSkillCell : MonoBehaviour {
	/// <summary>
	/// Sprite names picked by SetBGSprite; the Def names go on the locked background and the Btn
	/// names on the unlocked one.
	/// </summary>
	const string ActiveDefBg = "common_frame_39";
	const string ActiveBtnBg = "icon_bg_03_type_y";
	const string PassiveDefBg = "common_frame_17";
	const string PassiveBtnBg = "icon_bg_02";
	const string TokuseiBtnBg = "icon_bg_03_type_sky";
	const string SpecialBtnBg = "icon_bg_03_type_special";

	[SerializeField] UnityEngine.GameObject m_def_obj;
	[SerializeField] UnityEngine.GameObject m_btn_obj;
	[SerializeField] UnityEngine.GameObject m_quest_obj;

	[SerializeField] UISprite m_def_bg;
	[SerializeField] UILabel m_def_title;
	[SerializeField] UILabel m_def_skill_name;

	[SerializeField] UISprite m_key_icon;

	[SerializeField] UISprite m_btn_bg;
	[SerializeField] UILabel m_btn_title;
	[SerializeField] UILabel m_btn_skill_name;
	[SerializeField] UISprite m_arrow_icon;

	[SerializeField] UILabel m_quest_label;
	[SerializeField] UICustomLabel m_quest_reward_label;

	[SerializeField] UIEventListener m_btn;
	[SerializeField] UIEventListener m_info_btn;

	public Action<HeroInfoSkillCell> m_press_event;
	public Action<HeroInfoSkillCell> m_release_event;

	/// <summary>
	/// Width is read from the locked-state background sprite, whichever child is active.
	/// </summary>
	public float Width
	{
		get
		{
			return m_def_bg.width;
		}
	}

	public GameObject AwokeQuestButton
	{
		get
		{
			return m_quest_obj;
		}
	}

	private ClHeroSkillData m_skill_data;
	private int m_hero_id;

	private int m_hero_level;
	private SkillOneData m_skill_one_data;
	private HeroInfoSkillData m_info_skill_data;

	public HeroInfoSkillData Data
	{
		get
		{
			return m_info_skill_data;
		}
	}

	/// <summary>
	/// Reads the reward from the first awakening quest in the hero's personal data, and returns 0
	/// when the list is empty.
	/// </summary>
	int RewardGem(int hero_id)
	{
		//１つしかない想定なので0番を使用
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
		HeroPersonalData data = BaseDataManager.GetHeroPersonalData(hero_data.personal_id);
		if (data.m_awakening_quests.Count > 0)
		{
			// 個人一覧から目的のクエストを取り出す
			var awake_data = data.m_awakening_quests[0];
			return awake_data.win_gem;
		}

		//見つからなかった場合は0を返しておく
		return 0;
	}

	void Awake()
	{
		m_btn.onPress = OnPressBtn;
		m_info_btn.onPress = OnInfoPress;

	}

	void Init()
	{
		// Hides the optional parts so that a reused cell does not keep the quest, arrow or key
		// icon from its previous setup.
		m_quest_obj.SetActive(false);
		m_arrow_icon.gameObject.SetActive(false);
		m_key_icon.gameObject.SetActive(false);
	}

	public void Setup(HeroInfoSkillData data)
	{
		m_info_skill_data = data;
		Init();
		switch (data.SkillType)
		{
		// The quest-button row ignores Title and SkillName and shows only the quest child.
		case HeroInfoSkillType.AwokenQuestButton:
			SetQuestButton(data.HeroID);
			break;
		case HeroInfoSkillType.Tokusei:
		case HeroInfoSkillType.JobChangeSkill:
		case HeroInfoSkillType.ActiveSkill:
		case HeroInfoSkillType.PassiveSkill:
		case HeroInfoSkillType.SpExp:
		case HeroInfoSkillType.SpItemNum:
		case HeroInfoSkillType.SpItemRate:
		case HeroInfoSkillType.SpLegendNum:
		case HeroInfoSkillType.SpLegendRate:
		case HeroInfoSkillType.SpParam:
		case HeroInfoSkillType.LegendSkill:
			SetTitileName(data.Title);
			SetSkillName(data.SkillName);
			SetButton(data.IsOpenSkill);
			SetBGSprite(data.SkillType);
			break;
		// Any other type only gets Init, so the previous active state of m_def_obj and m_btn_obj
		// is left as it was.
		default:
			break;
		}
	}


	void SetQuestButton(int hero_id)
	{
		m_def_obj.SetActive(false);
		m_btn_obj.SetActive(false);
		m_quest_obj.SetActive(true);
		m_quest_label.text = Localization.Get("HERO_INFO_AWOKEN_QUEST_BUTTON");

		// Assumes a UIButton sits on m_quest_obj; isEnabled below greys it out once the quest is
		// done.
		var button = m_quest_obj.GetComponent<UIButton>();
		//解放済み
		if(HeroUtil.IsAwoken(hero_id))
		{
			m_quest_reward_label.SetTagText(Localization.Get("HERO_INFO_AWOKEN_QUEST_CLEARED"));
			button.isEnabled = false;
		}
		//未解放
		else
		{
			string text = Localization.Get("HERO_INFO_AWOKEN_REWARD_GEM");
			int gem = RewardGem(hero_id);

			m_quest_reward_label.SetTagText(string.Format(text,gem));
			button.isEnabled = true;


			// Assigning onClick replaces any earlier handler, so repeated Setup calls do not stack
			// clicks. In the cleared branch the old handler stays, but the button is disabled.
			UIEventListener.Get(m_quest_obj).onClick = (go) =>
			{
				HeroAwokenQuestWindow.AwaokenQuestData(hero_id);
			};
		}
	}

	void SetButton(bool is_open)
	{
		m_btn_obj.SetActive(is_open);
		m_def_obj.SetActive(!is_open);
		// The key icon marks a locked skill and shows only alongside the def object.
		m_key_icon.gameObject.SetActive(!is_open);

		if(is_open)
		{
			m_def_bg.color = Color.white;
		}
		else
		{
			m_def_bg.color = Color.grey;
		}
	}

	void SetBGSprite(HeroInfoSkillType type)
	{
		switch (type)
		{
		// Tokusei and the Sp types change only the button background; the def background keeps
		// whatever sprite it had before.
		case HeroInfoSkillType.Tokusei:
			m_btn_bg.spriteName = TokuseiBtnBg;
			break;
		case HeroInfoSkillType.ActiveSkill:
			m_btn_bg.spriteName = ActiveBtnBg;
			m_def_bg.spriteName = ActiveDefBg;
			break;
		case HeroInfoSkillType.JobChangeSkill:
		case HeroInfoSkillType.PassiveSkill:
		case HeroInfoSkillType.LegendSkill:
			m_btn_bg.spriteName = PassiveBtnBg;
			m_def_bg.spriteName = PassiveDefBg;
			break;
		case HeroInfoSkillType.SpExp:
		case HeroInfoSkillType.SpItemNum:
		case HeroInfoSkillType.SpItemRate:
		case HeroInfoSkillType.SpLegendNum:
		case HeroInfoSkillType.SpLegendRate:
		case HeroInfoSkillType.SpParam:
			m_btn_bg.spriteName = SpecialBtnBg;
			break;
		}
	}

	void SetTitileName(string title)
	{
		m_btn_title.text = title;
		m_def_title.text = title;
	}

	void SetSkillName(string skill_name)
	{
		m_btn_skill_name.text = skill_name;
		m_def_skill_name.text = skill_name;
	}

	void OnPressBtn(GameObject go, bool state)
	{
		if(state)
		{
			if(m_press_event != null)
			{
				m_press_event(this);
			}
		}
		else
		{
			if(m_release_event != null)
			{
				m_release_event(this);
			}
		}
	}

	/// <summary>
	/// The info button raises the same press and release events as the main button, so the owner
	/// cannot tell which one was touched.
	/// </summary>
	void OnInfoPress(GameObject go, bool state)
	{
		if(state)
		{
			if(m_press_event != null)
			{
				m_press_event(this);
			}
		}
		else
		{
			if(m_release_event != null)
			{
				m_release_event(this);
			}
		}
	}

}
