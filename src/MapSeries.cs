/*
 * Holds one record's list of map ids under an integer key, serialized after the base record's
 * fields as an Int32 count followed by that many Int32 ids.
 */
using System.IO;

//------------------------------------------------------------
//各エリアのデータホルダークラス

public class MapSeries : IdRecord
{
	int		m_map_num;
	int[]	m_map_ids;

	// constructor
	public MapSeries() : base(null) { }
	public MapSeries(int id_, params int[] map_id) : base(new IdKey(id_))
	{
		m_map_num = map_id.Length;
		m_map_ids = map_id;
	}
	
	public override void TextWrite(TextWriter tw)
	{
		base.TextWrite(tw);
		tw.WriteInt32(m_map_num);
		for(int i=0; i<m_map_num; i++) {
			tw.WriteInt32(m_map_ids[i]);
		}
	}
	
	public override void TextRead(TextReader tr)
	{
		base.TextRead(tr);
		m_map_num = tr.ReadInt32();
		// The array is rebuilt at the length just read, so a count of 0 gives an empty array,
		// never null.
		m_map_ids = new int[m_map_num];
		for(int i=0; i<m_map_num; i++) {
			m_map_ids[i] = tr.ReadInt32();
		}
	}

	public int[] GetIds()
	{
		return m_map_ids;
	}

}
