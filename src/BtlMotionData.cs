/*
 * Describes one battle motion as an id-keyed record: lock and flag integers, a scale, an attack
 * type, a name, a follow-up motion id and a voice id. TextWrite and TextRead walk the fields in
 * one fixed sequence after the base key. A record written by one can be restored by the other only
 * while that sequence stays identical on both sides. Enum fields travel as their int values.
 */
using System;
using System.IO;

// モーションそのものについてのデータ
[Serializable]
public class BtlMotionData : IdRecord {
	public BTL_MOT_PRIO	prio;			// モーションのプライオリティ
	public int mot_lock;        // モーション中にアニメーション遷移禁止か
	public int move_lock;       // モーション中に移動禁止か
	public int ang_lock;        // モーション中に船先の回転禁止か
	public int muteki;          // モーション中に無敵判定になるか
	public int weapon_off;      // モーション中に武器判定OFFか
	public float scale;         // モーションのスケール倍率
	public MOTION_ATTACK_TYPE motion_atk_type;		// 攻撃種類
	public string name;             // モーション名
	public BTL_MOTION next_motion_id;//	次のモーションのID
	public HERO_VOICE_ID voice_id;							// 船長のセリフ

	/// <summary>
	/// Leaves every field at its default and hands the base a null key; TextRead is what assigns
	/// the fields of a record made this way.
	/// </summary>
	public BtlMotionData () : base(null) {

	}

	public BtlMotionData (int _id, 
						  BTL_MOT_PRIO _prio,
						  int _mot_lock, 
						  int _move_lock,
						  int _ang_lock,
						  int _muteki, 
						  int _weapon_off,
						  float _scale,
						  MOTION_ATTACK_TYPE _motion_atk_type,
						  string _name,
						  BTL_MOTION _next_motion_id,
						  HERO_VOICE_ID _voice_id)
		: base( new IdKey(_id) ) {
		
		prio            = _prio;            
		mot_lock        = _mot_lock;        
		move_lock       = _move_lock;       
		ang_lock        = _ang_lock;        
		muteki          = _muteki;          
		weapon_off      = _weapon_off;      
		scale           = _scale;           
		motion_atk_type = _motion_atk_type; 
		name            = _name;            
		next_motion_id  = _next_motion_id;  
		voice_id		= _voice_id;		
	}

	public override void TextWrite(TextWriter tw) {
		base.TextWrite(tw);
		// Enums are stored as ints, so renumbering an enum member changes what previously written
		// data decodes to.
		tw.WriteInt32((int)prio);
		tw.WriteInt32(mot_lock); 
		tw.WriteInt32(move_lock);
		tw.WriteInt32(ang_lock);
		tw.WriteInt32(muteki);    
		tw.WriteInt32(weapon_off);
		tw.WriteFloat(scale);  
		tw.WriteInt32((int)motion_atk_type);
		tw.WriteString(name);
		tw.WriteInt32((int)next_motion_id);
		tw.WriteInt32((int)voice_id);
	}

	public override void TextRead(TextReader tr) {
		base.TextRead(tr);
		prio            = (BTL_MOT_PRIO)tr.ReadInt32();
		mot_lock	 	= tr.ReadInt32();       
		move_lock	 	= tr.ReadInt32();  
		ang_lock	 	= tr.ReadInt32(); 
		muteki	     	= tr.ReadInt32();  
		weapon_off   	= tr.ReadInt32();  
		scale		 	= tr.ReadFloat();  
		motion_atk_type = (MOTION_ATTACK_TYPE)tr.ReadInt32();  
		name            = tr.ReadString();
		next_motion_id  = (BTL_MOTION)tr.ReadInt32();
		voice_id		= (HERO_VOICE_ID)tr.ReadInt32();

	}
}
