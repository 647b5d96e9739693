/*
 * Holds one recovery definition keyed by id: a short wait time, an effect id, a recovery kind and
 * a value, serialised after the base key in declaration order.
 */
using System;
using System.IO;

// 回復に関するデータ
[Serializable]
public class RecoverData : IdRecord {
	public short	wait_time;			// 回復時間	
	public int		eff_play;			// 回復しているときのエフェクト
	public RECOVER_TYPE rc_type;		// 回復の種類
	public float    val;				// 数値

	public RecoverData () : base(null) {

	}

	public RecoverData (int _id, short _wait_time, int _eff_play, RECOVER_TYPE _rc_type, float _val)
		: base( new IdKey(_id) ) {
		wait_time = _wait_time;
		eff_play = _eff_play;  
		rc_type = _rc_type;    
		val = _val;            
	}

	public override void TextWrite(TextWriter tw) {
		base.TextWrite(tw);
		// Written as 16 bits to match the short field, so the reader must use ReadInt16 at this
		// position too.
		tw.WriteInt16(wait_time);		
		tw.WriteInt32(eff_play);        
		tw.WriteInt32((int)rc_type);          
		tw.WriteFloat(val);            
	}

	public override void TextRead(TextReader tr) {
		base.TextRead(tr);
		wait_time = tr.ReadInt16();		
		eff_play = tr.ReadInt32();        
		rc_type = (RECOVER_TYPE)tr.ReadInt32();          
		val = tr.ReadFloat();            
	}
}
