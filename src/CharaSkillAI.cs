/*
 * Decides whether a hero's skill should fire automatically and at which target. ExecPlayer and
 * ExecEnemy each run ExecCore between BTL_RAND AI mode on and off. ExecCore passes only when all
 * of these hold in turn: a wait-and-probability gate, skill readiness, the skill's triggers, the
 * owner's skill condition, and a range test that also searches for a target. Init must run first,
 * because Reset caches the attack data, the skill data and the trigger list from the owner's skill
 * controller. The caller supplies the random roll through ExecSkillProbRand and manages triggers
 * with AddSkillAiTrigger and ClearSkillAiTrigger.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CharaSkillAI
{
    /// <summary>
    /// Written into m_recalc_time each time a range-based or cannon target search runs.
    /// </summary>
    private const float RECALC_TIME = 1.0f;

    //--------------- Editor向け変数 ---------------//
        public CharaHero            m_owner;

        /// <summary>
        /// SetAIType also derives m_skill_type_idx from this value, so set it through SetAIType to
        /// keep the two in step.
        /// </summary>
        public SKILL_AI_TYPE        m_skill_ai_type;//readonly

		/// <summary>
		/// Counts down by frame time in IsSkillAIReadyOK; once it falls below zero, a probability
		/// roll happens and it is refilled from s_skill_wait_time.
		/// </summary>
		public float                m_wait_time;
		public float                m_recalc_time;

        /// <summary>
        /// Triggers this skill reacts to, rebuilt by Reset from the skill data with NONE entries
        /// dropped; an empty list means no trigger is required.
        /// </summary>
        public List<SKILL_AI_TRIGGER_TYPE> m_skill_ai_triggers;
	//---------------------------------------------//


        private AttackData                          m_attack_data;
        /// <summary>
        /// Taken from the first entry of m_soldier_skill_data; ExecCore refuses while it is null.
        /// </summary>
        private ClHeroSkillData                     m_skill_data;
        /// <summary>
        /// Shared index into both static tables; SetAIType clamps it to the last entry when out of
        /// range.
        /// </summary>
        private int                                 m_skill_type_idx;
        /// <summary>
        /// Receives, by ref, the target found by the last range test; ExecEnemy copies it onto the
        /// owner.
        /// </summary>
        private BtlObject                           m_tgt_object_skill;

        //---------------------------------------------------
        // プレイヤー、エネミーは外部から同じフレームでフラグを立てる
        // 順番の関係で、ランダム値が毎フレーム変わる可能性があるので
        // 外部から同じフレームでセットする
        private int                                 m_skill_prob_rand;

        // 現在発生しているトリガー
        private List<SKILL_AI_TRIGGER_TYPE>         m_current_triggers;


    //--------------- テーブル ---------------//
        private static int[]  s_skill_prob = new int[] { 0, 100, 50, 30, };
        /// <summary>
        /// Both tables are indexed by the same AI-type index. Example: index 1 rolls against 100
        /// after a wait of 1, so every roll passes; index 0 rolls against 0, so no roll passes and
        /// only the SKILL_ATKED trigger path can fire.
        /// </summary>
        private static int[]  s_skill_wait_time = new int[] { 100, 1, 5, 5, };
	//---------------------------------------------//

    public void Init( CharaHero owner )
    {
        m_owner             = owner;
        m_recalc_time       = 0.0f;
        // A wait of 0 is not below zero, so the first gate check only subtracts frame time; the
        // roll comes on a later call.
        m_wait_time         = 0.0f;
		m_tgt_object_skill	= null;

        // The NONE type makes ExecCore refuse until a real type is set.
        SetAIType( SKILL_AI_TYPE.NONE );

		// Reset reads through m_owner, so it must follow the owner assignment.
		Reset();
    }

    public void Reset()
    {
        // With no owner, neither list is built, and AddSkillAiTrigger and ClearSkillAiTrigger
        // depend on m_current_triggers existing.
        if( m_owner == null ){ return; }

        //--------------------------------
        m_attack_data   = m_owner.m_skill_controller.GetActiveSkillAttackData();

        //スキルデータ
        m_skill_data    = m_owner.m_skill_controller.m_soldier_skill_data[0];

        // トリガーリストを作る
        m_skill_ai_triggers  = new List<SKILL_AI_TRIGGER_TYPE>{};
        // With null skill data the trigger list stays empty, but ExecCore refuses such a skill
        // anyway.
        if( m_skill_data != null )
        {
            for( int i=0 ; i<m_skill_data.ai_trigger_types.Length ; i++ )
            {
                SKILL_AI_TRIGGER_TYPE it    = m_skill_data.ai_trigger_types[i];
                // NONE entries are skipped, so a skill whose entries are all NONE counts as having
                // no triggers.
                if( it == SKILL_AI_TRIGGER_TYPE.NONE ){ continue; }
                m_skill_ai_triggers.Add( it );
            }
        }

        //リストを作る
        m_current_triggers  = new List<SKILL_AI_TRIGGER_TYPE>{};
    }

    public void SetAIType( SKILL_AI_TYPE skill_ai_type )
    {
        m_skill_ai_type = skill_ai_type;
        // The enum value is used directly as the table index.
        m_skill_type_idx = (int)skill_ai_type;

        // Example: an enum value of 5 with the four-entry tables clamps the index to 3, which
        // gives probability 30 and wait 5. The warning reports the clamped index.
        if( m_skill_type_idx >= s_skill_prob.Length
        ||  m_skill_type_idx >= s_skill_wait_time.Length
        ||  s_skill_prob.Length != s_skill_wait_time.Length )
        {
            m_skill_type_idx = s_skill_prob.Length -1;
            BtlFunc.DEBUG_WARNING( "スキルAIタイプの指定がおかしい" + m_skill_type_idx );
            BtlFunc.DEBUG_BREAK();
        }
    }

    public void ExecSkillProbRand()
    {
        // Kept between calls and compared with s_skill_prob; for example, a roll of 49 passes
        // probability 50 but fails probability 30.
        m_skill_prob_rand = BtlFunc.BTL_RAND_I( m_owner.m_pl_idx, m_owner.m_index ) % 100;
    }

    //要望があったので即時実行型
    public void AddSkillAiTrigger( SKILL_AI_TRIGGER_TYPE trigger )
    {
        // Duplicate adds are ignored, so the list behaves as a set.
        if( m_current_triggers.Contains( trigger ) ){ return; }
        m_current_triggers.Add( trigger );
    }

    public void ClearSkillAiTrigger()
    {
        // Only this method and Reset empty the list; until one of them runs, a stored SKILL_ATKED
        // trigger keeps passing on every call.
        m_current_triggers.Clear();
    }

    //------------------------------
    private bool ExecCore()
    {
        if( m_owner == null ){ return false; }

        // A NONE type, missing attack data or missing skill data ends the check before the wait
        // timer changes.
        if( m_skill_ai_type == SKILL_AI_TYPE.NONE ){ return BtlDef.RET_NG; }
        if( m_attack_data == null ){ return BtlDef.RET_NG; }
        if( m_skill_data == null ){ return BtlDef.RET_NG; }

        // プレイヤーの時は自動再生中なら何もしない
        if( BtlFunc.IsPlayer( m_owner.m_pl_idx )
        &&  BtlMain.GetBtlMain().m_skill_manager.m_skill_auto_req ){ return false; }

        //--------------------------------
        m_attack_data   = m_owner.m_skill_controller.GetActiveSkillAttackData();

        //--------------------------------
        // AIタイプのチェック
        if( IsSkillAIReadyOK() == false ){ return false; }

        // プレイ状況のチェック
        if( IsSkillPlayOK() == false ){ return false; }

        // トリガーのチェック
        if( IsTriggerOK() == false ){ return false; }

        // スキル発動条件( 攻撃条件 )のチェック
        if( m_owner.IsSkillConditionOK() == false ){ return false; }

        // 範囲のチェック
        if( IsSkillTargetInArea( ref m_tgt_object_skill ) == false ){ return false; }

		// The gate runs first, so the timer advances or rolls even when a later check fails. When
		// the range test passes with no target for the ALL type, m_tgt_object_skill keeps its
		// previous value.
		return true;
    }

    //プレイヤー
    public void ExecPlayer()
    {
        // AI mode is switched off at the end of this method after ExecCore returns, whatever its
        // result, so the two calls stay paired.
        BtlFunc.BTL_RAND_AI_MODE_ON();

        //-------------------
        // チェック
        if( ExecCore() == true )
        {
            // プレイした
            if( BtlFunc.IsPlayer( m_owner.m_pl_idx ) )
            {
                // プレイヤー
                if( BtlMain.GetBtlMain().m_stop_mode == STOP_MODE.NO_STOP )
                {
                    // While m_skill_auto_req is set, ExecCore returns early for players, so this
                    // request also blocks further player AI firing until it is cleared elsewhere.
                    // It fires only when the battle stop mode is NO_STOP.
                    BtlMain.GetBtlMain().m_skill_manager.m_skill_auto_req  = true;
                    BtlMain.GetBtlMain().m_skill_manager.m_skill_play_ai   = true;
                    BtlUI.Instance.touchOperator.TapChara( m_owner, true );
                }
            }
        }

        BtlFunc.BTL_RAND_AI_MODE_OFF();
    }

    //エネミー
    public void ExecEnemy()
    {
        // Same bracketing as ExecPlayer.
        BtlFunc.BTL_RAND_AI_MODE_ON();

        //-------------------
        // チェック
        if( ExecCore() == true )
        {
            // プレイした
            if( !BtlFunc.IsPlayer( m_owner.m_pl_idx ) )
            {
                // エネミー
                m_owner.m_tgt_object_skill = m_tgt_object_skill;

                // For enemies the skill is requested directly, after handing over the target found
                // by the range test.
                m_owner.m_skill_controller.SetSkillReq( null );
            }
        }

        BtlFunc.BTL_RAND_AI_MODE_OFF();
    }

    /// <summary>
    /// Passes on either of two paths: a SKILL_ATKED trigger, which fires at once, or an expired
    /// wait followed by a successful probability roll.
    /// </summary>
    private bool IsSkillAIReadyOK()
    {
        //トリガー発動
        if( ContainsSkillAtkedTrigger() == true )
        {
            // The trigger path skips the roll but still restarts the wait.
            m_wait_time = s_skill_wait_time[m_skill_type_idx];
            return BtlDef.RET_OK;
        }

        // ★現在のAIの読みの時間を進めて
        if( m_wait_time < 0.0f )
        {
            // Example: with index 2, once the wait goes below zero it is refilled to 5 and the
            // roll must be below 50; a failed roll means waiting another 5 units of frame time.
            m_wait_time = s_skill_wait_time[m_skill_type_idx];

            //乱数値で直確率を出す
            int rand_value  = m_skill_prob_rand;

            // 成功していたら
            if( rand_value < s_skill_prob[m_skill_type_idx] )
            {
                return BtlDef.RET_OK;
            }
        }
        else{
            // Time is subtracted only on calls that do not roll.
            m_wait_time -= BtlFunc.GetFrameTime( false );
        }

        return BtlDef.RET_NG;
    }

    // プレイ状況のチェック
    private bool IsSkillPlayOK()
    {
        //スキルが準備できているか
        return m_owner.m_skill_controller.IsSkillReady();
    }

    //発動した
    private bool IsTriggerOK()
    {
        //トリガーが一つも書かれていないスキルはOK
        if( m_skill_ai_triggers.Count == 0 )
        {
            // A skill with no triggers passes this check every time.
            return BtlDef.RET_OK;
        }

        //数をだせ
        int count = m_skill_ai_triggers.Count;

        //数をなくなるまで回せ
        for( int i=0 ; i<count ; i++ )
        {
            //リストの中身
            if( IsTriggerOK( m_skill_ai_triggers[i] ) == BtlDef.RET_OK )
            {
                // One matching trigger is enough, so the list works as an OR.
                return BtlDef.RET_OK;
            }
        }

        //数をなくなるまで回した結果が
        //OKじゃなかったらダメです
        return BtlDef.RET_NG;
    }

    //発動した
    private bool IsTriggerOK( SKILL_AI_TRIGGER_TYPE type )
    {
        switch( type )
        {
            // Unknown types and NONE never pass.
            default:
            case SKILL_AI_TRIGGER_TYPE.NONE:
                return BtlDef.RET_NG;

            case SKILL_AI_TRIGGER_TYPE.PROVOKED:
                // Either kind of provoke status passes.
                if( m_owner.IsStatusChangeType(STATUS_CHANGE_TYPE.PROVOKE)
                ||  m_owner.IsStatusChangeType(STATUS_CHANGE_TYPE.FORCE_PROVOKE) )
                {
                    return BtlDef.RET_OK;
                }
                break;

            case SKILL_AI_TRIGGER_TYPE.TARGETED_MIKATA:
                // Passes when the owner's own player reports the owner among its attack targets.
                if( m_owner.m_my_player.ContainsAttackTargets( m_owner ) == true )
                {
                    return BtlDef.RET_OK;
                }
                break;

            case SKILL_AI_TRIGGER_TYPE.TARGETED_TEKI:
                // Passes when the opposing player reports the owner among its attack targets.
                if( m_owner.m_en_player.ContainsAttackTargets( m_owner ) == true )
                {
                    return BtlDef.RET_OK;
                }
                break;

            case SKILL_AI_TRIGGER_TYPE.SKILL_ATKED_MIKATA:
                // These two types pass only through triggers stored by AddSkillAiTrigger.
                if( m_current_triggers.Contains( type ) )
                {
                    return BtlDef.RET_OK;
                }
                break;

            case SKILL_AI_TRIGGER_TYPE.SKILL_ATKED_TEKI:
                if( m_current_triggers.Contains( type ) )
                {
                    return BtlDef.RET_OK;
                }
                break;
        }

        return BtlDef.RET_NG;
    }

    //スキルの発動条件スキルを受け取ったら
    private bool ContainsSkillAtkedTrigger()
    {
        // Readiness is checked here too, so the trigger path cannot restart the wait while the
        // skill is not ready.
        if( IsSkillPlayOK() == BtlDef.RET_NG ){ return BtlDef.RET_NG; }

        //数をだせ
        int count = m_skill_ai_triggers.Count;

        //数をなくなるまで回せ
        for( int i=0 ; i<count ; i++ )
        {
            //トリガーが敵からか味方からならば
            if( m_skill_ai_triggers[i] == SKILL_AI_TRIGGER_TYPE.SKILL_ATKED_TEKI
            ||  m_skill_ai_triggers[i] == SKILL_AI_TRIGGER_TYPE.SKILL_ATKED_MIKATA )
            {
                //トリガーを持っているなら
                if( m_current_triggers.Contains( m_skill_ai_triggers[i] ) == true )
                {
                    //発動させる
                    return BtlDef.RET_OK;
                }
            }
        }

        //数をなくなるまで回した結果が
        //OKじゃなかったらダメです
        return BtlDef.RET_NG;
    }

    //射程があるかどうか
    private bool IsSkillTargetInArea( ref BtlObject tgt_object_skill )
    {
        float range_radius;
        float range_h_min;
        float range_h_max;

        //発動ラインを調査する
        GetSkillTargetRange( out range_radius, out range_h_min, out range_h_max );

        //ターゲットを取得する
        BtlObject search_tgt    = GetSkillTarget( range_radius );

        // ターゲットがいなかったとき
        if( search_tgt == null )
        {
            // ステータス系のスキルの時
            if( m_skill_data.ai_target_type == SKILL_AI_TARGET_TYPE.ALL )
            {
                // Skills of type ALL may fire with no target found; m_tgt_object_skill is then
                // left unchanged.
                return BtlDef.RET_OK;
            }

            return BtlDef.RET_NG;
        }

        // Writing through the ref updates m_tgt_object_skill even if the distance test below
        // fails.
        tgt_object_skill    = search_tgt;

        //ターゲットが自分自身ならOKにする
        if( tgt_object_skill != null
        &&  tgt_object_skill == m_owner )
        {
            // A self target passes with no distance test.
            return BtlDef.RET_OK;
        }

		float radius    = search_tgt.GetRadius();
		range_radius    += radius;
		// The target's own radius extends the range, and squared values are compared so no square
		// root is needed. Example: range 3 plus radius 1 gives 16. For types left at
		// float.MaxValue, squaring gives positive infinity, so any finite distance passes.
		float range_r   = range_radius*range_radius;

        Vector3 tgt_pos = search_tgt.GetPosition();
        Vector3 my_pos  = m_owner.GetPosition();
        float   my_rotY = m_owner.GetRotY();

        //円形でターゲットの位置を作る
        bool skill_condition_ok     = m_owner.m_skill_controller.m_condition_ok[0];
        var ar_type                 = CharaSkillController.GetSkillAttackRangeType( m_skill_data, skill_condition_ok );
        // The circle's center depends on the attack range type, the attack data and the owner's
        // position and facing, not just on the owner's position.
        Vector3 pos                 = BtlObject.GetSkillAttackRangeCenterPos( search_tgt, ar_type, m_attack_data, my_pos, my_rotY );

        float   diffx   = tgt_pos.x - pos.x;
        float   diffz   = tgt_pos.z - pos.z;
        // Distance is measured in the XZ plane only.
        float   diff_r  = diffx*diffx + diffz*diffz;
        //発射ラインに入っているか半径で確認する
        if( diff_r < range_r )
        {
            // The test is strict, so a target exactly on the edge fails.
            return BtlDef.RET_OK;
        }

        return BtlDef.RET_NG;
    }

    // 射程の最大最小値を取得
    private void GetSkillTargetRange( out float range_radius, out float range_h_min, out float range_h_max )
    {
        // 初期化
        range_radius    = float.MaxValue;
        // These defaults remain for ALL and CANNON_TARGET types, which leaves the range unbounded.
        range_h_min     = -1000.0f;
        range_h_max     = 1000.0f;

        // ターゲット区分がヒット位置のとき
        if( m_skill_data.ai_target_type == SKILL_AI_TARGET_TYPE.HIT_RANGE
        ||  m_skill_data.ai_target_type == SKILL_AI_TARGET_TYPE.HIT_RANGE_MIKATA
        ||  m_skill_data.ai_target_type == SKILL_AI_TARGET_TYPE.HIT_RANGE_TEKI )
        {
            // ヒット位置の最大値を求める
            GetMaxHitRange( out range_radius, out range_h_min, out range_h_max, m_attack_data );
        }
        // ターゲット区分がアタック位置のとき
        else if( m_skill_data.ai_target_type == SKILL_AI_TARGET_TYPE.ATTACK_RANGE
        ||  m_skill_data.ai_target_type == SKILL_AI_TARGET_TYPE.ATTACK_RANGE_MIKATA
        ||  m_skill_data.ai_target_type == SKILL_AI_TARGET_TYPE.ATTACK_RANGE_TEKI )
        {
            // 飛行型の攻撃
            AttackFlyData   fly_data;
            // The fly data is needed only for the height range below.
            bool    fly_attack  = BtlObject.IsFlyAttack( out fly_data, m_attack_data );

            // 飛行型の攻撃はこの域ではAttackHitが正確には取れないので、ステータスにある射程を参照
            range_radius    = m_owner.GetAttackRange();

            // 高さをみる必用がある時
            if( fly_attack == BtlDef.RET_OK )
            {
                // 高さのデータを取得
                BtlObject.GetFlyRange( ref range_radius, ref range_h_min, ref range_h_max, fly_data );
            }

        }
    }

    // 策敵範囲から発動可能かどうかどうか
    private BtlObject GetSkillTarget( float max_range )
    {
        // Stays null if no branch runs or the cannon weapon is missing; the list is then stored as
        // null for non-players.
        BtlObject[]     tgt_list    = null;     //検索結果リスト
        BtlObject       tgt_object_skill    = null;

        // ターゲット区分がヒット判定・アタック判定に依存する種類だったら
        if( m_skill_data.ai_target_type == SKILL_AI_TARGET_TYPE.HIT_RANGE
        ||  m_skill_data.ai_target_type == SKILL_AI_TARGET_TYPE.ATTACK_RANGE
        ||  m_skill_data.ai_target_type == SKILL_AI_TARGET_TYPE.HIT_RANGE_MIKATA
        ||  m_skill_data.ai_target_type == SKILL_AI_TARGET_TYPE.HIT_RANGE_TEKI
        ||  m_skill_data.ai_target_type == SKILL_AI_TARGET_TYPE.ATTACK_RANGE_MIKATA
        ||  m_skill_data.ai_target_type == SKILL_AI_TARGET_TYPE.ATTACK_RANGE_TEKI )
        {
            //飛行タイプチェック
            bool        fly_attack  = BtlObject.IsFlyAttack( m_attack_data );

            Vector3     pos         = m_owner.GetPosition();
            float       rot_y       = m_owner.GetRotY();
            float       range       = max_range;

            //ターゲット検索用共通データ取得
            TargetGetData       data_get        = m_owner.GetTargetGetData( fly_attack );
            data_get.search_range_out           = range;
            // all_rot_y is set to true for this search.
            data_get.all_rot_y                  = true;

            //パッシブ条件フラグ
            bool                skill_condition_ok  = m_owner.m_skill_controller.m_condition_ok[0];
            //攻撃範囲
            SKILL_ATTACK_RANGE_TYPE ar_type         = CharaSkillController.GetSkillAttackRangeType( m_skill_data, skill_condition_ok );
            
            // The facing correction below runs only while this define-data flag is on.
            if( BaseDataManager.GetDefineData( DefineDataType.MODIFIED_MANTIS_NO_14128 ) == BtlDef.BTL_MODIFIED_MANTIS_FLG_ON )
            {
                float offset = 0f;
                bool correction_angle_flg = false;

                // A circle hit needs correction only when its first hit is offset. Example: off_x
                // -1.5 and off_z 0 give an offset of 1.5, so correction applies; a centered hit
                // gives 0 and does not.
                if( ar_type == SKILL_ATTACK_RANGE_TYPE.CIRCLE_HIT )
                {
                    if( m_attack_data.hit[0] != 0 )

                    {
                        var attack_hit_data = DataTableManager.GetData<AttackHitData>( m_attack_data.hit[0] );
                        offset = offset + BtlFunc.BtlAbsF( attack_hit_data.off_x );
                        offset = offset + BtlFunc.BtlAbsF( attack_hit_data.off_z );
                        
                        if( offset > 0 )
                        {
                            correction_angle_flg = true;
                        }
                    }
                }
                else if( ar_type == SKILL_ATTACK_RANGE_TYPE.LINE_HIT )
                {
                    // Line hits always get the facing correction.
                    correction_angle_flg = true;
                }
                
                if( correction_angle_flg )
                {
                    // A candidate search using the offset as its range, with the final flag set to
                    // true; its results are used only to choose a direction to face.
                    BtlObject[] dummy_tgt_list = m_owner.SearchAttackRangeBtlObject( ref tgt_object_skill, m_skill_data, data_get, m_attack_data, pos, rot_y, offset, skill_condition_ok, true );
                    float   minRangeR = float.MaxValue;
                    BtlObject tmpTgt = null;
                    for( int i = 0; i < dummy_tgt_list.Length; i++ )
                    {
			            if( dummy_tgt_list[i] == null ){ continue; }
			            if( dummy_tgt_list[i] == m_owner ){ continue; }
                        // The owner's current target wins outright; otherwise the nearest
                        // candidate by squared XZ distance is used.
                        if( dummy_tgt_list[i] == m_owner.m_tgt_object )
                        {
                            tmpTgt = m_owner.m_tgt_object;
                            break;
                        }

			            Vector3 tgtPos = dummy_tgt_list[i].GetPosition();
			            float   diffx  = tgtPos.x - pos.x;
			            float   diffz  = tgtPos.z - pos.z;
			            float   diff_r = diffx*diffx + diffz*diffz;
			            if( minRangeR > diff_r )
			            {
				            tmpTgt = dummy_tgt_list[i];
				            minRangeR = diff_r;
			            }
                    }

                    if( tmpTgt != null )
                    {
                        // The owner turns toward the chosen candidate, and the updated rot_y feeds
                        // the cursor-center calculation below.
                        rot_y = BtlFunc.CalcTargetAngleXZ( tmpTgt.GetPosition(), pos );
                        m_owner.SetRotY( rot_y );
                    }
                }
            }

            //発動位置を取得( 自分以外のターゲットがいる時はターゲットのにする )
            Vector3     cursor_pos    = BtlObject.GetSkillAttackRangeCenterPos( tgt_object_skill, ar_type, m_attack_data, pos, rot_y );

            // The cursor object is chosen around the computed center, falling back on the owner's
            // current target.
            tgt_object_skill    = m_owner.CalcAttackTargetCursorObject( m_attack_data, m_owner, cursor_pos, data_get, m_owner.m_tgt_object );

            //カーソル位置の対象が発生キャラのスキル対象と違うときは、スキル対象をnull
            if( CharaSkillController.CheckSkillTargetOK( m_attack_data, m_owner, tgt_object_skill ) == BtlDef.RET_NG )
            {
                // A cursor object the skill cannot target is discarded, though the candidate
                // search still runs.
                tgt_object_skill    = null;
            }

            //ターゲット候補取得
            tgt_list = m_owner.SearchAttackRangeBtlObject(
                                ref tgt_object_skill, m_skill_data, data_get,
                                m_attack_data,
                                cursor_pos,
                                m_owner.GetSkillRotY(),
                                max_range,

                                m_owner.m_skill_controller.m_condition_ok[0],
                                false    //飛行専用
                             );

            //ターゲット区分が、敵依存のスキルで
            if( m_skill_data.ai_target_type == SKILL_AI_TARGET_TYPE.HIT_RANGE_TEKI
            ||  m_skill_data.ai_target_type == SKILL_AI_TARGET_TYPE.ATTACK_RANGE_TEKI )
            {
                //攻撃対象に敵対象が含まれているならば
                if( CheckOutofRangeTargetEnemy( m_attack_data ) )
                {
                    //自陣営キャラを除去
                    CalcSkillTargetAiType( ref tgt_list, m_skill_data.ai_target_type );
                }
            }

            // Set each time this branch runs, whatever the search finds.
            m_recalc_time = RECALC_TIME;

            //自分に一番近いターゲットを選ぶ
            tgt_object_skill   = FindNearestSkillTarget( pos, tgt_list );
        }
        //ターゲット区分が、単体で決定するスキルの種類だったら
        else if( m_skill_data.ai_target_type == SKILL_AI_TARGET_TYPE.ALL )
        {

            //飛行タイプチェック
            bool        fly_attack  = BtlObject.IsFlyAttack( m_attack_data );

            Vector3     my_pos      = m_owner.GetPosition();
            float       range       = max_range;

            //ターゲット検索用共通データ取得
            TargetGetData       data_get    = m_owner.GetTargetGetData( fly_attack );
            data_get.search_range_out       = range;


            // The ALL type seeds the search with the owner's current target and searches around
            // the owner itself.
            tgt_object_skill    = m_owner.m_tgt_object;

            //ターゲット候補取得
            tgt_list = m_owner.SearchAttackRangeBtlObject(
                                ref tgt_object_skill, m_skill_data, data_get,
                                m_attack_data,
                                my_pos,
                                m_owner.GetSkillRotY(),
                                range,
                                m_owner.m_skill_controller.m_condition_ok[0],
                                false    //飛行専用
                             );

            //自分に一番近いターゲットを選ぶ
            tgt_object_skill    = FindNearestSkillTarget( my_pos, tgt_list );
        }
        // カノン砲
        else if( m_skill_data.ai_target_type == SKILL_AI_TARGET_TYPE.CANNON_TARGET )
        {
            // The cannon type searches from the ship object's position using the weapon's own
            // range, attack data and attack target.
            Ship    ship                    = BtlMain.GetBtlMain().GetShip( m_owner.m_pl_idx, m_owner.m_my_ship_idx );
            ShipObjectWeaponSkill weapon    = ship.GetShipObjectWeaponSkill( m_skill_data.ship_skill_attack_idx );

            // When no weapon matches the skill's index, the result is null and the list stays
            // null.
            if( weapon != null )
            {
                ShipObject  ship_object = weapon.m_ship_obj;

                Vector3     pos         = ship_object.GetPosition();
                float       range       = weapon.GetAttackRange();

                TargetGetData   data_get    = weapon.GetTargetGetData( false );
                data_get.search_range_out   = range;
                data_get.all_rot_y          = true;

                AttackData      attack_data = weapon.GetWeaponAttackData();

                tgt_object_skill    = m_owner.CalcAttackTargetCursorObject( attack_data, m_owner, pos, data_get, weapon.m_attack_target );

                //カーソル位置の対象が発生キャラのスキル対象と違うときは、スキル対象をnull
                if( CharaSkillController.CheckSkillTargetOK( attack_data, m_owner, tgt_object_skill ) == BtlDef.RET_NG )
                {
                    tgt_object_skill    = null;
                }

                //ターゲット候補取得
                tgt_list = ship_object.SearchAttackRangeBtlObject(
                                    ref tgt_object_skill, m_skill_data, data_get,
                                    attack_data,
                                    pos,
                                    ship_object.GetSkillRotY(),
                                    range,
                                    m_owner.m_skill_controller.m_condition_ok[0],
                                    false    //飛行専用
                                 );

                // Written here as well, as in the range-based branch.
                m_recalc_time = RECALC_TIME;

                //自分に一番近いターゲットを選ぶ
                tgt_object_skill    = FindNearestSkillTarget( pos, tgt_list );
            }
        }

        // Only the non-player side keeps the candidate list on the owner.
        if( BtlFunc.IsPlayer( m_owner.m_pl_idx ) == BtlDef.RET_NG )
        {
            //発動条件の候補リストを保存しておく
            m_owner.m_last_skill_targets    = tgt_list;
        }

        return tgt_object_skill;
    }

    private bool CheckOutofRangeTargetEnemy( AttackData attack_data )
    {
        for( int hit_id = 0; hit_id < BtlDef.ATTACK_HIT_ONE_MAX; hit_id++ )
        {
            if( attack_data.hit[hit_id] == 0 ){ continue; }

            // Returns true at the first hit whose target string contains "TEKI" and whose search
            // succeeds; empty hit slots are skipped.
            AttackHitData   hit_data    = DataTableManager.GetData<AttackHitData>( attack_data.hit[hit_id] );

            //ヒットアタック用ターゲット文字列
            string          tgt_str     = BtlFunc.GetHitTgtString( hit_data.hit_target );

            //ターゲットがヒット判定のキャラ区分に敵キャラを含んでいたら
            if( tgt_str.Contains( "TEKI" ) && BtlTargetSearch.SearchBtlObject(
                tgt_str, m_owner,
                attack_data.fly_hit,
                BtlObject.IsFlyAttack( attack_data ),
                hit_data.hit_param_1, hit_data.hit_param_2
                ) )
            {
                // 範囲外のターゲット敵対象発見
                return true;
            }
        }

        // No hit slot qualified, so same-side candidates are kept.
        return false;
    }

    private void CalcSkillTargetAiType( ref BtlObject[] tgt_list, SKILL_AI_TARGET_TYPE ai_target_type )
    {
        // Same-side entries are set to null in place rather than removed; FindNearestSkillTarget
        // skips nulls.
        for( int i = 0; i < tgt_list.Length; i++ )
        {
            if( tgt_list[i] == null ){ continue; }

            //ターゲット区分が敵依存の時で、自分の陣営キャラをターゲット候補にしていたら
            if( ai_target_type == SKILL_AI_TARGET_TYPE.ATTACK_RANGE_TEKI
            ||  ai_target_type == SKILL_AI_TARGET_TYPE.HIT_RANGE_TEKI )
            {
                // A candidate counts as same-side when its m_pl_idx equals the owner's.
                if( m_owner.m_pl_idx == tgt_list[i].m_pl_idx )
                {
                    // 除去
                    tgt_list[i] = null;
                }
            }
        }
    }

    //一番近いターゲットを探す
    private BtlObject FindNearestSkillTarget( Vector3 my_pos, BtlObject[] tgt_list )
    {
        BtlObject   tgt_object_skill    = null;

        // The comparison is strict, so ties keep the earlier entry; when all entries are null, the
        // result is null.
        float   min_range_r     = float.MaxValue;

        for( int i=0 ; i<tgt_list.Length ; i++ )
        {
            if( tgt_list[i] == null ){ continue; }

            // 距離
            Vector3 tgt_pos     = tgt_list[i].GetPosition();
            float   diffx       = tgt_pos.x - my_pos.x;
            float   diffz       = tgt_pos.z - my_pos.z;
            // Squared XZ distance from the given position, which is not always the owner's, as in
            // the cannon branch.
            float   diff_r      = diffx*diffx + diffz*diffz;

            //自分から近いものを選ぶ
            if( min_range_r > diff_r )
            {
                tgt_object_skill    = tgt_list[i];

                min_range_r         = diff_r;
            }
        }

        return tgt_object_skill;
    }

    // ヒットの最大値を求める
    // 第四引数から
    // 第一引数にヒットの半径の最も大きいものを入れる
    // 第二引数にヒットの高さの最小値を入れる
    // 第三引数にヒットの高さの最大値を入れる
    private void GetMaxHitRange( out float range_radius, out float range_h_min, out float range_h_max, AttackData attack_data )
    {
        // 初期化
        range_radius    = 0.0f;
        range_h_min     = 1000.0f;
        // The bounds start inverted so the first hit sets both. Example: hits with y_min 0 and -1
        // and y_max 2 and 5 give -1 to 5. With no hits the radius stays 0 and min 1000 stays above
        // max -1000.
        range_h_max     = -1000.0f;

        for( int i = 0; i < BtlDef.ATTACK_HIT_ONE_MAX; i++ )
        {
            //ヒットデータID
            if( attack_data.hit[i] == 0 ){ continue; }

            AttackHitData   hit_data    = DataTableManager.GetData<AttackHitData>( attack_data.hit[i] );

            // 半径を求める
            if( range_radius < hit_data.radius )
            {
                range_radius    = hit_data.radius;
            }

            // 高さの最小値を求める
            if( range_h_min > hit_data.y_min )
            {
                range_h_min     = hit_data.y_min;
            }

            // 高さの最大値を求める
            if( range_h_max < hit_data.y_max )
            {
                range_h_max     = hit_data.y_max;
            }
        }
    }

    /// <summary>
    /// Performs the same firing actions as ExecPlayer and ExecEnemy, choosing the branch by the
    /// owner's side.
    /// </summary>
    private void SetSkill()
    {
        // プレイヤーの時
        if( BtlFunc.IsPlayer( m_owner.m_pl_idx ) )
        {
            if( BtlMain.GetBtlMain().m_stop_mode == STOP_MODE.NO_STOP )
            {
                BtlMain.GetBtlMain().m_skill_manager.m_skill_auto_req  = true;
                BtlMain.GetBtlMain().m_skill_manager.m_skill_play_ai   = true;
                BtlUI.Instance.touchOperator.TapChara(m_owner, true);
            }
        }
        else{
            m_owner.m_tgt_object_skill = m_tgt_object_skill;

            m_owner.m_skill_controller.SetSkillReq( null );
        }
    }
}
