/*
 * Draws one row of a ship equipment list: skill name, owned count and icon. It also binds the row
 * button to the click handler from the caller. The name comes from the skill list entry for the
 * equipment's skill_id.
 */
using UnityEngine;

public class ShipEquipListCell : MonoBehaviour
{
	[SerializeField]
	private UILabel m_name_label;
	//所有個数
	[SerializeField]
	private UILabel m_num_label;
	[SerializeField]
	private ShipEquipIcon m_equip_icon_texture;
	[SerializeField]
	private GameObject m_select_icon;
	[SerializeField]
	private UIButton m_select_button;
	
	private string m_crnt_pict_path = string.Empty;
	
	public void Setup( CLShipEquipData equip_data, EventDelegate onclick )
	{
		SetShipEquipData( equip_data );
		m_equip_icon_texture.SetTexture( equip_data.texture_path );
		EventDelegate.Set( m_select_button.onClick, onclick );
	}
	
	public void SetSelect(bool on)
	{
		m_select_icon.SetActive( on	 );
	}
	
	private void SetShipEquipData( CLShipEquipData equip_data ){
		int num = ShipUtil.GetShipEquipNum( equip_data.key.id );
		var skill_data = BaseDataManager.GetBaseData().heroSkillList[equip_data.skill_id];
		
		SetName( skill_data.name );
		SetNumLabel( num );
		
		// A count of 0 disables the button, so equipment the player does not own still appears but
		// cannot be selected.
		m_select_button.isEnabled = num > 0;
	}
	
	private void SetName( string name ){
		m_name_label.text = name;
	}
	
	private void SetNumLabel(int num){
		m_num_label.text = string.Format( Localization.Get("SHIP_EQUIP_NUM"), num);
	}
}
