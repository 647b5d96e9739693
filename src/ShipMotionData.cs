/*
 * Groups a ship's motions under one id as an array of small entries. Each entry holds a motion
 * name, the name of the motion that follows it and an ignore-time-scale int. The outer record
 * writes its key and the entry count, then delegates each entry to its own TextWrite. Reading
 * reverses this, creating a fresh entry for each counted slot.
 */
using System;
using System.IO;

// モーションデータ
[Serializable]
public class ShipMotionData : IdRecord {
	public ShipMotionOneData []motion_one;	// それぞれのモーションに関するオブジェクト

	public ShipMotionData () : base(null) {

	}

	public ShipMotionData (int _id, ShipMotionOneData [] _motion_one)
		: base( new IdKey(_id) ) {
			motion_one = _motion_one;
	}

	public override void TextWrite(TextWriter tw) {
		base.TextWrite(tw);
		// Example: two entries write 2, then the first entry's name, next name and int, then the
		// second entry's.
		int l = motion_one.Length;
		tw.WriteInt32(l);
		for(int i = 0 ; i < l ; ++i ) {
			motion_one[i].TextWrite(tw);
		}
	}

	public override void TextRead(TextReader tr) {
		base.TextRead(tr);
		int l = tr.ReadInt32();
		motion_one = new ShipMotionOneData[l];
		for(int i = 0 ; i < l ; ++i ) {
			motion_one[i] = new ShipMotionOneData();
			motion_one[i].TextRead(tr);
		}
	}


}

// 1モーションのデータ
[Serializable]
public class ShipMotionOneData : BinaryData {
	public string	name;
	public string	next_motion;
	public int		ignore_time_scale;

	public ShipMotionOneData () {
	}

	public ShipMotionOneData (string _name, string _next_motion,int _ignore_time_scale) {
		name			  = _name;
		next_motion		  = _next_motion;
		ignore_time_scale = _ignore_time_scale;
	}

	public override void TextWrite(TextWriter tw) {
		tw.WriteString(name);
		tw.WriteString(next_motion);
		tw.WriteInt32(ignore_time_scale);
	}

	public override void TextRead(TextReader tr) {
		name			  = tr.ReadString();
		next_motion		  = tr.ReadString();
		ignore_time_scale = tr.ReadInt32();
	}



}
