/*
 * 飛び道具マネージャー
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps a pool of FlyObject components, BtlDef.FLY_MAX long, where null entries are never-created
/// slots, together with a cache of model prefabs keyed by fly id. Load must run first, since the
/// other methods read both the pool and the dictionary.
/// </summary>
public class FlyManager : MonoBehaviour
{

	// オブジェクト格納配列
	public FlyObject[] m_fly_obj; // 飛び道具オブジェクト

	// プレファブ
	GameObject m_script_prefab; // スクリプト用プレファブ
	/// <summary>
	/// The cache is filled lazily by LoadFlyObject. Ids whose mdl is "none" never get an entry, so
	/// instances for them are created with a null model prefab.
	/// </summary>
	public Dictionary<int, GameObject> m_fly_prefab; // モデル用プレファブ（キーはFlyID）

	// 読み込み
	public void Load()
	{
		m_fly_obj = new FlyObject[BtlDef.FLY_MAX];

		// プレファブを作る
		m_script_prefab = Resources.Load( "Prefabs/FlyObject" ) as GameObject;

		m_fly_prefab = new Dictionary<int, GameObject>();
	}

	// 飛び道具モデルの読み込み
	public void LoadFlyObject( int fly_id )
	{
		// Each fly id is loaded at most once. A failed load still stores a null value under the
		// key, so it is not retried later.
		if ( m_fly_prefab.ContainsKey( fly_id ) == false )
		{
			AttackFlyData attack_fly_data = DataTableManager.GetData<AttackFlyData>( fly_id );
			if ( attack_fly_data.mdl != "none" )
			{
				string	path;
				path = BtlDef.FLYOBJ_MDL_PATH + attack_fly_data.mdl + ".prefab";
				m_fly_prefab[fly_id] = ResourceLoader.Load( path ) as GameObject;
				if ( m_fly_prefab[fly_id] == null ){
					BtlFunc.DEBUG_WARNING( "飛び道具が読み込めませんでした。" + path );
					BtlFunc.DEBUG_BREAK();
				}
			}
		}
	}


	// 初期化
	public void Init()
	{
		// オブジェクト
		for ( int i = 0; i < BtlDef.FLY_MAX; i++ )
		{
			// Slots that were never created stay null and are skipped.
			if (m_fly_obj[i] != null)
			{
				m_fly_obj[i].Init();
			}
		}
	}

	// 実行
	public void Exec()
	{
		
		for ( int i = 0; i < BtlDef.FLY_MAX; i++ )
		{
			if ( m_fly_obj[i] != null )
			{
				m_fly_obj[i].Exec();
			}
		}
	}

	// オブジェクトのインスタンスを作る
	public void CreateInstanceFlyObject( int idx, int fly_id, int owner_pl_idx ){

		// ゲームオブジェクトの生成
		GameObject game_object = SceneManager.Instantiate( m_script_prefab ) as GameObject;

		// This stays null when nothing is cached for fly_id, for example when mdl is "none" or the
		// model was never preloaded.
		GameObject fly_obj_prefab = null;
		// 飛び道具モデルのプレファブ取得
		if ( m_fly_prefab.ContainsKey(fly_id) ){
			fly_obj_prefab = m_fly_prefab[fly_id];
		}

		// 飛び道具オブジェクトを持つ
		m_fly_obj[idx] = game_object.GetComponent<FlyObject>();

		// 親追加
		m_fly_obj[idx].transform.parent = gameObject.transform;

		// 飛び道具オブジェクトの読み込み
		m_fly_obj[idx].Load( owner_pl_idx, fly_id, fly_obj_prefab );

	}

	/************************************************************/
	/* 飛び道具セット
	/************************************************************/
	public int SetFlyObject(
		int owner_pl_idx,
		BtlObject owner,
		CharaHero owner_chara,
		AttackData attack_data,
		int attack_motion_id,
		int fly_id,
		Vector3 pos,
		float rot_y,
		bool no_time_stop,
		BtlObject tgt_object = null,
		Ship tgt_ship = null,
		Vector3 tgt_tap_pos = default(Vector3),
		Vector3 offset_pos = default(Vector3),
		float offset_rot_y = 0,
		bool no_set_pos = false
	)
	{

		//===============================================
		// 飛び道具
		//===============================================

		// 飛び道具のセット
		int fly_obj_idx = FindFlyObjectInstance( owner_pl_idx, fly_id );

		// A finished instance with the same owner index and fly id is reused first. Only when none
		// exists is a new instance created in a null slot. If neither is possible, the method
		// returns -1 and sets up nothing.
		if ( fly_obj_idx == -1 ){

			// オブジェクト空きを探す
			fly_obj_idx = FindFlyObjectBlank();

			// 空きがあったらインスタンス生成
			if ( fly_obj_idx != -1 ){

				// 飛び道具オブジェクトを作る
				CreateInstanceFlyObject( fly_obj_idx, fly_id, owner_pl_idx );
			}
		}

		// 飛び道具の定義セットアップ
		if ( fly_obj_idx != -1 ){

			// 飛び道具オブジェクトのセットアップ
			m_fly_obj[fly_obj_idx].SetFlyData(
				owner,
				owner_chara,
				attack_data,
				attack_motion_id,
				pos,
				rot_y,
				no_time_stop,
				tgt_object,
				tgt_ship,
				tgt_tap_pos,
				offset_pos,
				offset_rot_y,
				no_set_pos
			);

		}

		return fly_obj_idx;
	}

	// 飛び道具インスタンスを探す
	public int FindFlyObjectInstance( int owner_pl_idx, int fly_id ){
		for ( int i = 0; i < BtlDef.FLY_MAX; i++ ){
			if ( m_fly_obj[i] != null ){

				// 消えていないものは除外
				if ( m_fly_obj[i].m_flag != FLY_FLAG.END ){
					continue;
				}

				if ( m_fly_obj[i].m_owner_pl_idx != owner_pl_idx ){
					continue;
				}
				if ( m_fly_obj[i].m_fly_id != fly_id ){
					continue;
				}
				return i;
			}
		}
		return -1;
	}

	// オブジェクト空き探し
	public int FindFlyObjectBlank()
	{
		for ( int i = 0; i < BtlDef.FLY_MAX; i++ )
		{
			// Only never-created slots count as blank. Ended instances keep their slot and can be
			// reused only through FindFlyObjectInstance.
			if (m_fly_obj[i] == null)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Preloads the model for every fly id an attack can spawn. This covers its own fly entries,
	/// the fly entries of its two bomb attacks (one level deep), and those of full-counter
	/// reflected attacks, which are followed by recursion. pl_idx is only passed along into that
	/// recursion.
	/// </summary>
	public void SetLoadFlyAttackID( AttackData attack_data, int pl_idx ){

		if ( attack_data == null ) return;

		// 飛び道具
		for ( int i = 0; i < BtlDef.ATTACK_FLY_ONE_MAX; i++ )
		{
			if ( attack_data.fly[i] != 0 )
			{
				LoadFlyObject( attack_data.fly[i] );
				AttackFlyData fly_data = DataTableManager.GetData<AttackFlyData>( attack_data.fly[i] );

				// 爆発攻撃もある場合は読み込んでおく
				if ( fly_data.bom_at_id != 0 ){
					// Bomb attacks of the bomb attack itself are not followed.
					AttackData bom_attack_data = DataTableManager.GetData<AttackData>( fly_data.bom_at_id );
					for ( int j = 0; j < BtlDef.ATTACK_FLY_ONE_MAX; j++ ){
						if ( bom_attack_data.fly[j] != 0 ){
							LoadFlyObject( bom_attack_data.fly[j] );
						}
					}
				}
				// 爆発攻撃もある場合は読み込んでおく（敵へ使用） fly_data.bom_at_id_o 
				if ( fly_data.bom_at_id_o != 0 ){
					AttackData bom_attack_data = DataTableManager.GetData<AttackData>( fly_data.bom_at_id_o );
					for ( int j = 0; j < BtlDef.ATTACK_FLY_ONE_MAX; j++ ){
						if ( bom_attack_data.fly[j] != 0 ){
							LoadFlyObject( bom_attack_data.fly[j] );
						}
					}
				}
			}
		}

		// スキル性能でまたスキル攻撃があるか
		for ( int i = 0; i < BtlDef.ATTACK_HIT_ONE_MAX; i++ )
		{
			if (attack_data.hit[i] == 0)
			{
				continue;
			}

			AttackHitData hit_data = DataTableManager.GetData<AttackHitData>( attack_data.hit[i] );

			// ヒットデータがない場合は無視
			if ( hit_data == null )
			{
				continue;
			}

			// フルカウンターだと反射攻撃のアタック情報に飛び道具がある
			if ( hit_data.status_change != 0 ){
				StatusChangeData status_data = DataTableManager.GetData<StatusChangeData>( hit_data.status_change );
				// For a full counter, val2 holds the reflected attack's id, and a value of 0 means
				// there is none.
				if ( status_data.st_type == STATUS_CHANGE_TYPE.FULL_COUNTER && status_data.val2 != 0 ){
					AttackData full_counter_attack_data = DataTableManager.GetData<AttackData>( status_data.val2 );
					if ( full_counter_attack_data != null ){
						SetLoadFlyAttackID( full_counter_attack_data, pl_idx );
					}
				}
			}

		}
	}

	// 特定オブジェクトの飛び道具を再発射可能状態にするメソッド
	public void CancelWaitFlyObject( BtlObject owner )
	{
		for ( int i = 0; i < BtlDef.FLY_MAX; i++ )
		{
			if ( m_fly_obj[i] == null){
				continue;
			}
			// This compares owner references, so only flying objects launched by that exact object
			// are affected.
			if ( m_fly_obj[i].m_owner == owner )
			{
				m_fly_obj[i].CancelWaitFlyData();
			}
		}
	}

}
