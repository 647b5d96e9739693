/*
 * Finds the battle objects an attack reaches and applies its damage to them. Static helpers read
 * the attack, fly, bomb and status-change tables and answer simple questions about them. The
 * SearchAttackRangeBtlObject family builds target lists for plain, random, piercing, flying and
 * shelling attacks. For attack types that rank their targets, SearchBtlObjectListForSingleHitCount
 * cuts a list down to the best attack_data.single_hit_count entries. CalcAttackHit runs each
 * active hit slot, resolves its victims and passes each one to CalcAttackHitTarget, which applies
 * the damage. SearchAttackRangeBtlObject reuses m_work_btl_object_list and CalcAttackHit reuses
 * m_last_hit_get_data on every call, so their contents only hold until the next call on the same
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract partial class BtlObject : MonoBehaviour
{
    #region 共通メソッド
    /// <summary>
    /// Checks the fly slots in order, skipping id 0, and returns the first AttackFlyData whose
    /// tgt_type BtlFunc.IsFlyTgtTypeRandom accepts. Later random slots are never looked at. If no
    /// slot matches, out_fly_data stays null and the result is false.
    /// </summary>
    private static bool IsRandomAttackFly(out AttackFlyData out_fly_data, AttackData attack_data)
    {
        out_fly_data = null;
        for (int i = 0; i < BtlDef.ATTACK_FLY_ONE_MAX; ++i)
        {
            if (attack_data.fly[i] == 0)
                continue;
            AttackFlyData fly_data = DataTableManager.GetData<AttackFlyData>(attack_data.fly[i]);
            if (BtlFunc.IsFlyTgtTypeRandom(fly_data.tgt_type))
            {
                out_fly_data = fly_data;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 自分あり効果のとき自分の識別番号を返す
    /// </summary>
    /// <returns></returns>
    public int GetExceptCharaIdx(ATK_TGT atk_tgt)
    {
        // The index is returned only when both conditions hold: the object is a character and the
        // attack excludes its user. Any other pairing gives -1, which the search calls take as
        // "exclude no character".
        if(m_obj_type == BTL_OBJ_TYPE.CHARA && atk_tgt == ATK_TGT.AREA_TARGET_EXCEPT_MYSELF)
        {
            return m_index;
        }
        return -1;
    }

    /// <summary>
    /// 自分あり効果のとき自分の識別番号を返す
    /// </summary>
    /// <returns></returns>
    public int GetExceptShipObjIdx(ATK_TGT atk_tgt)
    {
        // Mirrors GetExceptCharaIdx for ship objects. CalcAttackHit stores both results, so at
        // most one of them is not -1 for a given object.
        if (m_obj_type == BTL_OBJ_TYPE.SHIP_OBJ && atk_tgt == ATK_TGT.AREA_TARGET_EXCEPT_MYSELF)
        {
            return m_index;
        }
        return -1;
    }

    /// <summary>
    /// 自分のShipクラスを返す
    /// </summary>
    /// <returns></returns>
    public Ship GetMyShip()
    {
        // Both the player index and the ship slot must be set. If either is -1 the result is null,
        // and GetBtlPlayer is not called.
        if(m_pl_idx != -1 && m_my_ship_idx != -1)
        {
            Ship ship = GetBtlPlayer(m_pl_idx).m_ship[m_my_ship_idx];
            return ship;
        }
        return null;
    }

    /// <summary>
    /// 飛翔があるか
    /// </summary>
    /// <param name="attack_data"></param>
    /// <returns></returns>
    public static bool IsFlyAttack(AttackData attack_data)
    {
        // Only the first BtlDef.ATTACK_FLY_ONE_MAX entries of attack_data.fly count. Any nonzero
        // entry makes the attack a fly attack, and 0 marks an empty slot.
        for (int i = 0; i < BtlDef.ATTACK_FLY_ONE_MAX; ++i)
        {
            if (attack_data.fly[i] == 0)
                continue;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 全域指定した飛翔か
    /// </summary>
    /// <param name="attack_data"></param>
    /// <returns></returns>
    public static bool IsFlyAttackAll(AttackFlyData fly_data)
    {
        // A null fly_data counts as "not all-area", so callers can pass the result of a failed
        // lookup straight in.
        if (fly_data == null)
            return false;
        if (BtlFunc.IsFlyTgtTypeAll(fly_data.tgt_type))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 飛翔データを返す
    /// </summary>
    /// <param name="attack_data"></param>
    /// <returns></returns>
    public static bool IsFlyAttack(out AttackFlyData fly_data, AttackData attack_data)
    {
        // Unlike IsRandomAttackFly, this returns the first nonzero fly slot whatever its target
        // type. Later slots are ignored.
        fly_data = null;
        for (int i = 0; i < BtlDef.ATTACK_FLY_ONE_MAX; ++i)
        {
            if (attack_data.fly[i] == 0)
                continue;
            fly_data = DataTableManager.GetData<AttackFlyData>(attack_data.fly[i]);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 爆弾攻撃データを返す
    /// </summary>
    /// <param name="attack_data"></param>
    /// <returns></returns>
    public static AttackData GetFlyBomAttackData(AttackFlyData fly_data)
    {
        // A bom_at_id of 0 means the fly has no bomb attack, and the result is null. Otherwise the
        // id is looked up in the AttackData table.
        if(fly_data.bom_at_id != 0)
        {
            AttackData attack_data = DataTableManager.GetData<AttackData>(fly_data.bom_at_id);
            return attack_data;
        }
        return null;
    }

    /// <summary>
    /// 飛翔で上書きされる範囲情報を返す
    /// </summary>
    /// <param name="range_radius"></param>
    /// <param name="range_h_min"></param>
    /// <param name="range_h_max"></param>
    /// <param name="fly_data"></param>
    public static void GetFlyRange(ref float range_radius, ref float range_h_min, ref float range_h_max, AttackFlyData fly_data)
    {
        // The ref parameters hold the caller's values, and only fly fields that pass these bounds
        // replace them. Example: with radius 5 passed in, a fly radius of -1 leaves 5 and a fly
        // radius of 3 writes 3.
        if (fly_data.range_radius >= 0f)
        {
            range_radius = fly_data.range_radius;
        }
        // A height bound below -9999 keeps the caller's value, and anything from -9999 up replaces
        // it. The min and max bounds are decided independently.
        if (fly_data.range_h_min >= -9999f)
        {
            range_h_min = fly_data.range_h_min;
        }
        if (fly_data.range_h_max >= -9999f)
        {
            range_h_max = fly_data.range_h_max;
        }
    }

    /// <summary>
    /// ステータス変化開始リストに特定のステータス変化IDがあるか調べる
    /// </summary>
    /// <param name="st_id"></param>
    /// <returns></returns>
    public bool IsStatusChangeID(int st_id)
    {
        // Slots are compared as stored, without the id-0 skip that the type lookups below use.
        // Returns on the first match.
        for (int i = 0; i < BtlDef.STATUS_COUNT_MAX; ++i)
        {
            if (m_status_change[i].id == st_id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// ステータス変化開始リストに特定のステータス変化種類があるか調べる
    /// </summary>
    /// <param name="st_id"></param>
    /// <returns></returns>
    public bool IsStatusChangeType(STATUS_CHANGE_TYPE st_type)
    {
        // Empty slots (id 0) are skipped before the table lookup. Each remaining slot's
        // StatusChangeData is checked against st_type.
        for (int i = 0; i < BtlDef.STATUS_COUNT_MAX; ++i)
        {
            if (m_status_change[i].id == 0)
                continue;
            StatusChangeData st_data = DataTableManager.GetData<StatusChangeData>(m_status_change[i].id);
            if (st_data.st_type == st_type)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// ステータス変化開始リストに特定のステータス変化種類があるか調べる(位置を返す)
    /// </summary>
    /// <param name="st_id"></param>
    /// <returns></returns>
    public int SearchStatusChangeType(STATUS_CHANGE_TYPE st_type)
    {
        // Same scan as IsStatusChangeType, but returns the first matching slot index, or -1 when
        // nothing matches, so the caller can reach m_status_change at that index.
        for (int i = 0; i < BtlDef.STATUS_COUNT_MAX; ++i)
        {
            if (m_status_change[i].id == 0)
                continue;
            StatusChangeData st_data = DataTableManager.GetData<StatusChangeData>(m_status_change[i].id);
            if (st_data.st_type == st_type)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// ステータス変化開始リストに特定のステータス変化種類があるか調べる
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool IsStatusChangeBuffDebuff(BUFF_DEBUFF type)
    {
        // buff_debuff is stored as an int in the table, so the enum is cast before the comparison.
        for (int i = 0; i < BtlDef.STATUS_COUNT_MAX; ++i)
        {
            if (m_status_change[i].id == 0)
                continue;
            StatusChangeData st_data = DataTableManager.GetData<StatusChangeData>(m_status_change[i].id);
            if(st_data.buff_debuff == (int)type)
            {
                return true;
            }
        }

        return false;
    }
    #endregion

    #region オーバーライドメソッド
    /// <summary>
    /// The base implementation always returns false.
    /// </summary>
    public virtual bool GetNoTgtFlag()
    {
        return false;
    }

    /// <summary>
    /// 対象タイプをチェックする
    /// </summary>
    public virtual bool CheckTgtType(BtlObject search_obj, BTL_TGT_TYPE tgt_type, BTL_MOVE_TYPE atk_move_type, ATK_TYPE atk_type)
    {
        // The base implementation accepts no object for any target type, move type or attack type.
        return false;
    }
    #endregion

    #region 仮想メソッド

    /// <summary>
    /// プレイヤー種類を返す
    /// </summary>
    /// <returns></returns>
    public PLAYER_TYPE GetPlayerType()
    {
        // The player type depends only on m_pl_idx, through BtlFunc.GetPlayerType.
        return BtlFunc.GetPlayerType(m_pl_idx);
    }

    /// <summary>
    /// SE再生フレーム情報
    /// </summary>
    /// <param name="end_frame"></param>
    /// <param name="attack_data"></param>
    /// <param name="frame"></param>
    public void ExecPlaySEAttackData(ref int end_frame, AttackData attack_data, int frame)
    {
        // end_frame is the last frame already handled. Each call plays the sounds whose adjusted
        // frame falls in the range (end_frame, frame] and then moves end_frame up to frame. If
        // frame is not past end_frame, nothing plays and end_frame is left as it is.
        if (end_frame < frame)
        {
            for (int i = 0; i < attack_data.se_id.Length; ++i)
            {
                // A "NONE" entry marks an unused sound slot.
                if (attack_data.se_id[i] == "NONE")
                    continue;
                int add = 0;
                // Only slots 0 to 4 get a debug frame offset. Any later slot keeps add at 0.
                switch(i)
                {
                    case 0: add = BtlDebugParam.DBGPRM.ATTACK_ADD_SE_FRAME_1; break;
                    case 1: add = BtlDebugParam.DBGPRM.ATTACK_ADD_SE_FRAME_2; break;
                    case 2: add = BtlDebugParam.DBGPRM.ATTACK_ADD_SE_FRAME_3; break;
                    case 3: add = BtlDebugParam.DBGPRM.ATTACK_ADD_SE_FRAME_4; break;
                    case 4: add = BtlDebugParam.DBGPRM.ATTACK_ADD_SE_FRAME_5; break;
                }
                // Example: end_frame 10, frame 13, se_frame 12, add 0 gives 10 < 12 <= 13, so the
                // sound plays. The next call starts from end_frame 13, so the same sound does not
                // play twice.
                if (end_frame < attack_data.se_frame[i] + add && attack_data.se_frame[i] + add <= frame)
                {
                    SeManager.PlaySE(attack_data.se_id[i]);
                }
            }

            // Updating end_frame here, after the loop, is what keeps a sound from playing again on
            // later calls.
            end_frame = frame;
        }
    }

    /// <summary>
    /// 攻撃のタイプ取得
    /// </summary>
    /// <returns></returns>
    public virtual ATK_TYPE GetAttackType()
    {
        // The base attack type is NONE. CalcAttackHitTarget passes this value to Damage.
        return ATK_TYPE.NONE;
    }

    /// <summary>
    /// 移動のタイプ取得
    /// </summary>
    /// <returns></returns>
    public virtual BTL_MOVE_TYPE GetMoveType()
    {
        // The base move type is JUMP.
        return BTL_MOVE_TYPE.JUMP;
    }

    /// <summary>
    /// 狙う敵のリスト取得
    /// </summary>
    /// <param name="attack_data"></param>
    /// <returns></returns>
    public void SearchBtlObjectListForSingleHitCount(ref List<BtlObject> btl_object_list, AttackData attack_data)
    {
        // Only the ranking target types listed here change the list. Any other atk_tgt leaves
        // btl_object_list unchanged.
        switch (attack_data.atk_tgt)
        {
            case ATK_TGT.AREA_MIN_HP:
            case ATK_TGT.AREA_MAX_HP:
            case ATK_TGT.AREA_MIN_DISTANCE:
            case ATK_TGT.AREA_MAX_DISTANCE:
            case ATK_TGT.AREA_MIN_ATK:
            case ATK_TGT.AREA_MAX_ATK:

            case ATK_TGT.AREA_MAX_HEIGHT:
            case ATK_TGT.AREA_MIN_HEIGHT:

            case ATK_TGT.AREA_MIN_HOUGEKI:
            case ATK_TGT.AREA_MAX_HOUGEKI:

            case ATK_TGT.AREA_MIN_SOUTEN:
            case ATK_TGT.AREA_MAX_SOUTEN:

            case ATK_TGT.AREA_HERO_MIN_DISTANCE:
            case ATK_TGT.AREA_HERO_MAX_DISTANCE:

            case ATK_TGT.AREA_HERO_MIN_ATK:
            case ATK_TGT.AREA_HERO_MAX_ATK:
                // The ranking key and sort direction are chosen by looking for substrings in the
                // target-type string, not by comparing enum values.
                string atk_tgt_str = BtlFunc.GetAtkTgtString(attack_data.atk_tgt);
                // Candidates are stored with their ranking value, so the sort below orders targets by
                // HP, attack, distance, height or ship stat, and the top entries are read back in
                // that sorted order.
                Dictionary<BtlObject, float> dictionary = new Dictionary<BtlObject, float>();
                // Legend-rarity heroes go in a separate table that is emptied first. For _HERO
                // target types, they take the top places ahead of everyone else.
                Dictionary<BtlObject, float> hero_dictionary = new Dictionary<BtlObject, float>();
                // The searching object itself is held back from the ranking and, if it was in the
                // list, added after the limit is applied. It therefore never uses up any of
                // single_hit_count.
                BtlObject my_obj = null;
                bool is_desc = true;
                // Any type whose string contains "_MIN" sorts ascending, so the smallest value
                // ranks first. Every other type sorts descending.
                if (atk_tgt_str.Contains("_MIN"))
                    is_desc = false;
                foreach (BtlObject tmp_btl_object in btl_object_list)
                {
                    if (tmp_btl_object == null)
                        continue;
                    if (tmp_btl_object == this)
                    {
                        my_obj = tmp_btl_object;
                        continue;
                    }
                    // A duplicate entry in the input is ranked only once.
                    if (dictionary.ContainsKey(tmp_btl_object))
                        continue;
                    if (hero_dictionary.ContainsKey(tmp_btl_object))
                        continue;
                    // This is null for anything that is not a CharaHero. The ship-stat keys need
                    // it, and the legend check uses it.
                    CharaHero chara_hero = tmp_btl_object as CharaHero;
                    float hero_param = 0f;
                    // If the string matches none of these keys, hero_param stays 0f and the object
                    // still takes part in the ranking.
                    if (atk_tgt_str.Contains("_HP"))
                        hero_param = tmp_btl_object.GetHP();
                    else if (atk_tgt_str.Contains("_ATK"))
                        hero_param = tmp_btl_object.GetAtk();
                    else if (atk_tgt_str.Contains("_DISTANCE"))
                        hero_param = Vector3.Distance(GetPosition(), tmp_btl_object.GetPosition());
                    else if (atk_tgt_str.Contains("_HEIGHT"))
                        hero_param = tmp_btl_object.GetPosition().y;
                    else if (atk_tgt_str.Contains("_HOUGEKI"))
                    {
                        // For cannon power, objects that are not heroes are dropped from the
                        // result altogether, not ranked with 0.
                        if (chara_hero == null)
                            continue;
                        // Cannon power is the hero's ship_atk_power scaled by the object's current
                        // ship attack rate.
                        hero_param = chara_hero.m_param.ship_atk_power * tmp_btl_object.GetShipAttackRate();
                    }
                    else if (atk_tgt_str.Contains("_SOUTEN"))
                    {
                        if (chara_hero == null)
                            continue;
                        // Reload value is the hero's ship_atk_speed scaled by
                        // GetShipAttackSpeedRate. Non-heroes were already dropped just above.
                        hero_param = chara_hero.m_param.ship_atk_speed * tmp_btl_object.GetShipAttackSpeedRate();
                    }
                    if (atk_tgt_str.Contains("_HERO"))
                    {
                        // Only legend-rarity heroes go into hero_dictionary. Other heroes and
                        // non-heroes share the general table.
                        if (chara_hero != null && HeroUtil.IsLegend(chara_hero.m_sv_hero_data.init_rarity))
                        {
                            hero_dictionary.Add(tmp_btl_object, hero_param);
                        }
                        else
                        {
                            dictionary.Add(tmp_btl_object, hero_param);
                        }
                    }
                    else
                        dictionary.Add(tmp_btl_object, hero_param);
                }
                if (is_desc)
                {
                    // Both tables are sorted in the same direction, so legend heroes are ordered
                    // among themselves by the same rule.
                    dictionary = dictionary.OrderByDescending((pair) => pair.Value).ToDictionary((pair) => pair.Key, (pair) => pair.Value);
                    hero_dictionary = hero_dictionary.OrderByDescending((pair) => pair.Value).ToDictionary((pair) => pair.Key, (pair) => pair.Value);
                }
                else
                {
                    dictionary = dictionary.OrderBy((pair) => pair.Value).ToDictionary((pair) => pair.Key, (pair) => pair.Value);
                    hero_dictionary = hero_dictionary.OrderBy((pair) => pair.Value).ToDictionary((pair) => pair.Key, (pair) => pair.Value);
                }
                // The caller's list is reused for the output, which is why it is passed by ref.
                btl_object_list.Clear();
                // add counts picks across both tables, so legend heroes use up the limit first.
                // Example: limit 2, legend A, others B and C, type AREA_HERO_MIN_DISTANCE with B
                // nearer than C gives [A, B], plus self if present.
                int add = 0;
                foreach (BtlObject tgt_object in hero_dictionary.Keys)
                {
                    if (add >= attack_data.single_hit_count)
                        break;
                    btl_object_list.Add(tgt_object);
                    ++add;
                }
                foreach (BtlObject tgt_object in dictionary.Keys)
                {
                    if (add >= attack_data.single_hit_count)
                        break;
                    btl_object_list.Add(tgt_object);
                    ++add;
                }
                if (my_obj != null)
                {
                    btl_object_list.Add(my_obj);
                }
                break;
        }
    }

    /// <summary>
    /// 範囲攻撃取得の対象取得
    /// </summary>
    /// <param name="tgt_object"></param>
    /// <param name="attack_data"></param>
    /// <param name="center_pos"></param>
    /// <param name="rot_y"></param>
    /// <param name="attack_range"></param>
    /// <returns></returns>
    public BtlObject[] SearchAttackRangeBtlObject(ref BtlObject tgt_object, ClHeroSkillData skill_data, TargetGetData tgt_get_data,
        AttackData attack_data, Vector3 center_pos, float rot_y, float attack_range, 
        bool condition_ok, bool is_allaround = false)
    {        
        // m_work_btl_object_list is shared per object and emptied at the start of every call, so
        // results from an earlier call never carry over.
        m_work_btl_object_list.Clear();
        int chara_count = 0;
        // The core search fills the shared list and may update tgt_object through its ref
        // parameter.
        SearchAttackRangeBtlObjectCore(ref chara_count, ref m_work_btl_object_list, ref tgt_object,
            skill_data, tgt_get_data, attack_data, center_pos, rot_y, attack_range, condition_ok, is_allaround);
        // Ranking attacks are narrowed after the search, so the core search can collect every
        // candidate in range first.
        if (BtlFunc.IsSingleHitATK_TGT(attack_data))
        {
            SearchBtlObjectListForSingleHitCount(ref m_work_btl_object_list, attack_data);
        }
        // The caller gets a new array, so a later call that clears the work list does not change
        // the array it already holds.
        return m_work_btl_object_list.ToArray();
    }
    
    /// <summary>
    /// 攻撃範囲のオブジェクトを検索
    /// </summary>
    /// <param name="obj_list"></param>
    /// <param name="skill_data"></param>
    /// <param name="attack_data"></param>
    /// <param name="hit_data"></param>
    /// <param name="fly_data"></param>
    /// <param name="tgt_object"></param>
    /// <param name="center_pos"></param>
    /// <param name="rot_y"></param>
    /// <param name="attack_range"></param>
    /// <param name="tgt_get_data"></param>
    public void SearchAttackRangeBtlObject_sub(List<BtlObject> obj_list, ClHeroSkillData skill_data, AttackData attack_data, AttackHitData hit_data, AttackFlyData fly_data,
        BtlObject tgt_object, Vector3 center_pos, int except_chara_idx, bool is_allaround = false)
    {
        // A camouflage target type from the skill takes priority. The attack data's own atk_tgt is
        // used only when BtlFunc.UseAtkTgtCamouflage returns false.
        ATK_TGT atk_tgt = ATK_TGT.TARGET;
        if (!BtlFunc.UseAtkTgtCamouflage(skill_data, ref atk_tgt))
        {
            atk_tgt = attack_data.atk_tgt;
        }

        //自分
        if (hit_data.hit_target == HIT_TGT.MYSELF)
        {
            // A hit slot aimed at the user takes priority over every atk_tgt rule. Only the user
            // is added.
            AddBtlObjectList(obj_list, this);
        }
        //ターゲット
        else if (atk_tgt == ATK_TGT.TARGET)
        {
            // Single-target attacks add exactly the target they were given, without a range
            // search.
            AddBtlObjectList(obj_list, tgt_object);
        }
        //範囲
        else if (atk_tgt == ATK_TGT.AREA || 
            atk_tgt == ATK_TGT.AREA_TARGET ||
            atk_tgt == ATK_TGT.AREA_TARGET_EXCEPT_MYSELF)
        {
            // Area attacks add every non-null object that the range search returns around
            // center_pos.
            float hit_rate = GetHitRangeRate(hit_data);
            BtlObject[] object_list = BtlTargetSearch.SearchHitBtlObject(this, attack_data, hit_data, center_pos, hit_rate, except_chara_idx, -1, is_allaround);
            for (int i = 0; i < object_list.Length; ++i)
            {
                if(object_list[i] != null)
                {
                    AddBtlObjectList(obj_list, object_list[i]);
                }
            }
        }
        //範囲ターゲット
        else if (atk_tgt == ATK_TGT.AREA_MIN_HP ||
            atk_tgt == ATK_TGT.AREA_MAX_HP ||
            atk_tgt == ATK_TGT.AREA_MAX_ATK ||

            atk_tgt == ATK_TGT.AREA_MIN_ATK ||
            atk_tgt == ATK_TGT.AREA_MIN_DISTANCE ||
            atk_tgt == ATK_TGT.AREA_MAX_DISTANCE ||

            atk_tgt == ATK_TGT.AREA_MIN_HOUGEKI ||
            atk_tgt == ATK_TGT.AREA_MAX_HOUGEKI ||

            atk_tgt == ATK_TGT.AREA_MIN_SOUTEN ||
            atk_tgt == ATK_TGT.AREA_MAX_SOUTEN ||

            atk_tgt == ATK_TGT.AREA_HERO_MIN_DISTANCE ||
            atk_tgt == ATK_TGT.AREA_HERO_MAX_DISTANCE ||

            atk_tgt == ATK_TGT.AREA_HERO_MIN_ATK ||
            atk_tgt == ATK_TGT.AREA_HERO_MAX_ATK ||

            atk_tgt == ATK_TGT.AREA_MAX_HEIGHT ||
            atk_tgt == ATK_TGT.AREA_MIN_HEIGHT
            )
        {
            float hit_rate = GetHitRangeRate(hit_data);
            // Ranking attacks with a hit limit collect every candidate here and leave the choice
            // to SearchBtlObjectListForSingleHitCount. Otherwise the search itself returns one
            // chosen area target.
            if (BtlFunc.IsSingleHitATK_TGT(attack_data))
            {
                BtlObject[] object_list = BtlTargetSearch.SearchHitBtlObject(this, attack_data, hit_data, center_pos, hit_rate, except_chara_idx, -1, is_allaround);
                for (int i = 0; i < object_list.Length; ++i)
                {
                    if (object_list[i] != null)
                    {
                        AddBtlObjectList(obj_list, object_list[i]);
                    }
                }
            }
            else
            {
                BtlObject range_tgt_obj = BtlTargetSearch.SearchHitBtlObjectAreaTarget(this, attack_data, hit_data, center_pos, hit_rate, except_chara_idx, -1, is_allaround);
                AddBtlObjectList(obj_list, range_tgt_obj);
            }
        }
        //ランダム
        else if (atk_tgt == ATK_TGT.RANDOM)
        {
            float hit_rate = GetHitRangeRate(hit_data);
            // A random attack adds at most the one object the random search picks.
            BtlObject random_obj = BtlTargetSearch.SearchHitBtlObjectRandomTarget(this, attack_data, hit_data, center_pos, hit_rate, except_chara_idx, -1);
            AddBtlObjectList(obj_list, random_obj);
        }
        //例外
        else
        {
            //例外
            BtlFunc.DEBUG_BREAK();
        }
    }

    /// <summary>
    /// ランダム指定タイプの攻撃を検索
    /// </summary>
    /// <param name="obj_list"></param>
    /// <param name="skill_data"></param>
    /// <param name="attack_data"></param>
    /// <param name="hit_data"></param>
    /// <param name="fly_data"></param>
    /// <param name="attack_range"></param>
    /// <param name="tgt_get_data"></param>
    /// <param name="center_pos"></param>
    /// <param name="rot_y"></param>
    public void SearchAttackRangeBtlObject_random(List<BtlObject> obj_list, AttackData attack_data, AttackHitData hit_data,
        Vector3 center_pos, float attack_range, TargetGetData tgt_get_data, int except_chara_idx)
    {
        // Collects every object that lies inside the search ring, between search_range_in and
        // attack_range and within the height bounds of tgt_get_data. Null entries are dropped.
        BtlObject[] object_list = BtlTargetSearch.SearchHitBtlObjectRange(this, attack_data, hit_data, attack_range, tgt_get_data.search_range_in, tgt_get_data.search_h_min, tgt_get_data.search_h_max, center_pos, except_chara_idx, -1);
        for (int i = 0; i < object_list.Length; ++i)
        {
            if (object_list[i] != null)
            {
                AddBtlObjectList(obj_list, object_list[i]);
            }
        }
    }

    /// <summary>
    /// 攻撃範囲のオブジェクトを検索(貫通攻撃)
    /// </summary>
    /// <param name="tgt_object"></param>
    /// <param name="obj_list"></param>
    /// <param name="skill_data"></param>
    /// <param name="attack_data"></param>
    /// <param name="hit_data"></param>
    /// <param name="fly_data"></param>
    /// <param name="attack_range"></param>
    /// <param name="tgt_get_data"></param>
    /// <param name="center_pos"></param>
    /// <param name="rot_y"></param>
    public void SearchAttackRangeBtlObject_pierce(ref BtlObject tgt_object, ClHeroSkillData skill_data, List<BtlObject> obj_list, AttackData attack_data, AttackHitData hit_data, AttackFlyData fly_data,
        float attack_range, TargetGetData tgt_get_data, Vector3 center_pos, float rot_y, int except_chara_idx)
    {
        // The line's length comes from the fly's travel distance. Its width is the hit radius,
        // scaled by the hit-range rate and the range drawing rate.
        float distance = FlyObject.GetFlyingDistance(fly_data);
        float default_radius = hit_data.radius * GetHitRangeRate(hit_data) * BtlDef.SKILL_RANGE_DRAW_RATE;
        float center_rot_y = rot_y;
        float center_rot_x = 0f;
        // The capsule midpoint sits short of half the travel distance by BtlDef.OFFSET_CAPSULE_POS
        // of it, measured along the current facing.
        Vector3 pos = BtlFunc.CalcCapsulePos(center_pos, center_rot_x, center_rot_y, distance * (0.5f - BtlDef.OFFSET_CAPSULE_POS));

        //平面で対象を取る
        BtlObject[] object_list = BtlTargetSearch.SearchHitBtlObjectPierceXZ(
            this, attack_data, hit_data,
            center_pos, distance, pos, default_radius,
            center_rot_x, center_rot_y,
            tgt_get_data.search_h_min, tgt_get_data.search_h_max, except_chara_idx);

        // In the flat first pass, the target is the farthest object on the line.
        tgt_object = BtlTargetSearch.SearchHitBtlObjectAreaTargetMaxDistance(center_pos, object_list);

        //全方位攻撃など射線がずれるサーチ
        if (tgt_object == null && tgt_get_data.all_rot_y)
        {
            object_list = BtlTargetSearch.SearchHitBtlObjectRange(this, attack_data, hit_data, attack_range, 
                tgt_get_data.search_range_in, tgt_get_data.search_h_min, tgt_get_data.search_h_max,
                center_pos, except_chara_idx);
            tgt_object = BtlTargetSearch.SearchHitBtlObjectAreaTargetMinDistance(center_pos, object_list, 0f);

            //対象への角度を求める
            if (tgt_object != null)
            {
                float tgt_rot_y = BtlFunc.CalcTargetAngleXZ(tgt_object.GetPosition(), GetPosition());
                SetRotY(tgt_rot_y);
                center_rot_y = tgt_rot_y;
            }
        }

        //角度調整
        if (tgt_object != null)
        {
            // Pitch is worked out only once there is a target. With no target, center_rot_x stays
            // 0 and the line stays level.
            center_rot_x = CalcLineFlyRotX(skill_data.skill_range_type, tgt_object, fly_data, center_pos, rot_y);
        }
        Vector3 to_tgt_pos = center_pos - pos;
        // w is the squared horizontal distance from the line's center to its start. The pitch is
        // applied to the horizontal span only.
        float w = to_tgt_pos.x * to_tgt_pos.x + to_tgt_pos.z * to_tgt_pos.z;
        float tan = BtlFunc.BtlTan(BtlFunc.DEGtoRAD(center_rot_x));
        float y_sqrt = BtlFunc.BtlSqrt(w);
        // A positive center_rot_x lowers the point, because its height is the start height minus
        // tan(pitch) times the horizontal distance.
        float y = -(tan * y_sqrt);
        y += center_pos.y;
        pos.y = y;

        // The midpoint is moved back onto the pitched line along center_rot_y. Example: horizontal
        // distance 10 at 30 degrees gives distance_2 about 8.66 and a height about 5 below
        // center_pos.
        float distance_2 = y_sqrt * BtlFunc.BtlCos(BtlFunc.DEGtoRAD(center_rot_x)); ;
        float y_2 = -(tan * distance_2);
        y_2 += center_pos.y;
        Vector3 pos_offset_2 = new Vector3()
        {
            x = center_pos.x + distance_2 * BtlFunc.BtlSin(BtlFunc.DEGtoRAD(center_rot_y)),
            y = y_2,
            z = center_pos.z + distance_2 * BtlFunc.BtlCos(BtlFunc.DEGtoRAD(center_rot_y))
        };
        // The midpoint set here replaces the one computed above, so it follows the new yaw when
        // the user has turned.
        pos = pos_offset_2;

        //線状で対象を取る
        object_list = BtlTargetSearch.SearchHitBtlObjectPierce(
            this, attack_data, hit_data,
            center_pos, distance, pos, default_radius,
            center_rot_x, center_rot_y,
            tgt_get_data.search_h_min, tgt_get_data.search_h_max, except_chara_idx);
        for (int i = 0; i < object_list.Length; ++i)
        {
            if (object_list[i] != null)
            {
                AddBtlObjectList(obj_list, object_list[i]);
            }
        }
    }

    /// <summary>
    /// 攻撃範囲のオブジェクトを検索(飛翔攻撃)
    /// </summary>
    /// <param name="tgt_object"></param>
    /// <param name="obj_list"></param>
    /// <param name="skill_data"></param>
    /// <param name="attack_data"></param>
    /// <param name="hit_data"></param>
    /// <param name="fly_data"></param>
    /// <param name="attack_range"></param>
    /// <param name="tgt_get_data"></param>
    /// <param name="center_pos"></param>
    /// <param name="rot_y"></param>
    public void SearchAttackRangeBtlObject_fly(ref BtlObject tgt_object, ClHeroSkillData skill_data, List<BtlObject> obj_list, AttackData attack_data, AttackHitData hit_data, AttackFlyData fly_data,
        float attack_range, TargetGetData tgt_get_data, Vector3 center_pos, float rot_y, int except_chara_idx)
    {
        float distance = FlyObject.GetFlyingDistance(fly_data);
        float default_radius = hit_data.radius * GetHitRangeRate(hit_data) * BtlDef.SKILL_RANGE_DRAW_RATE;
        float center_rot_y = rot_y;
        // Pitch comes from the tgt_object passed in, before the search updates it.
        float center_rot_x = CalcLineFlyRotX(skill_data.skill_range_type, tgt_object, fly_data, center_pos, rot_y);
        Vector3 pos = BtlFunc.CalcCapsulePos(center_pos, center_rot_x, center_rot_y, distance * (0.5f - BtlDef.OFFSET_CAPSULE_POS));
        //線状で対象を取る
        BtlObject[] object_list = BtlTargetSearch.SearchHitBtlObjectPierce(
            this, attack_data, hit_data,
            center_pos, distance, pos, default_radius,
            center_rot_x, center_rot_y,
            tgt_get_data.search_h_min, tgt_get_data.search_h_max, except_chara_idx);

        // A flying attack stops at the first object on its line. The nearest hit becomes the
        // target, and the ref tgt_object may be set to null.
        tgt_object = BtlTargetSearch.SearchHitBtlObjectAreaTargetMinDistance(center_pos, object_list, 0f);

        //全方位攻撃など射線がずれるサーチ
        if (tgt_object == null && tgt_get_data.all_rot_y)
        {
            object_list = BtlTargetSearch.SearchHitBtlObjectRange(this, attack_data, hit_data, attack_range,
                tgt_get_data.search_range_in, tgt_get_data.search_h_min, tgt_get_data.search_h_max,
                center_pos, except_chara_idx);
            tgt_object = BtlTargetSearch.SearchHitBtlObjectAreaTargetMinDistance(center_pos, object_list, 0f);

            //対象への角度を求める
            if (tgt_object != null)
            {
                float tgt_rot_y = BtlFunc.CalcTargetAngleXZ(tgt_object.GetPosition(), GetPosition());
                SetRotY(tgt_rot_y);
                center_rot_y = tgt_rot_y;
            }
        }
        // At most one object is added, the single target chosen above.
        if (tgt_object != null)
        {
            AddBtlObjectList(obj_list, tgt_object);
        }
    }

    /// <summary>
    /// 攻撃範囲のオブジェクトを検索(砲撃)
    /// </summary>
    /// <param name="obj_list"></param>
    /// <param name="skill_data"></param>
    /// <param name="attack_data"></param>
    /// <param name="hit_data"></param>
    /// <param name="fly_data"></param>
    /// <param name="rot_y"></param>
    /// <param name="tgt_get_data"></param>
    public void SearchAttackRangeBtlObject_houbutu(ref BtlObject tgt_object, ClHeroSkillData skill_data, List<BtlObject> obj_list, AttackData attack_data, AttackHitData hit_data, AttackFlyData fly_data,
         TargetGetData tgt_get_data, Vector3 center_pos, float rot_y, int except_chara_idx)
    {
        // Shelling reaches as far as search_range_out, and its capsule midpoint sits at half that
        // distance.
        float distance = tgt_get_data.search_range_out;
        float default_radius = hit_data.radius * GetHitRangeRate(hit_data) * BtlDef.SKILL_RANGE_DRAW_RATE;
        float center_rot_y = rot_y;
        float center_rot_x = CalcLineFlyRotX(skill_data.skill_range_type, tgt_object, fly_data, center_pos, rot_y);
        Vector3 pos = BtlFunc.CalcCapsulePos(center_pos, center_rot_x, center_rot_y, distance / 2f);
        //線状で対象を取る
        BtlObject[] object_list = BtlTargetSearch.SearchHitBtlObjectPierce(
            this, attack_data, hit_data,
            center_pos, distance, pos, default_radius,
            center_rot_x, center_rot_y,
            tgt_get_data.search_h_min, tgt_get_data.search_h_max, except_chara_idx);

        // The nearest hit becomes the target, with search_range_in passed where the other variants
        // pass 0f. There is no fallback search, so the ref tgt_object may end up null.
        tgt_object = BtlTargetSearch.SearchHitBtlObjectAreaTargetMinDistance(center_pos, object_list, tgt_get_data.search_range_in);

        if (tgt_object != null)
        {
            AddBtlObjectList(obj_list, tgt_object);
        }
    }

    /// <summary>
    /// 対象への攻撃ヒット処理
    /// </summary>
    /// <param name="attack_data"></param>
    /// <param name="hit_data"></param>
    /// <param name="tgt_object"></param>
    /// <param name="atk_pos"></param>
    /// <param name="atk_rot_y"></param>
    /// <param name="main_tgt_object"></param>
    /// <param name="attack_uniq"></param>
    /// <returns></returns>
    public bool CalcAttackHitTarget(AttackData attack_data, AttackHitData hit_data, BtlObject tgt_object, Vector3 atk_pos, float atk_rot_y, BtlObject main_tgt_object, int attack_uniq)
    {
        bool is_hit = false;
        // Every early return reports no hit, so the caller can count real hits from the return
        // value.
        if (tgt_object == null)
            return is_hit;
        // The target's live state must match the state this hit data aims at. This lets a hit
        // affect either only living objects or only defeated ones.
        if (tgt_object.IsLive() != BtlFunc.IsTargetLiveState(hit_data))
            return is_hit;
        // A defeated object that is waiting to come back is never hit.
        if (!tgt_object.IsLive() && tgt_object.IsResurrectionWait())
            return is_hit;
        // Damage is applied only when CheckAndSetDamageData accepts this attack_uniq for the
        // target. The uniq passed in is the per-hit-slot value from BtlFunc.GetAttackUniqHit.
        if (tgt_object.CheckAndSetDamageData(attack_data, hit_data, attack_uniq))
        {
            float huki_rot_y = atk_rot_y;
            float huki_rate = 1f;
            // The knockback direction is worked out from the hit type, the attack position and the
            // radii of the attack and the target.
            BtlFunc.CalcHukitobiInfo(out huki_rot_y, out huki_rate, hit_data.huki_rot_type, atk_rot_y, atk_pos, hit_data.radius, tgt_object.GetPosition(), tgt_object.GetRadius());
            tgt_object.Damage(this, GetAttackType(), attack_data, hit_data, null, m_attack_param, m_passive_param, huki_rot_y, false);
            is_hit = true;
            // The target effect plays only on the main target, even when the hit reaches several
            // objects.
            if (attack_data.tgt_effect != 0 && main_tgt_object == tgt_object)
            {
                tgt_object.SetEffectPlay(attack_data.tgt_effect, tgt_object.GetRotY(), 0f, IsNoTimeStop(), false, -1f, false);
            }
        }
        return is_hit;
    }

    /// <summary>
    /// 攻撃のヒット判定
    /// </summary>
    /// <param name="tgt_object"></param>
    /// <param name="attack_data"></param>
    /// <param name="attack_uniq"></param>
    /// <param name="motion_timer"></param>
    /// <param name="is_tgt_object_only"></param>
    /// <returns></returns>
    public bool CalcAttackHit(BtlObject tgt_object, AttackData attack_data, int attack_uniq, float motion_timer = 1.0f, bool is_tgt_object_only = false)
    {
        bool is_hit = false;
        // A null attack_data gives false before any lookup.
        if (attack_data == null)
            return is_hit;
        bool is_fly = IsFlyAttack(attack_data);
        // Attacks with any fly slot are not resolved here at all, and the result is false.
        if (!is_fly)
        {
            // Maps each hit object to the hit-slot indices that reached it. Single-hit ranking can
            // then run once over all slots, and each kept object still receives every slot that
            // touched it.
            Dictionary<BtlObject, List<int>> single_hit_dictionary = new Dictionary<BtlObject, List<int>>();
            for (int i = 0; i < BtlDef.ATTACK_HIT_ONE_MAX; ++i)
            {
                if (attack_data.hit[i] == 0)
                    continue;
                AttackHitData hit_data = DataTableManager.GetData<AttackHitData>(attack_data.hit[i]);
                // A slot is resolved only while BtlFunc.IsAttackHitSec accepts it for the given
                // motion_timer.
                if (!BtlFunc.IsAttackHitSec(hit_data, motion_timer))
                    continue;
                Vector3 atk_pos = BtlFunc.CalcAttackPosition(tgt_object, attack_data.atk_tgt, hit_data, GetPosition(), GetRotY());
                // In this mode only tgt_object is hit, with no search. is_hit is set even when
                // CalcAttackHitTarget declines the hit.
                if (is_tgt_object_only)
                {
                    int hit_uniq = BtlFunc.GetAttackUniqHit(attack_data, attack_uniq, i);
                    CalcAttackHitTarget(attack_data, hit_data, tgt_object, atk_pos, GetRotY(), tgt_object, hit_uniq);
                    is_hit = true;
                }
                else
                {
                    // The shared request object is filled again for each slot and handed to
                    // BtlTargetSearch. Its contents after the call describe the last slot that was
                    // resolved.
                    m_last_hit_get_data.attack_data = attack_data;
                    m_last_hit_get_data.hit_data = hit_data;
                    m_last_hit_get_data.my_object = this;
                    m_last_hit_get_data.atk_pos = atk_pos;
                    m_last_hit_get_data.tgt_object = tgt_object;
                    // A null tgt_object still gives a request, with its target position set to
                    // Vector3.zero.
                    m_last_hit_get_data.tgt_pos = tgt_object == null ? Vector3.zero : tgt_object.GetPosition();
                    m_last_hit_get_data.hit_rate = GetHitRangeRate(hit_data);
                    m_last_hit_get_data.except_chara_idx = GetExceptCharaIdx(attack_data.atk_tgt);
                    m_last_hit_get_data.except_shipobj_idx = GetExceptShipObjIdx(attack_data.atk_tgt);
                    BtlObject[] hit_objects;
                    BtlObject main_tgt_object;
                    BtlTargetSearch.CalcAttackHitBtlObject(out hit_objects, out main_tgt_object, m_last_hit_get_data);
                    int hit_uniq = BtlFunc.GetAttackUniqHit(attack_data, attack_uniq, i);
                    List<BtlObject> hit_object_list = new List<BtlObject>(hit_objects);
                    foreach (BtlObject hit_object in hit_object_list)
                    {
                        // For ranking attacks, hits are only recorded here and applied after every
                        // slot has been searched. Otherwise damage is applied right away.
                        if (BtlFunc.IsSingleHitATK_TGT(attack_data))
                        {
                            if (hit_object == null)
                                continue;
                            if (single_hit_dictionary.ContainsKey(hit_object))
                            {
                                single_hit_dictionary[hit_object].Add(i);
                            }
                            else
                            {
                                List<int> hit_idx_list = new List<int>();
                                hit_idx_list.Add(i);
                                single_hit_dictionary.Add(hit_object, hit_idx_list);
                            }
                        }
                        else
                        {
                            CalcAttackHitTarget(attack_data, hit_data, hit_object, atk_pos, GetRotY(), main_tgt_object, hit_uniq);
                            is_hit = true;
                        }
                    }
                }
            }
            // Example: slots 0 and 2 both reach enemy E, and E survives the ranking. E is then hit
            // twice, once per slot, each time with that slot's own hit data, position and uniq.
            if (BtlFunc.IsSingleHitATK_TGT(attack_data))
            {
                List<BtlObject> single_hit_list = new List<BtlObject>(single_hit_dictionary.Keys);
                // The ranking may add the attacker back as its own entry. The attacker is passed
                // as the main target in the call below.
                SearchBtlObjectListForSingleHitCount(ref single_hit_list, attack_data);
                // In is_tgt_object_only mode the dictionary is empty, so no deferred hits are
                // applied.
                if (!is_tgt_object_only)
                {
                    foreach (BtlObject hit_object in single_hit_list)
                    {
                        if (hit_object == null)
                            continue;
                        // Every object in the ranked list comes from single_hit_dictionary's keys,
                        // so this lookup always finds an entry.
                        List<int> hit_idx_list = single_hit_dictionary[hit_object];
                        foreach (int hit_idx in hit_idx_list)
                        {
                            // The hit data and attack position are looked up again from the stored
                            // slot index, because the per-slot values of the first loop are gone
                            // by now.
                            AttackHitData hit_data = DataTableManager.GetData<AttackHitData>(attack_data.hit[hit_idx]);
                            Vector3 atk_pos = BtlFunc.CalcAttackPosition(tgt_object, attack_data.atk_tgt, hit_data, GetPosition(), GetRotY());
                            int hit_uniq = BtlFunc.GetAttackUniqHit(attack_data, attack_uniq, hit_idx);
                            CalcAttackHitTarget(attack_data, hit_data, hit_object, atk_pos, GetRotY(), this, hit_uniq);
                            is_hit = true;
                        }
                    }
                }
            }
        }
        return is_hit;
    }

    /// <summary>
    /// スキルの向き取得
    /// </summary>
    /// <returns></returns>
    public virtual float GetSkillRotY()
    {
        // By default a skill faces the object's current Y rotation.
        return GetRotY();
    }

    /// <summary>
    /// 威力の割合取得
    /// </summary>
    /// <returns></returns>
    public virtual float GetPercentPower()
    {
        // The base power share is 1f.
        return 1f;
    }

    /// <summary>
    /// 色タイプ取得
    /// </summary>
    /// <returns></returns>
    public virtual ColorTypeDef GetColorType()
    {
        // The base color type is NONE.
        return ColorTypeDef.NONE;
    }

    /// <summary>
    /// ステータス変化の係数取得
    /// </summary>
    /// <returns></returns>
    public virtual float GetStatusChangeCoef()
    {
        // The base status-change coefficient is 1f.
        return 1f;
    }
    #endregion
}
