/*
 * Holds one landmark row that can be rebuilt from the text table stream. It keeps integer fields
 * for name, description, effect, flavor and button text, two object names, a display flag and two
 * icon offsets. TextWrite and TextRead go through the same fields in the same order after the base
 * key, so adding or moving a field means changing both methods together, or every later value will
 * be read into the wrong field.
 */
using System;
using UnityEngine;

[Serializable]
public class ClLandmarkData : IdRecord
{
	public int name;
	public int description;
	public int effect_text;
	public int flavor_text;
	public int button_text;
	public string parent_object;
	public string tree_object;
	public int is_display_name;
	public float icon_height;
	public float icon_left;

	/// <summary>
	/// Passes a null key to the base, for instances that TextRead fills in afterwards.
	/// </summary>
	public ClLandmarkData() : base( null ) 
	{
	}

	/// <summary>
	/// The id is wrapped in an IdKey for the base record, and every other argument is copied into
	/// the field of the same name.
	/// </summary>
	public ClLandmarkData(
		int _id,
		int name_,
		int description_,
		int effect_text_,
		int flavor_text_,
		int button_text_,
		string parent_object_,
		string tree_object_,
		int is_display_name_,
		float icon_height_,
		float icon_left_
	) : base( new IdKey( _id ) )
	{
		name = name_;
		description = description_;
		effect_text = effect_text_;
		flavor_text = flavor_text_;
		button_text = button_text_;
		parent_object = parent_object_;
		tree_object = tree_object_;
		is_display_name = is_display_name_;
		icon_height = icon_height_;
		icon_left = icon_left_;
	}
	
	public override void TextWrite( TextWriter tw )
	{
		// The base key is written first, and TextRead reads it first too.
		base.TextWrite( tw );
		tw.WriteInt32(name);
		tw.WriteInt32(description);
		tw.WriteInt32(effect_text);
		tw.WriteInt32(flavor_text);
		tw.WriteInt32(button_text);
		tw.WriteString(parent_object);
		tw.WriteString(tree_object);
		tw.WriteInt32(is_display_name);
		tw.WriteFloat(icon_height);
		tw.WriteFloat(icon_left);
	}
	
	public override void TextRead( TextReader tr )
	{
		// Reads in exactly the order TextWrite writes: the key, five ints, two strings, one int,
		// then two floats.
		base.TextRead( tr );
		name = tr.ReadInt32();
		description = tr.ReadInt32();
		effect_text = tr.ReadInt32();
		flavor_text = tr.ReadInt32();
		button_text = tr.ReadInt32();
		parent_object = tr.ReadString();
		tree_object = tr.ReadString();
		is_display_name = tr.ReadInt32();
		icon_height = tr.ReadFloat();
		icon_left = tr.ReadFloat();
	}
}
