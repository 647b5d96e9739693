/*
 * Holds one per-level landmark row, keyed by id and level. It stores a model name, an angle range,
 * a camera size, a position and a preview texture name. The position is stored as a Vector3 but
 * goes through the stream as three separate floats, x then y then z, and TextWrite and TextRead
 * must keep the same field order.
 */
using System;
using UnityEngine;

[Serializable]
public class ClLandmarkLevelData : LevelRecord
{
	public string model_name;
	public float angle_min;
	public float angle_max;
	public float camera_size;
	public Vector3 pos;
	public string preview_texture;


	/// <summary>
	/// Passes a null key to the base, for instances that TextRead fills in afterwards.
	/// </summary>
	public ClLandmarkLevelData() : base( null ) 
	{
	}

	public ClLandmarkLevelData(
		int _id,
		int _level,
		string _model_name,
		float _angle_min,
		float _angle_max,
		float _camera_size,
		float _posx,
		float _posy,
		float _posz,
		string _preview_texture
	) : base( new LevelKey( _id, _level ) )
	{
		model_name = _model_name;
		angle_min = _angle_min;
		angle_max = _angle_max;
		camera_size = _camera_size;
		// The three position floats are packed into one Vector3 here and are split apart again in
		// TextWrite.
		pos = new Vector3(_posx, _posy, _posz);
		preview_texture = _preview_texture;
	}
	
	public override void TextWrite( TextWriter tw )
	{
		base.TextWrite( tw );
		tw.WriteString(model_name);
		tw.WriteFloat(angle_min);
		tw.WriteFloat(angle_max);
		tw.WriteFloat(camera_size);
		tw.WriteFloat(pos.x);
		tw.WriteFloat(pos.y);
		tw.WriteFloat(pos.z);
		tw.WriteString(preview_texture);
	}
	
	public override void TextRead( TextReader tr )
	{
		base.TextRead( tr );
		model_name = tr.ReadString();
		angle_min = tr.ReadFloat();
		angle_max = tr.ReadFloat();
		camera_size = tr.ReadFloat();
		// Vector3 is a struct, so this starts from zero before the three components are read in x,
		// y, z order.
		pos = new Vector3();
		pos.x = tr.ReadFloat();
		pos.y = tr.ReadFloat();
		pos.z = tr.ReadFloat();
		preview_texture = tr.ReadString();
	}
}
