/*
 * Tracks one requested effect from start to end and drives the battle effect manager through it.
 * Once state is READY, each Exec call starts the effect when frame reaches the start frame. While
 * PLAY, it re-applies position and speed and ends the effect when the frame limit passes or the
 * manager reports it finished. Exec then advances frame while eff_play_id is nonzero. Both
 * placement steps go through CalcEffectPlayMatrix, and every effect-manager call is skipped under
 * TestDefine.TEST_MODE.
 */
using UnityEngine;

//===============================================================
//<summary>エフェクト再生状態</summary>
//===============================================================
[System.Serializable]
public class EffPlayStock
{
	public BtlObject		owner;				// エフェクト再生を要求したオブジェクト
	public EffectPlayData	eff_play_data;		// 再生するエフェクトのデータ
	public int				eff_play_id;		// エフェクト再生を要求したID
	/// <summary>
	/// NONE after Init or End; READY waits for the start frame; PLAY is updated on each Exec until
	/// it ends.
	/// </summary>
	public EFF_PLAY_STATE	state;
	/// <summary>
	/// Elapsed time in EXCEL_FRAME_RATE frames, counted by Exec only while eff_play_id is nonzero
	/// and reset to 0 by End.
	/// </summary>
	public float			frame;
	public int				eff_idx;			// 再生したエフェクトのID(エフェクトマネージャから取得)
	public int				eff_uniq;			// 再生したエフェクトのUNIQ(エフェクトマネージャから取得)
	public float			rot_y;				// 角度
	/// <summary>
	/// Kept as the caller set it only for POS_ROT_SKILL_Z; the other POS node types zero it.
	/// </summary>
	public float			rot_z;				// 角度(Z)
	public Vector3			offset_pos;
	public float			offset_rot_y;
	/// <summary>
	/// Must be set for every node type except GLOBAL, since those types read its position and
	/// rotation.
	/// </summary>
	public Transform		node_trans;			// ボーンのTransform
	public float			chara_scale;		// キャラの大きさから独自に計算して求めたエフェクトの拡大率。この値を参照するかどうかは、エフェクトマスターの「キャラ大きさ無視」フラグ(no_chara_scale)を参照して決定する。
	public float			hit_scale;			// 当たり判定拡大率
	public BtlEffect		btl_effect;
	/// <summary>
	/// Also picks the time source in Exec and, when the effect starts, makes it register its parts
	/// with the skill manager.
	/// </summary>
	public bool				no_time_stop;		// 発動者が時間停止中でも再生を継続する
	public bool				is_st_change;		// ST変身中か

	//-----------------------------------------------------------
	//<summary>初期化</summary>
	//-----------------------------------------------------------
	public void Init()
	{	
		// eff_play_data is left as it was; -1 marks eff_idx and eff_uniq as holding no effect.
		owner = null;
		eff_play_id = 0;
		state = EFF_PLAY_STATE.NONE;
		frame = 0;
		eff_idx = -1;
		eff_uniq = -1;
		rot_y = 0;
		rot_z = 0;
		offset_pos = Vector3.zero;
		offset_rot_y = 0;
		node_trans = null;
		chara_scale = 1.0f;
		hit_scale = 1.0f;
		btl_effect = null;
		no_time_stop = false;
		is_st_change = false;
	}
	
	//-----------------------------------------------------------
	//<summary>実行</summary>
	//-----------------------------------------------------------
	public void Exec()
	{
		// READY and PLAY are tested in sequence, so an effect that starts here also gets its first
		// PLAY update, end check included, in the same call.
		if ( state == EFF_PLAY_STATE.READY ) 
			ExecEffectPlay_READY();

		if ( state == EFF_PLAY_STATE.PLAY ) 
			ExecEffectPlay_PLAY();
		
		if ( eff_play_id != 0 )
		{
			// With an owner and no_time_stop set, the owner's IsNoTimeStop decides; otherwise
			// no_time_stop is used as is.
			bool no_time = (owner) ? (no_time_stop ? owner.IsNoTimeStop() : no_time_stop) : no_time_stop;
			// Converts this frame's time to frames at EXCEL_FRAME_RATE, so frame holds fractional
			// counts.
			frame += BtlFunc.GetFrameTime(no_time) * BtlDef.EXCEL_FRAME_RATE;
		}
	}

	//-----------------------------------------------------------
	//<summary>計算</summary>
	//-----------------------------------------------------------
	public void CalcEffectPlayMatrix( ref Vector3 out_pos, ref Quaternion out_qua, Vector3 base_pos, Quaternion base_qua, Vector3 offset_pos, Quaternion offset_qua )
	{
		out_pos = Vector3.zero;
		out_qua = Quaternion.identity;

		Matrix4x4 out_pos_m = Matrix4x4.identity;

		Matrix4x4 pos_m = Matrix4x4.TRS( offset_pos,  Quaternion.identity, Vector3.one );
		
		Matrix4x4 rot_base_m = Matrix4x4.TRS( base_pos,  offset_qua, Vector3.one );
		
		Quaternion effect_play_qua = Quaternion.identity;
		effect_play_qua = Quaternion.Euler( eff_play_data.rx + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_RX, eff_play_data.ry + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_RY, eff_play_data.rz + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_RZ );

		// The position is base_pos plus offset_pos rotated by offset_qua: base (10,0,0) with
		// offset (0,0,2) and a 90 degree Y rotation gives (12,0,0).
		out_pos_m = rot_base_m * pos_m;
		
		// The rotation is base_qua followed by the data's rx, ry and rz Euler angles plus the
		// debug offsets; offset_qua does not affect it.
		Quaternion out_qua_tmp = base_qua * effect_play_qua;
		// Column 3 of the composed TRS matrix holds its translation.
		out_pos = out_pos_m.GetColumn(3);
		
		out_qua = out_qua_tmp;
	}
	
	//-----------------------------------------------------------
	//<summary>エフェクトの再生を開始する</summary>
	//-----------------------------------------------------------
	public void ExecEffectPlay_READY()
	{	
		// The start frame includes the BtlDebugParam debug offset, as do the offsets, rotations,
		// scales and end frame read below.
		if ( frame >= eff_play_data.eff_start_frame + BtlDebugParam.DBGPRM.EFFPL_ADD_START_FRAME )
		{
			Vector3 pos;
			Vector3 off = Vector3.zero;
			Vector3 fin_pos = Vector3.zero;
			Quaternion fin_qua = Quaternion.identity;
			
			switch ( eff_play_data.eff_node_type )
			{
				case BTL_NODE_TYPE.GLOBAL:

					// GLOBAL places the effect at the offset itself, with no node and no base
					// rotation.
					float tmp_offx, tmp_offy, tmp_offz;
					
					tmp_offx = eff_play_data.off_x + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_X;
					tmp_offy = eff_play_data.off_y + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Y;
					tmp_offz = eff_play_data.off_z + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Z;
			
					pos = Vector3.zero;
					off.Set( tmp_offx, tmp_offy, tmp_offz );
					
					CalcEffectPlayMatrix( ref fin_pos, ref fin_qua, Vector3.zero, Quaternion.identity, off, Quaternion.identity );
					
					break;
				
				case BTL_NODE_TYPE.POS:
				case BTL_NODE_TYPE.POS_SET:
				case BTL_NODE_TYPE.POS_ROT:
				case BTL_NODE_TYPE.POS_SET_ROT:
				case BTL_NODE_TYPE.POS_NO_ROT:
				case BTL_NODE_TYPE.POS_NO_ROT_SET:
				case BTL_NODE_TYPE.POS_ROT_SKILL_Z:
					// 平行移動する
				{
					// POS and POS_SET face rot_y 0, the NO_ROT types keep the current rot_y, and
					// POS_ROT, POS_SET_ROT and POS_ROT_SKILL_Z take the node's world Y angle.
					if ( eff_play_data.eff_node_type == BTL_NODE_TYPE.POS || eff_play_data.eff_node_type == BTL_NODE_TYPE.POS_SET )
					{
						rot_y = 0;
					}
					else if ( eff_play_data.eff_node_type == BTL_NODE_TYPE.POS_NO_ROT || eff_play_data.eff_node_type == BTL_NODE_TYPE.POS_NO_ROT_SET )
					{
						// 回転しない
					}
					else
					{
						rot_y = node_trans.rotation.eulerAngles.y;
					}
					
					if ( eff_play_data.eff_node_type != BTL_NODE_TYPE.POS_ROT_SKILL_Z )
					{
						rot_z = 0; // POS_ROT_SKILL_Z のみ z 回転
					}
					
					pos = node_trans.position;
					off.Set( eff_play_data.off_x + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_X, eff_play_data.off_y + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Y, eff_play_data.off_z + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Z );
					
					// The same Y/Z rotation turns both the offset and the effect, so the offset
					// follows the chosen facing.
					Quaternion base_qua  = Quaternion.Euler( 0, rot_y, rot_z );
					Quaternion offs_qua  = Quaternion.Euler( 0, rot_y, rot_z );
					
					CalcEffectPlayMatrix( ref fin_pos, ref fin_qua, pos, base_qua, off, offs_qua );
					
				}
				break;
				
				case BTL_NODE_TYPE.MATRIX:
				case BTL_NODE_TYPE.MATRIX_SET:
				{
					// ボーンのTransformを使って完全にシンクロする
					pos = node_trans.position;
					// The MATRIX types use the node's full world rotation for both the offset and
					// the effect.
					Quaternion base_qua = node_trans.rotation;
					
					off.Set( eff_play_data.off_x + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_X, eff_play_data.off_y + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Y, eff_play_data.off_z + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Z );
					
					Quaternion offs_qua = base_qua;
					
					CalcEffectPlayMatrix( ref fin_pos, ref fin_qua, pos, base_qua, off, offs_qua );
				}
				break;
				
				default:
					// Any other node type calls DEBUG_BREAK; if execution goes on, the effect
					// starts at the origin with identity rotation.
					BtlFunc.DEBUG_BREAK();
				break;
			}

			// The manager fills eff_idx and eff_uniq, which identify the effect in every later
			// call; an end frame of 0 requests a forced loop.
			btl_effect = SetEffect( ref eff_idx, ref eff_uniq, eff_play_data.eff_id, fin_pos, fin_qua, IsForceLoop(), IsStartPlayAnimation(), IsStartPlayAnimationReverse(), no_time_stop );
			
			float sx, sy, sz;
			
			sx = eff_play_data.sx + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_SX;
			sy = eff_play_data.sy + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_SY;
			sz = eff_play_data.sz + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_SZ;
			
			Vector3 ofs_scale;
			
			ofs_scale.x = sx;
			ofs_scale.y = sy;
			ofs_scale.z = sz;

			// チャラの大きさから求めた拡大率
			if(eff_play_data.no_chara_scale == 0) {
				// Scale example: sx 1, chara_scale 2 with no_chara_scale 0, and hit_scale 1.5 with
				// hit_range_scale 1 give an x scale of 3.
				ofs_scale *= chara_scale;
			}
			
			// 当たり判定拡大率
			if(eff_play_data.hit_range_scale == 1) {
				ofs_scale *= hit_scale;
			}

			SetOffsetScale( eff_play_data.eff_id, eff_idx, eff_uniq, ofs_scale );
			SetPlaySpeed( eff_play_data.eff_id, eff_idx, eff_uniq, eff_play_data.speed );

			// State is set to PLAY even when SetEffect returned null, so PLAY runs next with
			// eff_idx as the manager left it.
			state = EFF_PLAY_STATE.PLAY;

			// An effect that ignores time stop hands its particle system, animation, object and
			// this stock to the skill manager.
			if ( no_time_stop && btl_effect )
			{
				BtlMain.GetBtlMain().m_skill_manager.AddSkillParticle( btl_effect.m_ps );
				BtlMain.GetBtlMain().m_skill_manager.AddSkillAnimation( btl_effect.m_anim );
				BtlMain.GetBtlMain().m_skill_manager.AddSkillCameraObject( btl_effect.gameObject );
				BtlMain.GetBtlMain().m_skill_manager.AddSkillBtlEffect( this );
			}
		}
	}

	//-----------------------------------------------------------
	//<summary>再生中のエフェクトを更新する</summary>
	//-----------------------------------------------------------
	public void ExecEffectPlay_PLAY()
	{
		// Only the non-SET POS types and MATRIX follow the node every frame; GLOBAL and the SET
		// types stay where READY put them.
		switch ( eff_play_data.eff_node_type )
		{
			case BTL_NODE_TYPE.POS:
			case BTL_NODE_TYPE.POS_ROT:
			case BTL_NODE_TYPE.POS_NO_ROT:
			case BTL_NODE_TYPE.POS_ROT_SKILL_Z:
				{
					// The rot_y and rot_z rules are the same as at start, recomputed from the
					// node's current rotation.
					if ( eff_play_data.eff_node_type == BTL_NODE_TYPE.POS )
					{
						rot_y = 0;
					}
					else if ( eff_play_data.eff_node_type == BTL_NODE_TYPE.POS_NO_ROT )
					{
						// 回転しない
					}
					else
					{
						rot_y = node_trans.rotation.eulerAngles.y;
					}
					
					if ( eff_play_data.eff_node_type != BTL_NODE_TYPE.POS_ROT_SKILL_Z )
					{
						rot_z = 0; // POS_ROT_SKILL_Z のみ z 回転
					}
					
					Vector3 pos = node_trans.position;
					Vector3 off = Vector3.zero;
					off.Set( eff_play_data.off_x + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_X, eff_play_data.off_y + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Y, eff_play_data.off_z + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Z );
					
					Quaternion base_qua  = Quaternion.Euler( 0, rot_y, rot_z );
					Quaternion offs_qua  = Quaternion.Euler( 0, rot_y, rot_z );
					
					Vector3 fin_pos = Vector3.zero;
					Quaternion fin_qua = Quaternion.identity;
					
					CalcEffectPlayMatrix( ref fin_pos, ref fin_qua, pos, offs_qua, off, base_qua );

					SetPosRot( eff_play_data.eff_id, eff_idx, eff_uniq, fin_pos, fin_qua );
				}
				break;
			
			case BTL_NODE_TYPE.MATRIX:
				{
					Vector3 pos = node_trans.position;
					Quaternion base_qua = node_trans.rotation;
					
					Vector3 off = Vector3.zero;
					off.Set( eff_play_data.off_x + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_X, eff_play_data.off_y + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Y, eff_play_data.off_z + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Z );
					
					Vector3 fin_pos = Vector3.zero;
					Quaternion fin_qua = Quaternion.identity;
					
					Quaternion offs_qua = base_qua;
					
					CalcEffectPlayMatrix( ref fin_pos, ref fin_qua, pos, base_qua, off, offs_qua );
					
					SetPosRot( eff_play_data.eff_id, eff_idx, eff_uniq, fin_pos, fin_qua );
				}
				break;
			
			case BTL_NODE_TYPE.GLOBAL:
			case BTL_NODE_TYPE.POS_SET:
			case BTL_NODE_TYPE.POS_SET_ROT:
			case BTL_NODE_TYPE.POS_NO_ROT_SET:
			case BTL_NODE_TYPE.MATRIX_SET:
				// グローバル固定の場合は何もしない
				// 位置同期の場合は何もしない
				break;

			default:
				BtlFunc.DEBUG_BREAK();
				break;
		}
		
		// 再生速度を設定する
		SetPlaySpeed( eff_play_data.eff_id, eff_idx, eff_uniq, eff_play_data.speed );

		// エフェクトの再生が終了したかどうかを調べる
		bool is_end = IsEndOK();
		// Speed is reapplied on every update, so a changed eff_play_data.speed takes effect during
		// play. Ending here resets the stock, so Exec's frame advance stops once eff_play_id is 0.
		if ( is_end == true )
		{
			End();
		}
	}
	
	//-----------------------------------------------------------
	//<summary>無限ループするかどうか</summary>
	//-----------------------------------------------------------
	public bool IsForceLoop()
	{
		// An end frame of 0 means the effect loops until it is ended: IsForceLoop is true and
		// GetRemainTime reports 1000.
		if ( eff_play_data.eff_end_frame == 0 )
			return true;
							
		return false;
	}
	
	//-----------------------------------------------------------
	//<summary>エフェクト側のアニメーションを進行するかどうか</summary>
	//-----------------------------------------------------------
	public bool IsStartPlayAnimation()
	{
		return eff_play_data.start_play_anim == 1;
	}
	
	//-----------------------------------------------------------
	//<summary>開始時点でアニメを逆方向に再生するか</summary>
	//-----------------------------------------------------------
	public bool IsStartPlayAnimationReverse()
	{
		// Reverse play is reported only when start_play_anim is 1.
		if ( IsStartPlayAnimation() == true )
			return eff_play_data.start_play_anim_reverse == 1;
		else
			return false;
	}

	//-----------------------------------------------------------
	//<summary>すでに終了条件は満たしているかどうか</summary>
	//-----------------------------------------------------------
	public bool IsEndOK()
	{
		// With a nonzero end frame, such as 60, frame 60.2 ends the effect without asking the
		// manager. Otherwise, or before that frame, the manager's IsEndEffect decides. That is
		// false under TEST_MODE, so a looping effect never ends there by itself.
		if ( eff_play_data.eff_end_frame != 0 )
		{
			// エフェクトマスターの値を読んで終了したかどうかを判断する
			// マスターの値がゼロだったら、IsEndEffectを見る必要は無くてフレーム数だけで判断する

			// 終了フレームを過ぎてたら終了する
			if ( frame >= eff_play_data.eff_end_frame + BtlDebugParam.DBGPRM.EFFPL_ADD_END_FRAME )
			{
				return true;
			}
		}
		
		// マスターの値がゼロのエフェクトか、再生フレームをオーバーしていないなら、EffectManagerの方に問い合わせて終了したかどうかを判断する
		if ( IsEndEffect( eff_play_data.eff_id, eff_idx, eff_uniq ) == true )
		{
			// エフェクトの終了判定がtrueならtrueを返す
			return true;
		}
		
		return false;
	}
	
	//-----------------------------------------------------------
	//<summary>エフェクトの終了処理</summary>
	//-----------------------------------------------------------
	public void End()
	{
		if ( eff_play_data == null )
			return;

		// Ends with the fade given in the play data.
		End( eff_play_data.fade );
	}
	
	//-----------------------------------------------------------
	//<summary>エフェクトの終了処理(フェード指定)</summary>
	//-----------------------------------------------------------
	public void End( float fade )
	{
		if ( eff_play_data == null )
			return;

		// The manager is told to end the effect only if it has not ended yet; the stock is reset
		// either way, though eff_uniq keeps its value.
		if ( IsEndEffect( eff_play_data.eff_id, eff_idx, eff_uniq ) == false )
		{
			EndEffect( eff_play_data.eff_id, eff_idx, eff_uniq, fade );
		}
		
		owner = null;
		eff_play_id = 0;
		frame = 0;
		state = EFF_PLAY_STATE.NONE;
		eff_idx = -1; // エフェクトを再生しているIDを無効値に戻す
	}

	//-----------------------------------------------------------
	//<summary>エフェクトのセットアップ</summary>
	//-----------------------------------------------------------
	public BtlEffect SetEffect( ref int out_idx, ref int out_uniq, int eff_id, Vector3 pos, Quaternion qua, bool force_loop, bool is_play_anim = false, bool is_anim_reverse = false, bool no_time_stop = false )
	{
		// Under TEST_MODE no effect is made and null is returned, so btl_effect stays null.
		if ( TestDefine.TEST_MODE == true )
		{
			return null;
		}	

		return BtlMain.GetBtlMain().m_effect_manager.SetEffect( ref out_idx, ref out_uniq, eff_id, pos, qua, force_loop, is_play_anim, is_anim_reverse, no_time_stop );
	}
	
	//-----------------------------------------------------------
	//<summary>指定したidxのエフェクト終了待ち</summary>
	//-----------------------------------------------------------
	public bool IsEndEffect( int eff_id, int idx, int uniq )
	{
		if ( TestDefine.TEST_MODE == true )	
			return false;

		return BtlMain.GetBtlMain().m_effect_manager.IsEndEffect( eff_id, idx, uniq );
	}
	
	//-----------------------------------------------------------
	//<summary>指定したidxのエフェクトを終了する</summary>
	//-----------------------------------------------------------
	public void EndEffect( int eff_id, int idx, int uniq, float fade )
	{
		if ( TestDefine.TEST_MODE == true )	
			return;

		BtlMain.GetBtlMain().m_effect_manager.EndEffect( eff_id, idx, uniq, fade );
	}
	
	//-----------------------------------------------------------
	//<summary>エフェクトの再生速度を調整する</summary>
	//-----------------------------------------------------------
	public void SetPlaySpeed( int eff_id, int idx, int uniq, float spd )
	{
		if ( TestDefine.TEST_MODE == true )	
			return;

		BtlMain.GetBtlMain().m_effect_manager.SetPlaySpeed( eff_id, idx, uniq, spd );
	}

	//-----------------------------------------------------------
	//<summary>エフェクトの座標と姿勢を変化させる</summary>
	//-----------------------------------------------------------
	public void SetPosRot( int eff_id, int idx, int uniq, Vector3 pos, Quaternion qua )
	{
		if ( TestDefine.TEST_MODE == true )	
			return;

		BtlMain.GetBtlMain().m_effect_manager.SetPosRot( eff_id, idx, uniq, pos, qua );
	}
	
	//-----------------------------------------------------------
	//<summary>エフェクトの個別拡大縮小値を設定する</summary>
	//-----------------------------------------------------------
	public void SetOffsetScale( int eff_id, int idx, int uniq, Vector3 scale )
	{
		if ( TestDefine.TEST_MODE == true )	
			return;

		BtlMain.GetBtlMain().m_effect_manager.SetOffsetScale( eff_id, idx, uniq, scale );
	}

	//-----------------------------------------------------------
	//<summary>アニメーション再生</summary>
	//-----------------------------------------------------------
	public void PlayAnimation( bool is_reverse )
	{
		if ( TestDefine.TEST_MODE == true )	
			return;

		// Uses the stored eff_idx and eff_uniq, so it reaches an effect only after READY has
		// started one.
		BtlMain.GetBtlMain().m_effect_manager.PlayAnimation( eff_play_data.eff_id, eff_idx, eff_uniq, is_reverse );
	}
	
	//-----------------------------------------------------------
	//<summary>エフェクトの残り時間を調べる</summary>
	//-----------------------------------------------------------
	public float GetRemainTime()
	{
		if ( eff_play_data.eff_end_frame == 0 )
		{
			// 無限ループの場合は一生終わらないのでゼロは返さない
			return 1000.0f;
		}

		// The int cast truncates: with no debug offset, end frame 60 and frame 45.7 leave 14
		// frames, and past the end the result is negative.
		int remain_frame = (int)(eff_play_data.eff_end_frame + BtlDebugParam.DBGPRM.EFFPL_ADD_END_FRAME - frame);

		float remain_time = BtlFunc.ChangeFrame2Sec( remain_frame, BtlDef.EXCEL_FRAME_RATE );
		
		return remain_time;
	}
}
