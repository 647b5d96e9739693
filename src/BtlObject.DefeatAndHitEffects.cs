/*
 * Handles what happens around hits, defeats and deaths, and derives the combat rates that status
 * effects and passives feed into. The SetPassiveEffectWhen* methods add handlers to eventDefeated
 * and eventKnockBack. Defeat and CheckAttackerKnockBackSkill run the per-status delegates stored
 * in m_status_change. Both keep a small ring cache of attack unique ids, so effects with grant
 * type 1 fire only the first time an id is seen. The remaining methods read m_st_change_time,
 * m_st_change_rate and m_passive_param to produce avoid, heal, resist, drain and stack values, and
 * AttackChange_DefenseCondition swaps hit data while this object meets the data's condition.
 */
using UnityEngine;
using System.Collections;

public abstract partial class BtlObject : MonoBehaviour {

	//ステータス効果計算を行うか
	//演出停止しているときに効果計算されるか
	//ハリケーンは独自処理する場合があるので,オーバーライドがあるかもしれない
	public virtual bool IsCalcAttackHit() {
		// Returns true when either the battle is in bayonet-gun stop mode or this object ignores
		// time stop; every other state, including any other stop mode, yields false.
		if (BtlMain.GetBtlMain().m_stop_mode == STOP_MODE.BAYONET_GUN) {//銃剣攻撃中
			return true;
		}
		if (IsNoTimeStop()) { //タイムストップ無視
			return true;
		}
		return false;
	}

	//攻撃力を取得
	public virtual float GetAtk() { return 0; }


	//ステータス効果の削除イベントをパラメータから作成しセットする
	public virtual void SetPassiveEffectWhenDefeat(SkillPassiveOneData passive_data)
	{
		// The target search runs inside the lambda, so targets are chosen from the battle state at
		// the moment the defeat fires, not when the passive is registered; null results are
		// skipped.
		System.Action delgStatusChange = () => {
			BtlObject[] currently_targets = BtlTargetSearch.SearchPassiveSkillBtlObject(passive_data.passive_tgt, this);
			for (int i = 0; i < currently_targets.Length; i++) {
				if (currently_targets[i] == null) continue;
				currently_targets[i].SetStatusChange(passive_data.passive_status_change, this, null);
			}
		};
		// Only the three DEFEAT_STATUS_CHANGE types subscribe anything; any other passive_type
		// leaves eventDefeated untouched. Each call adds another handler, so registering the same
		// passive twice applies its status twice per qualifying defeat.
		switch (passive_data.passive_type)
		{
			case PASSIVE_TYPE.DEFEAT_STATUS_CHANGE_CHARA:
				// The handler receives the defeated object and filters on its kind through
				// IsDefeatTgt before granting the status.
				eventDefeated += (BtlObject defeat_obj, AttackHitData hit_data) => {
					if (IsDefeatTgt(DEFEAT_TGT_TYPE.CHARA, defeat_obj)) {
						delgStatusChange();
					}
				};
				break;
			case PASSIVE_TYPE.DEFEAT_STATUS_CHANGE_SHIP:
				// With the SHIP kind, IsDefeatTgt is true only for a ship object whose owning ship
				// has no HP left, so destroying one ship object on a still-live ship does not
				// trigger this.
				eventDefeated += (BtlObject defeat_obj, AttackHitData hit_data) => {
					if (IsDefeatTgt(DEFEAT_TGT_TYPE.SHIP, defeat_obj)) {
						delgStatusChange();
					}
				};
				break;
			case PASSIVE_TYPE.DEFEAT_STATUS_CHANGE_MONSTER:
				eventDefeated += (BtlObject defeat_obj, AttackHitData hit_data) => {
					if (IsDefeatTgt(DEFEAT_TGT_TYPE.MONSTER, defeat_obj)) {
						delgStatusChange();
					}
				};
				break;
		}
	}

	///<summary>
	///撃破時の発動イベント処理
	///</summary>
	public virtual void Defeat(BtlObject defeat_obj, AttackHitData hit_data, int motion_uniq_id) {
		// A dead object neither fires defeat events nor records the attack id in the cache.
		if (!IsLive()) {
			return;
		}

		//撃破キャッシュに登録して, 登録済みならステータス効果を処理しない
		bool is_now_process_defeat = true;
		// Linear scan of the defeat ring cache; a match means this motion id was already
		// processed, which later suppresses effects limited to once per turn.
		for (int i = 0; i < BtlDef.DEFEAT_ATK_CACHE_MAX; ++i) {
			if (m_defeat_attack_uniq_array[i] == motion_uniq_id) {
				is_now_process_defeat = false;
				break;
			}
		}

		if (is_now_process_defeat) {
			// Ring buffer: the index wraps to 0 before writing, so the oldest id is overwritten.
			// For example, with a cache size of 4 the fifth new id lands in slot 0, and the id
			// evicted from there would count as new if it came again.
			if (m_defeat_attack_uniq_array_idx >= BtlDef.DEFEAT_ATK_CACHE_MAX) { //インデックスが配列の範囲をオーバーしたら, 初期化する
				m_defeat_attack_uniq_array_idx = 0;
			}
			m_defeat_attack_uniq_array[ m_defeat_attack_uniq_array_idx ] = motion_uniq_id; //キャッシュに登録
			m_defeat_attack_uniq_array_idx++;
		}

		//スキルが保持するパッシブ処理
		if (eventDefeated != null) {
			// Passive-skill handlers ignore the cache and run on every defeat call, including
			// repeats of the same motion id.
			eventDefeated(defeat_obj, hit_data);
		}

		//撃破時のステータス効果
		for (int i = 0; i < BtlDef.STATUS_COUNT_MAX; ++i) {
			// An id of 0 marks an empty status slot.
			if (m_status_change[i].id == 0) {
				continue;
			}
			StatusChangeData st_data = DataTableManager.GetData<StatusChangeData>(m_status_change[i].id);
			// A delegate fires only when the timer entry for its status type equals exactly 1.0f
			// (a float equality test).
			if (m_st_change_time[(int)(st_data.st_type)] == 1.0f) {
				if (m_status_change[i].eventDefated != null) {
					// Grant type 1 consults the cache result computed above; any other grant type
					// fires on every call.
					if (st_data.defeat_grant_type == 1) { //1ターンに1度まで
						if (!is_now_process_defeat) { //登録済み
							continue;	//次
						}
					}
					// The delegate runs once, then plus_count more times, so a status applied
					// three times (plus_count 2) fires three times per defeat.
					m_status_change[i].eventDefated(defeat_obj, hit_data);
					for (int j = 0; j < m_status_change[i].plus_count; ++j) {
						m_status_change[i].eventDefated(defeat_obj, hit_data);
					}
				}
			}
		}
	}

	///<summary>
	///撃破 -> ステータス効果データからイベントデリゲートを取得
	///</summary>
	protected virtual System.Action< BtlObject, AttackHitData > GetDefeatEventByStatusChangeData(StatusChangeData st_data, float coef) {
		// The base class supplies no defeat delegate; a null result leaves eventDefated unset, and
		// the loop in Defeat then skips that slot.
		return null;
	}

	//撃破した対象を取得
	protected virtual bool IsDefeatTgt(DEFEAT_TGT_TYPE defeat_tgt_type, BtlObject defeat_obj) {
		// Maps each target kind to a test on the defeated object's m_obj_type; SHIP and
		// MONSTER_OBJ_DESTROY add a second condition.
		switch(defeat_tgt_type) {
			case DEFEAT_TGT_TYPE.CHARA: //対象はキャラか
				return (defeat_obj.m_obj_type == BTL_OBJ_TYPE.CHARA);

			case DEFEAT_TGT_TYPE.SHIP_OBJ: //対象は艦オブジェクトか
				return (defeat_obj.m_obj_type == BTL_OBJ_TYPE.SHIP_OBJ);

			case DEFEAT_TGT_TYPE.SHIP: //対象は艦データか
				if (defeat_obj.m_obj_type == BTL_OBJ_TYPE.SHIP_OBJ) { //艦オブジェクトか
					// The ship is looked up in BtlMain by the object's player and ship indices;
					// the result is true only when that whole ship is no longer live.
					return !BtlMain.GetBtlMain().GetShip(defeat_obj.m_pl_idx, defeat_obj.m_ship_idx).IsLive(); //HPがないか 
				}
				return false;

			case DEFEAT_TGT_TYPE.MONSTER: //対象はモンスターか
				return (defeat_obj.m_obj_type == BTL_OBJ_TYPE.MONSTER);

			case DEFEAT_TGT_TYPE.MONSTER_OBJ_DESTROY: //対象はカウントダウン砲台か
				// The && short-circuits, so the ShipObject cast and facility check are reached
				// only for MONSTER-typed objects.
				if ((defeat_obj.m_obj_type == BTL_OBJ_TYPE.MONSTER)
				&& (((ShipObject)defeat_obj).m_cl_ship_obj_data.ship_obj_facility == SHIP_OBJ_FACILITY.MONSTER_OBJ_DESTROY)
				) {
					return true;
				}
				return false;

			case DEFEAT_TGT_TYPE.ALL: //対象はすべて
				return true;

			case DEFEAT_TGT_TYPE.NONE: //対象はなし
			default:
				// NONE or an unknown value is treated as a data error: it logs, hits the debug
				// break, and returns false so no effect fires.
				BtlFunc.DEBUG_LOG("ステータスチェンジデータに誤りがあります. TYPE:DEFEATなのに,DEFEAT_TGT_TYPEが設定されていません.");
				BtlFunc.DEBUG_BREAK();
				return false;
		}
	}

	//攻撃種別を取得
	protected virtual bool IsDefeatAtk(DEFEAT_ATK_TYPE defeat_atk_type, AttackHitData hit_data) {
		// Base objects never match an attack kind.
		return false;
	}


	///<summary>
	///死亡時にステータス効果処理
	///</summary>
	public virtual void PlayStatusChangeWhenDead(BtlObject dead_obj) {
		// Same slot walk as in Defeat, but with no cache or grant-type filter: every active
		// eventDead runs 1 + plus_count times on each death.
		for (int i = 0; i < BtlDef.STATUS_COUNT_MAX; ++i) {
			if (m_status_change[i].id == 0) {
				continue;
			}
			StatusChangeData st_data = DataTableManager.GetData<StatusChangeData>(m_status_change[i].id);
			if (m_st_change_time[(int)(st_data.st_type)] == 1.0f) {
				if (m_status_change[i].eventDead != null) {
					m_status_change[i].eventDead(dead_obj);
					for (int j = 0; j < m_status_change[i].plus_count; ++j) {
						m_status_change[i].eventDead(dead_obj);
					}
				}
			}
		}
	}

	///<summary>
	///死亡 -> ステータス効果データからイベントデリゲートを取得
	///</summary>
	protected virtual System.Action< BtlObject > GetDeadEventByStatusChangeData(StatusChangeData st_data, float coef) {
		return null;
	}

	///<summary>
	///死亡 -> ステータス効果データからイベント処理を実行(飛ばす・飛ばさない）
	///</summary>
	protected virtual void ActionDeadEventByStatusChangeData(BtlObject deadobj, StatusChangeData st_data, float coef) {

		// val2 of the status data holds the attack id to launch; 0 means the status launches
		// nothing.
		int attack_id = st_data.val2;
		if (attack_id == 0) { //ダミーとして利用
			return;
		}

		// 攻撃者のプレイヤーインデックスを
		int atk_player_idx = deadobj.m_pl_idx;

		//攻撃側プレイヤーデータを取得し，守る座標を取得する．
		BtlMain btl_main = BtlMain.GetBtlMain();
		// Stays null unless the dead object's side resolves to ATTACK or DEFENSE in the switch
		// below.
		BtlPlayer target_player = null;

		// 攻撃対象の位置と方向を求める
		Vector3 atk_obj_pos = deadobj.GetPosition();
		// This initial rotation is replaced inside the loop by the angle toward the target before
		// any fly object uses it.
		float atk_obj_rot_y = deadobj.GetRotY();


		// 防衛側なら攻撃キャラのいる場所
		Vector3 target_ship_form_center_ofs = Vector3.zero;
		// This offset and rate are passed unchanged to SetFlyObject.
		float target_ship_form_zrate = 0;

		// Projectiles fired on death aim at the opposing side: an attacker-side object targets the
		// defender, and the reverse.
		switch (btl_main.GetPlayerAD(atk_player_idx)) {
			case AD_TYPE.ATTACK: target_player = btl_main.GetBtlPlayerAD(AD_TYPE.DEFENSE); break;
			case AD_TYPE.DEFENSE: target_player = btl_main.GetBtlPlayerAD(AD_TYPE.ATTACK); break;
		}

		// Every projectile from this event aims at the opposing player's ship-formation center.
		Vector3 world_target_pos = target_player.GetPosFromShipFormationCenter();

		// 攻撃を行う順が前後するといろいろ変だから，処理のIDは発生順に与えるようにする．
		int motion_uniq_id = BtlFunc.GetIncreaseAttackMotionUniq();

		// The attack definition supplies the fly slots, the effect list and the SE list used
		// below.
		AttackData atk_data = DataTableManager.GetData<AttackData>(attack_id);

		// Each nonzero fly slot spawns one projectile. All of them share one motion_uniq_id, so
		// they count as a single attack.
		for (int fly_idx = 0; fly_idx < BtlDef.ATTACK_FLY_ONE_MAX; ++fly_idx) {
			int fly_id	= atk_data.fly[fly_idx];
			if (fly_id == 0) {
				continue;
			}
			// 攻撃対象の位置と方向を求める
			atk_obj_rot_y = BtlFunc.CalcTargetAngleXZ(world_target_pos, atk_obj_pos);

			// エフェクト再生
			int obj_idx = btl_main.m_fly_manager.SetFlyObject(atk_player_idx, deadobj, null, atk_data, motion_uniq_id, fly_id, atk_obj_pos, atk_obj_rot_y, IsNoTimeStop(), null, null, world_target_pos, target_ship_form_center_ofs, target_ship_form_zrate, false);

			// An out-of-range index means the spawn failed; that slot plays no effects or sounds.
			if (obj_idx < 0 || obj_idx >= btl_main.m_fly_manager.m_fly_obj.Length) {
				continue;
			}
			FlyObject fly_obj = btl_main.m_fly_manager.m_fly_obj[obj_idx];
			if (fly_obj == null) {
				continue;
			}
			// Effects are replayed for each successful fly slot, so an attack with two flies plays
			// its effect list twice, using the rotation toward the target.
			for (int i = 0; i < BtlDef.ATTACK_EFF_ONE_MAX; ++i) {
				if (atk_data.eff_play[i] != 0) {
					SetEffectPlay(atk_data.eff_play[i], atk_obj_rot_y, 0.0f, IsNoTimeStop(), false);
				}
			}

			// SE再生
			for (int i = 0; i < atk_data.se_id.Length; ++i) {
				// "NONE" is the sentinel for an unused sound slot.
				if (atk_data.se_id[i] != "NONE") {
					SeManager.PlaySE(atk_data.se_id[i]);
				}
			}

			// A projectile left in WAIT with no wait time remaining is started in this same frame
			// rather than on the next update.
			if (fly_obj.m_flag == FLY_FLAG.WAIT) { // 待機状態になってたらスタートさせる(1フレーム遅らせたりはしない)
				if (fly_obj.m_wait_time <= 0) {
					fly_obj.StartFly();
				}
			}
		}

	}


	///<summary>
	///反撃した時の発動イベント処理
	///</summary>
	public virtual void SetPassiveEffectWhenKnockBack(SkillPassiveOneData passive_data) {
		// Mirrors the defeat version: the target search runs when the knock-back handler fires,
		// and null targets are skipped.
		System.Action delgStatusChange = () => {
			BtlObject[] currently_targets = BtlTargetSearch.SearchPassiveSkillBtlObject(passive_data.passive_tgt, this);
			for (int i = 0; i < currently_targets.Length; i++) {
				if (currently_targets[i] == null) continue;
				currently_targets[i].SetStatusChange(passive_data.passive_status_change, this, null);
			}
		};
		// Only the three ATTACK_HIT_STATUS_CHANGE types subscribe; other types add nothing, and
		// repeated calls stack handlers.
		switch (passive_data.passive_type) {
			case PASSIVE_TYPE.ATTACK_HIT_STATUS_CHANGE_CHARA:
				eventKnockBack += (BtlObject attack_obj, AttackHitData hit_data) => {
					if (IsAttackHitTgt(ATTACK_TGT_TYPE.CHARA, attack_obj)) {
						delgStatusChange();
					}
				};
				break;
			case PASSIVE_TYPE.ATTACK_HIT_STATUS_CHANGE_SHIP:
				eventKnockBack += (BtlObject attack_obj, AttackHitData hit_data) => {
					// The SHIP kind requires the attacker to be a ship object whose owning ship is
					// no longer live.
					if (IsAttackHitTgt(ATTACK_TGT_TYPE.SHIP, attack_obj)) {
						delgStatusChange();
					}
				};
				break;
			case PASSIVE_TYPE.ATTACK_HIT_STATUS_CHANGE_MONSTER:
				eventKnockBack += (BtlObject attack_obj, AttackHitData hit_data) => {
					if (IsAttackHitTgt(ATTACK_TGT_TYPE.MONSTER, attack_obj)) {
						delgStatusChange();
					}
				};
				break;
		}
	}

	//キルバック時の処理
	public virtual void CheckAttackerKnockBackSkill(BtlObject attack_obj, AttackHitData hit_data, FlyObject fly_object) {
		// A dead object neither records the id nor runs knock-back effects.
		if (!IsLive()) {
			return;
		}

		//スキルキャッシュに登録して, 登録済みならステータス効果を処理しない
		int skill_attack_uniq;
		bool is_now_process_skill = true;

		// The cache key is the projectile's m_attack_uniq when there is one; otherwise it is this
		// object's own m_attack_uniq field.
		if (fly_object != null) {//飛び道具なので飛び道具のUniq
			skill_attack_uniq = fly_object.m_attack_uniq;
		}
		else {//すぐ当たるのでattack_objのUniq
			skill_attack_uniq = m_attack_uniq;
		}

		// Same ring-cache scheme as Defeat, sized by ATTACK_SKILL_CACHE_MAX.
		for (int i = 0; i < BtlDef.ATTACK_SKILL_CACHE_MAX; ++i) {
			if (m_attack_skill_uniq_array[i] == skill_attack_uniq) {
				is_now_process_skill = false;
				break;
			}
		}

		if (is_now_process_skill) {
			if (m_attack_skill_uniq_array_idx >= BtlDef.ATTACK_SKILL_CACHE_MAX) { //インデックスが配列の範囲をオーバーしたら, 初期化する
				m_attack_skill_uniq_array_idx = 0;
			}
			m_attack_skill_uniq_array[ m_attack_skill_uniq_array_idx ] = skill_attack_uniq; //キャッシュに登録
			m_attack_skill_uniq_array_idx++;
		}
		
		//反撃時のステータス効果
		for (int i = 0; i < BtlDef.STATUS_COUNT_MAX; ++i) {
			if (m_status_change[i].id == 0) {
				continue;
			}
			StatusChangeData st_data = DataTableManager.GetData<StatusChangeData>(m_status_change[i].id);
			if (m_st_change_time[(int)(st_data.st_type)] == 1.0f) {
				// Unlike Defeat, each active knock-back delegate runs once per call, regardless of
				// plus_count.
				if (m_status_change[i].eventKnockBack != null) {
					// Grant type 1 fires only on the first sighting of the attack id; other grant
					// types fire on every hit.
					if (st_data.attack_grant_type == 1) { //1ターンに1度まで
						if (!is_now_process_skill) { //登録済み
							continue;	//次
						}
					}
					m_status_change[i].eventKnockBack(attack_obj, hit_data);
				}
			}

		}
		

	}

	///<summary>
	///反撃 -> ステータス効果データからイベントデリゲートを取得
	///</summary>
	protected virtual System.Action< BtlObject, AttackHitData > GetKnockBackEventByStatusChangeData(StatusChangeData st_data, float coef) {
		// The base class supplies no knock-back delegate.
		return null;
	}

	//攻撃対象を取得
	protected virtual bool IsAttackHitTgt(ATTACK_TGT_TYPE attack_tgt_type, BtlObject attack_obj) {

		// Same mapping as IsDefeatTgt, but applied to the attacker. There is no
		// MONSTER_OBJ_DESTROY case, so that value reaches the default branch.
		switch(attack_tgt_type) {
			case ATTACK_TGT_TYPE.CHARA: //対象はキャラか
				return (attack_obj.m_obj_type == BTL_OBJ_TYPE.CHARA);

			case ATTACK_TGT_TYPE.SHIP_OBJ: //対象は艦オブジェクトか
				return (attack_obj.m_obj_type == BTL_OBJ_TYPE.SHIP_OBJ);

			case ATTACK_TGT_TYPE.SHIP: //対象は艦データか
				if (attack_obj.m_obj_type == BTL_OBJ_TYPE.SHIP_OBJ) { //艦オブジェクトか
					return !BtlMain.GetBtlMain().GetShip(attack_obj.m_pl_idx, attack_obj.m_ship_idx).IsLive(); //HPがないか 
				}
				return false;

			case ATTACK_TGT_TYPE.MONSTER: //対象はモンスターか
				return (attack_obj.m_obj_type == BTL_OBJ_TYPE.MONSTER);

			case ATTACK_TGT_TYPE.ALL: //対象はすべて
				return true;

			case ATTACK_TGT_TYPE.NONE: //対象はなし
			default:
				BtlFunc.DEBUG_LOG("ステータスチェンジデータに誤りがあります. TYPE:ATTACKなのに,ATTACK_TGT_TYPEが設定されていません.");
				BtlFunc.DEBUG_BREAK();
				return false;
		}
	}

	//攻撃条件に応じて, 攻撃データの差し替え
	public void AttackChange_DefenseCondition(ref AttackHitData hit_data) {
		// Conditions are tested against this object, so the defender's state decides the swap.
		// After a swap the recursion tests the replacement's own condition, so chains apply until
		// a condition fails or change_hit_id is 0. Example: hit A with HP_LOW 30 against a
		// defender at 20% HP becomes hit B, and B is then checked in turn.
		bool is_change = IsAttackChange_DefenseCondition(hit_data);
		if (is_change && hit_data.change_hit_id != 0) {//攻撃が差し替えられた, 差し替えデータがある
			hit_data = DataTableManager.GetData<AttackHitData>(hit_data.change_hit_id);
			AttackChange_DefenseCondition(ref hit_data);
		}
	}
	 //攻撃条件を満たすか
	private bool IsAttackChange_DefenseCondition(AttackHitData hit_data) {
		switch (hit_data.change_type) {
			case ATTACK_CHANGE_TYPE.HP_HIGH: //HpがATTACK_CHANGE_VAL以上
				// HP is compared as a percentage: 450 of 1500 gives 30. HP_HIGH 30 is true because
				// of >=, and HP_LOW 30 is also true at exact equality.
				float hp_p = (float)GetHP() / (float)GetMaxHP() * 100;
				return (hp_p >= hit_data.change_val);
			case ATTACK_CHANGE_TYPE.HP_LOW: //HpがATTACK_CHANGE_VAL以下
				float hp_p2 = (float)GetHP() / (float)GetMaxHP() * 100;
				return (hp_p2 <= hit_data.change_val);
			case ATTACK_CHANGE_TYPE.PARALYSIS: //麻痺状態
				// Any of the three paralysis kinds counts as paralysed.
				if (IsStatusChangeType(STATUS_CHANGE_TYPE.PARALYSIS) ||
					IsStatusChangeType(STATUS_CHANGE_TYPE.PARALYSIS_NOT_GUARD) ||
					IsStatusChangeType(STATUS_CHANGE_TYPE.STAGE_PARALYSIS)
				    ) {
					return true;
				}
				return false;
			case ATTACK_CHANGE_TYPE.POISON: //毒状態
				if (IsStatusChangeType(STATUS_CHANGE_TYPE.POISON) ||
					IsStatusChangeType(STATUS_CHANGE_TYPE.STAGE_POISON)
				    ) {
					return true;
				}
				return false;
			case ATTACK_CHANGE_TYPE.BARRIER: //バリア状態
				return IsStatusChangeType(STATUS_CHANGE_TYPE.BARRIER);
			case ATTACK_CHANGE_TYPE.BUFF: //バフ状態
				return IsStatusChangeBuffDebuff(BUFF_DEBUFF.BUFF);
			case ATTACK_CHANGE_TYPE.DEBUFF: //デバフ状態
				return IsStatusChangeBuffDebuff(BUFF_DEBUFF.DEBUFF);
			case ATTACK_CHANGE_TYPE.HERO: //キャラ
				return (m_obj_type == BTL_OBJ_TYPE.CHARA);
			case ATTACK_CHANGE_TYPE.SHIP: //艦オブジェクト
				return (m_obj_type == BTL_OBJ_TYPE.SHIP_OBJ);
			case ATTACK_CHANGE_TYPE.UNIT_TYPE:
				// change_val is a float truncated to int before the enum cast, so 2.0 and 2.9 both
				// give unit type 2.
				int unit_type_value = (int)hit_data.change_val;
				UNIT_TYPE type = (UNIT_TYPE)unit_type_value;
				CharaHero hero = this as CharaHero;
				if (hero != null) {
					return hero.m_cl_unit_type_data.unit_type == type;
				}
				// Non-hero objects fall through to the final false.
				break;
			case ATTACK_CHANGE_TYPE.BTL_SHIP_TYPE:
				int type_value = (int)hit_data.change_val;
				BTL_SHIP_TYPE att_type = (BTL_SHIP_TYPE)type_value;
				ShipObject ship_so = this as ShipObject;
				// Requires both a ShipObject and an owner; otherwise it falls through to false.
				if (ship_so != null && ship_so.m_owner != null) {
					return (ship_so.m_owner.m_cl_ship_data.ship_type == att_type);
				}
				break;
			case ATTACK_CHANGE_TYPE.COLOR: //対象の属性が同じかどうか
				int color_index_type = (int)hit_data.change_val;
				ColorTypeDef color_type = (ColorTypeDef)color_index_type;
				return (color_type == GetColorType());
			case ATTACK_CHANGE_TYPE.LACERATION: //対象の裂傷ステータス効果があるか
				{
					// Compares the current accumulated laceration rate with change_val; equal
					// values count as met.
					float rate = hit_data.change_val;
					float laceration_damage_rate = m_st_change_rate[ (int)STATUS_CHANGE_TYPE.LACERATION ];
					return (laceration_damage_rate >= rate);
				}
			case ATTACK_CHANGE_TYPE.BURN: //対象の火傷が付いているかどうか
				return IsStatusChangeType(STATUS_CHANGE_TYPE.BURN);
			case ATTACK_CHANGE_TYPE.ST_ID:
				// Matches a specific status id, with change_val truncated to int.
				return IsStatusChangeID((int)hit_data.change_val);
			case ATTACK_CHANGE_TYPE.STACK_COUNT_HIGH: //スタック数がATTACK_CHANGE_VAL以上
				// With stacking inactive, GetStackCount is 0, so STACK_COUNT_LOW with any
				// change_val of 0 or more is true.
				int st_count_jyou = GetStackCount();
				return (st_count_jyou >= hit_data.change_val);
			case ATTACK_CHANGE_TYPE.STACK_COUNT_LOW: //スタック数がATTACK_CHANGE_VAL以下
				int st_count_ka = GetStackCount();
				return (st_count_ka <= hit_data.change_val);
		}

		// Unlisted change types and the fall-through cases return false, so hit_data stays as it
		// is.
		return false;
	}


	///<summary>
	///チェイン回復(カントボニー中に回復するもの)
	///</summary>
	//hp:回復前の自分のhp, max_hp : 回復前の自分の最大HP, offset_y:ダメージ表示先
	public void SetChainKaihuku(ref int hp, int max_hp, float offset_y) {
		// hp is updated through the ref parameter; a dead object leaves it untouched and plays
		// nothing.
		if (!IsLive()) {
			return;
		}

		// The object's own chain rate plus the fixed define rate. If the sum is 0 or less, nothing
		// happens: no heal, effect or label.
		float heal_rate = GetChainKaihukuRate();
		heal_rate += BaseDataManager.GetDefineData(DefineDataType.CHAIN_BATTLE_HEAL); //固定回復率
		if (heal_rate > 0) {
			float heal_val = ((float)max_hp * heal_rate);
			// Truncates toward zero. Example: max_hp 1000 at rate 0.15 heals 150, and hp 900
			// becomes 1050, then is clamped to 1000. The label below still shows the unclamped
			// 150.
			hp += (int)heal_val;
			if (hp > max_hp) {
				hp = max_hp;
			}

			//エフェクト表示
			SetEffectPlay(EFFECT_PLAY_CHAIN_HEAL, 0, 0, IsNoTimeStop(), false);

			//フォントの表示
			eventDamaged(this, (int)heal_val, DAMAGE_LABEL_TYPE.HEAL, offset_y);
		}
	}


	///<summary>
	///カントボニー：ダメージカット効果時のエフェクト
	///</summary>
	public void SetDamageCutEffect(BtlObject atk_object) {
		// Plays only while the dodge-effect timer is positive.
		if (this.m_st_change_time[ (int)STATUS_CHANGE_TYPE.CANTEEN_DODGE_PLAY_EFFECT ] > 0) {

			CharaHero atk_chara = atk_object as CharaHero;

			bool is_add_effect = true;
			// A non-hero attacker leaves atk_chara null, so it still gets the effect; only hero
			// casters suppress it.
			if((atk_chara != null) && (atk_chara.m_cl_unit_type_data.unit_type == UNIT_TYPE.CASTER)) { //術師のダメージカットエフェクトは再生しない
				is_add_effect = false;
			}

			if(is_add_effect) {
				int effect_id = SearchStatusChangeHitEffectID(STATUS_CHANGE_TYPE.NOT_CASTER_CUT_EFFECT); // 攻撃者が術師で無い場合のエフェクトを探す
				// An id of 0 means no matching effect was found among the statuses, so nothing
				// plays.
				if(effect_id != 0) {
					SetEffectPlay(effect_id, 0, 0, IsNoTimeStop(), false);
				}
			}
		}
	}

	///<summary>
	///ダメージリミット率超過効果時又はパッシブ効果時
	///</summary>
	public bool IsLimitOverDamage() {
		// Active while its timer is positive.
		return ( this.m_st_change_time[ (int)STATUS_CHANGE_TYPE.LIMIT_OVER_DAMAGE ] > 0 );
	}

	//攻撃の行動種別がスキル対象か
	protected virtual bool IsSkillTgtActionAtk(ATTACK_ACTION_TYPE attack_action_type, AttackHitData hit_data) {
		// Base objects treat no action type as a skill target.
		return false;
	}

	///<summary>
	///回復塔の回復量アップ効果を付与
	///</summary>
	public void SetHealTowerHealUpStatusChange(BtlObject atk_object) {
		// Each HEAL_TOWER_HEAL_UP slot grants its own status, so several matching slots grant
		// several statuses from one heal.
		for (int i = 0; i < BtlDef.STATUS_COUNT_MAX; ++i) {
			if (m_status_change[i].id == 0) {
				continue;
			}
			StatusChangeData st_data = DataTableManager.GetData<StatusChangeData>(m_status_change[i].id);
			if (st_data.st_type != STATUS_CHANGE_TYPE.HEAL_TOWER_HEAL_UP) {
				continue;
			}
			// val2 holds an optional ship-name filter, and val holds the status id to grant.
			BTL_SHIP_NAME ship_name = (BTL_SHIP_NAME)st_data.val2;
			if (ship_name == BTL_SHIP_NAME.NONE) { //艦の指定なし
				SetStatusChange((int)st_data.val, atk_object, null);
			}
			else { //指定の艦からの回復のみ
				ShipObject ship_obj = atk_object as ShipObject;
				// With a filter set, only a ShipObject whose owner's ship has that name triggers
				// the grant.
				if (ship_obj != null && ship_obj.m_owner.m_cl_ship_data.ship_name == ship_name) {
					SetStatusChange((int)st_data.val, atk_object, null);
				}
			}
		}
	}

	///<summary>
	///回復塔の回復量アップ率
	///</summary>
	public float GetHealTowerHealUpRate() {
		// Defaults to 1.0 when inactive. The result is capped by the HEAL_TOWER_HEAL_RATE_MAX
		// define, with no lower bound.
		float rate = 1.0f;
		if (this.m_st_change_time[ (int)STATUS_CHANGE_TYPE.HEAL_TOWER_HEAL_UP ] > 0) {
			rate = this.m_st_change_rate[ (int)STATUS_CHANGE_TYPE.HEAL_TOWER_HEAL_UP ];
		}

		//上限
		float rate_max = BaseDataManager.GetDefineData(DefineDataType.HEAL_TOWER_HEAL_RATE_MAX);
		if (rate > rate_max) {
			rate = rate_max;
		}
		return rate;
	}

	///<summary>
	///飛び道具オブジェクトか
	///</summary>
	public virtual bool IsFlyBtlObject() {
		// Base objects are not fly objects.
		return false;
	}

	///<summary>
	///飛び道具スキルのZ回転
	///</summary>
	public virtual float CalcFlyAttackSkillRotZ(int eff_play_id) {
		// Base objects apply no Z rotation.
		return 0;
	}

	///<summary>
	///回避率を取得
	///</summary>
	public float GetAvoidRate(FlyObject fly_object, float blind_rate, float stage_avoid_fly_regist, float stage_avoid_not_fly_regist) {
		// General avoid is the status rate plus the passive rate; it is then combined with a
		// per-kind rate for fly and non-fly attacks.
		float avoid_rate = 0;
		avoid_rate += m_st_change_rate[ (int)STATUS_CHANGE_TYPE.AVOID ];
		avoid_rate += m_passive_param.avoid_rate;

		float avoid_type_rate = 0;	//飛び道具かどうかで別の回避率
		float stage_avoid_rate = 0;	//ステージ効果の回避率
		if (fly_object != null) {
			avoid_type_rate += m_st_change_rate[ (int)STATUS_CHANGE_TYPE.AVOID_FLY ];
			// A positive resist value cancels the stage avoid for that attack kind entirely.
			if (stage_avoid_fly_regist <= 0) {
				stage_avoid_rate += m_st_change_rate[ (int)STATUS_CHANGE_TYPE.STAGE_AVOID_FLY ];
			}
		}
		else {
			avoid_type_rate += m_st_change_rate[ (int)STATUS_CHANGE_TYPE.AVOID_NOT_FLY ];
			if (stage_avoid_not_fly_regist <= 0) {
				stage_avoid_rate += m_st_change_rate[ (int)STATUS_CHANGE_TYPE.STAGE_AVOID_NOT_FLY ];
			}
		}

		//それぞれの命中する確率を掛け合わせる
		float hit_rate = (1.0f - avoid_rate) * (1.0f - avoid_type_rate) * (1.0f - stage_avoid_rate) * (1.0f - blind_rate);
		// Avoid chances combine by multiplying the chances to hit. Example: avoid 0.2, type 0.1,
		// stage 0 and blind 0.5 give hit 0.8*0.9*1*0.5 = 0.36, so this returns 0.64.
		return (1.0f - hit_rate);
	}

	///<summary>
	///必中か
	///</summary>
	public bool IsSurehit() {
		// Either an active status timer or the passive flag grants sure-hit.
		if ((this.m_st_change_time[ (int)STATUS_CHANGE_TYPE.SUREHIT ] > 0) || m_passive_param.surehit) {
			return true;
		}
		return false;
	}

	///<summary>
	///強制的にターゲットを探すか
	///</summary>
	public bool IsForceFindTarget() {
		// Both provoke kinds take precedence over force-find, whether it comes from a status or a
		// passive.
		if (IsStatusChangeType(STATUS_CHANGE_TYPE.FORCE_PROVOKE)) { //挑発中は探さない
			return false;
		}
		if (IsStatusChangeType(STATUS_CHANGE_TYPE.PROVOKE)) {
			return false;
		}
		if ((this.m_st_change_time[ (int)STATUS_CHANGE_TYPE.FORCE_FIND_TARGET ] > 0) || m_passive_param.force_find_target) {
			return true;
		}
		return false;
	}

	///<summary>
	///Y回転を設定
	///</summary>
	public virtual void SetRotY(float rot_y) {}

	//ライフドレイン率
	private float GetLifeDrainRate() {
		// Status rate and passive rate add together; the same holds for the hero and ship variants
		// below.
		float rate = 0;
		rate += m_st_change_rate[ (int)STATUS_CHANGE_TYPE.LIFE_DRAIN ];
		rate += m_passive_param.life_drain;
		return rate;
	}

	//キャラへのライフドレイン率
	private float GetLifeDrainHeroRate() {
		float rate = 0;
		rate += m_st_change_rate[ (int)STATUS_CHANGE_TYPE.LIFE_DRAIN_HERO ];
		rate += m_passive_param.life_drain_hero;
		return rate;
	}

	//艦へのライフドレイン率
	private float GetLifeDrainShipRate() {
		float rate = 0;
		rate += m_st_change_rate[ (int)STATUS_CHANGE_TYPE.LIFE_DRAIN_SHIP ];
		rate += m_passive_param.life_drain_ship;
		return rate;
	}

	///<summary>
	///受けたダメージから攻撃者のライフドレインを処理
	///</summary>
	public void CalcLifeDrainDamage(BtlObject atk_object, int damage) {
		// Zero or negative damage, such as healing, drains nothing.
		if (damage <= 0) {
			return;
		}

		float drain_rate = atk_object.GetLifeDrainRate();
		float drain_hero_rate = atk_object.GetLifeDrainHeroRate();
		// These rates are read from the attacker, while the victim (this) decides which one
		// applies.
		float drain_ship_rate = atk_object.GetLifeDrainShipRate();

		//マイナスのダメージとして回復させる
		int heal_hero = -(int)BtlFunc.Minf(damage * (drain_hero_rate + drain_rate), BaseDataManager.GetDefineData(DefineDataType.LIFE_DRAIN_MAX));
		// The drain is the generic rate plus the target-specific rate, capped by LIFE_DRAIN_MAX,
		// and negated so DamageKaihuku heals. Example: damage 1000 at 0.1 + 0.05 gives 150, or the
		// cap if that is lower.
		int heal_ship = -(int)BtlFunc.Minf(damage * (drain_ship_rate + drain_rate), BaseDataManager.GetDefineData(DefineDataType.LIFE_DRAIN_MAX));

		// Only hero and ship-object victims drain; monsters give nothing.
		if (m_obj_type == BTL_OBJ_TYPE.CHARA) {
			atk_object.DamageKaihuku(heal_hero, atk_object);
		}
		else if (m_obj_type == BTL_OBJ_TYPE.SHIP_OBJ) {
			atk_object.DamageKaihuku(heal_ship, atk_object);
		}
	}

	///<summary>
	///ダメージ・回復処理
	///</summary>
	public virtual void DamageKaihuku(int damage, BtlObject atk_object) {}

	///<summary>
	///蘇生
	///</summary>
	public virtual void Resurrection() {}

	///<summary>
	///蘇生ウェイト
	///</summary>
	public virtual bool IsResurrectionWait() { return false; }

	///<summary>
	///艦の揺れを無視
	///</summary>
	public virtual bool IsIgnoreOsiYure() { return false; }

	///<summary>
	///海にいる艦
	///</summary>
	public virtual bool IsOcean() { return false; }

	///<summary>
	///攻撃をした時イベントを受け取る
	///</summary>
	public virtual void NotifyAttackedSkill(BtlObject skill_owner) {}

	///<summary>
	///マテリアル切り替え
	///</summary>
	public virtual void ChangeMaterial(bool is_normal) {}

	///<summary>
	///取得率下降アップ効果時のUI挙動
	///</summary>
	private void ReadyAtkUpByDamaged(StatusChangeData st_data, string skill_name) {
		// The counter is created and subscribed to eventDamaged only once, so repeated calls
		// neither duplicate the handler nor reset the counter.
		if (m_damage_counter == null) {
			m_damage_counter = new BtlDamageCounter(this);

			// ダメージ検出通知
			eventDamaged += m_damage_counter.OnDamaged;
		}

		//最終上昇下降率を設定
		m_damage_counter.SetSkillName(skill_name, st_data.val);

		//スキル名称を取得し条件を満たしていれば ダメージを受けた何%を表示になる
		string name = m_damage_counter.SkillName;
		// The old text is removed before the new one is requested, so the skill label is replaced
		// rather than added to.
		if(!string.IsNullOrEmpty(name)){ //スキルを持っている
			BtlUI.Instance.defeatInfo.RemoveSkillText( this );
			BtlUI.Instance.defeatInfo.RequestSkillText( this, name );
		}
	}

	///<summary>
	///取得率下降アップ効果時の倍率
	///</summary>
	public float GetAtkRateByDamaged() {
		// Without a damage counter, the base rate is returned unchanged.
		float bonus_atk_rate = BtlDef.STATUS_BONUS_RATE;	// 初期値 100%
		float bonus_def_rate = BtlDef.STATUS_BONUS_RATE;	// 初期値 100%
		
		if(m_damage_counter != null) {
			float status_point = m_damage_counter.CalcDamageRate();

			if ( this.m_st_change_time[ (int)(STATUS_CHANGE_TYPE.DAMAGE_TACK_ATK_UP_RATE) ] > 0.0f ) 
			{
				bonus_atk_rate += this.m_st_change_rate[ (int)(STATUS_CHANGE_TYPE.DAMAGE_TACK_ATK_UP_RATE) ] * status_point;
				// Each rate grows by its status rate times the counter's damage ratio and is
				// clamped to the counter's Min and Max.
				bonus_atk_rate = Mathf.Clamp(bonus_atk_rate, m_damage_counter.Min, m_damage_counter.Max);
			}

			if ( this.m_st_change_time[ (int)(STATUS_CHANGE_TYPE.DAMAGE_TACK_DEF_UP_RATE) ] > 0.0f ) 
			{
				bonus_def_rate += this.m_st_change_rate[ (int)(STATUS_CHANGE_TYPE.DAMAGE_TACK_DEF_UP_RATE) ] * status_point; 
				bonus_def_rate = Mathf.Clamp(bonus_def_rate, m_damage_counter.Min, m_damage_counter.Max);
			} 
			// Combined through CalcStatusChangeBuffRate with the double buff/debuff rate, even
			// when neither timer is active.
			bonus_atk_rate = BtlFunc.CalcStatusChangeBuffRate(bonus_atk_rate, bonus_def_rate, BtlDef.STATUS_BONUS_RATE, this.m_st_change_rate[ (int)(STATUS_CHANGE_TYPE.DOUBLE_BUFF_DEBUFF) ]);
		}
		return bonus_atk_rate;
	}

	///<summary>
	///ヒール受取率アップ時の倍率
	///</summary>
	public float GetHealedRate(bool is_dot) {
		// Starts from the base rate, is scaled by the passive healed rate, and is then scaled by
		// the combined heal-up buff rates.
		float rate = BtlDef.STATUS_BONUS_RATE;

		rate *= m_passive_param.add_healed_rate;
		rate *= BtlFunc.CalcStatusChangeBuffRate(
			this.m_st_change_rate[ (int)(STATUS_CHANGE_TYPE.REVIVE_HEAL_UP) ],
			this.m_st_change_rate[ (int)(STATUS_CHANGE_TYPE.REGENERATION_HEAL_UP) ],
			this.m_st_change_rate[ (int)(STATUS_CHANGE_TYPE.ADV_SPECIAL_HEAL_UP) ],
			this.m_st_change_rate[ (int)(STATUS_CHANGE_TYPE.DOUBLE_BUFF_DEBUFF) ]);

		return rate;
	}


	///<summary>
	///ステージ効果ログ表示
	///</summary>
	private IEnumerator CoSetStageBuffInfo(STATUS_CHANGE_TYPE st_type = STATUS_CHANGE_TYPE.NONE) {
		// Each yield of null waits one frame, so the log reads m_st_change_rate two frames after
		// the coroutine starts.
		yield return null;
		yield return null;
		SetStageBuffInfo(st_type);
	}

	private void SetStageBuffInfo(STATUS_CHANGE_TYPE st_type = STATUS_CHANGE_TYPE.NONE) {

		string st_log = string.Empty;

		// Enemy players produce no stage-buff log.
		if (BtlFunc.GetPlayerType(m_pl_idx) == PLAYER_TYPE.ENEMY) {
			return;
		}

		//計算して比較するため正負を保持する
		float turn_rate = ( this.m_st_change_rate[ (int)st_type ] + this.m_st_change_rate[ (int)STATUS_CHANGE_TYPE.ALL_STAGE_CHANGE_UP_RATE ]);

		// Only stage ATK, SPD and GUARD are logged. For these, turn_rate is the type rate plus the
		// stage-wide boost rate.
		switch ( st_type ) {
			case STATUS_CHANGE_TYPE.STAGE_ATK_UP:
				//効果がなくなったらログの保持数を戻す(保持数はステージ効果力増加等で変わるので絶対値で考える)
				if (this.m_st_change_rate[ (int)(st_type) ] == BtlDef.STATUS_BONUS_RATE) {
					// When the type rate is back at base, the remembered value resets and no log
					// is shown.
					m_view_log_stage_atk_rate = BtlDef.STATUS_BONUS_RATE;
					return;
				}

				// Skips the log when the combined rate equals the last one shown, so an unchanged
				// buff is not reported twice.
				if (m_view_log_stage_atk_rate == turn_rate) return;
				m_view_log_stage_atk_rate = turn_rate;
				st_log = Localization.Get("BTL_ST_LOG_ATK");
				break;
			case STATUS_CHANGE_TYPE.STAGE_SPD_UP:
				if (this.m_st_change_rate[ (int)(st_type) ]  == BtlDef.STATUS_BONUS_RATE) {
					m_view_log_stage_spd_rate = BtlDef.STATUS_BONUS_RATE;
					return;
				}

				if (m_view_log_stage_spd_rate == turn_rate) return;
				m_view_log_stage_spd_rate = turn_rate;
				st_log = Localization.Get("BTL_ST_LOG_SPD");
				break;
			case STATUS_CHANGE_TYPE.STAGE_GUARD_UP:
				if (this.m_st_change_rate[ (int)(st_type) ] == BtlDef.STATUS_BONUS_RATE) {
					m_view_log_stage_guard_rate = BtlDef.STATUS_BONUS_RATE;
					return;
				}

				if (m_view_log_stage_guard_rate == turn_rate) return;
				m_view_log_stage_guard_rate = turn_rate;
				st_log = Localization.Get("BTL_ST_LOG_GUARD");
				break;
			default:
				return;
		}

		string log_base = Localization.Get("BTL_ST_LOG_STAGE_BUFF_RATE");
		// After 100 is subtracted, the absolute value is shown, so results of 120 and 80 both
		// display 20.
		int buff_rate = BtlFunc.ToPercentage(turn_rate, BtlDef.STATUS_BONUS_RATE);
		//100%分ひいておく
		buff_rate -= 100;
		buff_rate = BtlFunc.BtlAbsI(buff_rate);

		// {0} receives the object name, {1} the stat label and {2} the magnitude.
		log_base = log_base.Replace("{0}", m_name);
		log_base = log_base.Replace("{1}", st_log);
		log_base = log_base.Replace("{2}", buff_rate.ToString());
		BtlUI.Instance.defeatInfo.SetAnyText(log_base);
	}


	///<summary>
	///スタック
	///</summary>
	public bool IsStackActive() {
		// Stacking is active only with a passive that names a nonzero status id to stack.
		bool is_active = false;

		//スタック効果の条件を満たす
		if (m_passive_param != null && m_passive_param.st_change_id_to_stack != 0) {
			is_active = true;
		}

		return is_active;
	}

	//現在のスタック数を取得
	public int GetStackCount() {
		int count = 0;

		if(IsStackActive()) {

			// The slot is found by the status's type, not its id. The count is plus_count + 1, and
			// 0 is returned if the data or the slot is missing.
			StatusChangeData st_data = DataTableManager.GetData<StatusChangeData>(m_passive_param.st_change_id_to_stack);
			if(st_data != null) {
				int st_index = SearchStatusChangeType(st_data.st_type);
				
				if(st_index != -1) {
					StatusPlayData play_data = m_status_change[ st_index ];

					//所持しているステータス効果回数をスタック数に
					//1回つけた時は plus_countが0
					return(play_data.plus_count + 1);
				}
			}
		}

		return (count);
	}

	//ステータス効果処理：スタック時攻撃アップ
	public float GetAtkRateByStacked() {
		float bonus_atk_rate = BtlDef.STATUS_BONUS_RATE;	// 初期値 100%
		float bonus_def_rate = BtlDef.STATUS_BONUS_RATE;	// 初期値 100%

		int count = GetStackCount();
		// Example: a count of 3 with a STACK_ATK_UP rate of 0.1 adds 0.3 to the base before the
		// buff combination. A count of 0 returns the base unchanged.
		if(count > 0) {
			float plus_rate = (float)count;
			bonus_atk_rate += this.m_st_change_rate[ (int)(STATUS_CHANGE_TYPE.STACK_ATK_UP) ] * plus_rate;
			bonus_atk_rate = BtlFunc.CalcStatusChangeBuffRate(bonus_atk_rate, bonus_def_rate, BtlDef.STATUS_BONUS_RATE, this.m_st_change_rate[ (int)(STATUS_CHANGE_TYPE.DOUBLE_BUFF_DEBUFF) ]);
		}
		return bonus_atk_rate;
	}

	///<summary>
	///ダメージ半減系 ブロックするか
	///</summary>
	public virtual bool IsBlockingDamage(float damage) {

		//攻撃側がダメージ量を計算している時適応する
		if ((this.m_st_change_time[(int)STATUS_CHANGE_TYPE.MAGICAL_CANTEEN] > 0) 		//カントボニー・磁場生成器
		||  (this.m_st_change_time[(int)STATUS_CHANGE_TYPE.MAGICAL_BLOCK_DAMAGE_HALF] > 0)) 	//手榴弾パーティ
		{
			// Either of the two effects blocks only positive damage.
			return (damage > 0.0f);	//0の時はブロックしない
		}

		return false;
	}

	///<summary>
	///ダメージブロック時のイベント
	///</summary>
	public virtual bool ActionBlockingEvent(int damage) {
		// Base objects report no blocking event.
		return false;
	}

	///<summary>
	///専用フィールドに依存する可能性があるステータス効果を攻撃データに設定しなおす
	///</summary>
	public virtual void SetChangeAttackDataForStatusChange(StatusChangeData st_data) {}

	///<summary>
	///ダメージ低減率を取得処理
	///</summary>
	public float GetDamageResistRate() {
		// Scaled by the resist rate and capped above by DAMAGE_RESIST_RATE_LIMIT, with no lower
		// bound.
		float fRate = 1.0f;

		fRate *= m_st_change_rate[ (int)STATUS_CHANGE_TYPE.DAMAGE_RESIST ];	//ダメージ増減率

		// 上限
		if(BtlDef.DAMAGE_RESIST_RATE_LIMIT < fRate) {
			fRate = BtlDef.DAMAGE_RESIST_RATE_LIMIT;
		}

		return(fRate);
	}

	///<summary>
	///攻撃データ切り替えステータス効果を取得する
	///複数持っている場合は最初の一つを返します
	///</summary>
	public StatusChangeData GetStatusChangeAttackData() {
		StatusChangeData ret = null;
		// Returns null when no slot has this type or the slot found is empty.
		int index = SearchStatusChangeType(STATUS_CHANGE_TYPE.ST_CHANGE_ATTACK);
		if ((index != -1) && (m_status_change[ index ].id != 0)) {
			ret = DataTableManager.GetData<StatusChangeData>(m_status_change[ index ].id);
		}
		return(ret);
	}
	
}
