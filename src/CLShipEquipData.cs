/*
 * Holds one ship equipment record, keyed by an integer id, and writes or reads it field by field.
 * TextRead must consume values in exactly the order TextWrite emits them: the base record, then
 * sort priority, texture path and skill id, then each array as a count followed by its elements.
 */
using System.IO;
using System;

[System.Serializable]
public class CLShipEquipData : IdRecord
{
	
	public int sort_priority;
	public string texture_path;
	public int skill_id;
	
	/// <summary>
	/// The two arrays are written and read as separate length-prefixed lists, so the serializer
	/// does not tie their lengths together.
	/// </summary>
	public SHIP_EQUIP_CONDITION_TYPE[] condition_types;
	public float[] condition_values;
			
	// デフォルトコンストラクタ
	public CLShipEquipData()
	:base( (IdKey)null )
	{
	}
		
	// コンストラクタ
	public CLShipEquipData( int _id, int _sort_priority, string _texture_path, int _skill_id, SHIP_EQUIP_CONDITION_TYPE[] _condition_types, float[] _condition_values )
	: base( new IdKey(_id) )
	{
		sort_priority = _sort_priority;
		texture_path = _texture_path;
		skill_id = _skill_id;
		condition_types = _condition_types;
		condition_values = _condition_values;
	}
	
	// テキスト書き込み
	public override void TextWrite( TextWriter tw )
	{
		base.TextWrite( tw );
		tw.WriteInt32( sort_priority );
		tw.WriteString( texture_path );
		tw.WriteInt32( skill_id );
		
		// Each array gets a length prefix; for example, two condition types are written as 2
		// followed by the two enum values as ints. Both arrays must be non-null here, because
		// Length is read directly.
		int cnt = 0;
		cnt = condition_types.Length;
		tw.WriteInt32(cnt);
		for(int i = 0; i < cnt; i++){
			tw.WriteInt32( (int)condition_types[i] );
		}
		cnt = condition_values.Length;
		tw.WriteInt32(cnt);
		for(int i = 0; i < cnt; i++){
			tw.WriteFloat( condition_values[i] );
		}
	}
	
	// テキスト読み込み
	public override void TextRead( TextReader tr )
	{
		base.TextRead( tr );
		sort_priority = tr.ReadInt32();
		texture_path = tr.ReadString();
		skill_id = tr.ReadInt32();
		
		int cnt = 0;
		cnt = tr.ReadInt32();
		// The array is sized from the stored count, so a count of 0 gives an empty array rather
		// than null.
		condition_types = new SHIP_EQUIP_CONDITION_TYPE[cnt];
		for(int i = 0; i < cnt; i++){
			condition_types[i] = (SHIP_EQUIP_CONDITION_TYPE)tr.ReadInt32();
		}
		cnt = tr.ReadInt32();
		condition_values = new float[cnt];
		for(int i = 0; i < cnt; i++){
			condition_values[i] = tr.ReadFloat();
		}
	}
	
}
