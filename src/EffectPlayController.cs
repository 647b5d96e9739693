/*
 * Manages a fixed-size pool of EffPlayStock slots, where an eff_play_id of 0 marks a free slot.
 * Load sizes and allocates the pool, Init resets every slot, and Exec advances only the occupied
 * slots on each call. SetEffectPlay claims the first free slot, fills it from the effect-play data
 * table and returns its index, or -1 when the pool is full. The End, query and animation methods
 * then find slots either by that index or by effect-play id. Load must run before any other
 * method, because every loop reads both m_eff_stock and EFFECT_PLAY_STOCK_MAX.
 */
using System;
using UnityEngine;

/*
 * エフェクトプレイコントローラー
 */
[System.Serializable]
public class EffectPlayController{

	// マネージャーデータ
	public EffPlayStock[] m_eff_stock;
	/// <summary>
	/// The loops use this count instead of m_eff_stock.Length, so the two must stay equal; only
	/// Load sets them together.
	/// </summary>
	public int EFFECT_PLAY_STOCK_MAX;
	
	// 読み込み
	public virtual void Load(int ep_stock_max){
		EFFECT_PLAY_STOCK_MAX = ep_stock_max;

		m_eff_stock = new EffPlayStock[EFFECT_PLAY_STOCK_MAX];
		
		for ( int i=0; i<EFFECT_PLAY_STOCK_MAX; i++ ){
			m_eff_stock[i] = new EffPlayStock();
		}
	}

	// 初期化
	public virtual void Init(){
	
		for ( int i=0; i<EFFECT_PLAY_STOCK_MAX; i++ ){
			m_eff_stock[i].Init();
		}
	}

	// 実行
	public virtual void Exec(){
		for ( int i=0; i<EFFECT_PLAY_STOCK_MAX; i++ ){
			if ( m_eff_stock[i].eff_play_id != 0 ){
				m_eff_stock[i].Exec();
			}
		}
	}

	/*
	 * エフェクト取得
	 */
	public int FindEffectPlay( int _eff_play ){
		// _eff_play is not used in the search. The method returns the first slot whose id is 0, so
		// registering the same id twice takes two slots; for example, slot ids {5, 0, 0} give 1.
		int idx = -1;

		for ( int i=0; i<EFFECT_PLAY_STOCK_MAX; i++ ){
			if ( m_eff_stock[i].eff_play_id == 0 ){
				idx = i;
				break;
			}
		}
		
		return idx;
	}

	/*
	 * エフェクト登録
	 */ 
	public int SetEffectPlay( int _eff_play, float rot_y, float rot_z, Transform node_trans, float chara_scale, float hit_scale, bool no_time_stop = false, bool is_st_change = false ){
		return SetEffectPlay( null, _eff_play, rot_y, rot_z, node_trans, chara_scale, hit_scale, no_time_stop, is_st_change);
	}

	public int SetEffectPlay( BtlObject owner, int _eff_play, float rot_y, float rot_z, Transform node_trans, float chara_scale, float hit_scale, bool no_time_stop, bool is_st_change ){
		int idx = FindEffectPlay( _eff_play );
		// When the pool is full, callers get -1 back and must check for it before passing the
		// index to EndEffectPlayIdx.
		if ( idx == -1 ){
			BtlFunc.DEBUG_WARNING( "エフェクトプレイがいっぱいです : " + _eff_play );
			return idx;
		}

		m_eff_stock[idx].owner				= owner;
		m_eff_stock[idx].eff_play_data		= DataTableManager.GetData<EffectPlayData>( _eff_play );
		// A nonzero id is what marks the slot as taken; registering id 0 leaves the slot looking
		// free to FindEffectPlay.
		m_eff_stock[idx].eff_play_id		= _eff_play;
		m_eff_stock[idx].frame				= 0f;
		m_eff_stock[idx].state				= EFF_PLAY_STATE.READY;

		// 計算用データを書き込む
		m_eff_stock[idx].eff_idx			= -1;
		m_eff_stock[idx].eff_uniq			= -1;
		m_eff_stock[idx].rot_y				= rot_y;
		m_eff_stock[idx].rot_z				= rot_z;
		m_eff_stock[idx].node_trans			= node_trans;
		m_eff_stock[idx].chara_scale		= chara_scale;
		m_eff_stock[idx].hit_scale			= hit_scale;
		m_eff_stock[idx].no_time_stop		= no_time_stop;
		m_eff_stock[idx].is_st_change		= is_st_change;
		
		return idx;
	}

	/*
	 * エフェクトを終了する 1
	 */
	public void EndEffectPlay( int eff_play_id ){
		for ( int i=0; i<EFFECT_PLAY_STOCK_MAX; i++ ){
			// Every slot with a matching id is ended, since one id can occupy several slots; an id
			// of 0 also matches the free slots.
			if ( m_eff_stock[i].eff_play_id == eff_play_id ){
				m_eff_stock[i].End();
			}
		}
	}

	/*
	 * エフェクトを終了する 2
	 */
	public void EndEffectPlayIdx( int idx, float fade = 0f ){
		// There is no bounds check, so idx must be a valid slot index; -1 throws
		// IndexOutOfRangeException.
		m_eff_stock[idx].End( fade );
	}

	/*
	 * エフェクトを終了する 3
	 */
	public void EndEffectPlay( int eff_play_id, float fade ){
		for ( int i=0; i<EFFECT_PLAY_STOCK_MAX; i++ ){
			if ( m_eff_stock[i].eff_play_id == eff_play_id ){
				m_eff_stock[i].End( fade );
			}
		}
	}
	
	/*
	 * すべてのエフェクトを終了する
	 */
	public void EndEffectPlayAll(){
		for ( int i=0; i<EFFECT_PLAY_STOCK_MAX; i++ ){
			if ( m_eff_stock[i].eff_play_id != 0 ){
				m_eff_stock[i].End();
			}
		}
	}
	
	public bool IsEffectPlay( int eff_play_id ){
		for ( int i=0; i<EFFECT_PLAY_STOCK_MAX; i++ ){
			if ( m_eff_stock[i].eff_play_id == eff_play_id ){
				return true;
			}
		}
		return false;
	}

	public void PlayAnimation( int eff_play_id, bool is_reverse ){
		for ( int i=0; i<EFFECT_PLAY_STOCK_MAX; i++ ){
			if ( m_eff_stock[i].eff_play_id == eff_play_id ){
				m_eff_stock[i].PlayAnimation( is_reverse );
			}
		}
	}

	/*
	 * エフェクトのインデックスを取得 エフェクトID, 時間で判断
	 */
	public int GetEffectStockIdx( int eff_id, float play_time ){
		int idx = -1;
		// Returns the first occupied slot whose table data has a matching eff_id, or -1 if none
		// does.
		for ( int i=0; i<EFFECT_PLAY_STOCK_MAX; i++ ) {
			if ( m_eff_stock[i].eff_play_id != 0 ) {
				if ( m_eff_stock[i].eff_play_data.eff_id == eff_id ) {
					return i;
				}
			}
		}
		
		return idx;
	}

	// エフェクトID取得
	public int GetEffectID( int idx ){
		// The slot must have been filled by SetEffectPlay, since eff_play_data is only assigned
		// there.
		int eff_id = m_eff_stock[idx].eff_play_data.eff_id;
		return eff_id;
	}

	/*
	 * エフェクトプレイ終了
	 */
	public void CancelEffectPlay(){
		for ( int i=0; i<EFFECT_PLAY_STOCK_MAX; i++ ){
			if ( m_eff_stock[i].eff_play_id != 0 ){
				// Effects whose data is flagged force OK survive a cancel.
				if ( m_eff_stock[i].eff_play_data.force == EFFECT_PLAY_FLAG_FORCE.OK ){
					continue;
				}

				// トランスール変化中は消さない
				if ( m_eff_stock[i].is_st_change ){
					continue;
				}

				// Ends the effect with the default fade of 0.
				EndEffectPlayIdx( i );
			}
		}
	}

}
