/*
 * Pools battle particle effects. Each effect id in the EffectData table gets a contiguous block of
 * slot indices sized by its count for the current mode, and instances are created lazily into
 * those slots. Load fills the slot ranges and the prefab cache. SetEffect and its oneshot wrappers
 * pick a slot through SearchBlankEffect and hand back an (idx, uniq) pair, and every per-effect
 * setter resolves that pair through GetEffect, so a stale pair does nothing. Effects report their
 * own destruction through OnEffectDestroy, and Exec removes and destroys those objects after
 * running the active effects. SetLoadType has to be called before Load, and Init, Exec and
 * EndEffectAll need Load to have run.
 */
using UnityEngine;
using System.Collections.Generic;

public class BtlEffectManager : MonoBehaviour {
	public enum EFF_LOAD_TYPE
	{
		BATTLE,
		SIM,
	};

	/// <summary>
	/// Maps each effect id to the first slot index of its block. It is set for every id in the
	/// table, including ids whose count is zero.
	/// </summary>
	public Dictionary<int, int> m_ptc_top = null;
	/// <summary>
	/// Running sum of all block sizes, so after Load it is one past the last slot index.
	/// </summary>
	public int m_total_eff_count;
	public bool m_load_end = false;
	public EFF_LOAD_TYPE m_load_type;
	/// <summary>
	/// Last uniq handed out. Load resets it to 0 and SetEffect pre-increments it, so the first
	/// started effect gets 1.
	/// </summary>
	public int	m_effect_uniq;
	List<string> m_asset_list = null;

	/// <summary>
	/// Live instances keyed by slot index. A missing key means the slot has never been filled or
	/// its object was destroyed in Exec.
	/// </summary>
	public Dictionary<int, BtlEffect>	m_effect = null;

	public Dictionary<int, GameObject> m_ptc_prefab;
	/// <summary>
	/// Slot indices queued by OnEffectDestroy and drained at the end of Exec, so that m_effect is
	/// not changed while Exec enumerates it.
	/// </summary>
	public List<int>	m_destroy_list = null;

	/// <summary>
	/// Collects prefab paths for every effect with a nonzero count under whatever m_load_type holds
	/// when Awake runs. The instance GetAssetBundleLoadTargetPaths returns this list.
	/// </summary>
	void Awake()
	{
		m_asset_list = new List<string> ();
		Dictionary<IPrimaryKey, System.Object> data_tbl = DataTableManager.GetDatas<EffectData>();
		foreach( IdKey id_key in data_tbl.Keys ) {
			int eff_id = id_key.id;

			// このエフェクトは使用するか
			int count = this.GetEffectDataCount(eff_id);
			if( count > 0 ) {
				EffectData effect_data = DataTableManager.GetData<EffectData> (eff_id);
				string path = BtlDef.PTC_PATH + effect_data.ptc_id + ".prefab";
				// セット
				m_asset_list.Add( path );

			}

		}
		m_asset_list.TrimExcess();
	}
	void OnDestroy()
	{
		if (m_ptc_prefab != null) {
			m_ptc_prefab.Clear();
		}
	}

	public List<string> GetAssetBundleLoadTargetPaths()
	{
		return m_asset_list;
	}

	/// <summary>
	/// Uses the same selection as Awake, but for an explicit mode and without an instance. With the
	/// EFFECT function ON the full btl_count or sim_count is used, otherwise the _cut counts. Ids
	/// whose count is 0 add no path.
	/// </summary>
	public static List<string> GetAssetBundleLoadTargetPaths( EFF_LOAD_TYPE type )
	{
		List<string> asset_list = new List<string>();

		Dictionary<IPrimaryKey, System.Object> data_tbl = DataTableManager.GetDatas<EffectData>();
		foreach (IdKey id_key in data_tbl.Keys) {
			int eff_id = id_key.id;

			int count = 0;
			EffectData effect_data = DataTableManager.GetData<EffectData> (eff_id);
			if (GameFunction.IsEnabledFunction (GameFunction.Type.EFFECT, GameFunction.Value.ON)) {
				if (type == EFF_LOAD_TYPE.BATTLE) {
					count += effect_data.btl_count;
				} else {
					count += effect_data.sim_count;
				}
			} else {
				if (type == EFF_LOAD_TYPE.BATTLE) {
					count += effect_data.btl_count_cut;
				} else {
					count += effect_data.sim_count_cut;
				}
			}

			if( count > 0 ) {
				string path = BtlDef.PTC_PATH + effect_data.ptc_id + ".prefab";
				// セット
				asset_list.Add( path );

			}
		}
		asset_list.TrimExcess();
		return asset_list;
	}

	public void SetLoadType( EFF_LOAD_TYPE load_type )
	{
		m_load_type = load_type;
	}

	/// <summary>
	/// Slot count for one effect id in the current m_load_type. Load, Awake and SearchBlankEffect
	/// all call this, so the block sizes they see agree only while m_load_type and the EFFECT
	/// function setting stay the same.
	/// </summary>
	public int GetEffectDataCount( int eff_id )
	{
		int count = 0;
		EffectData effect_data = DataTableManager.GetData<EffectData> (eff_id);
		if (GameFunction.IsEnabledFunction (GameFunction.Type.EFFECT, GameFunction.Value.ON)) {
			if (m_load_type == EFF_LOAD_TYPE.BATTLE) {
				count += effect_data.btl_count;
			} else {
				count += effect_data.sim_count;
			}
		} else {
			if (m_load_type == EFF_LOAD_TYPE.BATTLE) {
				count += effect_data.btl_count_cut;
			} else {
				count += effect_data.sim_count_cut;
			}
		}
		return count;
	}

	public void Load() {
		m_ptc_prefab = new Dictionary<int, GameObject> ();

		// インスタンス数決め
		m_ptc_top = new Dictionary<int, int>();
		m_effect = new Dictionary<int, BtlEffect>();
		m_destroy_list = new List<int>();

		m_total_eff_count = 0;
		Dictionary<IPrimaryKey, System.Object> data_tbl = DataTableManager.GetDatas<EffectData>();
		foreach (IdKey id_key in data_tbl.Keys) {
			int eff_id = id_key.id;

			// Example: ids A with count 3 and B with count 2, visited in that order, give top A=0,
			// top B=3 and m_total_eff_count=5. A then uses slots 0-2 and B uses slots 3-4.
			m_ptc_top[eff_id] = m_total_eff_count;
			int count = this.GetEffectDataCount(eff_id);
			
			m_total_eff_count += count;

			if( count > 0 ) {
				EffectData effect_data = DataTableManager.GetData<EffectData> (eff_id);

				string path = BtlDef.PTC_PATH + effect_data.ptc_id + ".prefab";
				// Prefabs are cached only for ids with a nonzero count, and CreateInstance looks
				// them up by id.
				m_ptc_prefab [eff_id] = ResourceLoader.Load (path) as GameObject;
			}
		}

		m_load_end = true;
		m_effect_uniq = 0;
		BtlFunc.DEBUG_LOG("Effect Create End");
	}

	/// <summary>
	/// Instantiates the cached prefab, attaches a BtlEffect, parents it under this manager and
	/// wires its destroy callback to OnEffectDestroy. A null prefab leaves the slot without an
	/// entry in m_effect.
	/// </summary>
	void CreateInstance(int effect_id, int idx)
	{
		GameObject prefab = m_ptc_prefab[effect_id];
		if( prefab != null ) {
			GameObject o = SceneManager.Instantiate(prefab) as GameObject;
			m_effect[idx] = o.AddComponent( typeof(BtlEffect) ) as BtlEffect;
			m_effect [idx].m_ptc = o;
			m_effect [idx].Create (idx);
			m_effect [idx].Init();
			m_effect[idx].gameObject.transform.parent = this.gameObject.transform;
			m_effect[idx].m_eventDestroy = this.OnEffectDestroy;
		}
	}

	/// <summary>
	/// Scans the effect's block for the first slot with no instance or an inactive one. If every
	/// slot is active it picks the one with the largest m_counter. It returns -1 for id 0 or a
	/// zero-sized block. An id missing from m_ptc_top makes the indexer throw KeyNotFoundException.
	/// </summary>
	public int SearchBlankEffect(int eff_id) {

		if( eff_id == 0 ) {
			return -1;
		}
	
		int longest_counter = -1;
		int longest_idx = -1;

		int top = m_ptc_top[eff_id];
		for (int i = top; i < top + this.GetEffectDataCount(eff_id); ++i) {
			if (m_effect.ContainsKey(i) == false ) {
				return i;
			}
			else
			{
				if (m_effect[i].m_flag == false )
				{
					return i;
				}

				// エフェクトが最大数に達していた場合は一番古いエフェクトを差し替え対象にしておく
				if( longest_counter < m_effect[i].m_counter )
				{
					longest_counter = m_effect[i].m_counter;
					longest_idx = i;
				}
			}
		}

		// 最大数に達していた
		if( longest_idx != -1 )
		{ 
			return longest_idx;
		}

		return -1;
	}

	/// <summary>
	/// Releases each instance and nulls both maps. Init, Exec, EndEffectAll and GetEffect use
	/// m_effect without a null check, so they need a new Load afterwards.
	/// </summary>
	public void Release() {
		m_ptc_top = null;
		if( m_effect == null ) {
			return;
		}
		foreach(BtlEffect effect in m_effect.Values) {
			if( effect != null ) {
				effect.Release();
			}
		}
		m_effect = null;
	}

	public void Init() {
		foreach(BtlEffect effect in m_effect.Values) {
			if( effect != null ) {
				effect.Init();
			}
		}
	}
	
	/// <summary>
	/// Runs only active effects. Destruction requested during this pass is applied afterwards and
	/// removes the slot, so the next SetEffect on that slot builds a fresh instance.
	/// </summary>
	public void Exec() {
		foreach(BtlEffect effect in m_effect.Values) {
			if( effect != null && effect.m_flag ) {
				effect.Exec();
			}
		}


		foreach (int idx in m_destroy_list) {
			if( m_effect.ContainsKey(idx) ) {
				BtlEffect effect = m_effect [idx];
				m_effect.Remove (idx);
				GameObject.Destroy (effect.gameObject);
			}
		}
		m_destroy_list.Clear ();
	}


	/// <summary>
	/// Returns the instance for the chosen slot, creating it on first use. When no slot exists,
	/// p_out_idx is -1 and the result is null.
	/// </summary>
	public BtlEffect SetEffect_core(ref int p_out_idx, int eff_id) {

		p_out_idx = SearchBlankEffect(eff_id);
		if (p_out_idx != -1)
		{
			if (m_effect.ContainsKey(p_out_idx) == false) {
				CreateInstance (eff_id, p_out_idx);
			}
			return m_effect[p_out_idx];
		}
		return null;
	}

	/// <summary>
	/// エフェクトを座標と向きを指定して再生
	/// エフェクトは再生終了時に自動削除。
	/// </summary>
	/// <param name="_eff_id">Eff identifier.</param>
	/// <param name="pos">Position.</param>
	/// <param name="rot_y">Rot y.</param>
	public void SetEffectOneshot( int _eff_id, Vector3 pos, float rot_y ) {
		int out_idx = -1;
		int out_uniq = -1;

		SetEffect( ref out_idx, ref out_uniq, _eff_id, pos, rot_y, false );
	}

	/// <summary>
	/// If the chosen slot is still playing because its oldest occupant was taken over, that effect
	/// is destroyed before reuse. Each start gets a new uniq, so a pair held for the previous
	/// occupant no longer matches in GetEffect.
	/// </summary>
	public BtlEffect SetEffect(ref int out_idx, ref int out_uniq, int eff_id, Vector3 pos, float rot_y, bool force_loop ) {
		int idx = -1;
		int uniq=-1;

		BtlEffect effect = SetEffect_core(ref idx, eff_id);

		if( effect != null )
		{
			if (effect.m_flag) {
				this.DestroyEffect (eff_id, idx, effect.m_uniq);
			}

			Quaternion qua = Quaternion.Euler (0, rot_y, 0);

			effect.Start (pos, qua, force_loop, false);

			m_effect_uniq++;
			effect.m_uniq = m_effect_uniq; 

			uniq = effect.m_uniq;
		}
		out_idx = idx;
		out_uniq = uniq;

		// On a failed start out_idx is -1, GetEffect returns null, and this call does nothing.
		this.SetOffsetScale (eff_id, out_idx, out_uniq, Vector3.one);

		return effect;
	}

	/// <summary>
	/// エフェクトを座標と回転を指定して再生
	/// エフェクトは再生終了時に自動削除。
	/// </summary>
	/// <param name="_eff_id">Eff identifier.</param>
	/// <param name="pos">Position.</param>
	/// <param name="qua">Qua.</param>
	public void SetEffectOneshot( int _eff_id, Vector3 pos, Quaternion qua ) {
		int out_idx = -1;
		int out_uniq = -1;

		SetEffect( ref out_idx, ref out_uniq, _eff_id, pos, qua, false );
	}
	/// <summary>
	/// エフェクトを座標と回転、スケールを指定して再生
	/// エフェクトは再生終了時に自動削除。
	/// </summary>
	/// <param name="_eff_id">Eff identifier.</param>
	/// <param name="pos">Position.</param>
	/// <param name="rot_y">Rot y.</param>
	/// <param name="scale">Scale.</param>
	public void SetEffectOneshotRotScale( int _eff_id, Vector3 pos, float rot_y, float scale ) {
		int out_idx = -1;
		int out_uniq = -1;
		
		this.SetEffect( ref out_idx, ref out_uniq, _eff_id, pos, rot_y, false );

		// SetEffect has already applied unit scale, so this call replaces it with a uniform scale.
		// For example, scale 2 gives (2, 2, 2).
		Vector3 v = new Vector3 (scale,scale,scale);
		this.SetOffsetScale (_eff_id, out_idx, out_uniq, v);
	}

	public BtlEffect SetEffect(ref int out_idx, ref int out_uniq, int eff_id, Vector3 pos, Quaternion qua, bool force_loop, bool is_play_anim=false, bool is_anim_reverse=false, bool no_time_stop=false ) {
		int idx = -1;
		int uniq = -1;
		
		BtlEffect effect = SetEffect_core(ref idx, eff_id);
		if (effect != null) {
			if (effect.m_flag) {
				this.DestroyEffect (eff_id, idx, effect.m_uniq);
			}
			// This overload marks the slot active itself before calling Start.
			effect.m_flag = true;

			effect.Start (pos, qua, force_loop, no_time_stop);
			
			m_effect_uniq++;
			effect.m_uniq = m_effect_uniq;
			
			uniq = effect.m_uniq;
		}
		out_idx = idx;
		out_uniq = uniq;

		this.SetOffsetScale (eff_id, out_idx, out_uniq, Vector3.one);
		
		if( is_play_anim ) {	// アニメ再生する場合はここで再生しないとフレームが遅れてしまう
			this.PlayAnimation(eff_id, idx, uniq, is_anim_reverse);
		}

		return effect;
	}

	/// <summary>
	/// フェードアウトさせてから削除
	/// </summary>
	/// <param name="eff_id">Eff identifier.</param>
	/// <param name="idx">Index.</param>
	/// <param name="uniq">Uniq.</param>
	public void EndEffect(int eff_id, int idx, int uniq, float fade) {
		BtlEffect effect = GetEffect(eff_id, idx, uniq);
		if (effect != null) {
			effect.Stop (fade);
		}
	}

	/// <summary>
	/// エフェクトを削除
	/// </summary>
	/// <param name="eff_id">Eff identifier.</param>
	/// <param name="idx">Index.</param>
	/// <param name="uniq">Uniq.</param>
	public void DestroyEffect(int eff_id, int idx, int uniq) {
		BtlEffect effect = GetEffect(eff_id, idx, uniq);
		if (effect != null) {
			effect.Destroy ();
		}
	}

	/// <summary>
	/// True when the pair no longer resolves: the slot is empty or inactive, or it now holds a
	/// later effect with a different uniq. For example, a pair (idx 4, uniq 7) reports ended once
	/// slot 4 has been reused with uniq 9.
	/// </summary>
	public bool IsEndEffect(int eff_id, int idx, int uniq) {
		bool flag = false;
		BtlEffect effect = GetEffect(eff_id, idx, uniq);
		if (effect != null) {
			if( effect.m_flag == false || effect.m_uniq != uniq )
			{
				flag = true;
			}
		}
		else
		{
			flag = true;
		}
		return flag;
	}

	public void SetOffsetScale(int eff_id, int idx, int uniq, Vector3 scale) {
		BtlEffect effect = GetEffect(eff_id, idx, uniq);
		if (effect != null) {
			effect.SetOffsetScale (scale);
		}
	}

	public void SetPlaySpeed(int eff_id, int idx, int uniq, float spd) {
		BtlEffect effect = GetEffect(eff_id, idx, uniq);
		if (effect != null) {
			effect.SetPlaySpeed(spd);
		}
	}

	/// <summary>
	/// Stops every active effect with zero fade.
	/// </summary>
	public void EndEffectAll() {
		foreach(BtlEffect effect in m_effect.Values) {
			if( effect != null && effect.m_flag ) {
				effect.Stop(0.0f);
			}
		}
	}

	/// <summary>
	/// Resolves a pair only if idx is not -1, the slot exists and is active, and its uniq matches.
	/// eff_id is not used in the lookup.
	/// </summary>
	public BtlEffect GetEffect(int eff_id, int idx, int uniq) {
		BtlEffect get_effect = null;
		if( idx != -1 && m_effect.ContainsKey(idx) && m_effect[idx].m_flag && m_effect[idx].m_uniq == uniq ) {
			get_effect = m_effect[idx];
		}
		return get_effect;
	}

	public void SetPos(int eff_id, int idx, int uniq, Vector3 pos) {
		BtlEffect effect = GetEffect(eff_id, idx, uniq);
		if (effect != null) {
			effect.SetPos (pos);
		}
	}

	public void SetRot(int eff_id, int idx, int uniq, Quaternion qua) {
		BtlEffect effect = GetEffect(eff_id, idx, uniq);
		if (effect != null) {
			effect.SetRotation (qua);
		}
	}

	public void SetPosRot(int eff_id, int idx, int uniq, Vector3 pos, Quaternion qua) {
		BtlEffect effect = GetEffect(eff_id, idx, uniq);
		if (effect != null) {
			effect.SetPos (pos);
			effect.SetRotation (qua);
		}
	}

	public void PlayAnimation(int eff_id, int idx, int uniq, bool is_reverse) {
		BtlEffect effect = GetEffect(eff_id, idx, uniq);
		if (effect != null) {
			effect.PlayAnimation(is_reverse);
		}
	}

	//---------------------public---------------------//
	public void OnEffectDestroy(int idx)
	{
		m_destroy_list.Add (idx);
	}
}
