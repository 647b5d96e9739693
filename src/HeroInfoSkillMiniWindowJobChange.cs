/*
 * Fills a panel with a hero type's active skill and its high-grade job change skill, looked up in
 * base data by the given owned hero's hero_id. It can also show a close button with a fade, and
 * clicking that button destroys the panel.
 */
using UnityEngine;

public class HeroInfoSkillMiniWindowJobChange : MonoBehaviour
{
	[SerializeField]
	private UILabel m_skill_name;
	[SerializeField]
	private UILabel m_skill_interval;
	[SerializeField]
	private UICustomLabel m_skill_caption;
	[SerializeField]
	private UILabel m_jc_skill_name;
	[SerializeField]
	private UILabel m_jc_skill_interval;
	[SerializeField]
	private UICustomLabel m_jc_skill_caption;
	[SerializeField]
	private UISprite m_bg;
	[SerializeField]
	private GameObject m_close_button;
	[SerializeField]
	private GameObject m_fade;

	public void SetSkillInfo(SvUserHeroData hero_data, bool close_button_enable)
	{
		if (hero_data == null)
		{
			return;
		}
		SvHeroData hero_base = BaseDataManager.GetBaseData().heroList[hero_data.hero_id];
		SkillOneData active_skill = hero_base.skill_data[0];
		this.SetActiveSkill(active_skill.skill_id);
		// The define value is a 1-based level turned into a 0-based index, so a value of 3 reads
		// job_change_skills[2].
		int jc_skill_index = (int)BaseDataManager.GetDefineData(DefineDataType.JOB_CHANGE_HIGH_GRADE_LEVEL) - 1;
		this.SetJCSkill(hero_base.job_change_skills[jc_skill_index]);
		this.SetCloseButton(close_button_enable);
	}

	private void SetActiveSkill(int skill_id)
	{
		SvHeroSkillData skill_data = this.GetSvSkillData(skill_id);
		this.m_skill_name.text = skill_data.name;
		this.m_skill_caption.SetTagText(skill_data.explanation);
		this.SetInterval(skill_data.first_wait_time);
	}

	private void SetJCSkill(int jc_skill_id)
	{
		SvHeroSkillData skill_data = this.GetSvSkillData(jc_skill_id);
		this.m_jc_skill_name.text = skill_data.name;
		this.m_jc_skill_caption.SetTagText(skill_data.explanation);
		// The job change skill shows no interval; its label is cleared.
		this.m_jc_skill_interval.text = string.Empty;
	}

	private SvHeroSkillData GetSvSkillData(int skill_id)
	{
		// Maps the client table row for skill_id to the server skill entry keyed by data.key.id.
		ClHeroSkillData data = DataTableManager.GetData<ClHeroSkillData>(skill_id);
		SvHeroSkillData result = BaseDataManager.GetBaseData().heroSkillList[data.key.id];
		return result;
	}

	private void SetInterval(float time)
	{
		string label_format = Localization.Get("HERO_INFO_SKILL_INTERVAL");
		string interval_text = string.Empty;
		// Positive times are truncated, so 8.9 shows as 8; otherwise the HERO_INFO_USUALLY text is
		// used.
		if (time > 0f)
		{
			string format = Localization.Get("HERO_INFO_INTERVAL_TIME");
			interval_text = string.Format(format, (int)time);
		}
		else
		{
			interval_text = Localization.Get("HERO_INFO_USUALLY");
		}
		this.m_skill_interval.text = string.Format(label_format, interval_text);
	}

	private void SetCloseButton(bool close_button_enable)
	{
		this.m_close_button.SetActive(close_button_enable);
		this.m_fade.SetActive(close_button_enable);
		// Assigning with = replaces any earlier handler, so repeated SetSkillInfo calls do not
		// stack click handlers.
		UIEventListener.Get(this.m_close_button).onClick = new UIEventListener.VoidDelegate(this.OnClickCloseButton);
	}

	private void OnClickCloseButton(GameObject go)
	{
		UIManager.DestroyUIObject(base.gameObject);
	}
}
