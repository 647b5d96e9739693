/*
 * Holds a record keyed by the pair of crew type and visual id, plus a serif set id, and serialises
 * all three as integers after the base record's own fields.
 */
using System.IO;
using UnityEngine;

public class CrewVisualData : PairIdRecord
{
	public int crew_type;
	public int visual_id;
	public int serif_set_id;

	public CrewVisualData() : base(null) { }

	public CrewVisualData( int crew_type, int visual_id, int serif_set_id )
		: base( new PairIdKey( crew_type, visual_id ) )
	{
		this.crew_type = crew_type;
		this.visual_id = visual_id;
		this.serif_set_id = serif_set_id;
	}

	public override void TextRead( TextReader tr )
	{
		// The base fields are read first, so this order must match TextWrite exactly or every
		// later value shifts.
		base.TextRead( tr );

		crew_type = tr.ReadInt32();
		visual_id = tr.ReadInt32();
		serif_set_id = tr.ReadInt32();
	}

	public override void TextWrite( TextWriter tw )
	{
		base.TextWrite( tw );

		tw.WriteInt32( crew_type );
		tw.WriteInt32( visual_id );
		tw.WriteInt32( serif_set_id );
	}
}
