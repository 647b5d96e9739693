using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// ----------------------------------------------------------------------------
// SkillUseCheck
//      海賊のスキル発動をチェックするテスト
// ----------------------------------------------------------------------------
public class SkillUseCheck : MonoBehaviour
{
    protected const int SHIP_MOTHER_ID = 10010000;

    //test用 艦船レベル
    protected const int SHIP_LEVEL = 4;

    //test用 艦船ID
    public int SHIP_ID;

    //白兵攻撃を行う海賊のsorite_index
    protected int SKILL_USE_CHARA_IDX;

    //スキルを使が跳ね返るtest用の敵のsorite_index
    protected int ENEMY_IDX;

    //test用の海賊ID.
    public int start_hero;
    public int end_hero;

    //スキルチェックを行わないheroのpersonal_id
    public int[] ignore_hero_personal_ids;

    //test結果
    public bool test_result = true;

    //test終わったかどうか
    private bool is_test = true;

    //PvPで行うチーム情報
    public enum PlayerSide
    {
        //自チーム
        PLAYER = 0,

        //敵チーム
        ENEMY = 1,

        //チームの数
        MAX
    }

    IEnumerator Start()
    {
        //ブレイクポジションが不正な時に例外発生させるフラグを遺物破壊テストのために無効にする
        TestDefine.TEST_BREAK_INVALID = true;

        //ネットワークアクセサのセットアップ対応
        this.gameObject.AddComponent<TestNetWorkAccessor>();

        while (
            !TestNetWorkAccessor.ReadyToTest
        ) {
            yield return new WaitForSeconds(0.2f);
        }

        yield return StartCoroutine(createBtlStartData());

        yield return new WaitForSeconds(1f);

        SetTestDefine();

        //各海賊毎にテストを行う
        Dictionary<int, SvHeroData> hero_datas
            = BaseDataManager.GetBaseData().heroList;
        foreach(KeyValuePair<int, SvHeroData> pair in hero_datas){
            if(pair.Key >= start_hero && pair.Key <= end_hero) {
                TestNetWorkAccessor.ExtendTime(40f);

                SvHeroData hero_data = pair.Value;

                //海賊の特性に合わせて調査を行うか決める
                if(!IsCheckChara(hero_data, pair.Key)){
                    continue;
                }

                yield return new WaitForSeconds(1f);

                foreach(CharaHero soldier in BtlMain.GetBtlMain().m_player[0].m_soldier){
                    if(soldier.m_skill_controller != null){
                        //スキルのタイマーを短くする
                        soldier.m_skill_controller.m_skill_timer = 0.1f;
                        soldier.m_skill_controller.m_wait_timer = 0.1f;
                    }

                    //HPを半分に変更
                    soldier.m_param.hp = soldier.m_param.max_hp / 2;
                }

                yield return new WaitForSeconds(0.5f);

                //スキルをチェック
                yield return StartCoroutine(CheckAttack(pair.Key));
            }
        }
        yield return new WaitForSeconds(3f);
        SceneManager.ChangeScene("sim");

        yield return new WaitForSeconds(3f);

        is_test = false;
    }

    /// <summary>
    /// テストの為にデバッグパラメータの設定を行う
    /// </summary>
    public virtual void SetTestDefine(){}

    //攻撃スキルをチェックを行う関数
    public virtual IEnumerator CheckAttack(int id)
    {
        CharaHero hero
            = (CharaHero)BtlMain.GetBtlMain().m_player[0].m_soldier[SKILL_USE_CHARA_IDX];

        //攻撃スキルを発動
        BtlUI.Instance.touchOperator.TapChara(hero, true);

        //スキルのブレイクチェックを行う
        ClHeroSkillData skill_data = hero.m_skill_controller.m_soldier_skill_data[0];
        string skill_name = BaseDataManager.GetBaseData().heroSkillList[skill_data.key.id].name;
        Debug.Log("   ----------- " + skill_name + " ------ ");
        if(TestDefine.TEST_BREAK_FLAG){
            Debug.LogWarning(">>>>>>>>>>>>>>>>>> ブレイクにかかった " + hero.m_name + " : SKILL_ID = " + skill_data.key.id + " : " + skill_name + "  <<<<<<<<<<<<<<<<<<<<<");
            TestDefine.TEST_BREAK_FLAG = false;
            test_result = false;
            yield return new WaitForSeconds(3f);
            yield return StartCoroutine(createBtlStartData());
        }else{
            Debug.Log ("          OK");
        }
        yield return new WaitForSeconds(7f);
    }

    /// <summary>
    /// 海賊の特性に合わせて調査を行うか決める
    /// </summary>
    /// <param name="hero_id">hero_id.</param>
    public virtual bool IsCheckChara(SvHeroData hero_data, int hero_id)
    {
        //ignore_hero_personal_idsに含まれているキャラはスキルチェックの対象から外す
        if(IsIgnoreHero(hero_id)){
            Debug.LogWarning(hero_id + "はスキルチェックの対象から外します.実装確認後にinore設定を解除してください");
            return false;
        }

        return true;
    }

    void Update()
    {
        if(!is_test){
            TestDefine.TEST_BREAK_INVALID = false;

            //テスト終了
            if (test_result)
            {
                IntegrationTest.Pass(this.gameObject);
            }
            else
            {
                IntegrationTest.Fail(this.gameObject);
            }
        }
    }

    /// <summary>
    /// skill use check用エネミー設定を作成
    /// </summary>
    /// <returns>The bottle start data.</returns>
    protected IEnumerator createBtlStartData()
    {
        //仮設船データを作成
        //自分チーム
        SvShipAllData[] sv_ship_all_data_pl = createSvShipAllData();
        //敵チーム
        SvShipAllData[] sv_ship_all_data_en = createSvShipAllData();

        //戦闘開始データを作成
        BtlStartData btl_start_data = new BtlStartData ();

        btl_start_data.player_data = new BtlStartPlayerData[
                                       (int)PlayerSide.MAX
                                     ]{
            createBtlStartPlayerData(
                PlayerSide.PLAYER,
                sv_ship_all_data_pl
            ),
            createBtlStartPlayerData(
                PlayerSide.ENEMY,
                sv_ship_all_data_en
            )
        };
        btl_start_data.battle_id
            = BATTLE_ID.TEST;
        btl_start_data.star_ship_idx = 0;
        btl_start_data.bg_model
            = "_other_rtsarea_ocean_01_01_";
        btl_start_data.bgm_name
            = "RTS_02";
        btl_start_data.time_limit = 300;

        QuestUtil.SetLastQuest(101);

        GameWork.s_btl_start_data = btl_start_data;

        //キャンペーン対応
        CampaignTypeDef[] campaign_filter = new CampaignTypeDef[] {
            CampaignTypeDef.QUEST_HIGH_RARITY_CREW_DROP_RATE,
            CampaignTypeDef.QUEST_SHIP_DRAWING_DROP_RATE,
            CampaignTypeDef.QUEST_HERO_WANTED_POSTER_DROP_RATE,
            CampaignTypeDef.QUEST_EXP_RATE,
            CampaignTypeDef.QUEST_REQ_STAMINA_RATE,
            CampaignTypeDef.QUEST_RESOURCE_REWARD_RATE,
            CampaignTypeDef.QUEST_ITEM_DROP_RATE,
            CampaignTypeDef.QUEST_CREW_DROP_RATE,
        };
        CampaignUtil.StartBattle(campaign_filter, true);

        //戦闘開始
        SceneManager.ChangeScene("battle");

        yield return new WaitForSeconds(3f);

        ButtonClickUtil.OnClickBattleStart();

        yield return new WaitForSeconds(2f);

        BtlDebugParam.DBGPRM.DEBUG_PL_MUTEKI = true;
        BtlDebugParam.DBGPRM.DEBUG_EN_MUTEKI = true;

        BtlMain.GetBtlMain().m_game_param.m_timer_infinity = true;
    }

    /// <summary>
    /// skill use check用データを作成
    /// </summary>
    /// <param name="sv_ship_all_data">Sv ship all data.</param>
    protected BtlStartPlayerData createBtlStartPlayerData(
        PlayerSide player_side,
        SvShipAllData[] sv_ship_all_data
    )
    {
        BtlStartPlayerData btl_start_player_data = new BtlStartPlayerData ();

        if(player_side == PlayerSide.PLAYER){
            btl_start_player_data.init_pos = Vector3.zero;
        }else{
            btl_start_player_data.init_pos = BtlDef.PvP_ENEMY_INIT_POS;
        }
        btl_start_player_data.active_ship_idx = 0;

        btl_start_player_data.ship_data
            = new BtlStartShipData[sv_ship_all_data.Length];

        for(int idx = 0;idx < sv_ship_all_data.Length;idx++){
            SvShipAllData data = sv_ship_all_data[idx];
            BtlStartShipData btl_start_ship_data = new BtlStartShipData ();
            btl_start_ship_data.btl_ship_id = data.ship_id;
            btl_start_ship_data.name = "SHIP"+idx;
            btl_start_ship_data.ship_all_data = data;
            btl_start_ship_data.speed = 15f;
            btl_start_ship_data.curve = 0.0f;
            
            btl_start_player_data.ship_data[idx] = btl_start_ship_data;
        }
        return btl_start_player_data;
    }

    /// <summary>
    /// skill use check用の味方チームを作成
    /// </summary>
    /// <returns>The sv ship all data.</returns>
    protected virtual SvShipAllData[] createSvShipAllData()
    {
        SvShipAllData[] player_team = new SvShipAllData[1];

        //司令官の居る母艦
        int ship_idx = 0;
        player_team [ship_idx] = new SvShipAllData ();

        player_team [ship_idx].sortie_index = ship_idx;
        player_team [ship_idx].level = SHIP_LEVEL;

        //母艦の艦種id
        player_team [ship_idx].ship_id = SHIP_MOTHER_ID;

        player_team [ship_idx].soldiers = new SvSoldierTeamObj[1]{new SvSoldierTeamObj()};

        player_team [ship_idx].soldiers[0].hero = new SvUserHeroData();

        //test用のため、heroIDに決め打ちの値.
        player_team [ship_idx].soldiers[0].hero.hero_id = 10100030;

        player_team [ship_idx].soldiers[0].hero.level = 1;

        //ブレイクされるcrewがいるとテスト結果が狂うので、からにする
        player_team [ship_idx].soldiers[0].crew_list = new SvUserCrewData[0];

        //母艦のobject設定.
        player_team [ship_idx].objdata = new SvShipObjectOne[1];

        player_team [ship_idx].objdata [0] = new SvShipObjectOne ();
        player_team [ship_idx].objdata [0].index = 0;
        player_team [ship_idx].objdata [0].level = 1;

        player_team [ship_idx].objdata [0].obj_id = 25;

        //施設なので関係ないが、念の為設定
        player_team [ship_idx].objdata [0].hp = 100;
        player_team [ship_idx].objdata [0].atk = 0;


        return player_team;
    }

    ///<summary>
    /// 引数のidに含まれていたらtrueをリターン
    ///</summary>
    private bool IsIgnoreHero(int hero_id)
    {
        foreach (int ignore_id in ignore_hero_personal_ids) {
            //レアリティごとに下二桁変わるため10で割る
            if (hero_id/10 == ignore_id) {
                return true;
            }
        }
        return false;
    }
}

// ----------------------------------------------------------------------------
// SkillUseCheckCannoneer
//      特定艦船の砲手だけチェックする
// ----------------------------------------------------------------------------
public class SkillUseCheckCannoneer : SkillUseCheck
{
    private ColorTypeDef ship_color;

    /// <summary>
    /// 海賊の特性に合わせて調査を行うか決める
    /// </summary>
    /// <param name="hero_id">hero_id.</param>
    /// 白兵スキルの発動は砲手だけ行う
    public override bool IsCheckChara(SvHeroData hero_data, int hero_id)
    {
        bool is_check = false;

        //引数のpersonalIDの海賊が存在するか
        SvHeroData chara_hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
        if((int)ship_color == chara_hero_data.color){
            ClUnitTypeData chara_unit_data
                = DataTableManager.GetData<ClUnitTypeData>(hero_data.unit_type);
            if (chara_unit_data.unit_type == UNIT_TYPE.CANNONEER)
            {
                is_check = base.IsCheckChara(hero_data, hero_id);
            }
        }
        return is_check;
    }

    /// <summary>
    /// skill use check用の味方チームを作成
    /// </summary>
    /// <returns>The sv ship all data.</returns>
    protected override SvShipAllData[] createSvShipAllData()
    {
        SvShipAllData[] player_team = new SvShipAllData[2];

        //司令官の居る母艦
        int ship_idx = 0;
        player_team [ship_idx] = new SvShipAllData ();

        player_team [ship_idx].sortie_index = ship_idx;
        player_team [ship_idx].level = SHIP_LEVEL;

        //母艦の艦種id
        player_team [ship_idx].ship_id = SHIP_MOTHER_ID;

        player_team [ship_idx].soldiers = new SvSoldierTeamObj[1]{new SvSoldierTeamObj()};

        player_team [ship_idx].soldiers[0].hero = new SvUserHeroData();

        //test用のため、heroIDに決め打ちの値.
        player_team [ship_idx].soldiers[0].hero.hero_id = 10100020;

        player_team [ship_idx].soldiers[0].hero.level = 1;

        //ブレイクされるcrewがいるとテスト結果が狂うので、からにする
        player_team [ship_idx].soldiers[0].crew_list = new SvUserCrewData[0];

        //母艦のobject設定.
        player_team [ship_idx].objdata = new SvShipObjectOne[1];

        player_team [ship_idx].objdata [0] = new SvShipObjectOne ();
        player_team [ship_idx].objdata [0].index = 0;
        player_team [ship_idx].objdata [0].level = 1;

        player_team [ship_idx].objdata [0].obj_id = 25;

        //施設なので関係ないが、念の為設定
        player_team [ship_idx].objdata [0].hp = 100;
        player_team [ship_idx].objdata [0].atk = 0;

        ship_idx = 1;

        //skillをつけたい海賊の乗る船
        player_team [ship_idx] = new SvShipAllData ();

        player_team [ship_idx].sortie_index = ship_idx;
        player_team [ship_idx].level = SHIP_LEVEL;

        //skillをつける船
        player_team [ship_idx].ship_id = SHIP_ID;

        //砲手を乗せてskillを発生させる.
        player_team [ship_idx].soldiers = new SvSoldierTeamObj[1]{new SvSoldierTeamObj()};

        player_team [ship_idx].soldiers[0].hero = new SvUserHeroData();

        //test用のため、海賊ID指定
        player_team [ship_idx].soldiers[0].hero.hero_id = 10100030;

        player_team [ship_idx].soldiers[0].hero.level = 1;

        //ブレイクされるcrewがいるとテスト結果が狂うので、からにする
        player_team [ship_idx].soldiers[0].crew_list = new SvUserCrewData[0];

        //object設定を行わない
        player_team [ship_idx].objdata = new SvShipObjectOne[0];

        //スキルの発動する兵士のIdx情報を保持
        SKILL_USE_CHARA_IDX = ship_idx;

        //調査対象の船の色を設定
        SvShipData ship_data
            = BaseDataManager.GetBaseData().shipList[SHIP_ID];
        ship_color = (ColorTypeDef)ship_data.color;

        return player_team;
    }
}

// ----------------------------------------------------------------------------
// SkillUseCheckPassiveAttack
//      パッシブ白兵攻撃スキルの発動をチェックする
// ----------------------------------------------------------------------------
public class SkillUseCheckPassiveAttack : SkillUseCheck
{
    //テスト藻海賊のスキル番号.
    private int m_skill_no;

    //パッシブ攻撃スキルのチェックを行う関数
    public override IEnumerator CheckAttack(int id)
    {
        m_skill_no = 1;

        CharaHero hero
            = (CharaHero)BtlMain.GetBtlMain().m_player[0].m_soldier[SKILL_USE_CHARA_IDX];

        CharaHero enemy
            = (CharaHero)BtlMain.GetBtlMain().m_player[1].m_soldier[ENEMY_IDX];

        enemy.SetAIStop(true);

        bool skill_check_end = false;

        while(!skill_check_end){
            if(!CheckPassiveChara(hero)){
                skill_check_end = true;
            }else{
                hero.SetAIStop(false);

                ClHeroSkillData skill_data;
                skill_data = hero.m_skill_controller.m_soldier_skill_data[m_skill_no];
                if(skill_data == null){
                    //スキルがついていない
                    Debug.Log ("   スキルがついていない");
                    skill_check_end = true;
                }else{

                    string skill_name = BaseDataManager.GetBaseData().heroSkillList[skill_data.key.id].name;
                    Debug.Log ("   ----------- SKILL_NO : " + m_skill_no + " : " + skill_name + " ------ ");

                    //白兵攻撃関連のスキルの場合、skill_dataを返す
                    ClHeroSkillData checked_skill_data = skill_data;
                    skill_data = IsPassiveAttack(hero, m_skill_no);

                    bool skill_move_ok = false;
                    if(skill_data != null){
                        //スキルの発動率をtestが使用するものにする
                        SetSkillInfo(hero, skill_data, m_skill_no);

                        //レベルを99に
                        hero.m_unit_data.lv = 99;
#if UNITY_EDITOR || UNITY_XCODE || UNITY_ANDROID || DEBUG_BUILD
                        //覚醒色
                        hero.m_awaken = true;
#endif
                        int check_count = 10;
                        int wait_count = 0;
                        while(!skill_move_ok){
                            //テストを終わらせるか決める関数
                            if(CheckSkillOK(hero, skill_data)){
                                skill_move_ok = true;
                                yield return new WaitForSeconds(0.5f);

                                hero.SetAIStop(true);
                                enemy.SetAIStop(true);
                            }
                            yield return new WaitForSeconds(1.0f);

                            if(wait_count > check_count){
                                break;
                            }
                            wait_count++;
                        }
                        //戦闘中のためskill5が発動して船を壊してしまうのでスキルが発動する時間(2秒)待つ
                        bool skill_wait = true;
                        int count = 0;
                        const int WAIT_SECOND = 1;
                        while(skill_wait){
                            hero.SetAIStop(true);
                            enemy.SetAIStop(true);
                            if(count > WAIT_SECOND * 2){
                                skill_wait = false;
                            }else{
                                yield return new WaitForSeconds(0.5f);
                            }
                            count++;
                        }
                    }else{
                        skill_move_ok = true;
                    }
                    
                    //次のスキルを調査する
                    m_skill_no++;
                    if(m_skill_no >= hero.m_skill_controller.m_soldier_skill_data.Length){
                        skill_check_end = true;
                    }

                    //スキル番号を0～5に修正して描画する
                    int draw_skill_no = m_skill_no - 1;

                    //スキルの発動テスト
                    if(TestDefine.TEST_BREAK_FLAG){
                        Debug.LogWarning(">>>>>>>>>>>>>>>>>> ブレイクにかかった " + hero.m_name + 
                                         " : SKILL_NO = " + draw_skill_no + " : SKILL_ID = " + checked_skill_data.key.id + " : " + skill_name + "  <<<<<<<<<<<<<<<<<<<<<");
                        TestDefine.TEST_BREAK_FLAG = false;
                        test_result = false;
                        yield return new WaitForSeconds(3f);
                        yield return StartCoroutine(createBtlStartData());
                    }

                    if(!skill_move_ok){
                        test_result = false;
                        Debug.LogWarning(">>>>>>>>>>>>>>>>>> スキル発動しなかった " + hero.m_name +
                                         " : SKILL_NO = " + draw_skill_no + " : SKILL_ID = " + skill_data.key.id + " : " + skill_name + "  <<<<<<<<<<<<<<<<<<<<<");
                    }
                }
            }
        }
        yield return null;
    }

    /// <summary>
    /// テストの為にデバッグパラメータの設定を行う
    /// </summary>
    public override void SetTestDefine()
    {
        BtlDebugParam.DBGPRM.DEBUG_DRAW_SKILL_INFO = true;
    }

    //パッシブ攻撃を発動させる海賊か調べる
    public virtual bool CheckPassiveChara(CharaHero hero)
    {
        bool does_attack_skill_exist = true;

        //魔女はテスト保留なので、スキップ
        if(hero.m_cl_unit_type_data.unit_type == UNIT_TYPE.HEALER){
            Debug.Log ("   対象の海賊はヒーラーのためスキップ");
            return false;
        }
        
        //砲手はスキップ
        if(hero.m_cl_unit_type_data.unit_type == UNIT_TYPE.CANNONEER){
            Debug.Log ("   対象の海賊は砲手のためスキップ");
            return false;
        }

        return does_attack_skill_exist;
    }
        
    //パッシブ白兵攻撃か調べる。　skill_noですでに調査したスキルを返す
    public virtual ClHeroSkillData IsPassiveAttack(CharaHero hero, int skill_no)
    {
        ClHeroSkillData res_skill_data = hero.m_skill_controller.m_soldier_skill_data[skill_no];

        if(res_skill_data != null && res_skill_data.psv_atk_id != 0){
            return res_skill_data;
        }

        Debug.Log ("    パッシブ白兵攻撃ではない");
        return null;
    }

    //テスト終わらせる白兵攻撃か決める
    public virtual bool CheckSkillOK(CharaHero hero, ClHeroSkillData skill_data)
    {
        if(hero.m_psv_attack_id_now == skill_data.psv_atk_id){
            //スキルが発動
            Debug.Log ("          OK");
            return true;
        }
        return false;
    }

    //skill使用フラグを設定する　複数スキルも関数内で設定を行う
    public virtual void SetSkillInfo(CharaHero hero, ClHeroSkillData tgt_skill_data, int skill_no)
    {
        for(int i=0;i<hero.m_skill_controller.m_soldier_skill_data.Length;i++){
            ClHeroSkillData skill_data;
            skill_data = hero.m_skill_controller.m_soldier_skill_data[i];

            if(skill_data != null && skill_data.psv_atk_id != 0){
                if(i == skill_no){
                    skill_data.psv_atk_prob = 100;
                }else{
                    skill_data.psv_atk_prob = 0;
                }
            }
        }
    }
}

// ----------------------------------------------------------------------------
// SkillUseCheckPassiveAttackCannoneer
//      砲手のパッシブ船攻撃スキルの発動をチェックする
// ----------------------------------------------------------------------------
public class SkillUseCheckPassiveAttackCannoneer : SkillUseCheckPassiveAttack
{
    private ColorTypeDef ship_color;

    /// <summary>
    /// 海賊の特性に合わせて調査を行うか決める
    /// </summary>
    /// <param name="hero_id">hero_id.</param>
    /// 白兵スキルの発動は砲手だけ行う
    public override bool IsCheckChara(SvHeroData hero_data, int hero_id)
    {
        bool is_check = false;

        //引数のpersonalIDの海賊が存在するか
        SvHeroData chara_hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
        if((int)ship_color == chara_hero_data.color){
            ClUnitTypeData chara_unit_data
                = DataTableManager.GetData<ClUnitTypeData>(hero_data.unit_type);
            if (chara_unit_data.unit_type == UNIT_TYPE.CANNONEER)
            {
                is_check = base.IsCheckChara(hero_data, hero_id);
            }
        }
        return is_check;
    }

    //パッシブ攻撃を発動させる海賊か調べる
    public override bool CheckPassiveChara(CharaHero hero)
    {
        bool does_attack_skill_exist = true;

        //魔女はテスト保留なので、スキップ
        if(hero.m_cl_unit_type_data.unit_type == UNIT_TYPE.HEALER){
            Debug.Log ("   対象の海賊はヒーラーのためスキップ");
            return false;
        }

        return does_attack_skill_exist;
    }

    /// <summary>
    /// skill use check用の味方チームを作成
    /// </summary>
    /// <returns>The sv ship all data.</returns>
    protected override SvShipAllData[] createSvShipAllData()
    {
        SvShipAllData[] player_team = new SvShipAllData[2];

        //司令官の居る母艦
        int ship_idx = 0;
        player_team [ship_idx] = new SvShipAllData ();

        player_team [ship_idx].sortie_index = ship_idx;
        player_team [ship_idx].level = SHIP_LEVEL;

        //母艦の艦種id
        player_team [ship_idx].ship_id = SHIP_MOTHER_ID;

        player_team [ship_idx].soldiers = new SvSoldierTeamObj[1];
        player_team [ship_idx].soldiers[0] = new SvSoldierTeamObj();
        player_team [ship_idx].soldiers[0].hero = new SvUserHeroData();

        //test用のため、heroIDに決め打ちの値.
        player_team [ship_idx].soldiers[0].hero.hero_id = 10100020;

        player_team [ship_idx].soldiers[0].hero.level = 1;

        //ブレイクされるcrewがいるとテスト結果が狂うので、からにする
        player_team [ship_idx].soldiers[0].crew_list = new SvUserCrewData[0];

        //母艦のobject設定.
        player_team [ship_idx].objdata = new SvShipObjectOne[1];

        player_team [ship_idx].objdata [0] = new SvShipObjectOne ();
        player_team [ship_idx].objdata [0].index = 0;
        player_team [ship_idx].objdata [0].level = 1;

        player_team [ship_idx].objdata [0].obj_id = 25;

        //施設なので関係ないが、念の為設定
        player_team [ship_idx].objdata [0].hp = 100;
        player_team [ship_idx].objdata [0].atk = 0;

        ship_idx = 1;

        //skillをつける海賊の乗る船
        player_team [ship_idx] = new SvShipAllData ();

        player_team [ship_idx].sortie_index = ship_idx;
        player_team [ship_idx].level = SHIP_LEVEL;

        //skillをつける船
        player_team [ship_idx].ship_id = SHIP_ID;

        player_team [ship_idx].soldiers = new SvSoldierTeamObj[1];
        player_team [ship_idx].soldiers[0] = new SvSoldierTeamObj();
        player_team [ship_idx].soldiers[0].hero = new SvUserHeroData();

        //test用のため、heroIDに決め打ちの値.
        player_team [ship_idx].soldiers[0].hero.hero_id = 10201012;

        player_team [ship_idx].soldiers[0].hero.level = 1;

        //ブレイクされるcrewがいるとテスト結果が狂うので、からにする
        player_team [ship_idx].soldiers[0].crew_list = new SvUserCrewData[0];

        //object設定
        player_team [ship_idx].objdata = new SvShipObjectOne[1];

        player_team [ship_idx].objdata [0] = new SvShipObjectOne ();
        player_team [ship_idx].objdata [0].index = 0;
        player_team [ship_idx].objdata [0].level = 1;
        player_team [ship_idx].objdata [0].obj_id = 25;

        //施設なので関係ないが、念の為設定
        player_team [ship_idx].objdata [0].hp = 100;
        player_team [ship_idx].objdata [0].atk = 0;

        //スキルの発動する兵士のIdx情報を保持
        SKILL_USE_CHARA_IDX = ship_idx;

        //調査対象の船の色を設定
        SvShipData ship_data
            = BaseDataManager.GetBaseData().shipList[SHIP_ID];
        ship_color = (ColorTypeDef)ship_data.color;

        return player_team;
    }

    //パッシブ船攻撃か調べる。　skill_noですでに調査したスキルを返す
    public override ClHeroSkillData IsPassiveAttack(CharaHero hero, int skill_no)
    {
        ClHeroSkillData res_skill_data = hero.m_skill_controller.m_soldier_skill_data[skill_no];

        if(res_skill_data != null && res_skill_data.psv_ship_weapon_idx != -1){
            return res_skill_data;
        }

        Debug.Log ("    パッシブ船攻撃ではない");
        return null;
    }

    //skill使用フラグを設定する　複数スキルも関数内で設定を行う
    public override void SetSkillInfo(CharaHero hero, ClHeroSkillData tgt_skill_data, int skill_no)
    {
        base.SetSkillInfo(hero, tgt_skill_data, skill_no);

        Ship enemy_ship = BtlMain.GetBtlMain().m_player[(int)PlayerSide.PLAYER].m_ship[1];
        ShipObject enemy_ship_object = enemy_ship.GetBasicFacilityObject() as ShipObject;

        if(enemy_ship_object == null){
            return;
        }

        ShipObjectWeapon weapon = null;
        foreach(ShipObjectComponent com in enemy_ship_object.m_components){
            if(com as ShipObjectWeapon != null){
                weapon = com as ShipObjectWeapon;
                break;
            }
        }

        if(weapon == null){
            return;
        }

        //発動するスキルで船に攻撃させる
        weapon.m_passive_shot_idx.Add(tgt_skill_data.psv_ship_weapon_idx);

        //大砲を発射できるようにする
        weapon.m_attack_timer = 1.0f;
    }
    
    //テスト終わらせる白兵攻撃か決める
    public override bool CheckSkillOK(CharaHero hero, ClHeroSkillData skill_data)
    {
        Ship enemy_ship = BtlMain.GetBtlMain().m_player[(int)PlayerSide.PLAYER].m_ship[1];
        ShipObject enemy_ship_object = enemy_ship.GetBasicFacilityObject() as ShipObject;

        if(enemy_ship_object == null){
            return false;
        }

        ShipObjectWeapon weapon = null;
        foreach(ShipObjectComponent com in enemy_ship_object.m_components){
            if(com as ShipObjectWeapon != null){
                weapon = com as ShipObjectWeapon;
                break;
            }
        }

        if(weapon == null){
            return false;
        }

        if(weapon.m_passive_shot_idx.Count <= 0){
            //スキルが発動
            Debug.Log ("          OK");
            return true;
        }
        return false;
    }
}
