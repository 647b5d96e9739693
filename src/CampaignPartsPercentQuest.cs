/// <summary>
/// Quest-cost variant of the percent-off campaign part. It stores the area, quest type and quest id
/// before calling the base SetNumber, so CampainStart can pass them to CampaignUtil.GetCost to get
/// the discounted value. The off label comes from a localized format filled with the campaign's
/// param1, and it uses the long-text key once SetNumberOneLine has been called.
/// </summary>
public class CampaignPartsPercentQuest : CampaignPartsBase
{

	public UICustomLabel	m_number_label;
	public UILabel			m_off_label;

	private bool is_one_line = false;

	public void SetNumber( string format, int number,int area_id , int quest_type , int quest_id  )
	{
		m_area_id		= area_id;
		m_quest_id		= quest_id ;
		m_quest_type	= quest_type;
		SetNumber( format , number );
	}


	override protected void CampainStart( SvCampaignData data )
	{
		//%引き

		string str = string.Empty;
		
		if(!is_one_line)str = string.Format(Localization.Get("COMMON_CAMPAIGN_STAMINA_OFF"), data.param1);
		
		else str = string.Format(Localization.Get("COMMON_CAMPAIGN_STAMINA_OFF_LONG_TEXT"), data.param1);

		m_off_label.text = str;

		m_number = CampaignUtil.GetCost(m_org_number,m_type,m_area_id,m_quest_type,m_quest_id);

		var name = SimFunc.GetResourcesStr( m_number );
		m_number_label.SetTagText( string.Format( m_format, ColorCode.GetTextColorCode( name , ColorType.CampaignNo ) ) );
	}

	override protected void CampainEnd()
	{
		m_number = m_org_number;

		var name = SimFunc.GetResourcesStr( m_org_number );
		m_number_label.SetTagText( string.Format( m_format, name ) );
	}

	public void SetNumberOneLine(string format, int number,int area_id , int quest_type , int quest_id)
	{
		// Nothing resets this flag, so later SetNumber calls keep using the long-text label.
		is_one_line=true;

		m_area_id		= area_id;
		m_quest_id		= quest_id ;
		m_quest_type	= quest_type;
		SetNumber( format , number );
	}
}
