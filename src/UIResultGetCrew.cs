using UnityEngine;

/// <summary>
/// A crew won in a battle, shown on the result screen through its crew icon.
/// </summary>
public class UIResultGetCrew : MonoBehaviour
{
	public CrewIcon m_crew_icon;

	public void SetCrewData(SvQuestRewardCrewData crew_data)
	{
		m_crew_icon.SetCrew(crew_data.crew_id);
		m_crew_icon.SetFixedDropLabel(crew_data.is_fixed == 1);
	}
}
