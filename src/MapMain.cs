/*
 * Drives the map scene as a singleton through a one-step state machine. Update calls
 * m_Proc.Execute every frame, and each private step below is placed in m_Proc.Func and later
 * replaces itself with the next step or null. Init is queued at awake; it decides, from whether
 * the player has returned from a battle and which quest was played last, whether to show a
 * continent epilogue drama or the item detail dialog. Other components start step chains through
 * the public Set methods, most of the work goes to m_map_func, and two coroutines show quest
 * notices and wait for the player's reply.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

/// -------------------------------------------------
/// マップシーンMonoBehaviour
public class MapMain : SingletonBase<MapMain>, ISceneObject {

    public const float STANDARD_PIXEL_WIDTH = 2272f;
    public const float STANDARD_ASPECT = 1.7777778f;
    /// <summary>
    /// Quest ids that end a continent. Init and DramaWaitEpilogue compare against these.
    /// </summary>
    public const int FIRST_END_QUEST = 110;
    public const int SEVENTH_END_QUEST = 719;
    /// <summary>
    /// Init treats the seventh continent as moving to the next season only when this quest id is
    /// among the user's new quests.
    /// </summary>
    public const int SEVENTH_SECOND_SEASON_LINK_QUEST = 725;
    public const int SECOND_END_QUEST = 2001620;
    
	// -------------------------------------------------
	// ProcedureFunction and ActionListener

    // クエストスキップ関連変数
    public int m_quest_skip_count            = 1;       // スキップ回数（シーケンスで初期化する）
    public bool m_quest_skip                 = false;   // スキップするかどうかのフラグ
    public bool m_quest_auto                 = false;   // 自動スキップするかどうかのフラグ
    public bool m_quest_auto_complete        = false;   // 自動スキップが終了したかどうかのフラグ
    public bool m_quest_auto_error           = false;   // 自動スキップエラーフラグ
    public int  m_quest_auto_step            = 0;       // 自動スキップ処理フラグ
    /// <summary>
    /// When the uncleared quest with this id is reached, automatic skipping and skipping stop.
    /// </summary>
    public int  m_auto_stop_quest_id         = 0;       // 自動スキップを停止するクエストID

    public MapCamera m_map_camera                         = null;            // MapCameraコンポーネント
    public MapQuestList m_map_quest_list                  = null;            // MapQuestListコンポーネント
    [HideInInspector] public MapUI m_map_ui               = null;            // MapUIコンポーネント
    public MapCommunication m_map_communication           = null;            // MapCommunicationコンポーネント
    /// <summary>
    /// This map-specific component does most of the work that the steps below ask for, such as hub
    /// state, camera position, dramas and dialogs.
    /// </summary>
    public MapBase m_map_func                             = null;            // Mapパターン切り替え用のコンポーネント

    // 処理用変数
    private Procedure m_Proc                              = new Procedure(); // Proc用クラス
    /// <summary>
    /// This is set once the epilogue drama is instantiated, and while it is not null the back
    /// button is ignored.
    /// </summary>
    private DramaPlayer m_drama                           = null;            // ドラマ

    /// <summary>
    /// Set to true just before the epilogue drama when Init finds that a new season's quests have
    /// been added.
    /// </summary>
    public static bool s_new_season_intro = false;
    public bool IsSceneLoadCompleted()
    {
        return m_map_func.IsSceneLoadCompleted();
    }

    public void OnRebootTransition()
    {
    }

    public void SetEnableWhenWindowActive(bool enable)
    {
    }

	/// 初期化処理
	protected override void OnSingletonAwake()
    {
        // In test mode no step is queued, so Update has nothing to run.
        if (TestDefine.TEST_MODE) // ロケーションテスト用シーン
        {
            return;
        }
        m_map_quest_list = GetComponent<MapQuestList>();

        // Init is queued rather than called here, so it runs on the first Update.
        m_Proc.Func = Init;
	}

	// 消去処理
	protected override void OnSingletonDestroy()
    {
        if (TestDefine.TEST_MODE) // ロケーションテスト用シーン
        {
            return;
        }
        m_map_func.DestroyHub();
        m_Proc = null;
	}

	// Update処理
	void Update ()
    {
        m_Proc.Execute();
        // The ship runs every frame, independent of which step is queued.
        if (m_map_func != null && m_map_func.m_map_ship != null)
        {
            m_map_func.m_map_ship.Exec();
        }
	}

    /// マップ初期化処理
    private void Init()
    {
        // The step clears itself first, so Init runs once; the branches below may queue a new
        // step.
        m_Proc.Func = null;

        // 裏マップ状態にする
        m_map_communication.OpenHardMode();

        // ロード
        m_map_func.InitLoad();

        BgmManager.StopBGM();

        // RTSから戻ってきたか
        if (m_map_func.CheckBackFromRTS())
        // 戻ってきた
        {
            if (TutorialManager.IsIntroDone)
            {
                // After a PvP or GetAround battle, only the loading fade and normal state are
                // applied, and no epilogue or detail dialog is chosen.
                if (GameWork.s_map_start_data.m_is_pvp_battle)
                {
                    // PvP戦からの帰還時にはイベントを挿し込まない
                    Loading.Start(Color.clear, 0.5f);
                    m_map_func.SetNomalState(true);
                }
                else if (GameWork.s_map_start_data.m_is_ga_battle)
                {
                    // GetAround戦からの帰還時はイベントを挿し込まない
                    Loading.Start(Color.clear, 0.5f);
                    m_map_func.SetNomalState(true);
                }
                else
                {
                    // With no last quest the id stays 0, which matches no continent end constant,
                    // so the plain detail dialog is shown.
                    int quest_id = 0;
                    SvQuestData quest = QuestUtil.GetLastBaseQuest();
                    if (quest != null)
                    {
                        quest_id = quest.id;
                    }

                    // オキアミ大陸を終えているなら、ドラマ演出をスキップ
                    if (quest_id == FIRST_END_QUEST)
                    {
                        // 第二大陸開放フラグ
                        bool area2 = UserDataManager.Areas.ContainsKey(2) && UserDataManager.Areas[2];

                        // The epilogue drama is played only the first time area 2 is not yet open;
                        // once it is open, returning shows the detail dialog.
                        if (!area2)
                        {
                            // オアシス大陸開放
                            m_Proc.Func = DramaStartEpilogue;
                        }
                        else
                        {
                            m_map_func.ItemDetailDialog(null, false);
                        }
                    }
                    else if (quest_id == SEVENTH_END_QUEST) //第７大陸は分岐
                    {
                        //次章クエストが追加されているかチェック
                        bool is_second_season = false;
                        // A second season is assumed only if quest 725 is among the new quests;
                        // other new quests do not count here.
                        if (UserDataManager.NewQuests != null && 0 < UserDataManager.NewQuests.Length)
                        {
                            //725がついているかチェック
                            foreach (SvQuestAllData data in UserDataManager.NewQuests)
                            {
                                if (data.quest_id == SEVENTH_SECOND_SEASON_LINK_QUEST)
                                {
                                    is_second_season = true;
                                    break;
                                }
                            }
                        }

                        // 新クエストを再生し終わると 常にアケボノの塔モード２になってしまうので、最初の画面だけ出た段階で、チェックを消す
                        UserDataManager.ClearNewQuestWork();

                        //第２章が追加されていたら第２章イントロ
                        if (is_second_season)
                        {
                            s_new_season_intro = true;
                            m_Proc.Func = DramaStartEpilogue;
                        }
                        else
                        {
                            m_map_func.ItemDetailDialog(null, false);
                        }
                    }
                    else if (quest_id == SECOND_END_QUEST)   // 第二大陸終了地点
                    {
                        // At the second continent's end, any new quest at all starts the next
                        // season intro.
                        if (UserDataManager.NewQuests != null && UserDataManager.NewQuests.Length > 0)
                        {
                            // 次章ドラマ
                            s_new_season_intro = true;
                            m_Proc.Func = DramaStartEpilogue;
                        }
                        else
                        {
                            m_map_func.ItemDetailDialog(null, false);
                        }
                    }
                    else
                    {
                        m_map_func.ItemDetailDialog(null, false);    // RTSから戻ってきた時用詳細ウィンドウ処理
                    }
                }
            }
        }
        else // 普通の起動
        {
            // The ingame tutorial check runs first, then the fade-in, normal state and dialog
            // insertions.
            m_map_func.CheckIngameTutorial();
            Loading.Start(Color.clear, 0.5f);
			m_map_func.SetNomalState(true);
            m_map_func.InsertDialog_ExceptBackFromRTS();
        }
        if (GameWork.s_map_start_data.m_is_pvp_battle || GameWork.s_map_start_data.m_is_ga_battle)
        {
            // V4 リーグ戦結果通知
            System.Action league_start = League.Event.SceneStart;
            // The league result notice is sent only when a handler is registered, after both
            // return paths above.
            if (league_start != null)
            {
                league_start();
            }
        }

        // エリア解放状態・関門状態を更新
        m_map_func.CheckMapState();

        // 前回のカメラ位置
        m_map_func.SetInitCameraPosition();
    }

    private void QuestAuto() {
        m_quest_auto_step++;
        if (m_map_ui.GetIsAreaOpenButtonEnable(false)) {

            // エリア開放演出をしないでエリアを開放
            MapOpen();
            // エリア開放ボタンを見えなくする
            m_map_ui.SetAreaOpenButton(false, false);
            // ユーザーデータを取得
            ConnectBase connect = new ConnectBase();
            connect.Request(GameGetUserDataRequest.Create(), (bool successs, ServerWebResponse response) => {
                GameGetUserDataResponse ret = response as GameGetUserDataResponse;
                UserDataManager.SetUserData(ret.user_data);
                // ギルド情報を設定
                UserDataManager.SetUserGuildData(ret.user_guild_data, ret.guild_name, ret.last_guild_invite_time);
                GameFunction.SetGameFunctionData(ret.functions);
            });

        }
        else {

            m_quest_auto_complete = true;
            // 未クリアのクエストを探す
            foreach (SvQuestAllData quest in QuestUtil.GetUserQuestBySeries(m_map_func.GetSeries().GetIds())) {
                if (quest.is_cleared == 0) {

                    if (quest.quest_id == m_auto_stop_quest_id) {
                        m_quest_auto = false;
                        m_quest_skip = false;
                        break;
                    }

                    SvQuestData data = BaseDataManager.GetBaseData().questList[quest.quest_id];
                    if (m_map_func.IsHubEnable(data.area_id, data.position_id)) {
                        Vector3 pos = m_map_func.GetHubPosition(data.area_id, data.position_id);
                        m_map_func.SetCameraPosition(pos, false);
                        QuestUtil.SetLastQuest(quest.quest_id); // クエストIDを設定する
                        // スキップ
                        m_map_communication.StartQuestBattleSkip(quest.quest_id, true);
                        m_quest_auto_complete = false;  // クエスト挑戦した時のみスキップ完了状態に
                        break;
                    }

                }

            }
            m_Proc.Func = null;

        }

    }

    private void DrawCourseInit()
    {
        // ウィークリークエストから来たときチュートリアル中
        if (TutorialManager.IsIngameTutorialPlaying(TutorialIngameDef.MAP_WeeklyQuest))
        {
            // 工程スキップ
            return;
        }

        // While the weekly quest tutorial is playing, Func is left unchanged, so this check
        // repeats each frame and course drawing starts only after the tutorial stops.
        m_map_func.CourseInit();
        m_Proc.Func = DrawCourse;
    }

    private void DrawCourse()
    {
        // The step repeats each frame until DrawCourseProcess reports that the course has been
        // drawn.
        if (m_map_func.DrawCourseProcess())
        {
            // 解放すべきハブがある
            if (m_map_func.GetHubProductResourse())
            {
                // When a hub still has resources to release, the chain stops here instead of
                // moving on to DrawCourseEnd.
                SetProcNull();
            }
            else
            {
                m_Proc.Func = DrawCourseEnd;
            }
        }
    }

    private void DrawCourseEnd()
    {
        if (m_map_func.DrawCourseEndCheck())
        {
            SvQuestData quest = QuestUtil.GetLastBaseQuest();

            // エリア開放ボタンの切り替え
			// ミニゲーム系のクエストの場合、クエストを進めても宝箱は開かないので宝箱のアイコンは表示しない
			m_map_func.TresureIconDisable(quest);

            // ボタンが見えるようにする
            if (quest.cultivate_map_id != 0)
            {
                SvMapData cl_map = BaseDataManager.GetMapData(quest.cultivate_map_id);
                int base_area      = cl_map.base_area;          // 基底エリア名

                // 裏マップでここを通る場合があるので、一応対処
                bool is_next_area_ready = true;
                if (m_map_func.m_is_hard_mode)
                {
                    if (!m_map_func.IsNextHardOpen(QuestUtil.GetLastBaseQuest().area_id))
                    {
                        is_next_area_ready = false;
                    }
                }
                m_map_ui.SetAreaOpenButton(is_next_area_ready, m_map_func.IsEpilogue(quest));
            }

            // エリア解放状態・関門状態を更新
            m_map_func.CheckAreaState();

            // シェアクエストの見つかるクエストに進んだら挿絵登場告知ウィンドウを出す
            m_map_func.OpenShareQuestDialogOrQuestList(quest.cultivate_map_id);
            m_map_func.SetNomalState(true);
        }
    }

    private void DramaStartBeforeRTS()
    {
		// The drama is skipped only when the skip setting is on and the last quest has already
		// been cleared, that is, on a replay.
		bool skip = GameFunction.IsSkipDrama() && QuestUtil.GetLastUserQuest().is_cleared == 1;

        SvQuestData quest = QuestUtil.GetLastBaseQuest();

        // 転職バトルの場合は戦うキャラではなく、過去のキャラがドラマに表示されるように
        if (quest.type == GameDef.QUEST_VORTEX)
        {
            var q = BaseDataManager.GetHeroPersonalDataFromQuestID(quest.id);
            
            int hero_id = HeroUtil.GetUnderAwakeningQuestPlayingHeroId(q.m_personal_data.id);
            SingletonBase<DramaDataManager>.Instance.SetReplaceChara(hero_id);
        }

        // 読み込んで演出開始
        if (skip == false && quest.start_drama_name != "NONE" && !string.IsNullOrEmpty(quest.start_drama_name))
        {
            SingletonBase<DramaDataManager>.Instance.RequestChangeScene_BeforeRTS(quest.start_drama_name);
            SetProcNull();
        }
        else
        {
            BtlStart.StartQuestBattle(QuestUtil.GetLastQuestId());
            SetProcNull();
        }
    }

    private void DramaStartPrologue()
    {
        string drama_name = m_map_func.GetPrologueDrama();

        if (drama_name != "NONE" && !string.IsNullOrEmpty(drama_name))
        {
            SingletonBase<DramaDataManager>.Instance.Load(drama_name, true);
            m_Proc.Func = DramaWaitPrologue;
        }
        else
        {
            m_map_func.SetNomalState(true);
        }
    }

    private void DramaWaitPrologue()
    {
        if (DramaDataManager.IsFinished)
        {
            m_map_func.PlayAreaBGM();
            m_map_func.SetNomalState(true);

            int area = m_map_func.GetCurrentAreaId();
            // 第二大陸がプロローグ中のときに Noah の公式Ａｐｐレビュー依頼を表示する
            if (area == 2)
            {
                NoahReview();

                SingletonBase<DialogInsertionManager>.Instance.EvalInsertion(
                    InsertionPlaceDef.AFTER_AREA_CLEAR,
                    new InsertionDialogType[]
                    {
                        InsertionDialogType.CpShopOffer,
                        InsertionDialogType.TodaysNews
                    }
                );

                m_map_func.FinishPrologueDrama(false);
            }
            else
            {
                m_map_func.FinishPrologueDrama(true);
            }
        }
    }

    private void DramaStartEpilogue()
    {
        string drama_name = m_map_func.GetEpilogueDrama();

        // "NONE" finishes the epilogue at once, while an empty name clears the step without
        // finishing it.
        if (drama_name == "NONE")
        {
            m_map_func.FinishEpilogueDrama();
            m_Proc.Func = null;
        }
        else if (!string.IsNullOrEmpty(drama_name))
        {
			// ジョインイン表示要求
			DramaDataManager.s_joinin_hero_id = m_map_func.GetJoinInHeroId();
			// Join-in heroes are marked as sent to the inbox when the roster is full. For example,
			// with hero_max 100 and 100 heroes, 100 <= 100 gives true.
			if (DramaDataManager.IsJoinInValid)
			{
				bool sent_inbox = (UserDataManager.Param.hero_max <= UserDataManager.Heroes.Count);
				DramaDataManager.s_joinin_sent_inbox = sent_inbox;
			}
			
            SingletonBase<DramaDataManager>.Instance.Load(drama_name, false);
            m_Proc.Func = DramaLoadWaitEpilogue;
        }
        else
        {
			SetProcNull();
        }
    }

    private void DramaLoadWaitEpilogue()
    {
        if (!DramaDataManager.IsLoading)
        {
            m_drama = SingletonBase<DramaDataManager>.Instance.InstantiateDrama();
            // The step is null while the drama is waiting to start; the drama's begin event queues
            // DramaWaitEpilogue again, so nothing is polled in between.
            m_drama.eventBegins += () => { m_Proc.Func = DramaWaitEpilogue; };
            m_Proc.Func = null;
        }
    }

    private void DramaWaitEpilogue()
    {
        if (DramaDataManager.IsFinished)
        {
			// The join-in hero id is reset so that a later drama does not show the same join-in.
			DramaDataManager.s_joinin_hero_id = 0;

            // 大陸最終クエストのドラマ終了後に詳細を出す
            int quest_id = 0;
            if (QuestUtil.GetLastBaseQuest() != null) {
                quest_id = QuestUtil.GetLastBaseQuest().id;
            }
            // After the epilogue of a continent end quest, the detail dialog is shown; other
            // quests finish the epilogue through m_map_func.
            if (quest_id == FIRST_END_QUEST)
            {
                m_map_func.ItemDetailDialog(null, false); // RTSから戻ってきた時用詳細ウィンドウ処理
            }
            else if (quest_id == SEVENTH_END_QUEST)
            {
                m_map_func.ItemDetailDialog(null, false); // RTSから戻ってきた時用詳細ウィンドウ処理
            }
            else if (quest_id == SECOND_END_QUEST)   // 第二大陸終了地点
            {
                m_map_func.ItemDetailDialog(null, false);
            }
            else
            {
                m_map_func.FinishEpilogueDrama();
            }
            m_Proc.Func = null;
        }
    }

    private void DramaFinishEpilogue()
    {
    }

    private void AreaOpenAnimationStart()
    {
        // ユーザー入力を閉じる
        UIManager.LockTouch();

        // 次のエリアに移動
        m_map_func.AreaMoveNextArea();
        m_Proc.Func = AreaOpenAnimationCameraWait;
    }

    private void AreaOpenAnimationCameraWait()
    {
        // The open animation waits until the camera has reached the next area.
        if (!m_map_camera.IsMoving())
        {
            // 大陸を開放する前に開放アニメーションを作成する場合があるため、ここで破壊処理する
            m_map_func.DestroyOpenCloud();

            m_map_func.StartAreaOpenAnimation();

            m_Proc.Func = AreaOpenAnimationWait;
        }
    }

    private void AreaOpenAnimationWait()
    {
        // BGM, camera start position, first hub and treasure animations are set only after the
        // area open animation has ended.
        if (!m_map_func.IsPlayingStartAreaAnimation())
        {
            m_map_func.SetAutoChangeBGM(true);
            m_map_func.PlayAreaBGM();            
            m_map_func.SetNextStartCameraPosition();
            m_map_func.OpenFirstHub();
            // 再生が必要な宝箱アニメーションを設定
            m_map_func.SetTreasure(true);

            m_Proc.Func = AreaOpenMoveStartPosition;
        }
    }

    private void AreaOpenMoveStartPosition()
    {
        if (!m_map_camera.IsMoving())
        {
            // ユーザー入力開く
            UIManager.UnlockTouch();
            m_map_func.SetNomalState(true);
            // Area 2 goes on to its prologue drama; the other areas offer the shop and news
            // dialogs instead.
            if (m_map_func.GetCurrentAreaId() == 2) { 
                SetDramaStartPrologue();
            }else{
                SingletonBase<DialogInsertionManager>.Instance.EvalInsertion(
                    InsertionPlaceDef.AFTER_AREA_CLEAR,
                    new InsertionDialogType[]
                    {
                        InsertionDialogType.CpShopOffer,
                        InsertionDialogType.TodaysNews
                    }
                );
            }
        }
    }

    // レビュー依頼
    private void NoahReview() {
        int reviewed = PlayerPrefs.GetInt("NOAH_REVIEW_MAP1_CLEAR", 0);
        // The PlayerPrefs flag is set only when the Noah handler is enabled. If the handler is
        // disabled, the flag stays 0, so this block and its tracking event run again on the next
        // call.
        if (reviewed == 0) {
            if (NoahHandler.Instance.enabled) {
                if (NoahUnity.Noah.Instance.GetReviewFlag()) {
                    NoahUnity.Noah.Instance.Review("map1_clear", null);
                }
                PlayerPrefs.SetInt("NOAH_REVIEW_MAP1_CLEAR", 1);
            }
            AdjustHelper.TrackEvent(AdjustHelper.TOKEN_KEY.STAGE_2_1);       
        }
    }

    private void TreasureOpenWait()
    {
        if (!m_map_func.IsTresureIconPlaying())
        {
            // The step is cleared before the detail dialog opens, so only one dialog is opened for
            // the treasure wait.
            SetProcNull();
            m_map_func.ItemDetailDialog(null, true);
        }
    }

    //------------------------------
    // ProcessFunction起動用
    //------------------------------
    /// マップ開放処理開始
    public void MapOpen()
    {
        // Opening a map starts at the epilogue drama step; from there the drama decides what
        // follows.
        m_Proc.Func = DramaStartEpilogue;
    }

    public bool IsProcExec()
    {
        // This is true while any step is queued, including a waiting step such as a camera or
        // drama wait.
        return m_Proc.Func != null;
    }

    public void SetDrawCourseEnd()
    {
        m_Proc.Func = DrawCourseEnd;
    }

    public void SetDramaStartPrologue()
    {
        m_Proc.Func = DramaStartPrologue;
    }

    public void SetDramaStartBeforeRTS()
    {
        m_Proc.Func = DramaStartBeforeRTS;
    }

    public void SetTresureOpenWait()
    {
        m_Proc.Func = TreasureOpenWait;
    }

    public void SetAreaOpenAnimationStart()
    {
        m_Proc.Func = AreaOpenAnimationStart;
    }

    public void SetDrawCourseInit()
    {
        m_Proc.Func = DrawCourseInit;
    }

    public void SetProcNull()
    {
        m_Proc.Func = null;
    }

    // シェアクエストの挿絵登場告知ウィンドウ表示
    public IEnumerator OpenOccuredShareQuestDialog(SvQuestAllData[] share_quests, System.Action eventChangedScene = null)
    {
        // During the main tutorial the coroutine ends at once, without a dialog.
        if (TutorialManager.IsTutorial)
        {
            yield break;
        }
        if (TutorialManager.IsIngameTutorialDone(TutorialIngameDef.MAP_ShareQuest))
        {
            // The coroutine polls this flag each frame until the dialog's close callback clears
            // it.
            bool is_open = true;

            System.Action<WindowResponse.Reply> closed = (rep) =>
            {
                is_open = false;
                // Select2 or Deny moves to the sim scene and then notifies the caller; Select1
                // opens the quest list.
                if ((rep == WindowResponse.Reply.Select2) || (WindowResponse.Reply.Deny == rep))
                {
                    SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.sim));
                    if (eventChangedScene != null)
                    {
                        eventChangedScene();
                    }
                }
                else if (rep == WindowResponse.Reply.Select1)
                {
                    MapBase.OpenQuest();

                    // クエストリスト画面を開くとき、画面上下がマップコントローラ非表示ではうまく表示されないので再度呼び出しする
                    SingletonBase<MapMain>.Instance.m_map_func.SetNomalState(false);
                }
            };

            // The dialog variant with a retry choice is used when the last quest can be replayed.
            if (QuestUtil.IsReplayable())
            {
                DialogMessage.Open(DIALOG_KIND.OCCURRED_SHARE_QUEST_OR_RETRY, null, closed);
            }
            else
            {
                DialogMessage.Open(DIALOG_KIND.OCCURRED_SHARE_QUEST, null, closed);
            }

            while (is_open)
            {
                yield return null;
            }
        }
        else
        {
            // TutorialManagerからPOPUPをしないのでここでRequestチュートリアルを呼ぶ。
            TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.MAP_ShareQuest);
        }
    }

    // エリア解放クエスト開始確認ウィンドウ表示
    public IEnumerator OpenOccuredUnlockQuestDialog(int unlock_quest_id, System.Action eventChangedScene = null)
    {
        if (TutorialManager.IsTutorial)
        {
            yield break;
        }
        // An id of 0 or less means that no quest was unlocked, so nothing is shown.
        if (unlock_quest_id > 0)
        {
            if (TutorialManager.IsIngameTutorialDone(TutorialIngameDef.MAP_EventArea))
            {
                bool is_open = true;
                System.Action<WindowResponse.Reply> closed = (rep) =>
                {
                    is_open = false;
                    if ((rep == WindowResponse.Reply.Select2) || (WindowResponse.Reply.Deny == rep))
                    {
                        // The chosen reply jumps to the map of the unlocked quest, notifies the
                        // caller, and restores the normal map state.
                        QuestUtil.JumpQuestMap(unlock_quest_id, false, DIALOG_KIND.NONE);
                        if (eventChangedScene != null)
                        {
                            eventChangedScene();
                        }
                        SingletonBase<MapMain>.Instance.m_map_func.SetNomalState(true);
                    }
                    else if (rep == WindowResponse.Reply.Select1)
                    {
                        MapBase.OpenQuest();

                        // クエストリスト画面を開くとき、画面上下がマップコントローラ非表示ではうまく表示されないので再度呼び出しする
                        SingletonBase<MapMain>.Instance.m_map_func.SetNomalState(false);
                    }
                };

                SvQuestData quest_base = QuestUtil.GetBaseQuestByID(unlock_quest_id);
                // The unlocked quest's title is set as the format argument for the dialog text
                // before the dialog opens.
                DialogBase.SetContextFormatStrings(new string[] { quest_base.title_text });

                if (QuestUtil.IsReplayable())
                {
                    DialogMessage.Open(DIALOG_KIND.OCCURRED_UNLOCKED_QUEST_OR_RETRY, null, closed);
                }
                else
                {
                    DialogMessage.Open(DIALOG_KIND.OCCURRED_UNLOCKED_QUEST, null, closed);
                }

                while (is_open)
                {
                    yield return null;
                }
            }
            else
            {
                // TutorialManagerからはPOPUPを行わないのでここでRequestを呼ぶ。
                TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.MAP_EventArea);
            }
        }
    }

    // 戻るボタン処理
    void SendMessageBack()
    {
        // The back button is ignored while a step is queued, while a drama is loading, or once an
        // epilogue drama has been instantiated.
        if (IsProcExec())
        {
            return;
        }

        // DramaDataManager でドラマ開始される前、あるいはドラマ中なら無効
        if (DramaDataManager.IsLoading || m_drama != null)
        {
            return;
        }

        // Otherwise back asks the player whether to quit the application.
        ApplicationQuitConfirmDialog.Open();
    }
}
