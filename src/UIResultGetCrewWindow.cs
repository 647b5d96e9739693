using UnityEngine;

/// <summary>
/// Pop-up for one obtained crew showing its icon, name and skills.
/// </summary>
public class UIResultGetCrewWindow : TouchInfoFrameBase
{
	public Transform m_crew_icon_node;
	public UILabel m_name_label;
	public UILabel m_skill_label;

	private CrewIcon icon = null;

	/// <summary> ウィンドウを作成。 </summary>
	public static UIResultGetCrewWindow Create()
	{
		GameObject obj = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Common/crew_info_frame.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
		UIManager.Unmanage(obj);
		return obj.GetComponent<UIResultGetCrewWindow>();
	}

	void Awake()
	{
		// Hidden until Open is called with an icon.
		gameObject.SetActive(false);
	}

	public override void Open(IconBase target_icon)
	{
		if (gameObject.activeSelf == false)
		{
			gameObject.SetActive(true);
		}
		SetCrew(((CrewIcon)target_icon).UserData);
		SetPosition(target_icon.gameObject, 0);
	}

	public override void Close()
	{
		gameObject.SetActive(false);
		// Back under the dialog anchor, since SetPosition may have moved it.
		gameObject.transform.parent = UIManager.GetAnchorTransform(PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
	}

	private void SetCrew(SvUserCrewData crew_data)
	{
		if (icon != null)
			Destroy(icon.gameObject);

		icon = CrewIcon.Create();
		icon.transform.parent = m_crew_icon_node;
		icon.transform.localPosition = Vector3.zero;
		icon.transform.localScale = Vector3.one;
		icon.SetCrew(crew_data, false);

		m_name_label.text = crew_data.name;

		string skill_text = string.Empty;
		foreach (int skill_id in new int[] { crew_data.skill1_id, crew_data.skill2_id, crew_data.skill3_id, crew_data.skillex_id })
		{
			if (skill_id == 0) continue;
			if (skill_text.Length > 0) skill_text += "\n";
			skill_text += CrewUtil.GetCrewSkillAndExplainText(skill_id, true);
		}
		m_skill_label.text = skill_text;
	}
}
