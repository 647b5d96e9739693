/*
 * Plays each selected quest end to end through simulated button clicks, logging errors instead of
 * stopping. Start prepares the account: network shim, closing the login bonus and info windows,
 * disabling skip, opening the in-game tutorial, clearing all quests and setting stamina to 500.
 * For each quest from SelectCheckQuest it jumps in through JumpToQuest, starts the battle, forces
 * enemies dead after a time limit, walks the result screens and compares drop counts. Any problem
 * clears isSccess, and once the loop ends Update reports pass or fail. SelectCheckQuest and
 * JumpToQuest are virtual, so subclasses can change which quests are run and how they are entered.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

//クエストのドロップが発生するか、経験値が発生するかを確認する
public class RTSOpenCheck : RTSOpenCheckUtil
{
    /// <summary>
    /// Seconds from the start of a quest's run, navigation included, after which enemy ships and
    /// heroes still alive are killed.
    /// </summary>
    private const int DEAD_TIME_DEFAULT     = 50;   //デフォルト最大デトロイドデット確認時間
    private const int DEAD_TIME_FORT        = 25;   //砦戦最大デトロイドデット確認時間

    protected bool               test_finish     = false;    //テスト全部終了
    /// <summary>
    /// Taken at the top of each quest's iteration, before navigation, so both the kill deadline and
    /// the timeout extension include menu and drama time.
    /// </summary>
    protected DateTime           start_system_time;  //開始時刻確認用
    protected DateTime           end_system_time;    //終了時刻確認用
    protected int                target_quest_id;    //確認中クエストID
    protected bool               isSccess              = true; //エラーが発生したかどうかの確認

    /// <summary>
    /// Inclusive range read by SelectCheckQuest; the defaults select only quest 101.
    /// </summary>
    public int check_quest_id     = 101;    //確認クエストの開始ID
    public int check_quest_id_end = 101;    //確認クエストの終了ID

    /// <summary>
    /// アイテムドロップ数チェック時に、キャンペーン開催中は抽選処理でドロップ数が0になってしまうため、対象から除外する
    /// </summary>
    private static readonly CampaignTypeDef[]   ITEM_CHECK_INVALID_CAMPAIGNS    = new CampaignTypeDef[]
    {
        CampaignTypeDef.QUEST_SHIP_DRAWING_DROP_RATE,
        CampaignTypeDef.QUEST_HERO_WANTED_POSTER_DROP_RATE,
        CampaignTypeDef.QUEST_CREW_DROP_RATE,
    };

    IEnumerator Start()
    {
        TestDefine.TEST_BREAK_INVALID = true;
        //ネットワークアクセスシムの生成
        this.gameObject.AddComponent<TestNetWorkAccessor>();
        while (!TestNetWorkAccessor.ReadyToTest)
        {
            yield return new WaitForSeconds(0.2f);
        }

        yield return new WaitForSeconds(3);

        // ログインボーナス閉じる
        ButtonClickUtil.OnClickLoginBonusWindowBackButton();
        yield return new WaitForSeconds(1);

        // インフォの表示が切り替わって2秒待っているので、インフォで止まっている可能性がある
        ButtonClickUtil.OnClickInfoWindowBackButton();
        yield return new WaitForSeconds(1);

        // スキップ機能を一旦無効にする
        GameFunction.SetFunctionEnable(GameFunction.Type.SKIP, false);

        // インゲームチュートリアル開放
        yield return StartCoroutine(open_ingame_tutorial());

        //クエスト条件を満たす
        var util = this.gameObject.AddComponent<TestQuestDataChangeUtil>();
        util.CrearAllQuest();
        while(!util.isDone)
        {
            yield return null;
        }

        //確認対象クエストの選択
        var quest_list = SelectCheckQuest();

        //所持リソースの増加、消費量はすべて1
        var userParamUtil = this.gameObject.AddComponent<TestUserDataUpdateUtil>();
        // Stamina is raised once up front; the per-quest check below refills to stamina_max only
        // when a quest's cost reaches the current value.
        userParamUtil.UpdateStamina(500);
        while(!userParamUtil.isDone)
        {
            yield return null;
        }

        foreach (var quest in quest_list)
        {
            start_system_time   = DateTime.Now;
            this.target_quest_id= quest.id;
            Debug.Log("=====--- OpenCheck quest id:" + target_quest_id + "---=====");

            //スタミナ未満ならスタミナ回復する
            if (quest.stamina_cost >= UserDataManager.Param.stamina)
            {
                // Also reached when the cost equals the stamina held, e.g. a cost of 10 with 10
                // stamina left.
                userParamUtil.UpdateStamina(UserDataManager.Param.stamina_max);
                while(!userParamUtil.isDone)
                {
                    yield return null;
                }
            }

            yield return new WaitForSeconds(0.3f);

            //画面遷移開始
            yield return StartCoroutine(JumpToQuest(quest));

            //リザルト前に船が衝突したらエラーにする
            foreach(var player in BtlMain.GetBtlMain().m_player)
            {
                foreach(var ship in player.m_ship)
                {
                    // Handlers are added for each quest's battle; a clash only counts as an error
                    // before the PRODUCT mode.
                    ship.eventClashed += (obj) =>
                    {
                        if (BtlMain.GetBtlMain().m_mode < BATTLE_MODE.PRODUCT)
                        {
                            this.isSccess = false;
                            Debug.LogError($">>>>>>>>> 船が衝突しています. quest_id:{target_quest_id}");
                        }
                    };
                        
                }
            }

            yield return new WaitForSeconds(5);
            ButtonClickUtil.OnClickBattleStart();

            //攻撃、ミュテキは通常ユーザーだと挟んではありえない状況なのでトグル制御
            BtlDebugParam.DBGPRM.DEBUG_PL_DEAD_ATK = !BtlDebugParam.DBGPRM.DEBUG_PL_DEAD_ATK;
            BtlDebugParam.DBGPRM.DEBUG_PL_MUTEKI = !BtlDebugParam.DBGPRM.DEBUG_PL_MUTEKI;


            bool result_wait = true;
            int dead_time = BtlMain.GetBtlMain().IsFortBattle() ? DEAD_TIME_FORT : DEAD_TIME_DEFAULT;
            // Polls every half second for a GameObject named result_window; the deadline check
            // below still runs on the pass that finds it, and m_is_end keeps it from touching a
            // finished battle.
            while (result_wait)
            {
                GameObject go_result_window = GameObject.Find("result_window");
                if (go_result_window == null)
                {
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    result_wait = false;
                    yield return new WaitForSeconds(0.5f);
                }

                //最大確認時間になったらエネミーを死なせる
                end_system_time = DateTime.Now;
                TimeSpan battlespan = end_system_time - start_system_time;
                // Measured from start_system_time, so with the 50-second default and 20 seconds
                // spent navigating, enemies are killed about 30 seconds into the battle; a fort
                // battle uses 25 instead.
                if (battlespan.TotalSeconds >= dead_time
                    && BtlMain.GetBtlMain().m_game_param.m_is_end == false)
                {
                    foreach (var ship in BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY).m_ship)
                    {
                        if (ship.IsLive())
                        {
                            ship.ForceDead();
                        }
                    }
                    foreach (var hero in BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY).m_hero)
                    {
                        if (hero.IsLive())
                        {
                            hero.SetDead(0.1f);
                        }
                    }
                }
            }
            //攻撃をオフにしてからリザルト触る
            BtlDebugParam.DBGPRM.DEBUG_PL_DEAD_ATK = !BtlDebugParam.DBGPRM.DEBUG_PL_DEAD_ATK;
            BtlDebugParam.DBGPRM.DEBUG_PL_MUTEKI = !BtlDebugParam.DBGPRM.DEBUG_PL_MUTEKI;


            ButtonClickUtil.OnClickBattleResultNext();
            yield return new WaitForSeconds(2f);

            // キャンペーン開催中はドロップ数チェック全行程を通る場合があり、誤検知してしまうため、アイテムドロップ数チェックはスキップする
            if (CanCheckItemDrop())
            {
                // クライアント内とSV内でドロップ数が同じかチェック
                var sv_item_count = this.CalcItemDropCount_SV();
                var cl_item_count = this.CalcItemDropCount_CL();
                // The server count comes from the battle start data and the client count from the
                // result data; a mismatch only marks failure, and the quest carries on.
                if (sv_item_count != cl_item_count)
                {
                    this.isSccess = false;
                    Debug.LogError($">>>>>>>>> アイテムドロップ数がCLとSVで一致していません. quest_id:{target_quest_id} CL:{cl_item_count} SV:{sv_item_count}");
                }
            }
            else
            {
                Debug.LogWarning($">>>>>>>>> キャンペーン開催中のためアイテムドロップ数チェックは行いません. quest_id:{target_quest_id}");
            }

            // レベルアップ中はNextボタンが表示されているのでもう一度押す
            var ui_result = (UIResult)TestUtil.GetValue<BtlMain>(BtlMain.GetBtlMain(), "m_ui_result");
            // m_ui_result is read by reflection; a non-null value is taken to mean the result
            // screen needs another Next press.
            if (ui_result != null)
            {
                ButtonClickUtil.OnClickBattleResultNext();
                yield return new WaitForSeconds(2f);
            }

            //商品のお知らせを消す
            yield return StartCoroutine(SkipShopOffer());

            ButtonClickUtil.OnClickBattleResultFriendNo();

            if (quest.end_drama_name != string.Empty)
            {
                yield return StartCoroutine(DramaSkip(target_quest_id));
            }


            yield return new WaitForSeconds(4);

            //テストの秒数を大幅に伸ばす
            end_system_time = DateTime.Now;
            TimeSpan span = end_system_time - start_system_time;
            // The timeout grows by the whole time this quest took, so each further quest gets room
            // based on the previous one's duration.
            TestNetWorkAccessor.ExtendTime(((float)span.TotalSeconds));
        }

        // With an empty quest list the loop is skipped and the run passes unless a break flag is
        // caught.
        test_finish = true;
    }

    void Update()
    {
        // A debug break raised anywhere during the run is consumed here and turns the result into
        // a failure, tagged with the quest being checked.
        if (TestDefine.TEST_BREAK_FLAG)
        {
            TestDefine.TEST_BREAK_FLAG = false;
            this.isSccess = false;
            Debug.LogError($">>>>>>>>> Debug Break発生 :{target_quest_id}");
        }
        //最終終了判定
        if (test_finish)
        {
            // Update keeps running after test_finish is set, so this block repeats each frame
            // until the runner ends the test.
            TestDefine.TEST_BREAK_INVALID = false;
            if (isSccess)
            {
                IntegrationTest.Pass(this.gameObject);
            }
            else
            {
                IntegrationTest.Fail(this.gameObject, "エラーが発生しました");
            }
        }
    }

    /// <summary>
    /// Handles a pending break flag the same way as Update, then always logs target_quest_id as a
    /// possible point where progress stopped.
    /// </summary>
    private void OnDestory()
    {
        if (TestDefine.TEST_BREAK_FLAG)
        {
            TestDefine.TEST_BREAK_FLAG = false;
            this.isSccess = false;
            Debug.LogError($">>>>>>>>> Debug Break発生 :{target_quest_id}");
        }
        Debug.LogError($"{target_quest_id}にて進行不能エラーの可能性");
    }

    //テストしたい戦闘IDのみテスト
    protected virtual List<SvQuestData> SelectCheckQuest()
    {
        var quest_list = new List<SvQuestData>(); 
        // Walks questList.Values in the dictionary's own order and keeps ids inside the inclusive
        // range; if the end is below the start, the list is empty.
        foreach(var quest in BaseDataManager.GetBaseData().questList.Values)
        {
            if(check_quest_id <= quest.id
                && quest.id <= check_quest_id_end)
            {
                quest_list.Add (quest);
            }
        }
        return quest_list;
    }

    protected virtual IEnumerator JumpToQuest(SvQuestData quest)
    {
        //難易度ハードを解放
        var m_Connector = new ConnectBase();
        var hard_opend = false;
        // Hard difficulty is unlocked by opening the first area of the hard map series; the wait below
        // ends only when the request callback runs.
        int hard_first_area = DataTableManager.GetData<MapSeries>(GameDef.MAP_SERIES_HARD).GetIds()[0];
        m_Connector.Request(
            GameOpenAreaRequest.Create(hard_first_area),
            (b, r) =>
            {
                // The callback ignores its success argument, so the area is marked open locally
                // and the wait ends even if the request failed.
                UserDataManager.Areas[hard_first_area] = true;
                hard_opend = true;
            }, false, false, null, null);

        while (hard_opend == false)
        {
            yield return null;
        }

        QuestUtil.JumpQuestMap(quest.id);
        yield return new WaitForSeconds(2f);

        //商品のお知らせを消す
        yield return StartCoroutine(SkipShopOffer());

        //クエストデータリストからターゲットと番号の一致を探す
        var quests = (SvQuestAllData[])TestUtil.GetValue<MapQuestList>(SingletonBase<MapMain>.Instance.m_map_quest_list, "m_quest_list");
        // The row index in m_quest_list, read by reflection, is what OnClickQuestDetailStart
        // takes; if no row matches, nothing is clicked and the sortie buttons below are pressed
        // anyway.
        for (int i = 0; i < quests.Length; i ++)
        {
            if (quests[i].quest_id == target_quest_id)
            {
                ButtonClickUtil.OnClickQuestDetailStart(i);
                yield return new WaitForSeconds(1f);
                break;
            }
        }
        ButtonClickUtil.OnClickSortieSelectStart();
        yield return new WaitForSeconds(1f);
        ButtonClickUtil.OnClickYesNoDialogYes();
        yield return new WaitForSeconds(1f);
        ButtonClickUtil.OnClickSortieSelectFriend();

        if (quest.start_drama_name != string.Empty)
        {
            yield return StartCoroutine(DramaSkip(target_quest_id));
        }

        // Waits until a BtlMain exists and its m_mode, cast to int, is 4 or more.
        while (BtlMain.GetBtlMain() == null || 4 > (int)BtlMain.GetBtlMain().m_mode)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Waits 4 seconds, then tries the skip button up to 10 times a second apart, stopping at the
    /// first success; after 10 misses, about 14 seconds in all, it logs an error.
    /// </summary>
    IEnumerator DramaSkip(int quest_id)
    {
        yield return new WaitForSeconds(4);
        bool is_toutch = false;
        for (int i = 0; i < 10; i ++)
        {
            if (ButtonClickUtil.OnClickDramaSkip())
            {
                is_toutch = true;
                yield break;
            }
            yield return new WaitForSeconds(1);
        }

        if (!is_toutch)
        {
            Debug.LogError($"ドラマがスキップできません.quest_id:{quest_id}");
        }
        yield return null;
    }

    IEnumerator SkipShopOffer()
    {
        // Acts only when DialogInsertionManager reports an active dialog, and then presses the
        // shop offer close button.
        if (SingletonBase<DialogInsertionManager>.Instance.IsAnyDialogActive)
        {
            ButtonClickUtil.OnClickShopOfferWindowClose();
            yield return new WaitForSeconds(2f);
        }
    }

    /// <summary>
    /// 戦闘開始データから敵側のアイテムドロップ数を計算する（船・兵士のドロップ数、特殊船の数）
    /// </summary>
    /// <returns>ドロップ数</returns>
    private int CalcItemDropCount_SV()
    {
        int item_count = 0;
        // Counts ships in player_data[1] flagged is_drop == 1 and each of their soldiers whose
        // hero is flagged, then adds sp_ship_num. For example, two ships, one flagged, carrying
        // three soldiers of which two are flagged, plus sp_ship_num 1, give 1 + 2 + 1 = 4.
        foreach (var ship in GameWork.s_btl_start_data.player_data[1].ship_data)
        {
            var ship_data = ship.ship_all_data;
            if (ship_data.is_drop == 1)
            {
                item_count++;
            }

            foreach (var soldier in ship_data.soldiers)
            {
                if (soldier.hero.is_drop == 1)
                {
                    item_count++;
                }
            }
        }

        item_count += GameWork.s_btl_start_data.sp_ship_num;

        return item_count;
    }

    /// <summary>
    /// リザルトデータからアイテムドロップ数を計算する（報酬、乗員）
    /// </summary>
    /// <returns>ドロップ数</returns>
    private int CalcItemDropCount_CL()
    {
        int item_count = 0;
        var result_data = GameWork.s_btl_result_data.result_data;
        // Every reward and crew entry in the result is counted, so 3 rewards and 1 crew give 4.
        item_count += result_data.rewards.Length;
        item_count += result_data.crews.Length;
        return item_count;
    }

    /// <summary>
    /// アイテムドロップ数をチェックしてもよいか
    /// </summary>
    /// <returns>true:チェック有効</returns>
    private bool CanCheckItemDrop()
    {
        // Any one of the listed campaigns being valid disables the check for this quest.
        foreach (var type in ITEM_CHECK_INVALID_CAMPAIGNS)
        {
            if (CampaignUtil.IsCampaignValid(type))
            {
                return false;
            }
        }
        return true;
    }
}
