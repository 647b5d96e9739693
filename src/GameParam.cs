/*
 * Keeps the running state of one battle between two sides: life points per side, three countdown
 * timers, end and win flags, star flags, collected resources and items, and lists of defeated
 * ships and heroes. Set calls Init, binds life points to battle players 0 and 1, picks the time
 * limit and reapplies carried-over data. Exec is then called once per frame to tick the timers,
 * check the player wipe, mission failure, give-up on either side and the victory conditions, and
 * set m_is_end and m_is_win. ChangeHP and ChangeGotResourceAmount update state and raise the two
 * events. GetResult and CalcStarCount turn that state into a result, and the static
 * SetContinueData and IsContinueOK store or gate the data reused by a continued battle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameParam
{

    /// <summary>
    /// Thresholds that CalcQuestMedalCount checks in order; the first one the player's HP ratio
    /// reaches gives Length - i medals, so ratio 0.8 gives 3, 0.5 gives 2 and 0.1 gives 1.
    /// </summary>
    private static float[] QUEST_MEDAL_DAMAGE_RATE = new float[] { 0.7f, 0.2f, 0.0f };
    private const float QUEST_MEDAL_3_TIME_RATE = 0.66f;                           // 制限時間の何％のタイムスコアで３つ目のメダルがもらえるか
    private const float QUEST_MEDAL_2_TIME_RATE = 0.33f;                           // 制限時間の何％のタイムスコアで２つ目のメダルがもらえるか
    private const float GIVE_UP_ENEMY_END_TIME = 3.0f;

    /// <summary>
    /// ゲーム内で使うパラメータをまとめたクラス
    /// </summary>

    public int             m_star_count;         //獲得星の数を覚えておくようの変数

    /// <summary>
    /// One entry per player slot (BtlDef.PLAYER_MAX); index 0 feeds the quest medals and mission
    /// checks, and index 1 feeds the destruction ratio in GetResult.
    /// </summary>
    public ShipLifePoint[] m_ship_hps;
    /// <summary>
    /// Starts at m_time_limit in Set and is reduced in Exec only after m_is_timer_start is true;
    /// reaching zero ends the battle as a time-up.
    /// </summary>
    public float m_timer;           //残り時間
    public float m_wait_timer;      //残り時間表示待ちタイマー
    public bool  m_wait_timer_stop; //残り時間表示停止フラグ
    public float m_battle_wait_timer;      //戦闘開始前の待ちタイマー
    /// <summary>
    /// Advanced by BtlDef.TIME_SPEED on each ExecFrame call that is not in stop mode, so it counts
    /// scaled frames, not calls.
    /// </summary>
    public int   m_frame;
    /// <summary>
    /// Init clears it and Exec's battle countdown and end checks run only while it is true, so
    /// another caller must set it.
    /// </summary>
    public bool  m_is_timer_start;
    /// <summary>
    /// Once true, Exec skips the countdown block and the victory check; ExecFrame and the two wait
    /// timers keep running.
    /// </summary>
    public bool  m_is_end;
    public bool  m_is_win;
    /// <summary>
    /// Set on a time-up or a full player wipe, and checked together with m_is_end by
    /// IsGameEndMuteki.
    /// </summary>
    public bool  m_is_give_up_end;
    public bool  m_is_give_up_end_menu;
    public bool  m_is_timeup_end;
    public bool  m_clicked_btl_end_btn;
    /// <summary>
    /// Init sets this to true, so the display-wait countdown runs from the first Exec call.
    /// </summary>
    public bool  m_is_wait_timer_start;
    public bool  m_is_wait_end;
    /// <summary>
    /// Init sets this to false, so the pre-battle wait countdown stays idle until another caller
    /// starts it.
    /// </summary>
    public bool  m_is_battle_wait_timer_start;
    public bool  m_is_battle_wait_end;
    /// <summary>
    /// Bit flags rebuilt by ChangeStarGetState each time the HP of an enemy-side slot changes.
    /// </summary>
    public STAR_GET_STATE m_star_get_state;
    /// <summary>
    /// Set by DestroyMast and added as GET_FLAG the next time the star flags are rebuilt.
    /// </summary>
    public bool  m_destroy_main_ship_mast;
    /// <summary>
    /// While true, none of the three countdowns in Exec decreases.
    /// </summary>
    public bool  m_timer_infinity;

    /// <summary>
    /// One counter per RESOURCE_TYPE value, indexed by casting the enum; Set reallocates it for
    /// each battle.
    /// </summary>
    public int[] m_got_resource;

    public int   m_main_ship_idx;

    public float m_time_limit;

    /// <summary>
    /// Clamped by PlusItemCount to the drop manager's total, and overwritten with that total when
    /// the enemy gives up.
    /// </summary>
    public int m_got_item_count;
    public int m_sp_item_count;
    /// <summary>
    /// The four defeat lists form two parallel pairs; AddDefeatShip and AddDefeatHero append level
    /// and id together, so entry i of each pair describes the same unit.
    /// </summary>
    public List<int >   m_defeat_ship_lv;
    public List<long>   m_defeat_ship_id;
    public List<int >    m_defeat_hero_lv;
    public List<int >   m_defeat_hero_id;

    /// <summary>
    /// Sized to the player's ship count in Set and filled by SetAtkShipID; GetResult hands this
    /// same array reference to the result.
    /// </summary>
    private long[] m_user_ship_id;
    private float[] m_atk_pos_x;
    private float[] m_atk_pos_y;
    /// <summary>
    /// Latched once true, so CheckGiveUp stops testing and the give-up dialog opens a single time.
    /// </summary>
    private bool m_give_up;
    /// <summary>
    /// Besides the two give-up paths, the victory check also sets it when the conditions pass
    /// without a full enemy wipe.
    /// </summary>
    public bool m_give_up_enemy;

    /// <summary>
    /// Arguments are the player index, the resource type and the amount added.
    /// </summary>
    public event Action<int, RESOURCE_TYPE, int>    eventResGet; // add resource
    /// <summary>
    /// Raised by ChangeHP with the player type of the side whose HP changed.
    /// </summary>
    public event Action<PLAYER_TYPE>                eventHPChanged;

    /// <summary>    
    /// 初期化を行います
    /// </summary>
    public void Init()
    {
        // Reallocates the life points and defeat lists, so nothing from an earlier battle
        // survives; Set calls this first.
        m_ship_hps = new ShipLifePoint[BtlDef.PLAYER_MAX];
        for(int i=0;i<m_ship_hps.Length;i++)
        {
            m_ship_hps[i] = new ShipLifePoint();
        }
        m_defeat_ship_lv = new List<int>();
        m_defeat_ship_id = new List<long>();
        m_defeat_hero_lv = new List<int >();
        m_defeat_hero_id = new List<int >();

        m_timer                    = 0.0f;
        m_wait_timer               = 0.0f;
        m_battle_wait_timer        = 0.0f;
        m_is_timer_start           = false;
        m_timer_infinity           = false;
        m_frame                    = 0;
        m_is_end                   = false;
        m_is_give_up_end           = false;
        m_is_give_up_end_menu      = false;
        m_clicked_btl_end_btn      = false;
        m_is_wait_timer_start      = true;
        m_is_wait_end              = false;
        m_is_battle_wait_timer_start = false;
        m_is_battle_wait_end         = false;
        m_wait_timer_stop          = false;
        m_star_get_state           = STAR_GET_STATE.NONE;
        // m_star_count holds the flag count most recently announced by ChangeHP, which plays
        // sounds whenever the count of m_star_get_state moves away from it.
        m_star_count               = (int)m_star_get_state;
        m_destroy_main_ship_mast   = false;
        m_main_ship_idx = 0;
        m_give_up = false;
        m_give_up_enemy = false;
        m_is_timeup_end = false;
    }

    void OnDestroy()
    {
        // Drops every subscriber of both events.
        eventResGet = null;
        eventHPChanged = null;
    }

    /// <summary>
    /// 設定を行います
    /// </summary>
    public void Set(BATTLE_ID battle_id, int time_limit, BtlStartPlayerData start_data, BtlContinueData continue_data)
    {

        // Init runs first, so every flag it resets is cleared before the new battle's values are
        // written.
        this.Init();

        // The table row is read here, but its time is used only when battle_id is not zero.
        var data = DataTableManager.GetData<BattleData>((int)battle_id);

        BtlPlayer player;
        int pl_idx = 0;
        // ships is taken from player 0 before the variable is reused for player 1, so the id and
        // attack-position arrays are sized to the player's own fleet.
        player = BtlMain.GetBtlMain().GetBtlPlayer(pl_idx);
        m_ship_hps[pl_idx].Initialize(player);
        Ship[]  ships    = player.m_ship;
        player = BtlMain.GetBtlMain().GetBtlPlayer(1);
        pl_idx = 1;
        m_ship_hps[pl_idx].Initialize(player);

        // A zero battle_id takes the time_limit argument instead of the table; for example,
        // battle_id 0 with time_limit 120 starts m_timer at 120.
        if(battle_id != 0)
        {
            m_time_limit     = data.time;
        }
        else
        {
            m_time_limit     = time_limit;
        }
        m_timer          = m_time_limit;
        m_wait_timer     = this.GetWaitModeTime();
        m_battle_wait_timer = this.GetBattleWaitModeTime();

        // The resource array gets one slot per enum value, matching the (int)type index used in
        // ChangeGotResourceAmount.
        var rsc = Enum.GetValues(typeof(RESOURCE_TYPE));
        m_got_resource  = new int[rsc.Length];
        
        int ships_len = ships.Length;
        m_user_ship_id  = new long[ships_len];
        m_atk_pos_x     = new float[ships_len];
        m_atk_pos_y     = new float[ships_len];

        // Has to run after m_user_ship_id is allocated above, since it writes one id per ship into
        // that array.
        SetAtkShipID(ships);

        m_got_item_count = 0;
        m_sp_item_count  = 0;

        // Runs last so that carried-over item counts replace the zeros just set and the earlier
        // defeats are appended to the freshly emptied lists.
        this.SetContinueData(continue_data);
    }
    private float GetBattleWaitModeTime()
    {
        // Non-chain battles and round 0 of a chain use the base wait; later chain rounds use
        // BTL_WAIT_MODE_TIME_CHAIN. The start data is read only when IsChainBattle is true.
        var ret = BtlDef.BTL_BATTLE_WAIT_MODE_TIME;
        if(BtlMain.GetBtlMain().IsChainBattle() && GameWork.s_btl_start_data.round>0)
        {
            ret = BtlDef.BTL_WAIT_MODE_TIME_CHAIN;
        }

        return ret;
    }
    private float GetWaitModeTime()
    {
        // The round is read from the start data only when IsGABattle is true, thanks to the
        // short-circuit &&.
        float ret = BtlDef.BTL_WAIT_MODE_TIME;
        if (BtlMain.GetBtlMain().IsGABattle() && GameWork.s_btl_start_data.round != 0)
        {
            //２ラウンド目以降はGA開始演出の待ち時間が短くなる
            ret = BtlDef.BTL_WAIT_MODE_TIME_GA;
        }
        else
        {
            ret = BtlDef.BTL_WAIT_MODE_TIME;
        }
        return ret;
    }

    /// <summary>
    /// コンティニュー用のデータを個々に設定
    /// </summary>
    public void SetContinueData(BtlContinueData continue_data)
    {
        // A null argument leaves the counts and lists exactly as Set left them.
        if (continue_data == null)
        {
            return;
        }
        // Counts are overwritten while the defeat lists are appended, so their entries follow
        // whatever Init left in them.
        this.m_got_item_count  = continue_data.got_item_count;
        this.m_sp_item_count   = continue_data.sp_item_count;
        this.m_defeat_ship_lv.AddRange(continue_data.defeat_ship_lv);
        this.m_defeat_ship_id.AddRange(continue_data.defeat_ship_id);
        this.m_defeat_hero_lv.AddRange(continue_data.defeat_hero_lv);
        this.m_defeat_hero_id.AddRange(continue_data.defeat_hero_id);
    }

    /// <summary>
    /// 実行を行います
    /// </summary>
    public void Exec()
    {
        // The battle countdown and end checks run only between the timer start and the battle end.
        if( m_is_timer_start && m_is_end==false )
        {
            // The branch that ends the battle fires one frame after the timer crosses zero; with
            // 0.01 left and a 0.016 frame time, m_timer becomes -0.006 and is clamped to 0 on the
            // next call.
            if (m_timer > 0.0f)
            {
                //残り時間無限でない場合
                if (this.m_timer_infinity == false)
                {
                    m_timer -= BtlFunc.GetFrameTime();
                }
            }
            else
            {
                // A time-up sets both end flags as well as m_is_timeup_end, which is what tells it
                // apart from a wipe; m_is_win is left unchanged.
                m_timer = 0.0f;
                this.m_is_give_up_end = true;
                this.m_is_end = true;
                this.m_is_timeup_end = true;
            }

            //プレイヤーの全員死亡チェック
            if ( this.CheckPlayerDead() )
            {
                // A full player wipe ends the battle in the same way as a time-up but leaves
                // m_is_timeup_end false.
                m_is_give_up_end = true;
                m_is_end = true;
            }

            //依頼ミッション失敗チェック
            if ( this.CheckMissionFailed() )
            {
                // Setting m_is_end here keeps this block from running again on later frames, so
                // the failure dialog opens once.
                m_is_end = true;
                this.OpenMissionFailedDialg();
            }

            //相手の撤退までをチェック
            this.CheckGiveUp();
            // Both give-up checks test m_is_end themselves, so they do nothing when an earlier
            // check already ended the battle this frame.
            this.CheckGiveUpEnemy();

            // Reached only in the frame in which this block set m_is_end; ends that come from the
            // victory check below do not pass through here.
            if ( m_is_end && !TestDefine.TEST_MODE ){
                BtlUI.Instance.SetBtlEndButtonState(false);
            }
        }

        // The display-wait countdown also pauses during a tutorial or while m_wait_timer_stop is
        // set, and sets m_is_wait_end once it reaches zero.
        if (m_is_wait_timer_start && m_is_wait_end == false)
        {
            if (m_wait_timer > 0.0f)
            {
                //残り時間無限でない場合
                if (this.m_timer_infinity == false)
                {
                    //m_missionタブを開いている場合は止める
                    //OR
                    //チュートリアルなら止める
                    if (TutorialManager.IsTutorial == false)
                    {
                        if (m_wait_timer_stop == false)
                        {
                            m_wait_timer -= BtlFunc.GetFrameTime();
                        }
                    }
                }
            }
            else
            {
                this.m_wait_timer = 0.0f;
                this.m_is_wait_end = true;
            }
        }
        // Unlike the display wait, this countdown ignores m_wait_timer_stop and pauses only for
        // infinite time or a tutorial.
        if (m_is_battle_wait_timer_start && m_is_battle_wait_end == false)
        {
            if (this.m_battle_wait_timer > 0.0f)
            {
                //残り時間無限でない場合
                if (this.m_timer_infinity == false)
                {
                    if (TutorialManager.IsTutorial == false)
                    {
                        this.m_battle_wait_timer -= BtlFunc.GetFrameTime();
                    }
                }
            }
            else
            {
                m_battle_wait_timer = 0.0f;
                this.m_is_battle_wait_end = true;
            }
        }
        // The victory check runs every frame until the battle has ended, even before the timer
        // starts.
        bool give_up_enemy = false;
        // give_up_enemy comes back true when the conditions pass while enemies are still alive;
        // the win is then handled as an enemy retreat, and SetGiveupEnemy grants the full rewards.
        if( !m_is_end && CheckVictoryCondition(ref give_up_enemy) )
        {
            m_is_win = true;
            m_is_end = true;
            if (give_up_enemy)
            {
                this.m_give_up_enemy = true;
                this.SetGiveupEnemy();
            }
        }

        // Called on every Exec, so the frame count keeps advancing after the battle ends unless
        // stop mode is active.
        ExecFrame();
    }

    public void ExecFrame()
    {
        //戦闘一時停止
        if ( BtlMain.GetBtlMain().m_stop_mode != STOP_MODE.STOP )
        {
            // Frames stop counting only while m_stop_mode is STOP.
            m_frame += BtlDef.TIME_SPEED;
        }
    }
    public void ChangeHP( int pl_idx,int add )
    {
        // add may be negative for damage or positive for healing; the ratio is read after the
        // change.
        this.m_ship_hps[pl_idx].Add( add );
        float ratio = this.m_ship_hps[pl_idx].GetRatio();

        if ( BtlFunc.IsEnemy(pl_idx) )
        {
            // Only enemy-side changes rebuild the star flags, using that side's new ratio and the
            // mast flag.
            ChangeStarGetState( ref m_star_get_state,
                                ratio,
                                m_destroy_main_ship_mast );
        }
        if( ratio <= 0.0f ){
            SeManager.PlaySE("BTL_25");
            SeManager.PlaySE("BTL_24");
        }
        // Sounds play when the flag count changes; for example, enemy HP dropping to 0.4 with the
        // mast intact gives HP_HALF, a count of 1, plays BTL_24 and BTL_25 and stores 1.
        if( (m_star_count != BitEnumExtension.BitEnum.GetEnumFlagCount(m_star_get_state)) )
        {
            if( ratio <= 0.5f ){
                SeManager.PlaySE("BTL_24");
            }
            SeManager.PlaySE("BTL_25");
            m_star_count = BitEnumExtension.BitEnum.GetEnumFlagCount(m_star_get_state);
        }
        // The event is raised after the sounds, with the player type mapped from pl_idx.
        if ( eventHPChanged != null){
            eventHPChanged.Invoke(BtlFunc.GetPlayerType(pl_idx));
        }
    }
    
    public void ChangeStarGetState( ref STAR_GET_STATE state,float rate,bool destroy_mast )
    {
        // Zero or less means full destruction and sets MAX; otherwise the flags are rebuilt from
        // NONE, so HP_HALF is lost again if healing lifts the ratio above 0.5.
        if ( rate <= 0.0f )
        {
            state         = STAR_GET_STATE.MAX;
        }else{
            state = STAR_GET_STATE.NONE;
            // At exactly 0.5 the flag is set; with the mast destroyed too, the result is HP_HALF |
            // GET_FLAG.
            if ( rate <= 0.5f )
            {
                state |= STAR_GET_STATE.HP_HALF;
            }

            if( destroy_mast )
            {
                state |= STAR_GET_STATE.GET_FLAG;
            }
        }
    }

    public void ChangeGotResourceAmount(int playerIdx, RESOURCE_TYPE type , int addValue )
    {
        // Amounts credited to a player-side index are ignored; only other indices add to the
        // totals and raise the event.
        if ( BtlFunc.IsPlayer(playerIdx) ) return;

        m_got_resource[(int)type] += addValue;
        if ( eventResGet != null )
        {
            eventResGet.Invoke(playerIdx, type, addValue);
        }
    }
    
    public GameResultData GetResult()
    {
        GameResultData ret = new GameResultData();

        // Destruction is the share of slot 1's HP that is gone; a remaining ratio of 0.25 reports
        // 0.75.
        ret.m_destruction_rario = 1.0f - this.m_ship_hps[1].GetRatio();
        ret.m_got_star_count  = this.CalcStarCount();
        // Array fields are assigned by reference, so the result shares these arrays with this
        // object.
        ret.m_user_ship_id    = this.m_user_ship_id;
        ret.m_atk_pos_x       = this.m_atk_pos_x;
        ret.m_atk_pos_y       = this.m_atk_pos_y;
        ret.m_got_item_count  = this.m_got_item_count;
        ret.m_sp_item_count   = this.m_sp_item_count;

        // Array.CopyTo needs ret.m_got_resouce to be allocated with at least as many entries as
        // m_got_resource, or it throws.
        m_got_resource.CopyTo( ret.m_got_resouce,0 );

        return ret;
    }

    public void DestroyMast( int pl_idx )
    {
        // The mast flag is shared by all slots; calling ChangeHP with 0 rebuilds the stars, plays
        // the sounds and raises the event without changing HP.
        m_destroy_main_ship_mast = true;
        ChangeHP(pl_idx,0);
    }

    public int GetFrame(){  return m_frame;   }

    public void SetAtkShipID(  Ship[] ships )
    {
        // Writes one key per ship, relying on the array being sized to ships.Length as Set does.
        for( int i = 0;i < ships.Length;i++ )
        {
            m_user_ship_id[i] = ships[i].m_ship_all_data.key;
        }
    }

    private void OpenMissionFailedDialg()
    {
        // Clear time is the quest limit minus the remaining time; a 180 limit with 45 left gives
        // 135, the same value CheckMissionFailed uses.
        SvQuestData quest_data = QuestUtil.GetLastBaseQuest();
        BtlPlayer btl_player = BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.PLAYER);

        float hp = this.m_ship_hps[ 0 ].GetRatio();
        float clear_time = quest_data.time_limit - this.m_timer;

        BtlUI.Instance.OpenMissionFailedDialog( quest_data.id, btl_player.m_hero, btl_player.m_ship, clear_time, hp );
    }

    private void CheckGiveUp()
    {
        // Tests only until the battle ends or the player side has given up; in test mode the latch
        // is set but the dialog is skipped, and the battle is not ended here.
        if ( !this.m_is_end && !this.m_give_up)
        {
            this.m_give_up = this.IsGiveUp(PLAYER_TYPE.PLAYER);
            if (this.m_give_up)
            {
                if ( TestDefine.TEST_MODE ){
                    return;
                }
                BtlUI.Instance.OpenGiveUpDialog();
            }
        }
    }

    private void CheckGiveUpEnemy()
    {
        // Enemy give-up is considered only for battles that IsGiveupMatch allows.
        bool isGiveupMatch = this.IsGiveupMatch();
        if (!isGiveupMatch) return;

        if (!this.m_is_end && !this.m_give_up_enemy)
        {
            this.m_give_up_enemy = this.IsGiveUp(PLAYER_TYPE.ENEMY);
            if (this.m_give_up_enemy)
            {
                // The battle ends as a win even in test mode, where the reward step below is
                // skipped.
                this.m_is_end    = true;
                this.m_is_win    = true;
                if ( TestDefine.TEST_MODE ){
                    return;
                }
                
                // 同時母艦破壊になっているケースを除外する
                if (!this.CheckVictoryConditionAllDead(PLAYER_TYPE.ENEMY) )
                {
                    // Rewards for a retreat are granted only when the enemy is not also fully
                    // wiped out.
                    this.SetGiveupEnemy();
                }
                else
                {
                    //同時破壊だったら自動経験値処理や討伐数カウントをしない
                    this.m_give_up_enemy = false;
                }
            }
        }
    }

    public bool IsMissionBattle()
    {
        // Any quest with mission data registered under its id counts as a mission battle.
        SvQuestData quest_data = QuestUtil.GetLastBaseQuest();
        if (quest_data == null) return false;

        SvBattleMissionData battle_mission_data = QuestUtil.GetQuestMissionData(quest_data.id);
        return battle_mission_data != null;
    }

    private void SetMissionClear()
    {
        BtlUI.Instance.SetMissionClear();
        SetResouceAndItemAllGet();
        SeManager.PlaySE("BTL_25");
    }

    private void SetGiveupEnemy()
    {
        // ミッションの場合はミッションクリアの状態にする
        if (this.IsMissionBattle())
        {
            this.SetMissionClear();
            return;
        }

        BtlUI.Instance.SetGiveupEnemy();

        SetResouceAndItemAllGet();

        SeManager.PlaySE("BTL_25");
    }

    private bool IsGiveupMatch()
    {
        // PvP and GA battles never allow an enemy give-up; otherwise the last base quest must
        // exist and have enemy_giveup equal to 1.
        if (BtlMain.GetBtlMain().IsPvPBattle()) return false;
        if (BtlMain.GetBtlMain().IsGABattle()) return false;
        if (QuestUtil.GetLastBaseQuest() == null) return false;
        return QuestUtil.GetLastBaseQuest().enemy_giveup == 1;
    }

    private void SetResouceAndItemAllGet()
    {
        // Battle player 1 is treated as the retreating side whose remaining loot is granted.
        BtlPlayer btlPlayer = BtlMain.GetBtlMain().GetBtlPlayer(1);
        
        // Only the first two resource slots are raised to the enemy's maximum; any other slots
        // keep their counts.
        int[] max_resource = btlPlayer.CalcMaxReource();
        m_got_resource[0] = max_resource[0];
        m_got_resource[1] = max_resource[1];

        BtlItemGetPlayManager dropMgr = BtlMain.GetBtlMain().m_sprite_manager.m_drop_item_play_mgr;
        // Item counts jump to the drop manager's totals, as if every drop had been picked up.
        m_got_item_count = dropMgr.m_total_item_count;
        m_sp_item_count = dropMgr.m_total_sp_item_count;

        // Each living enemy ship is marked as retreating and, unless it is an SP treasure ship,
        // recorded as defeated; ships already dead are skipped.
        foreach( Ship ship in btlPlayer.m_ship )
        {
            if ( ship == null ){
                continue;
            }
            if ( !ship.IsLive() ){
                continue;
            }
            ship.SetEnemyGiveup();
            if ( !ship.IsSPTreasureShip() ){
                this.AddDefeatShip(ship.m_ship_id, ship.m_level);
            }
        }

        // Each living enemy hero is recorded as defeated with its unit level.
        foreach( CharaHero hero in btlPlayer.m_hero )
        {
            if ( hero == null ){
                continue;
            }
            if( !hero.IsLive() ){
                continue;
            }
            this.AddDefeatHero(hero.m_hero_id, hero.m_unit_data.lv);
        }
    }

    private bool IsGiveUp(PLAYER_TYPE player_type)
    {
        BtlPlayer btlPlayer = BtlMain.GetBtlMain().GetBtlPlayer((int)player_type );
        // A side has given up when none of its living ships has an attackable ship object and none
        // of its soldiers both exists and is alive; any one of these returns false at once.
        foreach( Ship ship in btlPlayer.m_ship )
        {
            if (ship.IsLive())
            {
                bool is_p1 = player_type == PLAYER_TYPE.PLAYER;
                if (ship.HasAttackableShipObject(is_p1))
                {
                    return false;
                }
            }
        }

        foreach( CharaBase chara in btlPlayer.m_soldier )
        {
            if( chara.IsExist()==false ){
                continue;
            }
            if ( !chara.IsLive() ){
                continue;
            }
            return false;
        }

        return true;
    }

    /// <summary>
    /// プレイヤーの全員死亡チェック
    /// </summary>
    private bool CheckPlayerDead()
    {
        return CheckVictoryConditionAllDead( PLAYER_TYPE.PLAYER );
    }

    /// <summary>
    /// ミッション失敗チェック
    /// </summary>
    private bool CheckMissionFailed()
    {
        SvQuestData quest_data = QuestUtil.GetLastBaseQuest();
        if ( quest_data == null ){
            return false;
        }

        BtlPlayer btl_player = BtlMain.GetBtlMain().GetBtlPlayer( PLAYER_TYPE.PLAYER );

        float clear_time = quest_data.time_limit - m_timer;
        float hp         = m_ship_hps[ 0 ].GetRatio();
        return BattleMission.CheckMissionFailed( quest_data.id, btl_player.m_hero, btl_player.m_ship, clear_time, hp );
    }

    /// <summary>
    /// 勝利条件チェック
    /// </summary>
    private bool CheckVictoryCondition( ref bool give_up_enemy)
    {
        // Without start data there is never a victory, so only the other end checks can end the
        // battle.
        if (GameWork.s_btl_start_data == null)
        {
            return false;
        }
        // With no condition list, victory falls back to a full enemy wipe; a fort battle that is
        // not a GvG chain also logs an error.
        SvVictoryCondition[] conditions = GameWork.s_btl_start_data.victory_conditions;
        if (conditions == null)
        {
            //砦戦の処理
            if (BtlMain.GetBtlMain().IsFortBattle() && !BtlMain.GetBtlMain().IsGvGChainBattle())
            {
                Debug.LogError("砦戦なのに勝利条件を持っていません。設定をしてください。");
            }
            return CheckVictoryConditionAllDead(PLAYER_TYPE.ENEMY);
        }
        // A list whose entries all have cond_tgt of -1 is handled the same way as no list.
        if (this.IsVictoryCondition(conditions) == false)
        {
            //砦戦の処理
            if (BtlMain.GetBtlMain().IsFortBattle() && !BtlMain.GetBtlMain().IsGvGChainBattle())
            {
                Debug.LogError("砦戦なのに勝利条件を持っていません。設定をしてください。");
            }
            return CheckVictoryConditionAllDead(PLAYER_TYPE.ENEMY);
        }
        // Conditions are combined with AND: every non-null entry has to pass, and the first
        // failure returns false.
        for (int i = 0; i < conditions.Length; i++)
        {
            SvVictoryCondition condi = conditions[i];
            if (condi == null)
            {
                continue;
            }

            if (this.CheckVictoryConditionSub( condi ) == false)
            {
                return false;
            }
        }
        
        //全滅で無い場合
        if ( !this.CheckVictoryConditionAllDead(PLAYER_TYPE.ENEMY) )
        {
            give_up_enemy = true;
        }

        return true;
    }

    /// <summary>
    /// 勝利条件が設定されているか
    /// </summary>
    private bool IsVictoryCondition( SvVictoryCondition[] conditions )
    {
        // True as soon as any entry has a target type other than -1.
        for( int i = 0;i < conditions.Length;i++ )
        {
            SvVictoryCondition condi = conditions[i];
            if ( condi.cond_tgt != -1 ){
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 勝利条件：プレイヤー両方とも全滅
    /// </summary>
    private bool CheckVictoryConditionAllDead(PLAYER_TYPE pl_type)
    {
        // A side counts as wiped out only when both its heroes and its ships pass; this serves the
        // player wipe and the enemy wipe alike.
        if( this.CheckVictoryConditionHeroAll(pl_type) &&
            this.CheckVictoryConditionShipAll(pl_type)
            ){
            return true;
        }

        return false;
    }

    /// <summary>
    /// 勝利条件チェック
    /// </summary>
    private bool CheckVictoryConditionSub( SvVictoryCondition condi )
    {
        bool ret = false;
        // NONE always passes; an unknown type warns and fails, and that failure also fails the
        // whole victory check.
        switch ( (VICTORY_CONDITION_TGT_TYPE)condi.cond_tgt )
        {
            case VICTORY_CONDITION_TGT_TYPE.NONE:
                    ret = true;
                break;
            case VICTORY_CONDITION_TGT_TYPE.CHARA:
                    ret = this.CheckVictoryConditionHero( condi.ship_index,condi.tgt_index );
                break;
            case VICTORY_CONDITION_TGT_TYPE.CHARA_ALL:
                    ret = this.CheckVictoryConditionHeroAll(PLAYER_TYPE.ENEMY);
                break;
            case VICTORY_CONDITION_TGT_TYPE.SHIP:
                    ret = this.CheckVictoryConditionShip( condi.ship_index,PLAYER_TYPE.ENEMY );
                break;
            case VICTORY_CONDITION_TGT_TYPE.SHIP_OBJECT:
                    ret = this.CheckVictoryConditionShipObject( condi.ship_index,condi.tgt_index );
                break;
            default:
                    BtlFunc.DEBUG_WARNING( "新しい勝利条件タイプです。" );
                    BtlFunc.DEBUG_BREAK();
                    ret = false;
                break;
        }

        return ret;
    }

    /// <summary>
    /// 勝利条件：プレイヤーの英雄【所持英雄】全滅
    /// </summary>
    private bool CheckVictoryConditionHeroAll(PLAYER_TYPE pl_type)
    {

        BtlPlayer btlPlayer = BtlMain.GetBtlMain().GetBtlPlayer(pl_type );

        // A null hero array returns false, so a side without one can never count as wiped out.
        if ( btlPlayer.m_hero == null )
        {
            //一人もプレイヤーで出しておらず、所持もしていない
            return false;
        }

        for( int i = 0;i < btlPlayer.m_hero.Length;i++ )
        {
            CharaHero chara_hero = btlPlayer.m_hero[i];
            // A null slot also fails, so every slot has to hold a dead hero; an empty array
            // passes.
            if ( chara_hero == null ){
                //存在していない
                return false;
            }

            if ( chara_hero.IsLive() ){
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 勝利条件：プレイヤーの英雄
    /// </summary>
    private bool CheckVictoryConditionHero( int ship_idx, int hero_idx )
    {
        BtlPlayer btlPlayer = BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY );

        // -1 marks an unset index; the ship index is checked against the fleet size before any
        // lookup.
        if ( ship_idx == -1 )
        {
            BtlFunc.DEBUG_WARNING( "勝利条件：英雄：船のindexが設定されていません。" );
            BtlFunc.DEBUG_BREAK();
            return false;
        }

        if ( ship_idx >= btlPlayer.m_ship.Length )
        {
            BtlFunc.DEBUG_WARNING( "勝利条件：英雄：船のindexが船の数よりも大きいです。" );
            BtlFunc.DEBUG_BREAK();
            return false;
        }

        if ( hero_idx == -1 )
        {
            BtlFunc.DEBUG_WARNING( "勝利条件：英雄：英雄のindexが-1です。" );
            BtlFunc.DEBUG_BREAK();
            return false;
        }

        Ship ship = btlPlayer.m_ship[ ship_idx ];
        CharaHero hero = ship.AssignHeroes[ hero_idx ];
        // The hero has to exist and be dead; a null slot does not satisfy the condition.
        if ( hero != null && !hero.IsLive() ){
            return true;
        }

        return false;
    }

    
    /// <summary>
    /// 勝利条件：プレイヤーの船
    /// </summary>
    private bool CheckVictoryConditionShipAll(PLAYER_TYPE pl_type)
    {
        BtlPlayer btlPlayer = BtlMain.GetBtlMain().GetBtlPlayer(pl_type);
        // Null ships and ships that are not attack targets are ignored; every other ship has to
        // pass CheckVictoryConditionShip, and an empty fleet passes.
        for( int i = 0;i < btlPlayer.m_ship.Length;i++ )
        {
            if (btlPlayer.m_ship[i] != null)
            {
                if ( !btlPlayer.m_ship[i].IsAtkTarget()){
                    continue;
                }
                if ( !this.CheckVictoryConditionShip( i,pl_type) )
                {
                    return false;
                }
            }
        }
        
        return true;
    }

    /// <summary>
    /// 勝利条件：プレイヤーの船
    /// </summary>
    private bool CheckVictoryConditionShip( int ship_idx ,PLAYER_TYPE pl_type)
    {
        BtlPlayer btlPlayer = BtlMain.GetBtlMain().GetBtlPlayer(pl_type);

        if ( ship_idx == -1 )
        {
            BtlFunc.DEBUG_WARNING( "勝利条件：船：船のindexが設定されていません。" );
            BtlFunc.DEBUG_BREAK();
            return false;
        }

        if ( ship_idx >= btlPlayer.m_ship.Length )
        {
            BtlFunc.DEBUG_WARNING( "勝利条件：船：船のindexが船の数よりも大きいです。" );
            BtlFunc.DEBUG_BREAK();
            return false;
        }

        Ship ship = btlPlayer.m_ship[ ship_idx ];
        // A ship counts as down when it is dead, or when it is a fort with no live ship objects
        // left.
        if ( ship != null && !ship.IsLive() ){
            return true;
        }
        
        if( ship != null && ship.IsFort() && !ship.HasLiveShipObject()) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 勝利条件：プレイヤーの船のオブジェクト
    /// </summary>
    private bool CheckVictoryConditionShipObject( int ship_idx ,int obj_idx)
    {

        BtlPlayer btlPlayer = BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY );

        if ( ship_idx == -1 )
        {
            BtlFunc.DEBUG_WARNING( "勝利条件：船オブジェクト：船のindexが設定されていません。" );
            BtlFunc.DEBUG_BREAK();
            return false;
        }

        if ( ship_idx >= btlPlayer.m_ship.Length )
        {
            BtlFunc.DEBUG_WARNING( "勝利条件：船オブジェクト：船のindexが船の数よりも大きいです。" );
            BtlFunc.DEBUG_BREAK();
            return false;
        }

        if ( obj_idx == -1 )
        {
            BtlFunc.DEBUG_WARNING( "勝利条件：船オブジェクト：オブジェクトのindexが-1です。" );
            BtlFunc.DEBUG_BREAK();
            return false;
        }

        Ship ship = btlPlayer.m_ship[ ship_idx ];
        // A dead ship satisfies the condition whatever obj_idx is; otherwise the object at obj_idx
        // has to exist and be dead.
        if( ship != null )
        {
            if ( !ship.IsLive() ){
                return true;
            }
            if ( obj_idx >= ship.GetShipObject().Length )
            {
                BtlFunc.DEBUG_WARNING( "勝利条件：船オブジェクト：オブジェクトのindexがオブジェクトの数よりも大きいです。obj_idx = " + obj_idx );
                BtlFunc.DEBUG_BREAK();
                return false;
            }
            ShipObject ship_object = ship.GetShipObject()[ obj_idx ];
            if ( ship_object != null && !ship_object.IsLive() ){
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 戦闘で勝っていますか
    /// </summary>
    public bool IsWin()
    {
        // Set by a victory-condition win or by an enemy give-up; a time-up or a wipe leaves it
        // unchanged.
        return m_is_win;
    }

    /// <summary>
    /// 星を計算
    /// </summary>
    public int CalcStarCount()
    {
        // GA, PvP and GvG chain battles report the star count from HP changes; other battles award
        // medals only for a win in the final round.
        if(    BtlMain.GetBtlMain().IsGABattle()
            || BtlMain.GetBtlMain().IsPvPBattle()
            || BtlMain.GetBtlMain().IsGvGChainBattle() )
        {
            return m_star_count;
        }
        else if ( IsWin() )
        {
            return (( IsQuestBattleEnd() )?
                        CalcQuestMedalCount():
                        0
                    );
        }
        return 0;
    }

    /// <summary>
    /// バトルを終了して良いか
    /// TRUEで終了 FALSEで継続
    /// </summary>
    public bool IsQuestBattleEnd()
    {
        //以下に引っ掛かるようなら戦闘終了とはしない
        if(      BtlMain.GetBtlMain().IsChainBattle()
            &&   GameWork.s_btl_start_data.round < GameWork.s_btl_start_data.chain_round_end -1)
        {
            // For example, with chain_round_end 3, rounds 0 and 1 are not final and round 2 is.
            return false;
        }
        return true;
    }

    /// <summary>
    /// クエスト用メダルの数を計算
    /// </summary>
    private int CalcQuestMedalCount()
    {
        // The first threshold met decides the count, so a ratio of 0.3 fails 0.7, meets 0.2 and
        // returns 2.
        float hp_ratio = m_ship_hps[0].GetRatio();
        for( int i=0;i<QUEST_MEDAL_DAMAGE_RATE.Length;i++ )
        {
            if ( hp_ratio >= QUEST_MEDAL_DAMAGE_RATE[i] )
            {
                return QUEST_MEDAL_DAMAGE_RATE.Length - i;
            }
        }
        
        // Only a negative ratio meets none of the thresholds.
        return 0;
    }

    /// <summary>
    /// 討伐船を追加
    /// </summary>
    public void AddDefeatShip( long ship_id, int ship_lv)
    {
        // Level and id are appended together to keep the two lists parallel.
        this.m_defeat_ship_lv.Add( ship_lv );
        this.m_defeat_ship_id.Add( ship_id );
    }

    /// <summary>
    /// 討伐英雄を追加
    /// </summary>
    public void AddDefeatHero( int hero_id, int hero_lv)
    {
        // Same pairing as AddDefeatShip, for heroes.
        this.m_defeat_hero_lv.Add( hero_lv );
        this.m_defeat_hero_id.Add( hero_id );
    }

    /// <summary>
    /// 特殊勝利条件の勝利条件対象を赤くする
    /// </summary>
    public void SetConditionMark()
    {
        // PvP and GA battles get no marks; the conditions are read from BtlMain's m_start_data
        // rather than from GameWork's start data.
        if( BtlMain.GetBtlMain().IsPvPBattle() ||
            BtlMain.GetBtlMain().IsGABattle()){
            return;
        }

        SvVictoryCondition[] conditions = BtlMain.GetBtlMain().m_start_data.victory_conditions;
        if ( conditions == null ){
            return;
        }
        this.SetConditionMarkMain( conditions );
    }

    private void SetConditionMarkMain( SvVictoryCondition[] conditions )
    {
        // Null entries are skipped, as in the victory check.
        for( int i = 0;i < conditions.Length;i++ )
        {
            SvVictoryCondition condi = conditions[i];
            if ( condi == null ){
                continue;
            }

            this.SetConditionMarkSub( condi );
        }
    }

    /// <summary>
    /// 勝利条件対象を赤くする
    /// </summary>
    private void SetConditionMarkSub( SvVictoryCondition condi )
    {
        // Follows the same target types as CheckVictoryConditionSub, but marks live targets
        // instead of testing them; NONE marks nothing.
        switch( (VICTORY_CONDITION_TGT_TYPE)condi.cond_tgt )
        {
            case VICTORY_CONDITION_TGT_TYPE.NONE:   break;
            case VICTORY_CONDITION_TGT_TYPE.CHARA:
                    this.SetConditionMarkHero( condi.ship_index,condi.tgt_index );
                break;
            case VICTORY_CONDITION_TGT_TYPE.CHARA_ALL:
                    this.SetConditionMarkHeroAll();
                break;
            case VICTORY_CONDITION_TGT_TYPE.SHIP:
                    this.SetConditionMarkShip( condi.ship_index );
                break;
            case VICTORY_CONDITION_TGT_TYPE.SHIP_OBJECT:
                    this.SetConditionMarkShipObject( condi.ship_index,condi.tgt_index );
                break;
            default:
                    BtlFunc.DEBUG_WARNING( "新しい勝利条件タイプです。" );
                    BtlFunc.DEBUG_BREAK();
                break;
        }
    }

    /// <summary>
    /// 勝利条件対象を赤くする
    /// </summary>
    private void SetConditionMarkHeroAll()
    {
        // Marks each live enemy hero; unlike the wipe check, null slots are skipped rather than
        // ending the loop.
        BtlPlayer btlPlayer = BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY );

        //撃破対象：英雄
        for( int i = 0;i < btlPlayer.m_hero.Length;i++ )
        {
            CharaHero chara_hero = btlPlayer.m_hero[i];
            if( chara_hero != null ) {
                if ( chara_hero.IsLive() ){
                    BtlMain.GetBtlMain().m_sprite_manager.SetConditionTargetMark(chara_hero.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// 勝利条件対象を赤くする
    /// </summary>
    private void SetConditionMarkHero( int ship_idx, int hero_idx )
    {
        BtlPlayer btlPlayer = BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY );

        // Uses the same index checks as CheckVictoryConditionHero and marks the hero only while it
        // is alive.
        if ( ship_idx == -1 )
        {
            BtlFunc.DEBUG_WARNING( "勝利条件：英雄：船のindexが設定されていません。" );
            BtlFunc.DEBUG_BREAK();
            return;
        }

        if ( ship_idx >= btlPlayer.m_ship.Length )
        {
            BtlFunc.DEBUG_WARNING( "勝利条件：英雄：船のindexが船の数よりも大きいです。" );
            BtlFunc.DEBUG_BREAK();
            return;
        }

        if ( hero_idx == -1 )
        {
            BtlFunc.DEBUG_WARNING( "勝利条件：英雄：英雄のindexが-1です。" );
            BtlFunc.DEBUG_BREAK();
            return;
        }

        Ship ship = btlPlayer.m_ship[ ship_idx ];
        CharaHero hero = ship.AssignHeroes[ hero_idx ];
        if ( hero != null && hero.IsLive() ){
            BtlMain.GetBtlMain().m_sprite_manager.SetConditionTargetMark(hero.gameObject);
        }
    }
    
    /// <summary>
    /// 勝利条件対象を赤くする
    /// </summary>
    private void SetConditionMarkShipAll()
    {
        // Marks each non-null enemy ship through SetConditionMarkShip.
        BtlPlayer btlPlayer = BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY );

        for( int i = 0;i < btlPlayer.m_ship.Length;i++ )
        {
            if( btlPlayer.m_ship[i] != null) {
                this.SetConditionMarkShip( i );
            }
        }
    }

    /// <summary>
    /// 勝利条件対象を赤くする
    /// </summary>
    private void SetConditionMarkShip( int ship_idx )
    {
        BtlPlayer btlPlayer = BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY );

        if ( ship_idx == -1 )
        {
            BtlFunc.DEBUG_WARNING( "勝利条件：船：船のindexが設定されていません。" );
            BtlFunc.DEBUG_BREAK();
            return;
        }

        if ( ship_idx >= btlPlayer.m_ship.Length )
        {
            BtlFunc.DEBUG_WARNING( "勝利条件：船：船のindexが船の数よりも大きいです。" );
            BtlFunc.DEBUG_BREAK();
            return;
        }

        // Marks only a ship that exists and is alive.
        Ship ship = btlPlayer.m_ship[ ship_idx ];
        if ( ship != null && ship.IsLive() ){
            BtlMain.GetBtlMain().m_sprite_manager.SetConditionTargetMark(ship.gameObject);
        }
    }

    /// <summary>
    /// 勝利条件対象を赤くする
    /// </summary>
    private void SetConditionMarkShipObject( int ship_idx ,int obj_idx)
    {
        BtlPlayer btlPlayer = BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY );

        if ( ship_idx == -1 )
        {
            BtlFunc.DEBUG_WARNING( "勝利条件：船オブジェクト：船のindexが設定されていません。" );
            BtlFunc.DEBUG_BREAK();
            return;
        }

        if ( ship_idx >= btlPlayer.m_ship.Length )
        {
            BtlFunc.DEBUG_WARNING( "勝利条件：船オブジェクト：船のindexが船の数よりも大きいです。" );
            BtlFunc.DEBUG_BREAK();
            return;
        }

        if ( obj_idx == -1 )
        {
            BtlFunc.DEBUG_WARNING( "勝利条件：船オブジェクト：オブジェクトのindexが-1です。" );
            BtlFunc.DEBUG_BREAK();
            return;
        }

        Ship ship = btlPlayer.m_ship[ ship_idx ];
        // Unlike the check, a dead ship still goes on to the object lookup; only a live object is
        // marked.
        if( ship != null)
        {
            if ( obj_idx >= ship.GetShipObject().Length )
            {
                BtlFunc.DEBUG_WARNING( "勝利条件：船オブジェクト：オブジェクトのindexがオブジェクトの数よりも大きいです。obj_idx = " + obj_idx );
                BtlFunc.DEBUG_BREAK();
                return;
            }
            ShipObject ship_object = ship.GetShipObject()[ obj_idx ];
            if ( ship_object != null && ship_object.IsLive() ){
                BtlMain.GetBtlMain().m_sprite_manager.SetConditionTargetMark(ship_object.gameObject);
            }
        }
    }

    public bool IsGameEndMuteki()
    {
        // True once the battle has ended by any route.
        if ( m_is_end || m_is_give_up_end ){
            return true;
        }
        return false;
    }

    #region [   戦闘統計処理   ]
    /// <summary>
    /// 攻撃ダメージを加算
    /// </summary>
    public void AddAttackDamage( BtlObject atk_obj,BtlObject def_obj,int add_damage )
    {
        // The attacker side is logged first: heroes are keyed by m_index and ship-type objects by
        // m_my_ship_idx, positive amounts go to the damage tables, negative ones to the heal
        // tables, and zero is not logged.
        switch( atk_obj.m_obj_type )
        {
            case BTL_OBJ_TYPE.CHARA:
                if ( add_damage > 0 ){

                    this.AddAttackDamage(   atk_obj.m_pl_idx,atk_obj.m_index,def_obj.m_obj_type,add_damage,
                                            ref GameWork.s_btl_start_data.total_hero_attack_damage,
                                            ref GameWork.s_btl_start_data.total_hero_attack_damage_count);

                }else if( add_damage < 0 ){

                    this.AddAttackDamage(   atk_obj.m_pl_idx,atk_obj.m_index,def_obj.m_obj_type,add_damage,
                                            ref GameWork.s_btl_start_data.total_hero_attack_heal,
                                            ref GameWork.s_btl_start_data.total_hero_attack_heal_count );
                }
                break;
            case BTL_OBJ_TYPE.SHIP_OBJ:
            case BTL_OBJ_TYPE.MONSTER:
            case BTL_OBJ_TYPE.MOTHER_CANNON:
                if ( add_damage > 0 ){

                    this.AddAttackDamage(   atk_obj.m_pl_idx,atk_obj.m_my_ship_idx,def_obj.m_obj_type,add_damage,
                                            ref GameWork.s_btl_start_data.total_ship_attack_damage,
                                            ref GameWork.s_btl_start_data.total_ship_attack_damage_count );

                }else if( add_damage < 0 ){

                    this.AddAttackDamage(   atk_obj.m_pl_idx,atk_obj.m_my_ship_idx,def_obj.m_obj_type,add_damage,
                                            ref GameWork.s_btl_start_data.total_ship_attack_heal,
                                            ref GameWork.s_btl_start_data.total_ship_attack_heal_count );
                }
                break;
        }
        
        // The defender side is logged into the matching _hit tables; for example, side 0's hero 2
        // dealing 30 to a ship object adds 30 to total_hero_attack_damage[0][2][0] and 30 to
        // total_ship_attack_damage_hit[def_obj.m_pl_idx][m_my_ship_idx][1].
        switch( def_obj.m_obj_type )
        {
            case BTL_OBJ_TYPE.CHARA:
                if ( add_damage > 0 ){

                    this.AddAttackDamage(   def_obj.m_pl_idx,def_obj.m_index,atk_obj.m_obj_type,add_damage,
                                            ref GameWork.s_btl_start_data.total_hero_attack_damage_hit,
                                            ref GameWork.s_btl_start_data.total_hero_attack_damage_hit_count );

                }else if( add_damage < 0 ){

                    this.AddAttackDamage(   def_obj.m_pl_idx,def_obj.m_index,atk_obj.m_obj_type,add_damage,
                                            ref GameWork.s_btl_start_data.total_hero_attack_heal_hit,
                                            ref GameWork.s_btl_start_data.total_hero_attack_heal_hit_count );
                }
                break;
            case BTL_OBJ_TYPE.SHIP_OBJ:
            case BTL_OBJ_TYPE.MONSTER:
            case BTL_OBJ_TYPE.MOTHER_CANNON:
                if ( add_damage > 0 ){

                    this.AddAttackDamage(   def_obj.m_pl_idx,def_obj.m_my_ship_idx,atk_obj.m_obj_type,add_damage,
                                            ref GameWork.s_btl_start_data.total_ship_attack_damage_hit,
                                            ref GameWork.s_btl_start_data.total_ship_attack_damage_hit_count );
                    
                }else if( add_damage < 0 ){

                    this.AddAttackDamage(   def_obj.m_pl_idx,def_obj.m_my_ship_idx,atk_obj.m_obj_type,add_damage,
                                            ref GameWork.s_btl_start_data.total_ship_attack_heal_hit,
                                            ref GameWork.s_btl_start_data.total_ship_attack_heal_hit_count );
                }
                break;
        }
    }

    /// <summary>
    /// 攻撃ダメージを加算
    /// </summary>
    private void AddAttackDamage( int pl_idx,int idx,BTL_OBJ_TYPE def_obj_type,int add_damage ,ref int[][][] val,ref int[][][] count)
    {
        // Absolute value, so heals are stored as positive totals.
        add_damage = BtlFunc.BtlAbsI( add_damage );

        // The last index is 1 when the other party is a CHARA and 0 for any other type; each call
        // adds one to the matching count.
        if ( def_obj_type == BTL_OBJ_TYPE.CHARA )
        {
            val[pl_idx][idx][1] += add_damage;
            count[pl_idx][idx][1]++;
        }else{
            val[pl_idx][idx][0] +=add_damage;
            count[pl_idx][idx][0]++;
        }
    }
    #endregion

    /// <summary>
    /// コンティニュー用データを設定
    /// </summary>
    public static void SetContinueData()
    {
        // Both sides' ships and heroes are saved into the start data before the continue snapshot
        // is built.
        UIResult.SaveSvExpeditionSaveShip( GameWork.s_btl_start_data.save_my_ship,BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.PLAYER).m_ship , false,true );
        UIResult.SaveSvExpeditionSaveHero( GameWork.s_btl_start_data.save_my_hero,BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.PLAYER).m_hero , true,true );

        UIResult.SaveSvExpeditionSaveShip( GameWork.s_btl_start_data.save_enemy_ship,BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY).m_ship , false,false );
        UIResult.SaveSvExpeditionSaveHero( GameWork.s_btl_start_data.save_enemy_hero,BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY).m_hero , true,false );

        BtlContinueData continue_data = new BtlContinueData();
        // The new object is stored before it is filled; since it is a reference, the fields set
        // below are visible through the start data.
        GameWork.s_btl_start_data.continue_data = continue_data;

        //アイテム
        GameParam game_param = BtlMain.GetBtlMain().m_game_param;
        continue_data.got_item_count = game_param.m_got_item_count;
        continue_data.sp_item_count = game_param.m_sp_item_count;

        //討伐船
        continue_data.defeat_ship_lv = game_param.m_defeat_ship_lv.ToArray();
        continue_data.defeat_ship_id = game_param.m_defeat_ship_id.ToArray();

        //討伐英雄
        continue_data.defeat_hero_lv = game_param.m_defeat_hero_lv.ToArray();
        continue_data.defeat_hero_id = game_param.m_defeat_hero_id.ToArray();
    }

    public static bool IsContinueOK()
    {
        //GA PVなどの場合は禁止
        if( BtlMain.GetBtlMain().IsPvPBattle() ||
            BtlMain.GetBtlMain().IsGABattle() ||
            BtlMain.GetBtlMain().IsGuildChainBattle() ||
            BtlMain.GetBtlMain().IsGvGChainBattle()
         )
        {
            return false;
        }

        //イベント戦闘なら絶対に外さないといけない
        if( QuestUtil.GetBaseQuestByID( QuestUtil.GetLastQuestId() ).type == GameDef.QUEST_EXPEDITION ){
            return false;
        }

        //既にコンティニューしているなら禁止
        if ( GameWork.s_btl_start_data.continue_count > 0 ){
            return false;
        }

        //コンティニュー出来ないクエストなら禁止
        SvQuestData quest_data = QuestUtil.GetLastBaseQuest();
        if( quest_data != null &&
            quest_data.can_continue == (int)MstQuestStructure.CANCONTINUE.DISABLE ){
            return false;
        }
        return true;
    }

    /// <summary>
    /// アイテム数を増やす
    /// </summary>
    public void PlusItemCount()
    {
        BtlItemGetPlayManager dropMgr = BtlMain.GetBtlMain().m_sprite_manager.m_drop_item_play_mgr;
        // Incremented and then clamped to the drop manager's total; with a total of 5 and a count
        // of 5, the count becomes 6 and is set back to 5.
        m_got_item_count++;
        if ( m_got_item_count > dropMgr.m_total_item_count )
        {
            m_got_item_count = dropMgr.m_total_item_count;
        }
    }

    /// <summary>
    /// SPアイテム数を増やす
    /// </summary>
    public void PlusSPItemCount()
    {
        BtlItemGetPlayManager dropMgr = BtlMain.GetBtlMain().m_sprite_manager.m_drop_item_play_mgr;
        // Same clamp as PlusItemCount, against the SP item total.
        m_sp_item_count++;
        if ( m_sp_item_count > dropMgr.m_total_sp_item_count )
        {
            m_sp_item_count = dropMgr.m_total_sp_item_count;
        }
    }

}
