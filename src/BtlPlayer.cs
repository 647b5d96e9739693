/*
 * Manages one side of a battle: it builds that side's ships through a ShipManager, creates pooled,
 * inactive character objects for team members, runs the update entry points for ships and
 * characters, keeps timed side-wide status effects, and answers target searches over its
 * characters and ship objects. Load must run first, because it fills m_ship, m_soldier, m_hero,
 * m_crew, the status-change arrays and the work lists that later methods read. Init or Reset then
 * resets ships and characters, and BattleStart releases the AI that Init holds. During battle,
 * AddCharaJob reactivates an inactive pooled character with a matching unit id instead of creating
 * one. The search methods share two reusable work lists and return ToArray copies of them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LinqWrapper;

/// <summary>
/// One instance exists per side; the opposing side is looked up through BtlMain by m_index whenever
/// a character is created.
/// </summary>
public class BtlPlayer {

    /// <summary>
    /// Sized to m_soldier_count in Load and filled from index 0 with heroes only, in creation
    /// order; the slots past the last hero stay null, which is why loops over this array check for
    /// null.
    /// </summary>
    public CharaHero[] m_hero;
    /// <summary>
    /// Filled the same way as m_hero but with non-hero members, which Load creates only when
    /// BtlDef.TEST_CREW_ON is set.
    /// </summary>
    public CharaCrew[] m_crew;
    /// <summary>
    /// Filled from index 0 in creation order; a character's position here is the soldier index
    /// given to CreateChara and the column used in m_global_status_change_index.
    /// </summary>
    public CharaBase[] m_soldier;	//貨物出現時にも使うのでShip以外に定義.
    public Ship[] m_ship;
    public int m_index;                         // 0:自分 1:敵
    public AD_TYPE m_ad;                       // 攻守
    public BtlStartPlayerData m_start_data;     //load時に読み込む部分に関する情報
    /// <summary>
    /// Sum of GetTeamMemberTotal over all ships; it sizes m_soldier, m_hero, m_crew and each row of
    /// m_global_status_change_index, and bounds the loops over m_soldier.
    /// </summary>
    public int m_soldier_count;					//船上で作られるうつ将兵の総数
    // sln -> global -----------------

    public int[] m_global_status_change;       //[帆を無効にしろ,縄ばしごでのぼってくるキャラを消せ]
    /// <summary>
    /// Remaining time per slot, counted down by ExecGlobalStatusChange only when the effect's table
    /// time is nonzero.
    /// </summary>
    public float[] m_global_status_change_timer;
    /// <summary>
    /// For each slot and soldier index, the handle returned by SetStatusChange, handed back to
    /// EndStatusChange when that slot expires.
    /// </summary>
    public int[][] m_global_status_change_index;      //[帆を無効にしろ(船の数),キャラ(人数)]
    /// <summary>
    /// Init sets this to true and BattleStart sets it back to false.
    /// </summary>
    public bool m_ai_stop = false;                    // Ai止める
    public int m_mother_ship_index;                  // 敵ブロック登場順番(母船)
    public GameObject m_prefab_chara;
    /// <summary>
    /// Characters activated by AddCharaJob; Exec drops entries whose IsExist has turned false.
    /// </summary>
    public List<CharaBase> m_soldier_exist;
    /// <summary>
    /// Sized in Load to GetTotalBtlObjectCount, one entry per character slot and ship object.
    /// </summary>
    public BtlObject[] m_psv_tgt_obj_list;

    /// <summary>
    /// Reused buffers for search results; each search clears its list first, and callers receive a
    /// ToArray copy, so one call's result survives the next call.
    /// </summary>
    List<CharaBase> m_work_chara_list;
    List<ShipObject> m_work_shipobj_list;

    public ShipManager m_ship_manager;
    public BtlLineManager m_line_manager;
    /// <summary>
    /// Written by CalcConquestBattleSkillRatio, which Load calls only in conquest battles.
    /// </summary>
    public BtlConquestSkillCalcRate m_conquest_skill_rate;

    /// <summary>
    /// Stores only the side index; every other field is set by Load.
    /// </summary>
    public BtlPlayer( int idx ) {
        m_index = idx;
    }

    public void Load( BtlStartPlayerData start_data ) {
        // m_start_data must be stored first, because InitPos reads it when the line manager is
        // built further down.
        m_start_data = start_data;
        m_mother_ship_index = start_data.active_ship_idx;  // 母船の番号
        m_ad = start_data.hero_ad_type;

        // Created on every Load before the conquest rates are computed, so
        // CalcConquestBattleSkillRatio has an object to write into.
        m_conquest_skill_rate = new BtlConquestSkillCalcRate();

        if( BtlMain.GetBtlMain().IsConquestBattle() ) {
            CalcConquestBattleSkillRatio();
        }

        //----------------
        int sp_treasure_cnt = ( m_ad == AD_TYPE.DEFENSE ?  BtlMain.GetBtlMain().GetSPTreasureShipCount() : 0 );
        // The special treasure ship count comes from BtlMain only for the defending side; an
        // attacking side passes 0.
        m_ship_manager = new ShipManager( m_index, start_data.ship_atk );
        m_ship_manager.Load( start_data.ship_data, sp_treasure_cnt );

        // m_ship is the manager's ship array, which the rest of this class indexes directly by
        // ship index.
        m_ship = m_ship_manager.Ships;

        // The line manager is built from the start position and then gets sortie lines from the
        // ships, so m_ship has to be set before this.
        m_line_manager = new BtlLineManager( InitPos() );
        m_line_manager.CreateSortieLine( m_ship );

        string path = "Prefabs/CharaScript";
        // With "as GameObject", a missing or wrongly typed resource gives null; the creation block
        // below is then skipped while the arrays are still sized.
        m_prefab_chara = Resources.Load( path ) as GameObject;
        m_soldier_count = 0;

        // Members are counted before any creation so the arrays can be sized once; for example,
        // ships with 3 and 4 team members give 7.
        foreach( Ship ship in m_ship ) {
            m_soldier_count += ship.GetTeamMemberTotal();
        }

        m_soldier = new CharaBase[ m_soldier_count ];
        m_soldier_exist = new List<CharaBase>( m_soldier_count );
        
        m_hero = new CharaHero[ m_soldier_count ];
        m_crew = new CharaCrew[ m_soldier_count ];

        if( m_prefab_chara != null ) {
            int soldier_idx = 0;
            int hero_idx = 0;
            int crew_idx = 0;
            // Holds the soldier index of the last hero created, so each crew member created after
            // it is tied to that hero; it carries over across teams and ships, and a crew member
            // seen before any hero reaches DEBUG_BREAK with no hero set.
            int hero_idx_before = -1;

            foreach( Ship ship in m_ship ) {
                Team[] team = ship.GetTeam();
                if( team != null ) {
                    int team_length = team.Length;

                    for( int t=0;t<team_length;t++ ){
                        foreach( BtlUnitOneData one in team[t].Member ){
                            bool isHero = false;
                            // The hero is found by reference equality with the team's Hero entry.
                            if( one == team[t].Hero ) isHero = true;

                            // Unless TEST_CREW_ON is set, only heroes become characters;
                            // soldier_idx advances only for created characters, so they are packed
                            // from the front of m_soldier.
                            if (!BtlDef.TEST_CREW_ON && !isHero)
                                continue;

                            // Only heroes receive the team's user hero id; crew receive 0.
                            m_soldier[soldier_idx] = CreateChara( m_prefab_chara, one.id, ship.m_index, soldier_idx, t, isHero, 
						                                          isHero ? team[t].UserHeroId : 0, one.user_hero_data );

                            //--------------------
                            if( isHero == true ) {
                                m_hero[hero_idx] = m_soldier[soldier_idx] as CharaHero;
                                hero_idx ++;
                                hero_idx_before = soldier_idx;
                            }else{
                                m_crew[crew_idx] = m_soldier[soldier_idx] as CharaCrew;
                                crew_idx ++;

                                if( hero_idx_before != -1 ) {
                                    CharaCrew crew = m_soldier[soldier_idx] as CharaCrew;
                                    CharaHero hero = m_soldier[hero_idx_before] as CharaHero;

                                    if( crew != null && hero != null ) {
                                        crew.SetHero( hero );
                                    }
                                }else{
                                    BtlFunc.DEBUG_BREAK();
                                }
                            }

                            // Advanced after both hero and crew so each created character gets its
                            // own consecutive soldier index.
                            soldier_idx ++;
                        }
                    }
                }
            }
        }

        // global.slnで使っている部分
        m_global_status_change = new int[ BtlDef.STATUS_COUNT_MAX ];
        m_global_status_change_timer = new float[ BtlDef.STATUS_COUNT_MAX ];
        m_global_status_change_index = new int[ BtlDef.STATUS_COUNT_MAX ][];

        // Every slot starts free with a zero timer, and each slot gets one handle entry per
        // soldier index.
        for( int i=0;i<BtlDef.STATUS_COUNT_MAX;i++ ){
            m_global_status_change[ i ] = 0;
            m_global_status_change_timer[ i ] = 0;
            m_global_status_change_index[i] = new int[ m_soldier_count ];
        }


        //---------
        int all_obj_cnt = GetTotalBtlObjectCount();
        // Sized for every character slot plus every ship object on this side.
        m_psv_tgt_obj_list = new BtlObject[ all_obj_cnt ];

        // Listの初期容量
        int work_list_cnt = 0;
        // Capacity is the largest per-ship object count, because GetShipObjectAllInShip gathers
        // one ship at a time; ships with 5, 9 and 7 objects give 9, and GetShipObjectCore, which
        // gathers all ships, lets the list grow past it.
        for( int i=0;i<m_ship.Length;i++ ) {
            int obj_cnt = m_ship[i].GetShipObjectCount();
            if( obj_cnt > work_list_cnt ) {
                work_list_cnt = obj_cnt;
            }
        }

        m_work_shipobj_list = new List<ShipObject>( work_list_cnt );
        m_work_chara_list = new List<CharaBase>( m_soldier_count );
    }

    /// <summary>
    /// Counts the length of m_soldier, not only created characters, plus each ship's object count.
    /// </summary>
    public int GetTotalBtlObjectCount() {
        int cnt = 0;
        cnt += m_soldier.Length;

        for( int i=0;i<m_ship.Length;i++ ) {
            cnt += m_ship[i].GetShipObjectCount();
        }

        return cnt;
    }

    /// <summary>
    /// Instantiates the character prefab under the battle world, adds a CharaHero or CharaCrew
    /// component and loads it with this side and the opposing side; only heroes receive the team
    /// hero index, user hero id and server hero data.
    /// </summary>
    public CharaBase CreateChara( GameObject prefab_chara, int id, int ship_idx, int sol_idx, int team_hero_idx, 
		                          bool is_hero, long user_hero_id, SvUserHeroData sv_user_hero_data ) {

        CharaBase ret = null;

        GameObject chara_obj = SceneManager.Instantiate( prefab_chara ) as GameObject;
        chara_obj.transform.parent = BtlMain.GetBtlMain().m_btl_world.transform;

        BtlPlayer my_pl = this;
        BtlPlayer op_pl = BtlMain.GetBtlMain().GetOppositeBtlPlayer( m_index );
        //--------------------
        if( is_hero == true ) {
            var chara = chara_obj.AddComponent<CharaHero>();
            chara.Load( my_pl, op_pl, id, m_index, ship_idx, sol_idx, team_hero_idx, user_hero_id, sv_user_hero_data );
            ret = chara;
        }else{
            var chara = chara_obj.AddComponent<CharaCrew>();
            chara.Load( my_pl, op_pl, id, m_index, ship_idx, sol_idx );
            ret = chara;
        }

        // Returned inactive so it waits in the pool until AddCharaJob activates it.
        ret.gameObject.SetActive( false );

        return ret;
    }

    /// <summary>
    /// Multiplies together the rate rows of every matching conquest skill; for example, two ally
    /// skills with hp rates 1.2 and 1.5 give 1.8. MIKATA skills count only for the player side and
    /// TEKI skills only for the enemy side; other skill types and ids missing from the table leave
    /// the rates unchanged.
    /// </summary>
    void CalcConquestBattleSkillRatio() {
        List<BtlConquestSkillData> conquest_skill_list = BtlMain.GetBtlMain().m_start_data.conquest_rts_use_skill_list;

        float hp_r = 1.0f;
        float atk_r = 1.0f;
        float cannon_atk_r = 1.0f;
        float cannon_spd_r = 1.0f;
        float ship_hp_r = 1.0f;
        float ship_atk_r = 1.0f;

        for( int i=0; i<conquest_skill_list.Count; i++ ) {
            // The skill value is truncated to int to use as the key into
            // questBattleStatusRateList.
            int skill_value = (int)conquest_skill_list[i].skill_value;
            SvQuestBattleStatusRateData status_rate = null;

            switch( conquest_skill_list[i].skill_type ) {
            case CONQUEST_RAIDER_SKILL_TYPE.MIKATA_BATTLE_STATUS_RATE:
                if( BtlFunc.GetPlayerType( m_index ) != PLAYER_TYPE.PLAYER ) {
                    // This continue skips to the next skill, since the switch sits inside the for
                    // loop.
                    continue;
                }

                if( BaseDataManager.GetBaseData().questBattleStatusRateList.ContainsKey( skill_value ) ) {
                    status_rate = BaseDataManager.GetBaseData().questBattleStatusRateList[skill_value];
                }
                break;
            case CONQUEST_RAIDER_SKILL_TYPE.TEKI_BATTLE_STATUS_RATE:
                if( BtlFunc.GetPlayerType( m_index ) != PLAYER_TYPE.ENEMY ) {
                    continue;
                }

                if( BaseDataManager.GetBaseData().questBattleStatusRateList.ContainsKey( skill_value ) ) {
                    status_rate = BaseDataManager.GetBaseData().questBattleStatusRateList[skill_value];
                }
                break;
            default:
                break;
            }

            // status_rate stays null when the type did not match or the key was missing.
            if( status_rate != null ) {
                hp_r *= status_rate.hp_rate;
                atk_r *= status_rate.atk_rate;
                cannon_atk_r *= status_rate.cannon_atk_rate;
                cannon_spd_r *= status_rate.cannon_atk_speed_rate;
                ship_hp_r *= status_rate.ship_hp_rate;
                ship_atk_r *= status_rate.ship_atk_rate;
            }
        }

        // Written even when no skill matched, in which case every rate is 1.0.
        m_conquest_skill_rate.hp_rate   = hp_r;
        m_conquest_skill_rate.atk_rate  = atk_r;
        m_conquest_skill_rate.cannon_atk_rate   = cannon_atk_r;
        m_conquest_skill_rate.cannon_atk_speed_rate = cannon_spd_r;
        m_conquest_skill_rate.ship_hp_rate  = ship_hp_r;
        m_conquest_skill_rate.ship_atk_rate = ship_atk_r;
    }

    /// <summary>
    /// Resets the ship manager and each character, holds the AI, places characters through the ship
    /// manager, then sets weapon conditions; the AI stays held until BattleStart.
    /// </summary>
    public void Init() {
        m_ship_manager.Init();

        // 船をのぼっているキャラは、いない状態にしておきます
        for( int i=0;i<m_soldier_count;i++ ) {
            // Loops over m_soldier_count, so it relies on m_soldier having been filled by Load.
            m_soldier[i].Init();
        }

        //--------------
        m_ai_stop = true;

        SetChara();

        m_ship_manager.SetWeaponCondition();
    }

    /// <summary>
    /// Resets ship data and parameters ship by ship, resets characters and places them again;
    /// unlike Init it leaves m_ai_stop and weapon conditions as they are.
    /// </summary>
    public void Reset() {
        for( int i=0;i<m_ship.Length;i++ ) {
            m_ship[ i ].ResetData();
            m_ship[ i ].SetupParam();
        }

        // 船をのぼっているキャラは、いない状態にしておきます
        for( int i=0;i<m_soldier_count;i++ ) {
            m_soldier[i].Init();
        }

        SetChara();
    }

    /// <summary>
    /// Releases the hold set by Init and starts the ship manager's AI.
    /// </summary>
    public void BattleStart() {
        m_ai_stop = false;
        m_ship_manager.SetAiStart();
    }

    public void SetChara(){
        m_ship_manager.SetChara();
    }

    // キャラクターとかAiを動かす部分ここに
    public void Exec(){
        SetPosFromShipFormationCenter();

        BtlFunc.PROFILE_START( "SHIP", BtlFunc.PROFILE_LV_CATEGORY );
        m_ship_manager.Exec();
        BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_CATEGORY );

        BtlFunc.PROFILE_START( "CHARA", BtlFunc.PROFILE_LV_CATEGORY );
        CharaPathFinding.FrameStart();
        for( int i=0;i<m_soldier_count;i++ ){
            m_soldier[ i ].Exec();
        }
        BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_CATEGORY );


        BtlFunc.PROFILE_START( "CHARA REMOVE", BtlFunc.PROFILE_LV_CATEGORY );
        // Walks backwards so RemoveAt does not skip the element that shifts down into the removed
        // index.
        for( int i=m_soldier_exist.Count-1;0<=i;i-- ) {
            if( m_soldier_exist[ i ].IsExist() == false ) {
                m_soldier_exist.RemoveAt( i );
            }
        }
        BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_CATEGORY );


        // 呪い関連
        ExecGlobalStatusChange();
    }

    /// <summary>
    /// Runs the ship manager's auto update and then every character's ExecAuto.
    /// </summary>
    public void ExecAuto(){
        m_ship_manager.ExecAuto();

        for( int i=0;i<m_soldier_count;i++ ){
            m_soldier[ i ].ExecAuto();
        }
    }

    // Astarやらなんやら除外した
    public void LateExec(){
        // Runs every character's LateExec inside a profiler section.
        BtlFunc.PROFILE_START( "CHARA LATE", BtlFunc.PROFILE_LV_CATEGORY );
        for( int i=0;i<m_soldier_count;i++ ){
            m_soldier[ i ].LateExec();
        }
        BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_CATEGORY );
    }


    // spell.sln -> global and sp miss
    void ExecGlobalStatusChange(){
        //ステータス変更の制限時間付き(停止)呪い解除系の処理
        for( int i=0;i<m_global_status_change.Length;i++ ){
            // Only occupied slots are looked up; a table time of 0 skips the countdown, so such an
            // effect stays until its slot is cleared some other way.
            if( m_global_status_change[ i ] != 0 ){
                StatusChangeData data = DataTableManager.GetData<StatusChangeData>( m_global_status_change[ i ] );
                if( data.time != 0 ){ //0なら永続(代表キャラ死亡orゲーム終了した時点で解除)
                    // For example, with time 3 and a frame time of 0.5, the timer hits exactly 0
                    // after six updates, which is not below 0, so the effect ends on the seventh.
                    m_global_status_change_timer[ i ] -= BtlFunc.GetFrameTime();
                    if( m_global_status_change_timer[ i ] < 0 ){
                        m_global_status_change_timer[ i ]  = 0;
                        // The slot is freed before the effect is ended on the characters, so
                        // SetGlobalStatusChange can reuse it.
                        m_global_status_change[ i ] = 0;
                        int soldier_idx = 0;
                        // soldier_idx follows the array position so it matches the column where
                        // the handle was stored; only live soldiers get EndStatusChange.
                        foreach( CharaBase soldier in m_soldier ) {
                            if( soldier.IsLive() ) {
                                soldier.EndStatusChange( m_global_status_change_index[ i ][ soldier_idx ], false );
                            }
                            soldier_idx ++;
                        }
                    }
                }
            }
        }
    }

    // 代表キャラに影響を与える部分, 将来のスキルを集める部分か
    // 流れてきた値を使って, 全キャラクターに何かをやる処理
    // spell.sln -> SetGlobalStatusChange
    public void SetGlobalStatusChange( int st_id, BtlObject atk_obj ){
        // Takes the first free slot only; if all slots are taken the effect is not recorded. The
        // same id may occupy several slots, and GetGlobalStatusChangeVal then multiplies all of
        // them.
        for( int i=0;i<m_global_status_change.Length;i++ ){
            if( m_global_status_change[ i ]==0 ){
                StatusChangeData data = DataTableManager.GetData<StatusChangeData>( st_id );

                m_global_status_change[ i ] = st_id;
                // The timer starts at the table time, and ExecGlobalStatusChange counts it down
                // unless it is 0.
                m_global_status_change_timer[ i ] = data.time;  //0なら永続 (この処理で終了させない、やめ、の指示が来ないかぎり継続（代表キャラ死亡してないからなのかな？)
                // Only effects that target ALL_UNIT are pushed onto the current live soldiers. For
                // other target types the slot and timer are still recorded, and characters that
                // board later get the effect through AddGlobalStatusChange.
                if( data.st_tgt_type == STATUS_CHANGE_TARGET_TYPE.ALL_UNIT ){
                    int soldier_idx = 0;
                    foreach( CharaBase soldier in m_soldier ) {
                        if( soldier.IsLive() ) {
                            // Each live soldier's handle is stored under its array index so expiry
                            // can end exactly this application.
                            m_global_status_change_index[ i ][ soldier_idx ] = soldier.SetStatusChange( st_id, atk_obj, null );
                        }
                        soldier_idx ++;
                    }
                }
                // Stops after one slot so each call records the effect once.
                break;
            }
        }
    }

    /// <summary>
    /// Applies every occupied slot to a character that has just been activated, whatever the
    /// effect's target type, with no attacker object, and stores the handles in that character's
    /// column.
    /// </summary>
    void AddGlobalStatusChange( int soldier ) { // 途中乗船者
        for( int i=0;i<m_global_status_change.Length;i++ ){
            if( m_global_status_change[ i ] != 0 ){ // 壊れたら代表キャラが死んでる==急ぐ船
                m_global_status_change_index[ i ][ soldier ] = m_soldier[ soldier ].SetStatusChange( m_global_status_change[ i ], null, null );
            }
        }
    }

    /// <summary>
    /// Product of the table val for every slot holding this id; 1 when no slot holds it, and two
    /// slots with val 0.5 give 0.25.
    /// </summary>
    public float GetGlobalStatusChangeVal( int status_change ) {
        float rate = 1;
        for( int i=0;i<m_global_status_change.Length;i++ ){
            if( m_global_status_change[ i ]==status_change ){ // 壊れたら代表キャラが死んでる==急ぐ船
                StatusChangeData data = DataTableManager.GetData<StatusChangeData>( m_global_status_change[ i ] );
                rate *= data.val;
            }
        }
        return rate;
    }

    /// <summary>
    /// The ship's forward value is used directly as a character's starting y rotation.
    /// </summary>
    public float CalcCharaStartRot( Ship ship ) {
        return ship.GetForward();
    }

    /// <summary>
    /// Activates the first inactive pooled character whose unit id matches unit_data.id, sets it up
    /// at the given ship, mast and node, and registers it; it returns null when no such character
    /// is free. A ship_idx of -1 means the character is at sea, parented to the battle world with
    /// rotation 0.
    /// </summary>
    public CharaBase AddCharaJob(
		BtlUnitOneData unit_data,
		int ship_pl_idx, 
		int ship_idx, 
		int mast_idx, 
		int mast_yard_idx, 
		int node_idx, 
		Vector3 pos,
        MovePoint point=null,
        float add_pos_y=5.0f,
		Team team = null,
        int team_idx = -1,
        float remain_hp_rate = 1.0f,
        bool is_item_drop = false ) { 

        int idx = -1;
        // The first match in array order is taken, so with several free characters of one unit id
        // the lowest index is reused first.
        for( int i=0;i<m_soldier_count;i++ ){
            if( m_soldier[ i ].IsExist() == false &&
                m_soldier[ i ].m_unit_id == unit_data.id ) {

                idx = i;
                break;
            }
        }

        if( idx != -1 ) {
            CharaBaseSetupData data = new CharaBaseSetupData();
            data.ship_pl_idx = ship_pl_idx;
            data.ship_idx = ship_idx;
            data.pos = pos;
            // Only the setup position is raised; def_pos keeps the unraised value, so pos.y 2 with
            // the default 5 gives a setup y of 7 and a def_pos y of 2.
            data.pos.y += add_pos_y;
            // もし海だった場合は、, ship.m_node_play なので比較して後で代入する
            data.parent = ( ship_idx == -1 ) ? BtlMain.GetBtlMain().m_btl_world.transform : m_ship[ ship_idx ].GetMdlNode();
            data.def_pos = pos;
            data.mast_idx = mast_idx;
            data.mast_yard_idx = mast_yard_idx;
            data.node_idx = node_idx;
			data.team = team;
            data.team_idx = team_idx;
            data.remain_hp_rate = remain_hp_rate;
            data.unit_data = unit_data;
            data.rot_y = ( ship_idx == -1 ) ? 0 : CalcCharaStartRot( m_ship[ ship_idx] );
            data.item_drop = is_item_drop;
            // The object is activated before Setup runs on it.
            m_soldier[ idx ].gameObject.SetActive( true );
            m_soldier[ idx ].Setup( data );

            // The reserve move point is cleared every time, then copied from point when one is
            // given, so no point from an earlier life carries over.
            m_soldier[ idx ].m_move_controller.m_reserve_point.Init();

            if( point != null ) {
                m_soldier[ idx ].m_move_controller.m_reserve_point.Copy( point );
            }

            // Every side-wide effect already active is applied to the newcomer before it joins
            // m_soldier_exist.
            AddGlobalStatusChange( idx );
            m_soldier_exist.Add( m_soldier[ idx ] );

            return m_soldier[ idx ];
        }

        return null;
    }



    // killみたいな条件がなくていいかと。
    public CharaBase[] GetCharaObjectAllInShip( BtlObject my_obj,
                                                BTL_TGT_TYPE tgt_type,
                                                BTL_MOVE_TYPE atk_move_type,
                                                ATK_TYPE atk_type,
                                                OBJ_FIND_TYPE find_type,
                                                ColorTypeDef find_color_type,
                                                int assign_pl_idx,
		                                        int assign_ship_idx,
                                                int board_ship_pl_idx,
		                                        int board_ship_idx ) {
        // Keeps characters that pass the base target check, stand on board_ship_idx, and pass the
        // find-type, target-type and color checks, in m_soldier order.
        m_work_chara_list.Clear();
        foreach( CharaBase obj in m_soldier ) {
            if( BtlTargetSearch.CheckTargetBtlObject( obj, true ) == false ) {
                continue;
            }

            // タゲ情報が船番号が違っていたらおかしい。
            if( obj.m_ship_idx != board_ship_idx ){
                continue;
            }

            bool check = BtlTargetSearch.CheckFindType( find_type, obj.m_ship_pl_idx, obj.m_ship_idx, 
                                               assign_pl_idx, assign_ship_idx, board_ship_pl_idx, board_ship_idx );

            check &= obj.CheckTgtType( my_obj, tgt_type, atk_move_type, atk_type );

            check &= BtlTargetSearch.CheckColorType( find_color_type, obj );

            if( check == false ) {
                continue;
            }

            m_work_chara_list.Add( obj );
        }

        // A copy is returned because m_work_chara_list is cleared by the next call.
        return m_work_chara_list.ToArray();
    }
    

    /// <summary>
    /// Ship manager total plus each non-null character's max HP, truncated to int per character;
    /// inactive pooled characters are counted too.
    /// </summary>
    public int CalcMaxHP(){
        int cnt = m_ship_manager.CalcMaxHP();

        if( m_soldier != null ) {
            foreach( CharaBase chara in m_soldier ) {
                if( chara == null ) {
                    continue;
                }
                cnt += (int)chara.GetMaxHP();
            }
        }
        return cnt;
    }

	/// <summary>
	/// Same sum as CalcMaxHP but with current HP, truncated per character.
	/// </summary>
	public int CalcHP()
	{
		int cnt = m_ship_manager.CalcHP();

        if( m_soldier != null ) {
            foreach( CharaBase chara in m_soldier ) {
                if( chara == null ) {
                    continue;
                }
                cnt += (int)chara.GetHP();
            }
        }

		return cnt;
	}


    /// <summary>
    /// For each ship, its plunder gold and food (and 0 for CP) become the starting amount of every
    /// resource object on that ship of that type, and each object adds that amount to the total; a
    /// ship with plunder_gold 100 and two gold objects adds 200. Resource types other than GOLD,
    /// FOOD and CP stay 0.
    /// </summary>
    public int[] CalcMaxReource(){
        int resource_cnt = System.Enum.GetValues( typeof( RESOURCE_TYPE ) ).Length;
        int[] resources  = new int[ resource_cnt ];
        int[] base_resource = new int[ resource_cnt ];
        for( int i=0;i<m_ship.Length;i++ ){
            base_resource[ (int)RESOURCE_TYPE.GOLD ] = m_ship[i].m_ship_all_data.plunder_gold;
            base_resource[ (int)RESOURCE_TYPE.FOOD ] = m_ship[i].m_ship_all_data.plunder_food;
            base_resource[ (int)RESOURCE_TYPE.CP ] = 0;

            // Objects without a ShipObjectResource component give null from GetComponent and are
            // dropped by the Where.
            IEnumerable<ShipObjectResource> resource_list = m_ship[i].GetShipObject().Select( obj => obj.gameObject.GetComponent<ShipObjectResource>() ).Where( obj => obj != null );
            foreach( ShipObjectResource resource in resource_list ) {
                RESOURCE_TYPE type = resource.GetResourceType();
                resource.SetBeginingAmount( base_resource[ (int)type ] );
                resources[ (int)type ] += base_resource[ (int)type ];
            }
        }

        return resources;
    }

    // 疑似 Vector3.Distance( pos, ship.GetShipPosition() ) == min...だけど、
    // min は保持しておかないと結果が変わってしまう可能性がある
    // まわりを囲っている船＝＞(母船)が決まるので
    // 今は、最初の母船しか処理で使っていないみたい。
    public int GetNearestShipIndex( Vector3 pos ) {
        float min = float.MaxValue;
        int min_idx = -1;
        for( int i=0;i<m_ship.Length;i++ ){
            if( (m_ship[ i ] != null) && m_ship[ i ].IsLive() ) {
                Vector3 ship_pos = m_ship[ i ].GetShipPosition();
                float x = ship_pos.x - pos.x;
                float z = ship_pos.z - pos.z;
                float dist = x*x + z*z;
                if( dist < min ) {
                    min_idx = i;
                    min = dist;
                }
            }
        }

        return min_idx;
    }

    /// <summary>
    /// Reads the start data, so it is valid only after Load.
    /// </summary>
    public Vector3 InitPos() { // sln から流用
        return m_start_data.init_pos;
    }

    /// <summary>
    /// Reads the start data, so it is valid only after Load.
    /// </summary>
    public float InitDir() { // sln から流用
        return m_start_data.init_dir;
    }

    /// <summary>
    /// Starts the battle timer only when it has not started, so repeated calls change nothing.
    /// </summary>
    public void BattleStartMode(){
        BtlMain btlmain = BtlMain.GetBtlMain();

        if( btlmain.IsTimerStarted() == false ){

            btlmain.StartTimer();

            AttackRangePool.HideAttackRangeCircleAll();
            BtlUI.Instance.timeKeeper.SetBattleStart();
        }
    }

    public void AllAttack(){
            // Delegates to the ship manager.
            m_ship_manager.AllAttack();
    }

    // 自分から一番遠い船を取得する
    public Ship GetFarthestShip( Vector3 my_pos ) {
        return m_ship_manager.GetFarthestShip( my_pos );
    }

    // 自分から一番近い船を取得する
    public Ship GetNearestShip( Vector3 my_pos ) {
        return m_ship_manager.GetNearestShip( my_pos );
    }

    /// <summary>
    /// Written by SetPosFromShipFormationCenter: x holds the midpoint of live ships' x, y holds the
    /// midpoint of their z, and z holds InitPos().z.
    /// </summary>
    Vector3 m_ship_formation_center_pos = Vector3.zero;

    /// <summary>
    /// Takes the bounding box of live ships on the XZ plane; if no ship is live the stored center
    /// is left unchanged. Ships at x 10 and 30 and z -4 and 8 give (20, 2, InitPos().z).
    /// </summary>
    public void SetPosFromShipFormationCenter() {
        bool init = true;
        float ship_x_min = 0.0f;
        float ship_x_max = 0.0f;
        float ship_z_min = 0.0f;
        float ship_z_max = 0.0f;

        for( int i=0; i<m_ship.Length; i++ ) {
            Vector3 pos = m_ship[i].GetShipPosition();
            float pos_x = pos.x;
            float pos_z = pos.z;

            // Dead ships are skipped after their position is read, so they do not widen the box.
            if( m_ship[i].IsLive() == false ) {
                continue;
            }

            if( init == true ) {
                ship_x_min = pos_x;
                ship_x_max = pos_x;
                ship_z_min = pos_z;
                ship_z_max = pos_z;
                init = false;
            }else{
                if( ship_x_min > pos_x ) {
                    ship_x_min = pos_x;
                }
                if( ship_x_max < pos_x ) {
                    ship_x_max = pos_x;
                }
                if( ship_z_min > pos_z ) {
                    ship_z_min = pos_z;
                }
                if( ship_z_max < pos_z ) {
                    ship_z_max = pos_z;
                }
            }
        }

        if( init == false ) {
            float x = ( ship_x_min + ship_x_max ) / 2.0f;
            float y = ( ship_z_min + ship_z_max ) / 2.0f;
            // The vector is rebuilt only when the x or y midpoint has changed.
            if( (m_ship_formation_center_pos.x != x) || (m_ship_formation_center_pos.y != y) ) {
                m_ship_formation_center_pos = new Vector3( x, y, InitPos().z );
            }
        }
    }

    public Vector3 GetPosFromShipFormationCenter() {
        return m_ship_formation_center_pos;
    }




    /// <summary>
    /// Lets each hero add crew parameters to itself, then lets every ship object on every ship set
    /// its hero and crew parameters.
    /// </summary>
    public void SetHeroParam() {
        for( int i=0; i<m_hero.Length; i++ ) {
            if( m_hero[i] != null ) {
                m_hero[i].SetHeroParamAddCrewParam();
            }
        }

        for( int i=0; i<m_ship.Length; i++ ) {
            foreach( ShipObject obj in m_ship[i].GetShipObject() ) {
                obj.SetHeroCrewParam();
            }
        }
    }

    /// <summary>
    /// Sets all passive skills on each hero, then passive effects on the ship manager.
    /// </summary>
    public void SetPassiveSkill() {
        for( int i=0; i<m_hero.Length; i++ ) {
            if( m_hero[i] != null ) {
                m_hero[i].m_skill_controller.SetPassiveSkillAll();
            }
        }
        m_ship_manager.SetPassiveEffect();
    }

    /// <summary>
    /// Applies passive HP effects to heroes first, then to ships through the ship manager.
    /// </summary>
    public void ApplyPassiveEffect_HP(){
        for( int i=0;i<m_hero.Length;i++ ){
            if( m_hero[i] != null ) {
                m_hero[i].ApplyPassiveEffect_HP();
            }
        }
        m_ship_manager.ApplyPassiveEffect_HP();
    } //ApplyPassiveEffect_HP-

    public void ApplyExpeditionData(){
        // Delegates to the ship manager.
        m_ship_manager.ApplyExpeditionData();
    } //ApplyExpeditionData-

    /// <summary>
    /// Passes the own-ship-dead condition to every non-null hero, live or not.
    /// </summary>
    public void SetMyShipDeadCondition() {
        for( int i=0; i<m_hero.Length; i++ ) {
            if( m_hero[i] != null ) {
                m_hero[i].SetMyShipDeadCondition();
            }
        }
    }

    /// <summary>
    /// Only live heroes whose m_ship_idx matches ship_idx are switched to fighting.
    /// </summary>
    public void SetFightShip( int ship_idx ) {

        for( int i=0; i<m_hero.Length; i++ ) {
            if( m_hero[i] != null ) {
                if( m_hero[i].IsLive() && m_hero[i].m_ship_idx == ship_idx ) {
                    m_hero[i].SetFight();
                }
            }
        }
    }

    /// <summary>
    /// Only live heroes get the flag; dead ones keep their old auto mode.
    /// </summary>
    public void SetAutoMode( bool flag ) {
        for( int i=0; i<m_hero.Length; i++ ) {
            if( m_hero[i] != null ) {
                if( m_hero[i].IsLive() ) {
                    m_hero[i].SetAutoMode( flag );
                }
            }
        }
    }

    /// <summary>
    /// Scans only the objects of board_ship_idx, which must be a valid index into m_ship, using the
    /// same checks as GetCharaObjectAllInShip.
    /// </summary>
    public ShipObject[] GetShipObjectAllInShip( BtlObject my_obj,
                                            BTL_TGT_TYPE tgt_type,
                                            BTL_MOVE_TYPE atk_move_type,
                                            ATK_TYPE atk_type,
                                            OBJ_FIND_TYPE find_type,
                                            ColorTypeDef find_color_type,
                                            int assign_pl_idx,
		                                    int assign_ship_idx,
                                            int board_ship_pl_idx,
		                                    int board_ship_idx ) 
    {
        m_work_shipobj_list.Clear();

        foreach( ShipObject obj in m_ship[ board_ship_idx ].GetShipObject() ) {
            if( BtlTargetSearch.CheckTargetBtlObject( obj, true ) == false ) {
                continue;
            }

            // タゲ情報が船番号が違っていたらおかしい。
            if( obj.m_ship_idx != board_ship_idx ){
                continue;
            }

            bool check = BtlTargetSearch.CheckFindType( find_type, obj.m_ship_pl_idx, obj.m_ship_idx,
                                               assign_pl_idx, assign_ship_idx, board_ship_pl_idx, board_ship_idx );

            check &= obj.CheckTgtType( my_obj, tgt_type, atk_move_type, atk_type );

            check &= BtlTargetSearch.CheckColorType( find_color_type, obj );

            if( check == false ) {
                continue;
            }

            m_work_shipobj_list.Add( obj );
        }

        // A copy is returned because the shared work list is cleared by the next search.
        return m_work_shipobj_list.ToArray();
    }

    /// <summary>
    /// Gathers the objects of every ship into the work list and leaves selection to
    /// BtlTargetSearch.GetObjectCore; a result that is not a ShipObject becomes null through the
    /// cast.
    /// </summary>
    public ShipObject GetShipObjectCore( BtlObject my_obj, Vector3 pos, TargetGetData tgt_get_data ) {
        m_work_shipobj_list.Clear();

        for( int i=0; i<m_ship.Length; i++ ) {
            m_work_shipobj_list.AddRange( m_ship[i].GetShipObject() );
        }

        BtlObject[] obj_list = m_work_shipobj_list.ToArray();
        return BtlTargetSearch.GetObjectCore( obj_list, my_obj, pos, tgt_get_data ) as ShipObject;
    }

    public CharaBase GetCharaObjectCore( BtlObject my_obj, Vector3 pos, TargetGetData tgt_get_data ) {
        // m_soldier is passed directly as a BtlObject array, inactive pooled characters included.
        BtlObject[] obj_list = m_soldier;
        return BtlTargetSearch.GetObjectCore( obj_list, my_obj, pos, tgt_get_data ) as CharaBase;
    }


    /// <summary>
    /// Sets the range and angle fields of tgt_get_data to -1 and its rotation to 0, then searches
    /// ship objects and characters. If neither search finds anything it retries with target type
    /// ANY and search type NEAREST; of two results the nearer is returned, and an equal distance
    /// goes to the character.
    /// </summary>
    public BtlObject GetNearestBtlObjectMast( BtlObject my_obj, Vector3 pos, TargetGetData tgt_get_data, int mast_idx, int yard_idx ) {
        tgt_get_data.search_range_out = -1;
        tgt_get_data.search_range_in = -1;
        tgt_get_data.deg = -1;
        tgt_get_data.my_rot_y = 0;

        BtlObject ret_sobj = GetNearestShipObjectMast( my_obj, pos, tgt_get_data, mast_idx, yard_idx );
        BtlObject ret_cobj = GetNearestCharaObjectMast( my_obj, pos, tgt_get_data, mast_idx, yard_idx );

        // いなくて, ランダムな情報を処理したかったらここ
        if( ( ret_sobj == null ) && ( ret_cobj == null ) ) {
            tgt_get_data.tgt_type = BTL_TGT_TYPE.ANY;       // どこでもOK
            tgt_get_data.search_type = SEARCH_TYPE.NEAREST; // どこでもOK

            ret_sobj = GetNearestShipObjectMast( my_obj, pos, tgt_get_data, mast_idx, yard_idx );
            ret_cobj = GetNearestCharaObjectMast( my_obj, pos, tgt_get_data, mast_idx, yard_idx );
        }

        if( ret_sobj == null ) {
            return ret_cobj;
        }

        if( ret_cobj == null ) {
            return ret_sobj;
        }

        float sdist = BtlTargetSearch.DistanceSquareAddY( pos, ret_sobj.transform.position );
        float cdist = BtlTargetSearch.DistanceSquareAddY( pos, ret_cobj.transform.position );


        return ( sdist < cdist ) ? ret_sobj : ret_cobj;
    }

    /// <summary>
    /// For any attack type other than LONG, only objects on the searcher's board ship, mast index
    /// and yard index pass; LONG attacks skip that mast check. Among objects passing the find,
    /// target, color and range checks, the one with the smallest DistanceSquareAddY wins, or null
    /// when none pass.
    /// </summary>
    public ShipObject GetNearestShipObjectMast( BtlObject my_obj, Vector3 pos, TargetGetData tgt_get_data, int mast_idx, int yard_idx ) {
        float min = float.MaxValue;
        ShipObject min_obj = null;

        int ship_pl_idx = my_obj.m_ship_pl_idx;
        int ship_idx = my_obj.m_ship_idx;
        int pl_idx = my_obj.m_pl_idx;
        int my_ship_idx = my_obj.m_my_ship_idx;

        for( int i=0;i<m_ship.Length;i++ ){
            foreach( ShipObject obj in m_ship[ i ].GetShipObject() ) {
                if( BtlTargetSearch.CheckTargetBtlObject( obj, true ) == false ) {
                    continue;
                }

                // CheckMastObject compares against the board player and ship indices taken from
                // my_obj.
                if( tgt_get_data.atk_type != ATK_TYPE.LONG && CheckMastObject( obj, ship_pl_idx, ship_idx, mast_idx, yard_idx ) == false ) {
                    continue;
                }

                bool check = BtlTargetSearch.CheckFindType( tgt_get_data.find_type, obj.m_ship_pl_idx, obj.m_ship_idx,
                                                   pl_idx, my_ship_idx, ship_pl_idx, ship_idx );

                check &= obj.CheckTgtType( my_obj, tgt_get_data.tgt_type, tgt_get_data.atk_move_type, tgt_get_data.atk_type );

                check &= BtlTargetSearch.CheckColorType( tgt_get_data.find_color_type, obj );

                if( check == false ) {
                    continue;
                }

                if( BtlFunc.IsInsideOfRange( obj.GetPosition(), pos, tgt_get_data.search_range_out, tgt_get_data.search_range_in, tgt_get_data.search_h_max,
                                             tgt_get_data.search_h_min, tgt_get_data.deg, tgt_get_data.my_rot_y ) ) {

                    float dist = BtlTargetSearch.DistanceSquareAddY( pos, obj.transform.position );

                    if( dist < min ) {
                        min = dist;
                        min_obj = obj;
                    }
                }
            }
        }

        return min_obj;
    }

    /// <summary>
    /// Same search as GetNearestShipObjectMast, run over m_soldier instead of ship objects.
    /// </summary>
    public CharaBase GetNearestCharaObjectMast( BtlObject my_obj, Vector3 pos, TargetGetData tgt_get_data, int mast_idx, int yard_idx ) {
        float min = float.MaxValue;
        CharaBase min_obj = null;

        int ship_pl_idx = my_obj.m_ship_pl_idx;
        int ship_idx = my_obj.m_ship_idx;
        int pl_idx = my_obj.m_pl_idx;
        int my_ship_idx = my_obj.m_my_ship_idx;

        foreach( CharaBase obj in m_soldier ) {
            if( BtlTargetSearch.CheckTargetBtlObject( obj, true ) == false ) {
                continue;
            }

            if( tgt_get_data.atk_type != ATK_TYPE.LONG && CheckMastObject( obj, ship_pl_idx, ship_idx, mast_idx, yard_idx ) == false  ) {
                continue;
            }

            bool check = BtlTargetSearch.CheckFindType( tgt_get_data.find_type, obj.m_ship_pl_idx, obj.m_ship_idx,
                                               pl_idx, my_ship_idx, ship_pl_idx, ship_idx );

            check &= obj.CheckTgtType( my_obj, tgt_get_data.tgt_type, tgt_get_data.atk_move_type, tgt_get_data.atk_type );

            check &= BtlTargetSearch.CheckColorType( tgt_get_data.find_color_type, obj );

            if( check == false ) {
                continue;
            }

            if( BtlFunc.IsInsideOfRange( obj.GetPosition(), pos, tgt_get_data.search_range_out, tgt_get_data.search_range_in, tgt_get_data.search_h_max,
                                         tgt_get_data.search_h_min, tgt_get_data.deg, tgt_get_data.my_rot_y ) ) {

                float dist = BtlTargetSearch.DistanceSquareAddY( pos, obj.transform.position );

                if( dist < min ) {
                    min = dist;
                    min_obj = obj;
                }
            }
        }
        return min_obj;
    }

    // ロープに引っかかっている or 引っ掛かりに行くやつをチェック
    public static bool CheckMastTarget( BtlObject obj, int board_pl_idx, BTL_MOVE_TYPE atk_move_type, ATK_TYPE atk_type ) {
        if( obj.m_obj_mast_data.mast_state != MAST_STATE.NONE ) {
            if( BtlMain.GetBtlMain().GetPlayerAD( board_pl_idx ) == AD_TYPE.DEFENSE ) {
                // 船にいる防衛は近接で攻撃できない
                if( atk_type != ATK_TYPE.LONG ) {
                    return true;
                }
            }else{
                // 攻撃番はマストの上にいる飛行ユニット以外は攻撃できない
                if( atk_move_type != BTL_MOVE_TYPE.FLY ) {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// True only when the object is in a mast state and its board player, ship, mast and yard
    /// indices all match.
    /// </summary>
    public bool CheckMastObject( BtlObject obj, int board_ship_pl_idx, int board_ship_idx, int mast_idx, int yard_idx ) {
        if( obj.m_obj_mast_data.mast_state != MAST_STATE.NONE &&
            obj.m_ship_pl_idx == board_ship_pl_idx &&
            obj.m_ship_idx == board_ship_idx &&
            obj.m_obj_mast_data.mast_idx == mast_idx &&
            obj.m_obj_mast_data.yard_idx == yard_idx ) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns false as soon as any existing, live character in a mast state matches the mast and
    /// yard, or any live ship object of ship_idx does; characters are matched on mast and yard
    /// only, while ship objects are read from ship_idx alone.
    /// </summary>
    public bool CheckMastObjectAllDead( int ship_idx, int mast_idx, int yard_idx ) {
        for( int i=0;i<m_soldier_count;i++ ) {
            CharaBase chara = m_soldier[ i ];
            if( (chara != null) && chara.IsExist() && chara.IsLive() &&
                ( chara.m_obj_mast_data.mast_state != MAST_STATE.NONE ) &&
                chara.m_obj_mast_data.mast_idx == mast_idx &&
                chara.m_obj_mast_data.yard_idx == yard_idx ) {
                return false;
            }
        }
        int max_obj_cnt = m_ship[ ship_idx ].GetShipObjectCount();
        for( int i=0;i<max_obj_cnt;i++ ) {
            ShipObject obj = m_ship[ ship_idx ].GetShipObject()[ i ];
            // The bool conversion is Unity's object check, which is false for null and for
            // destroyed objects.
            if( (bool)obj ) {
                if( obj.IsLive() &&
                    ( obj.m_obj_mast_data.mast_state != MAST_STATE.NONE ) &&
                    obj.m_obj_mast_data.mast_idx == mast_idx &&
                    obj.m_obj_mast_data.yard_idx == yard_idx ) {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Among existing characters waiting on this ship and mast to go up to yard_idx, returns the
    /// index of the lowest numbered ticket, or -1 when none wait; with tickets 5, 2 and 2 the first
    /// character holding 2 is chosen.
    /// </summary>
    public int GetNearestNumberedTicketCharaIdx( int ship_idx, int mast_idx, int yard_idx ) {
        int idx = -1;
        int numbered_ticket = -1;
        for( int i=0;i<m_soldier_count;i++ ) {
            CharaBase chara = m_soldier[ i ];
            if( (chara != null) && chara.IsExist() &&
                chara.m_obj_mast_data.mast_state == MAST_STATE.WAIT &&
                chara.m_ship_idx == ship_idx &&
                chara.m_obj_mast_data.mast_idx == mast_idx &&
                chara.m_obj_mast_data.go_up_yard_idx == yard_idx ) {

                if( ( numbered_ticket == -1 ) || ( numbered_ticket > chara.m_obj_mast_data.numbered_ticket ) ) {
                    numbered_ticket = chara.m_obj_mast_data.numbered_ticket;
                    idx = i;
                }
            }
        }

        return idx;
    }

    /// <summary>
    /// Computed from the ship data in the start data, so it does not change as ships are damaged.
    /// </summary>
    public int GetFightingPower() {
        int power_sum = 0;
        for( int s=0; s<m_start_data.ship_data.Length; s++ ){
            power_sum += FightingPower.CalcFightingPowerShip( m_start_data.ship_data[s].ship_all_data );
        }
        return power_sum;
    }

    public bool IsPlayingIntro() {
        // True as soon as any ship is still playing its intro.
        foreach( Ship ship in m_ship ) {
            if( ship.IsPlayingIntro() == true ) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Ends the intro on every ship.
    /// </summary>
    public void EndIntro() {
        foreach( Ship ship in m_ship ) {
            ship.EndIntro();
        }
    }

    /// <summary>
    /// Null and dead ships are not counted.
    /// </summary>
    public int CalcLiveShipCount() {
        int cnt = 0;
        foreach( Ship ship in m_ship ) {
            if( (ship != null) && ship.IsLive() ) {
                cnt ++;
            }
        }

        return cnt;
    }

    /// <summary>
    /// Null slots at the end of m_hero and dead heroes are not counted.
    /// </summary>
    public int CalcLiveHeroCount() {
        int cnt = 0;
        foreach( CharaHero hero in m_hero ) {
            if( (hero != null) && hero.IsLive() ) {
                cnt ++;
            }
        }

        return cnt;
    }

    /// <summary>
    /// Applies chain recovery to each live character in m_soldier and to each live object on each
    /// live ship; HP is passed by ref so it is changed in place against max HP, and characters also
    /// charge active skill time.
    /// </summary>
    public void SetChainKaihuku() {
        foreach( CharaHero chara in m_soldier ) {
            if( (chara != null) && chara.IsLive() ) {
                chara.SetChainKaihuku( ref chara.m_param.hp, chara.m_param.max_hp, chara.m_cl_unit_type_data.dmg_y );
                chara.ChargeActiveSkillTimeWhenChain();
            }
        }

        foreach( Ship ship in m_ship ) {
            if( (ship != null) && ship.IsLive() ) {
                foreach( ShipObject obj in ship.GetShipObject() ) {
                    if( (obj != null) && obj.IsLive() ) {
                        obj.SetChainKaihuku( ref obj.m_param.hp, obj.m_param.max_hp, obj.m_cl_ship_obj_data.dmg_y );
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the live hero nearest to my_pos by squared 3D distance, or null when none is live.
    /// </summary>
    public CharaHero GetFrontLiveHero( Vector3 my_pos ) {
        CharaHero ret = null;
        float min_dist = float.MaxValue;
        foreach( CharaHero hero in m_hero ) {
            if( (hero != null) && hero.IsLive() ) {
                float dist = ( my_pos - hero.GetPosition() ).sqrMagnitude;
                if( dist < min_dist ) {
                    ret = hero;
                    min_dist = dist;
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// True when any live hero has btl_obj as its current target, or any live object on a live ship
    /// reports it among its attack targets.
    /// </summary>
    public bool ContainsAttackTargets( BtlObject btl_obj ) {
        for( int i = 0; i < m_hero.Length; i++ ) {
            CharaHero hero = m_hero[i];

            if( hero == null || hero.IsLive() == false ) {
                continue;
            }

            if( hero.m_tgt_object == btl_obj ) {
                return true;
            }
        }

        for( int i = 0; i < m_ship.Length; i++ ) {
            Ship ship = m_ship[i];

            if( ship.IsLive() == false ) {
                continue;
            }

            foreach( ShipObject obj in ship.GetShipObject() ) {
                if( obj.IsLive() == false ) {
                    continue;
                }

                if( obj.ContainsAtkTarget( btl_obj ) ) {
                    return true;
                }
            }
        }

        return false;
    }
}
