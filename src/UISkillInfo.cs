/*
 * Holds the skill info panel and a set of cut-ins that Init creates from m_cut_in_prefabs, one per
 * prefab in the same order, so cut_in_type picks a prefab by position. Exec advances only the
 * active cut-ins. The Set methods show the panel and cut-ins, and the Reset methods hide them.
 */
using UnityEngine;

public class UISkillInfo : BtlUIComponent
{
	[SerializeField]
	private UILabel m_skill_name_label;

	[SerializeField]
	private UILabel m_skill_explanation_label;

	[SerializeField]
	private GameObject[] m_cut_in_prefabs;

	[SerializeField]
	private GameObject m_skill_bg;

	[SerializeField]
	private UILabel m_hero_name_label;

	private UISkillCutIn[] m_cut_ins;

	public override void Init()
	{
		int prefab_count = m_cut_in_prefabs.Length;
		m_cut_ins = new UISkillCutIn[prefab_count];
		for (int i = 0; i < prefab_count; i++)
		{
			GameObject cut_in_object = (GameObject)SceneManager.Instantiate(m_cut_in_prefabs[i]);
			UISkillCutIn cut_in = cut_in_object.GetComponent<UISkillCutIn>();
			// Each cut-in is parented under this panel with zero offset and unit scale, then
			// hidden by its own Init.
			cut_in.transform.parent = base.transform;
			cut_in.transform.localPosition = Vector3.zero;
			cut_in.transform.localScale = Vector3.one;
			cut_in.Init();
			m_cut_ins[i] = cut_in;
		}
		m_skill_bg.SetActive(value: false);
	}

	private void OnDestroy()
	{
	}

	public override void Exec()
	{
		// Hidden cut-ins are skipped, so their particles advance only while shown.
		for (int i = 0; i < m_cut_ins.Length; i++)
		{
			if (m_cut_ins[i].gameObject.activeSelf)
			{
				m_cut_ins[i].Exec();
			}
		}
	}

	public void SetSkillInfo(string skill_name, string skill_explanation, string hero_name)
	{
		m_skill_bg.SetActive(value: true);
		m_skill_name_label.text = skill_name;
		m_skill_explanation_label.text = skill_explanation;
		m_hero_name_label.text = hero_name;
	}

	public void ResetSkillInfo()
	{
		m_skill_name_label.text = string.Empty;
		m_skill_explanation_label.text = string.Empty;
		m_hero_name_label.text = string.Empty;
		m_skill_bg.SetActive(value: false);
	}

	public void SetSkillCutin(Texture2D chara_tex, string skill_name, int cut_in_type = 0)
	{
		// cut_in_type must be a valid index into the prefab list; any other value throws an index
		// exception.
		m_cut_ins[cut_in_type].SetSkillCutin(chara_tex, skill_name);
	}

	public void ResetSkillCutin()
	{
		// Resets every cut-in, not just the one that was last shown.
		for (int i = 0; i < m_cut_ins.Length; i++)
		{
			m_cut_ins[i].ResetSkillCutin();
		}
	}
}
