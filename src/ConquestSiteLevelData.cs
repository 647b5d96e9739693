/*
 * Holds one master-data row of conquest site levels and writes or reads its five int fields
 * through TextWriter and TextReader, after the base record's own data.
 */
using UnityEngine;

//*----------------------------------------------------------------------------*
//*	ConquestSiteLevel
//* For MasterDataTable
//*----------------------------------------------------------------------------*

[System.Serializable]
public class ConquestSiteLevelData : IdRecord
{
	public int		group_id;
	public int		lv;
	public int		effect_id;
	public int		explanation_id;
	public int		explanation_id_for_enemy;

	/// <summary>
	/// Passes null as the key to IdRecord; the int fields stay 0 until they are set or read.
	/// </summary>
	public ConquestSiteLevelData() : base( null )
	{
	}

	public ConquestSiteLevelData( int _id, int group_id_, int lv_, int effect_id_, int explanation_id_, int explanation_id_for_enemy_ ) : base( new IdKey(_id) )
	{
		group_id	  = group_id_;
		lv			  = lv_;
		effect_id	  = effect_id_;
		explanation_id = explanation_id_;
		explanation_id_for_enemy = explanation_id_for_enemy_;
	}

	public override void TextWrite( TextWriter tw )
	{
		base.TextWrite(tw);

		tw.WriteInt32(group_id);
		tw.WriteInt32(lv);
		tw.WriteInt32(effect_id);
		tw.WriteInt32(explanation_id);
		tw.WriteInt32(explanation_id_for_enemy);
	}

	/// <summary>
	/// Reads in exactly the order TextWrite writes, after the base record; changing one order
	/// without the other shifts every later field.
	/// </summary>
	public override void TextRead( TextReader tr )
	{
		base.TextRead(tr);

		group_id	  = tr.ReadInt32();
		lv			  = tr.ReadInt32();
		effect_id	  = tr.ReadInt32();
		explanation_id = tr.ReadInt32();
		explanation_id_for_enemy = tr.ReadInt32();
	}
}
