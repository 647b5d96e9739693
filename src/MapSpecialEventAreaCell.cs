/*
 * Holds the UI references for one special-event area cell. SetBG builds the background texture
 * path from a file name, and SetAreaID forwards only when raid info is assigned.
 */
using UnityEngine;

public class MapSpecialEventAreaCell : MonoBehaviour
{
	public UILabel m_title;
	public UILabel m_time_limit;
	public AsyncTexture m_texture;
	public MapEventAreaCellBadge m_badge;
	public RaidBossAreaInfo m_raid;
    public SvEventData m_event;

	public void SetBG( string filename )
	{
		m_texture.SetTexture( "Assets/Download/Textures/EventBg/" + filename + ".png" );
	}

	public void SetAreaID(int area_id)
	{
		if (m_raid != null)
		{
			m_raid.SetAreaID(area_id);
		}
	}

	public void SetEventData(SvEventData eventData)
	{
		m_event = eventData;
	}
}
