/*
 * Defines one status change effect keyed by id. It covers timing values, effect ids, an attack
 * status id, the change type and values, condition checks, priority and stacking rules, and buff
 * or debuff selection. It also holds rules for defeat and attack triggers, underwater use,
 * persistence across motions and an end effect. The constructor copies each argument into its
 * field, and TextWrite and TextRead handle every field in one fixed sequence after the base key.
 * The three timing fields are shorts written as 16-bit values while the rest are 32-bit, so each
 * field's width and position must match in both methods.
 */
using System;
using System.IO;

// 状態異常に関するデータ
[Serializable]
public class StatusChangeData : IdRecord {
	/// <summary>
	/// Short range is -32768 to 32767; widening this field to int would also require switching both
	/// its write and read calls to 32-bit.
	/// </summary>
	public short		damage_gap;			// 分割ダメージの間隔		
	public short		time;				// 状態異常が続く時間	
	public short		wait_time;			// ダメージが入るまでの時間
	public int			eff_play;			// エフェクトが再生される間隔
	public int		    eff_play_2;		    // もう一つのエフェクトも再生できるようにした		
	public int		    at_id;				// AttackステータスのID保持用
	public STATUS_CHANGE_TYPE  st_type;			// 抽象タイプ
	public float		val;				// 変化の値
	public int			val2;				// 変化量2
	public ST_CONDITION_TYPE   con_type;			// 状態判定しなければならないステータスの種類
	public float		con_val;			// 状態判定のための値
	public int		    con_val2;			// 状態価値のた
	public int			prio;				// 優先度
	public STATUS_CHANGE_TARGET_TYPE st_tgt_type;		// 種類による上書きという概念
	public STATUS_CHANGE_SAME_TYPE   multiple;			// status_change_btl_same にある Key

	/// <summary>
	/// Stored as a plain int; this class does not restrict it to two values.
	/// </summary>
	public int	        buff_debuff;		// バフデバフどっちかを判定させる,incre_dacre_defを利用するのなら、buffか

	public int 			use_coef;			// 追加：係数を使うかどうか判定
	public DEFEAT_TGT_TYPE defeat_tgt_type;		// 追加：撃沈時に増加／減少 対象

	// 以下の状態変化を効かせるタイプの船で増加・減少する
	public DEFEAT_ATK_TYPE  defeat_atk_type;		// 追加：撃沈時に増加／減少 対象
	/// <summary>
	/// Plain int whose 0 and 1 meanings come from its comment; other values are stored unchanged.
	/// </summary>
	public int 				defeat_grant_type;	// 追加：　「　　　　　　」　付与タイプ　0：自分：　1：撃沈時の対象

	public ATTACK_TGT_TYPE attack_tgt_type;		// 追加：攻撃時に増加／減少 船タイプ
	public ATTACK_ACTION_TYPE attack_action_type;		// 追加：攻撃時に増加／減少 攻撃アクション
	public int 				attack_grant_type;			// 追加：状態変化　付与タイプ 0：向こう側、1：自分側

	public int				under_water;			// 水中かどうかでスキルを無効化するか
	public int				immutable;				// モーションを切り替えても効果が切れない状態変化にする

	public int				end_at_id;				// 状態異常の終了時エフェクト
	public StatusChangeData () : base(null) {

	}

	/// <summary>
	/// Parameter _underwater fills the under_water field; every other parameter matches its field
	/// name with a leading underscore.
	/// </summary>
	public StatusChangeData (int _id, 
							 short _damage_gap,
							 short _time, 
							 short _wait_time,
							 int _eff_play,
                             int _eff_play_2,
							 int _at_id,
							 STATUS_CHANGE_TYPE _st_type,
							 float _val,
							 int _val2,
							 ST_CONDITION_TYPE _con_type, 
							 float _con_val, 
							 int _con_val2,
							 int _prio,
							 STATUS_CHANGE_TARGET_TYPE _st_tgt_type, 
							 STATUS_CHANGE_SAME_TYPE _multiple,
							 int _buff_debuff,
							 int _use_coef,
							 DEFEAT_TGT_TYPE _defeat_tgt_type,
							 DEFEAT_ATK_TYPE _defeat_atk_type,
							 int _defeat_grant_type,
							 ATTACK_TGT_TYPE _attack_tgt_type,
							 ATTACK_ACTION_TYPE _attack_action_type,
							 int _attack_grant_type,
							 int _underwater,
							 int _immutable,
							 int _end_at_id
						   )
		: base( new IdKey(_id) ) {
		damage_gap = _damage_gap;		
		time = _time;            
		wait_time = _wait_time;       
		eff_play = _eff_play;         
        eff_play_2 = _eff_play_2;
		at_id = _at_id;              
		st_type = _st_type;           
		val = _val;                  
		val2 = _val2;                
		con_type = _con_type;         
		con_val = _con_val;            
		con_val2 = _con_val2;         
		prio = _prio;                
		st_tgt_type = _st_tgt_type;      
		multiple = _multiple;          
		buff_debuff = _buff_debuff;
		use_coef = _use_coef;
		defeat_tgt_type = _defeat_tgt_type;
		defeat_atk_type = _defeat_atk_type;
		defeat_grant_type = _defeat_grant_type;
		attack_tgt_type = _attack_tgt_type;
		attack_action_type = _attack_action_type;
		attack_grant_type = _attack_grant_type;
		under_water = _underwater;
		immutable = _immutable;
		end_at_id = _end_at_id;
	}

	public override void TextWrite(TextWriter tw) {
		base.TextWrite(tw);
		// Three Int16 writes come first, before any 32-bit value, matching the three ReadInt16
		// calls at the start of TextRead.
		tw.WriteInt16(damage_gap);		
		tw.WriteInt16(time);            
		tw.WriteInt16(wait_time);       
		tw.WriteInt32(eff_play);        
        tw.WriteInt32(eff_play_2);
		tw.WriteInt32(at_id);              
		// Enum fields are written as their int values; ints with no named member, cast back in
		// TextRead, keep the raw number.
		tw.WriteInt32((int)st_type);          
		tw.WriteFloat(val);            
		tw.WriteInt32(val2);               
		tw.WriteInt32((int)con_type);         
		tw.WriteFloat(con_val);            
		tw.WriteInt32(con_val2);         
		tw.WriteInt32(prio);                
		tw.WriteInt32((int)st_tgt_type);     
		tw.WriteInt32((int)multiple);         
		tw.WriteInt32(buff_debuff);
		tw.WriteInt32(use_coef);
		tw.WriteInt32((int)defeat_tgt_type);
		tw.WriteInt32((int)defeat_atk_type);
		tw.WriteInt32(defeat_grant_type);
		tw.WriteInt32((int)attack_tgt_type);
		tw.WriteInt32((int)attack_action_type);
		tw.WriteInt32(attack_grant_type);
		tw.WriteInt32(under_water);
		tw.WriteInt32(immutable);
		// Final field; a new field should be appended here and after the matching read, so the
		// sequences stay aligned.
		tw.WriteInt32(end_at_id);
	}

	public override void TextRead(TextReader tr) {
		base.TextRead(tr);
		// Reads follow the write sequence value for value; any mismatch in position or width
		// misaligns every later field.
		damage_gap = tr.ReadInt16();		
		time = tr.ReadInt16();            
		wait_time = tr.ReadInt16();       
		eff_play = tr.ReadInt32();        
        eff_play_2 = tr.ReadInt32();
		at_id = tr.ReadInt32();              
		st_type = (STATUS_CHANGE_TYPE)tr.ReadInt32();          
		val = tr.ReadFloat();            
		val2 = tr.ReadInt32();               
		con_type = (ST_CONDITION_TYPE)tr.ReadInt32();         
		con_val = tr.ReadFloat();            
		con_val2 = tr.ReadInt32();         
		prio = tr.ReadInt32();                
		st_tgt_type = (STATUS_CHANGE_TARGET_TYPE)tr.ReadInt32();     
		multiple = (STATUS_CHANGE_SAME_TYPE)tr.ReadInt32();          
		buff_debuff = tr.ReadInt32();	
		use_coef = tr.ReadInt32();
		defeat_tgt_type = (DEFEAT_TGT_TYPE)tr.ReadInt32();
		defeat_atk_type = (DEFEAT_ATK_TYPE)tr.ReadInt32();
		defeat_grant_type = tr.ReadInt32();
		attack_tgt_type = (ATTACK_TGT_TYPE)tr.ReadInt32();
		attack_action_type = (ATTACK_ACTION_TYPE)tr.ReadInt32();
		attack_grant_type = tr.ReadInt32();
		under_water = tr.ReadInt32();
		immutable = tr.ReadInt32();
		end_at_id = tr.ReadInt32();
	}
}
