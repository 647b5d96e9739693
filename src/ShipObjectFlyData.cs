/*
 * Holds projectile motion values for an id: acceleration, friction, a stop range and an x, y, z
 * offset. All are floats serialised after the base key, in the same order by TextRead and
 * TextWrite.
 */
using System;
using System.IO;

// 砲弾投射物データ
[Serializable]
public class ShipObjectFlyData : IdRecord {
	public float accel;
	public float friction;
	public float stop_range;
	public float offset_x;
	public float offset_y;
	public float offset_z;

	public ShipObjectFlyData () : base(null) {

	}

	public ShipObjectFlyData (int _id,
		float _accel,
		float _friction,
		float _stop_range,
		float _offset_x, 
		float _offset_y, 
		float _offset_z
		)
		: base( new IdKey(_id)) {

			accel		= _accel;
			friction	= _friction;
			stop_range	= _stop_range;
			offset_x = _offset_x;
			offset_y = _offset_y;
			offset_z = _offset_z;
	}

	/// <summary>
	/// Declared before TextWrite here, yet its read sequence matches the write sequence field for
	/// field.
	/// </summary>
	public override void TextRead(TextReader tr) {
		base.TextRead(tr);
		accel			= tr.ReadFloat();
		friction		= tr.ReadFloat();
		stop_range		= tr.ReadFloat();
		offset_x		= tr.ReadFloat();
		offset_y		= tr.ReadFloat();
		offset_z		= tr.ReadFloat();
	}

	public override void TextWrite(TextWriter tw) {
		base.TextWrite(tw);	
		tw.WriteFloat(accel);
		tw.WriteFloat(friction);
		tw.WriteFloat(stop_range);
		tw.WriteFloat(offset_x);
		tw.WriteFloat(offset_y);
		tw.WriteFloat(offset_z);
	}
}
