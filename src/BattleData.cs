/*
 * Holds one battle time value under an integer id key, writing it after the base key and reading
 * it back in that same order.
 */
using System;
using System.IO;



// バトルに関するデータ
[Serializable]
public class BattleData : IdRecord {
	public float		time;					// バトルタイムなどを格納
		public BattleData () : base(null) {
	}
		public BattleData (int _id, float _time) : base( new IdKey(_id) ) {
		time = _time;
	}
		public override void TextWrite(TextWriter tw) {
		base.TextWrite(tw);
		tw.WriteFloat(time);
	}
		public override void TextRead(TextReader tr) {
		base.TextRead(tr);
		time = tr.ReadFloat();
	}
}
