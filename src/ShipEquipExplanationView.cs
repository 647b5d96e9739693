/*
 * Fills a name and explanation panel from the skill of a ship equipment id, or shows a
 * not-equipped label with empty text for id 0, then resets the scroll position.
 */
using UnityEngine;

public class ShipEquipExplanationView : MonoBehaviour 
{
	[SerializeField]
	private UILabel m_name_label;
	[SerializeField]
	private UILabel m_explanation_label;
	[SerializeField]
	private UIScrollView m_scroll;
	
	public void SetShipEquipId( int equip_id )
	{
		if( equip_id == 0 ){
			m_name_label.text = Localization.Get("SHIP_EQUIP_NOT");
			m_explanation_label.text = string.Empty;
		}else{
			var equip_data = ShipUtil.GetEquipData( equip_id );
			var skill_data = BaseDataManager.GetBaseData().heroSkillList[equip_data.skill_id];
			m_name_label.text = skill_data.name;
			m_explanation_label.text = skill_data.explanation;
		}
		m_scroll.ResetPosition();
	}
}
