/*
 * Holds one row of battle site effect data keyed by an integer id: six float rates, a target type
 * and a stage effect id. It writes and reads these as text in a fixed order, after the base
 * record's own data.
 */
using System;
using System.IO;

[Serializable]
public class ConquestBattleSiteEffectData : IdRecord
{
	public float atk_rate;
	public float hp_rate;
	public float cannon_atk_rate;
	public float cannon_atk_speed_rate;
	public float ship_atk_rate;
	public float ship_hp_rate;
	public BTL_SITE_EFFECT_TGT tgt_type;
	public int stage_effect_id;

	/// <summary>
	/// Leaves the base key null and every field at its default value, a form that TextRead can fill
	/// afterwards.
	/// </summary>
	public ConquestBattleSiteEffectData() : base((IdKey)null)
	{
	}

	public ConquestBattleSiteEffectData(int _id, float atk_rate_, float hp_rate_, float cannon_atk_rate_, float cannon_atk_speed_rate_, float ship_atk_rate_, float ship_hp_rate_, BTL_SITE_EFFECT_TGT tgt_type_, int stage_effect_id_) : base(new IdKey(_id))
	{
		this.atk_rate = atk_rate_;
		this.hp_rate = hp_rate_;
		this.cannon_atk_rate = cannon_atk_rate_;
		this.cannon_atk_speed_rate = cannon_atk_speed_rate_;
		this.ship_atk_rate = ship_atk_rate_;
		this.ship_hp_rate = ship_hp_rate_;
		this.tgt_type = tgt_type_;
		this.stage_effect_id = stage_effect_id_;
	}

	public override void TextWrite(TextWriter tw)
	{
		base.TextWrite(tw);
		tw.WriteFloat(this.atk_rate);
		tw.WriteFloat(this.hp_rate);
		tw.WriteFloat(this.cannon_atk_rate);
		tw.WriteFloat(this.cannon_atk_speed_rate);
		tw.WriteFloat(this.ship_atk_rate);
		tw.WriteFloat(this.ship_hp_rate);
		// The enum is written as its Int32 value and TextRead casts it back, so the field order
		// here must match TextRead exactly.
		tw.WriteInt32((int)this.tgt_type);
		tw.WriteInt32(this.stage_effect_id);
	}

	public override void TextRead(TextReader tr)
	{
		base.TextRead(tr);
		this.atk_rate = tr.ReadFloat();
		this.hp_rate = tr.ReadFloat();
		this.cannon_atk_rate = tr.ReadFloat();
		this.cannon_atk_speed_rate = tr.ReadFloat();
		this.ship_atk_rate = tr.ReadFloat();
		this.ship_hp_rate = tr.ReadFloat();
		this.tgt_type = (BTL_SITE_EFFECT_TGT)tr.ReadInt32();
		this.stage_effect_id = tr.ReadInt32();
	}
}
