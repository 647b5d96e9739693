/// <summary>
/// Shows a percent-off campaign price. When a campaign starts, it writes the discount into the off
/// label and replaces the shown number with the discounted cost in campaign colour. When the
/// campaign ends, it restores the original number. If SetCheckLessResource was called beforehand,
/// both paths recolour the number when the held resource is below the cost.
/// </summary>
public class CampaignPartsPercent : CampaignPartsBase
{

	public UICustomLabel	m_number_label;
	public UILabel			m_off_label;

	private bool			m_is_check_resource;
	private int				m_check_resource;
	
	override protected void CampainStart( SvCampaignData data )
	{
		//%引き
		m_off_label.text = (data.param1).ToString() + "%\nOFF";
		// The area, quest type and quest id arguments are all zero here, unlike in the quest
		// variant.
		m_number = CampaignUtil.GetCost(m_org_number,m_type,0,0,0);

		var name = SimFunc.GetResourcesStr( m_number );

		m_number_label.SetTagText( string.Format( m_format, ColorCode.GetTextColorCode( name , ColorType.CampaignNo ) ) );

		// This second SetTagText overwrites the first, so the shortage colour wins over the
		// campaign colour.
		if( m_is_check_resource && ( m_check_resource < m_number ) ) {
			m_number_label.SetTagText( string.Format( m_format, ColorCode.GetTextColorCode( name , ColorType.LessResource ) ) );
		}
	}

	override protected void CampainEnd()
	{
		m_number = m_org_number;

		var name = SimFunc.GetResourcesStr( m_org_number );
		m_number_label.SetTagText( string.Format( m_format, name ) );

		if( m_is_check_resource && ( m_check_resource < m_number ) ) {
			m_number_label.SetTagText( string.Format( m_format, ColorCode.GetTextColorCode( name , ColorType.LessResource ) ) );
		}
	}

	public void SetCheckLessResource( int now_resource )
	{
		m_is_check_resource = true;
		m_check_resource = now_resource;
	}
}
