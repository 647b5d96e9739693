/*
 * Drives a stage gimmick battle object that has no health of its own and only emits the attacks
 * and effects listed in its StageEffectData row. In the quest intro and wait modes, Exec runs the
 * non-projectile hits of each configured attack once. Those hits apply ship-death colour effects,
 * or self status changes, to the objects they find. In BATTLE mode it advances two timers,
 * re-fires every attack each gap interval by spawning projectiles and playing effects, and checks
 * hits every frame until the configured time runs out. Load resets m_stage_effect_data to null, so
 * it must be assigned before Exec reads it.
 */
using UnityEngine;


/*
 *  ステージギミック個別クラス

 *  	ステージギミック　エフェクトを出すのに利用しています

 */
class StageEffectOne : BtlObject
{
	// 変数
	float		m_timer;
	/// <summary>
	/// Seconds since the last wave of attacks. It is reset to zero each time it reaches the gap
	/// interval and is passed to CalcAttackHit as the elapsed time.
	/// </summary>
	float		m_gap_timer;

	/// <summary>
	/// Reused target-search settings; GetTargetGetData overwrites its fields and returns this same
	/// instance on every call.
	/// </summary>
	TargetGetData m_last_tgt_get_data;

	// SkillCastInfo.xls	StageEffectTable	参照
	public StageEffectData m_stage_effect_data;

	/// <summary>
	/// Limits the pre-battle effect to the first Exec in the intro or wait modes.
	/// </summary>
	bool		m_isfirst = true;


	// コンストラクタ
	public StageEffectOne()
	{


	}

	//! 初期化
	public void Load()
	{
		// Player slot 1 is passed to the base Load as this object's side and slot 0 as the
		// opposing side.
		BtlPlayer my_player = BtlMain.GetBtlMain().m_player[1];
		BtlPlayer en_player = BtlMain.GetBtlMain().m_player[0];

		m_stage_effect_data = null;

		m_last_tgt_get_data = new TargetGetData();

		Load(my_player, en_player, BTL_OBJ_TYPE.STAGE, 1, -1);
	}

	// 初期化
	public override void Init()
	{
		// 基本クラス
		base.Init();

		// Both timers restart from zero, so the first wave fires once m_gap_timer reaches the gap
		// converted to seconds.
		m_timer			= 0.0f;
		m_gap_timer		= 0.0f;

		// Pre-battle effects are played with whatever value this holds, which is zero after Init;
		// SetStageEffectAttackData replaces it on each wave.
		m_attack_uniq = 0;
		
		
	}


	// 生成時アタックパラメータ計算
	public override void CalcAttackParam()
	{
		// アタックパラメータ
		m_attack_param.power = (float)m_stage_effect_data.power * BtlDef.SIM_PARAM_CHANGE_RATE ;		// サーバと倍率をそろえているのでそろえる
		m_attack_param.bonus = GetAttackBonus();

	}


	// 実行
	public override void Exec()
	{
		BtlMain btl_main = BtlMain.GetBtlMain();
		// Only BATTLE falls through to the timed logic below; the intro and wait modes handle the
		// one-shot pre-battle effect and return, and every other mode does nothing.
		switch (btl_main.m_mode) {
		case BATTLE_MODE.BATTLE:
			break;
		case BATTLE_MODE.QUEST_BATTLE_INTRO:
		case BATTLE_MODE.QUEST_BATTLE_WAIT:
			if( m_isfirst == true )
			{
				// 開始前演出  ステージ固有演出
				for (int i = 0; i < m_stage_effect_data.attack_id.Length; i++) {

					// An attack id of zero marks an empty slot in the row.
					if (m_stage_effect_data.attack_id[i] == 0)
						continue;

					// ステージ固有処理をDataTableから持ってくる
					AttackData attack_data = DataTableManager.GetData<AttackData>(m_stage_effect_data.attack_id[i]);

					// ステージギミック固有演出
					PlayEffectBeforeBattle(attack_data, m_attack_uniq);
				}

				// 演出実行
				base.Exec();

				m_isfirst = false;
			}
			return;
		default:
			return;
		}

		// 演出実行
		base.Exec();

		// 終了
		if (m_timer >= BtlFunc.ChangeFrame2Sec(m_stage_effect_data.time, BtlDef.EXCEL_FRAME_RATE)) {
			// Reached once m_timer has passed the configured duration; from then on only base.Exec
			// runs each frame, with no waves or hit checks.
			return;
		}


		// 時間加算
		m_timer += GetFrameTime();
		// Both timers advance by the same frame time, but only m_gap_timer is reset, so m_timer
		// measures total active time.
		m_gap_timer += GetFrameTime();

		// インターバルタイム
		if (m_gap_timer >= BtlFunc.ChangeFrame2Sec(m_stage_effect_data.gap, BtlDef.EXCEL_FRAME_RATE)) {
			// Reset to exactly zero rather than by subtracting the gap, so overshoot is dropped:
			// with a one-second gap and 0.4 s frames, waves fire at 1.2 s, 2.4 s and so on.
			m_gap_timer = 0.0f;

			for (int i = 0; i < m_stage_effect_data.attack_id.Length; i++) {

				if (m_stage_effect_data.attack_id[i] == 0)
					continue;

				// ステージ固有処理をDataTableから持ってくる
				AttackData attack_data = DataTableManager.GetData<AttackData>(m_stage_effect_data.attack_id[i]);

				// Each non-empty attack starts its own wave with a new unique id, so with several
				// attacks m_attack_uniq ends up holding the last one's id.
				SetStageEffectAttackData(attack_data);
			}
		}

		// ヒットデータ
		for (int i = 0; i < m_stage_effect_data.attack_id.Length; i++) {

			if (m_stage_effect_data.attack_id[i] == 0)
				continue;

			// ステージ固有処理をDataTableから持ってくる
			AttackData attack_data = DataTableManager.GetData<AttackData>(m_stage_effect_data.attack_id[i]);

			// Hit checks run every frame for every attack, not just on wave frames, using the
			// current unique id and the time since the last wave.
			CalcAttackHit(null, attack_data, m_attack_uniq, m_gap_timer);
		}


	}

	/*
	 *  開始前専用登場演出
	 * 
	 */
	public void PlayEffectBeforeBattle(AttackData attack_data, int attack_uniq)
	{
		// A missing table entry is skipped without any effect.
		if (attack_data == null) {
			return;
		}

		// 飛び道具か
		bool is_fly = BtlObject.IsFlyAttack(attack_data);

		// 飛び道具の場合は生成しない
		if (is_fly) {
			// Projectile attacks produce no pre-battle hits; projectiles are only spawned in
			// BATTLE mode by SetStageEffectAttackData.
			return;
		}

		// No attacker object is involved, so position calculation gets null and the stored target
		// position is always zero.
		BtlObject atk_object = null;

		for (int hit_idx = 0; hit_idx < BtlDef.ATTACK_HIT_ONE_MAX; hit_idx++) {
			// Zero entries in the hit list are empty slots.
			if (attack_data.hit[hit_idx] == 0) {
					continue;
			}

			AttackHitData hit_data = DataTableManager.GetData<AttackHitData>(attack_data.hit[hit_idx]);
			UnityEngine.Vector3 hit_atk_start_pos = BtlFunc.CalcAttackPosition(atk_object, attack_data.atk_tgt, hit_data, this.GetPosition(), GetRotY());

			// ヒットデータ格納
			m_last_hit_get_data.attack_data			= attack_data;				// アタックデータ
			m_last_hit_get_data.hit_data			= hit_data;					// ヒットデータ
			m_last_hit_get_data.my_object			= this;						// 自分のオブジェクト
			m_last_hit_get_data.atk_pos				= hit_atk_start_pos;		// 攻撃開始座標XZ
			m_last_hit_get_data.tgt_object			= atk_object;				// ターゲットオブジェクト
			m_last_hit_get_data.tgt_pos				= (atk_object == null) ? UnityEngine.Vector3.zero : atk_object.GetPosition(); // ターゲット座標XZ
			m_last_hit_get_data.hit_rate			= GetHitRangeRate(hit_data);// ヒット幅倍率
			m_last_hit_get_data.except_chara_idx	= GetExceptCharaIdx(attack_data.atk_tgt); // 除外キャラ
			m_last_hit_get_data.except_shipobj_idx	= GetExceptShipObjIdx(attack_data.atk_tgt); // 除外船

			BtlObject[] find_objects;
			BtlObject find_target;
			// Fills find_objects with the objects covered by the hit, using the fields just stored
			// in m_last_hit_get_data.
			BtlTargetSearch.CalcAttackHitBtlObject(out find_objects, out find_target, m_last_hit_get_data);

			// ヒット毎のアタックユニークID
			int uniq_id = BtlFunc.GetAttackUniqHit(attack_data, attack_uniq, hit_idx);

			foreach (BtlObject tgt_object in find_objects) {

				if (tgt_object == null) {
					continue;
				}

				// 生死ターゲット確認
				if (tgt_object.IsLive() != BtlFunc.IsTargetLiveState(hit_data)) {
					// Skips targets whose live state does not match what the hit data asks for.
					continue;
				}

				// Dead targets waiting for a resurrection reward turn are skipped even when the
				// hit aims at dead objects.
				if (!tgt_object.IsLive()) {
					if (tgt_object.IsResurrectionWait()) {
						continue; // 死亡復活報酬ターン待ちは振り向き無し
					}
				}

				// ダメージテーブルにデータを保存
				if (tgt_object.CheckAndSetDamageData(attack_data, hit_data, uniq_id)) {

					// ステータス変動
					StatusChangeData status_change_data = DataTableManager.GetData<StatusChangeData>(hit_data.status_change);
					// Hits without a status change entry only record their damage data.
					if (status_change_data == null) {
						continue;
					}
					// The four ship-death colour types change the buff material of the target
					// ship's owner. Any other type is applied only when the hit targets MYSELF,
					// and then it goes to this object rather than the found target.
					switch( status_change_data.st_type )
					{
					case STATUS_CHANGE_TYPE.STAGE_SHIP_DEAD_ACTION_W:
					case STATUS_CHANGE_TYPE.STAGE_SHIP_DEAD_ACTION_R:
					case STATUS_CHANGE_TYPE.STAGE_SHIP_DEAD_ACTION_G:
					case STATUS_CHANGE_TYPE.STAGE_SHIP_DEAD_ACTION_B:
						ShipObject so = tgt_object as ShipObject;
						if( so != null )
						{
							// Maps by offset from W, assuming both enums list W, R, G, B
							// consecutively in the same order. For example, the G entry (W + 2)
							// becomes UP_WHITE + 2.
							BTL_SHIP_BUFF_EFFECT_TYPE effType = (BTL_SHIP_BUFF_EFFECT_TYPE)(status_change_data.st_type - STATUS_CHANGE_TYPE.STAGE_SHIP_DEAD_ACTION_W + BTL_SHIP_BUFF_EFFECT_TYPE.UP_WHITE );
							so.m_owner.SetBuffEffectMaterial( effType );
						}
						break;
					default:
						//ターゲットが"攻撃対象"でない場合のみ  船の状態異常付与はここに下がってきてくれるように
						if( hit_data.hit_target == HIT_TGT.MYSELF )
							SetStatusChange(hit_data.status_change, this);
						break;
					}
				}
			}
		}
	}


	/*
	 *  ステージギミックのアタックデータ
	 *
	 */
	void SetStageEffectAttackData(AttackData attack_data)
	{
		// Null attack data returns before m_attack_uniq is changed.
		if( attack_data == null )
		{
			return;
		}

		// アタックユニークを再設定
		m_attack_uniq = BtlFunc.GetIncreaseAttackUniq();

		// 飛び道具
		for (int i = 0; i < BtlDef.ATTACK_FLY_ONE_MAX; i++) {

			// Each non-zero projectile slot searches for targets and launches one projectile at
			// every target found.
			if (attack_data.fly[i] != 0) {

				// 飛び道具データを取得
				AttackFlyData fly_data = DataTableManager.GetData<AttackFlyData>(attack_data.fly[i]);

				// Returns the shared m_last_tgt_get_data, so the range edits below persist until
				// the next call resets them.
				TargetGetData tgt_get_data = GetTargetGetData();

				// 索敵幅の決定
				float search_range_out = 10000.0f;

				// Starts from the defaults set by GetTargetGetData with an outer range of 10000,
				// lets GetFlyRange adjust the range and height limits from the projectile data,
				// then writes them back.
				float search_h_min = tgt_get_data.search_h_min;
				float search_h_max = tgt_get_data.search_h_max;
				BtlObject.GetFlyRange(ref search_range_out, ref search_h_min, ref search_h_max, fly_data);
				tgt_get_data.search_range_out = search_range_out;
				tgt_get_data.search_h_min = search_h_min;
				tgt_get_data.search_h_max = search_h_max;

				BtlObject p_user = null;
				// The search origin is the world origin rather than this object's position, and no
				// user object is passed.
				BtlObject[] array_target = BtlTargetSearch.GetFlyTargetObject(fly_data, this, UnityEngine.Vector3.zero, tgt_get_data, p_user);
				int target_count = BtlFunc.CalcTargetObjectCount(array_target);

				// Slots with no targets are skipped; the array may still hold null entries, which
				// the inner loop skips one by one.
				if (target_count <= 0) {
					continue;
				}

				// ターゲットを順に取ってくる
				for (int j = 0; j < array_target.Length; j++) {
					if (array_target[j] == null) {
						continue;
					}
					UnityEngine.Vector3 target_pos = array_target[j].GetPosition();
					// The heading is measured from the world origin to the target, matching the
					// search origin above.
					float tgt_rot_y = BtlFunc.CalcTargetDeg(UnityEngine.Vector3.zero, array_target[j].GetPosition());
					BtlMain.GetBtlMain().m_fly_manager.SetFlyObject(1, this, null, attack_data, m_attack_uniq, attack_data.fly[i], target_pos, tgt_rot_y, IsNoTimeStop(), array_target[j], null, UnityEngine.Vector3.zero, UnityEngine.Vector3.zero, 0.0f);
				}
			}
		}

		// エフェクト再生
		for (int i = 0; i < BtlDef.ATTACK_EFF_ONE_MAX; i++) {
			// Each non-zero effect slot plays once per wave, whether or not any projectile target
			// was found.
			if (attack_data.eff_play[i] != 0) {
				SetEffectPlay(attack_data.eff_play[i], 0, 0.0f, IsNoTimeStop());
			}
		}
	}


	/*
	 *	ターゲット取得用
	 */
	private TargetGetData GetTargetGetData()
	{
		// Every field is overwritten so earlier edits do not carry over. The settings are a
		// nearest-first search of any target type, across all object kinds and colours, with
		// heights from -1000 to 1000.
		m_last_tgt_get_data.atk_type = ATK_TYPE.LONG;
		m_last_tgt_get_data.atk_move_type = BTL_MOVE_TYPE.SHIP_OBJ;
		m_last_tgt_get_data.search_type = SEARCH_TYPE.NEAREST;
		m_last_tgt_get_data.tgt_type = BTL_TGT_TYPE.ANY;
		m_last_tgt_get_data.tgt_any = true;
		m_last_tgt_get_data.find_type = OBJ_FIND_TYPE.ALL;
		m_last_tgt_get_data.find_color_type = ColorTypeDef.ALL;
		// The caller in SetStageEffectAttackData replaces this outer range with the value from
		// GetFlyRange.
		m_last_tgt_get_data.search_range_out = -1.0f;
		m_last_tgt_get_data.search_range_in = 0.0f;
		m_last_tgt_get_data.search_h_max = 1000.0f;
		m_last_tgt_get_data.search_h_min = -1000.0f;
		m_last_tgt_get_data.deg = -1.0f;
		m_last_tgt_get_data.my_rot_y = 0.0f;
		m_last_tgt_get_data.all_rot_y = false;

		return m_last_tgt_get_data;
	}



	//! カウンター攻撃を出すか
	public override bool IsCounterOK()
	{
		// ダメージの無いキャラクターなど
		return false;
	}


	/**
	 * 死亡処理
	 * @param	atk_object			攻撃者
	 * @param[in] attack_data		攻撃データ.
	 * @param[in] hit_data			ヒットデータ.
	 * @param	fly_object			飛び道具オブジェクト
	 * @param	attack_param		アタックパラメータ.
	 * @param	passive_param		パッシブパラメータ.
	 * @param	huki_rot_y			吹っ飛び方向
	 * @param	is_dot				Dotスキルによるダメージか？
	 */
	public override void Damage(BtlObject atk_object, ATK_TYPE atk_type, AttackData attack_data, AttackHitData hit_data, FlyObject fly_object, AttackParam attack_param, PassiveParam passive_param, float huki_rot_y, bool is_dot = false)
	{
		// Damage is ignored entirely, and IsLive always returns true, so the gimmick is never
		// removed by combat.
		return;
	}


	// スプライト表示するオブジェクトか
	public override void SetDispSpriteBaseData(ref SpriteDispStock sprite_stock, BTL_SPRITE sprite_id)
	{

	}


	//! 残りのHPを取得
	 override public float GetHP()
	{
		// Current and maximum HP are both fixed at 1, giving a constant full ratio.
		return 1.0f;
	}

	//! 盾残りのHPを取得
	 override public float GetHPShield()
	{
		return 0.0f;
	}

	//! バリア残りのHPを取得
	override public float GetHPBarrier()
	{
		return 0.0f;
	}

	//! 最大HPを取得
	override public float GetMaxHP()
	{
		return 1.0f;
	}

	//! 最大バリアHPを取得
	override public float GetMaxHPBarrier()
	{
		return 0.0f;
	}

	//! IDを取得
	override public int GetID()
	{
		return 0;
	}

	//! 座標を取得
	override public UnityEngine.Vector3 GetPosition()
	{
		return this.transform.position;
	}

	//! 向きを取得
	override public UnityEngine.Quaternion GetRotation()
	{
		return this.transform.rotation;
	}

	//! 半径を取得
	override public float GetRadius()
	{
		return 0.0f;
	}


	//! 高さを取得
	public override float GetHeight()
	{
		return 0.0f;
	}

	
	//! HPが残っているか
	public override bool IsLive()
	{
		return true;
	}


	//! 最大エフェクト表示数を取得
	public override int GetEffectPlayStockMax()
	{
		return BtlDef.EFF_STOCK_STAGE_EFFECT_MAX;
	}


	//! ターゲットカーソルの座標を取得
	public override UnityEngine.Vector3 GetTargetCursorPos()
	{
		return UnityEngine.Vector3.zero;
	}

	/**
	 * パッシブスキル（HP変更）の適応
	 * パーセント等でHPを増やしていた場合に適応する
	 */
	public override void ApplyPassiveEffect_HP ()
	{
	}
}
