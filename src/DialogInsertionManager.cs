/*
 * Decides which pop-up dialogs to insert at a given place and then shows them one after another.
 * These include login bonuses, news, offers, league results and quests surfaced by the last
 * battle. EvalInsertion starts EvalInsertion_Coroutine, which first filters the requested types
 * through GetRequireDialog, then walks the survivors in the order given and waits for each dialog
 * to close before opening the next. Many steps raise IsAnyDialogActive while they wait, and
 * several fire eventBegins and eventFinished around their dialog. Much of the input is read from
 * shared static state such as GameWork.s_btl_result_data, so that state must be filled before
 * evaluation runs, and StopInsertion aborts every running sequence and drops all event
 * subscribers.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ExtensionMethods;

// ログインボーナス、 緊急クエストの挿入
public class DialogInsertionManager : SingletonBase<DialogInsertionManager> {
    private static bool isLogin = false;


    //挿入あった際のイベント(央華、ログボなど)
    public event Action<InsertionDialogType, object> eventBegins; //挿入クエスト開始時
    public event Action<InsertionDialogType, object> eventFinished; //挿入クエスト終了時


    /// <summary>
    /// Set to true while the sequence waits on a guarded dialog and back to false after it;
    /// StopInsertion also clears it after an abort.
    /// </summary>
    public bool IsAnyDialogActive { get; private set; } = false;

    /// <summary>ログインボーナスや緊急クエストを作る</summary>
    /// <param name="place">挿入する場所</param>
    /// <param name="open_requiers">挿入候補の項目</param>
    public void EvalInsertion(
        InsertionPlaceDef place,
        params InsertionDialogType[] open_requiers
    ) {
        // Runs the whole sequence as a coroutine on this object; each call starts an independent
        // sequence, and nothing here stops two sequences from running side by side.
        StartCoroutine(EvalInsertion_Coroutine(place, open_requiers));
    }

    /// <summary>
    /// 実際に挿入を行うDialogを列挙
    /// </summary>
    public List<InsertionDialogType> GetRequireDialog(
        InsertionPlaceDef place,
        params InsertionDialogType[] open_requiers
    ) {
        // 挿入がある項目
        var requiered = new List<InsertionDialogType>();
        // 挿入がある項目
        foreach (var insert_dialog in open_requiers) {
            // Cases not listed in the switch are always queued; the listed ones only when their
            // data says they are due.
            switch (insert_dialog) {
                // フレンド共有緊急クエスト
                case InsertionDialogType.OccuredShareQuest:
                    // The battle-result cases are only queued while a MapMain instance exists,
                    // because the coroutine later opens their dialogs through MapMain.Instance.
                    if (MapMain.Instance) {
                        var quests = GameWork.s_btl_result_data.open_friend_share_quests;
                        // A null or empty share-quest list means there is nothing to show.
                        if (quests != null && quests.Length > 0) {
                            requiered.Add(insert_dialog);
                        }
                    }

                    break;
                // アイドル開放クエスト
                case InsertionDialogType.OccuredUnlockedQuest:
                    if (MapMain.Instance) {
                        // アイドル解放クエスト
                        var open_locked_quest_id = GameWork.s_btl_result_data.open_locked_quest_id;
                        // A quest id of zero or below means no quest was unlocked.
                        if (open_locked_quest_id > 0) {
                            requiered.Add(insert_dialog);
                        }
                    }

                    break;
                // レイドボス発見クエスト
                case InsertionDialogType.RaidBossDiscovered:
                    if (MapMain.Instance) {
                        // 発見されたボス
                        var discoverdBoss = GameWork.s_btl_result_data.discovered_enemy;
                        if (Raid.Util.IsValidRaidBoss(discoverdBoss)) {
                            requiered.Add(insert_dialog);
                        }
                    }

                    break;
                // 限定クエスト
                case InsertionDialogType.SpecialQuest:
                    if (IsRequierd_SpecialQuest()) {
                        requiered.Add(insert_dialog);
                    }
                    break;
                // 未確認オファー
                case InsertionDialogType.CpShopOffer:
                    // Offers are looked up per place, so the same request can queue an offer at
                    // one place and skip it at another.
                    if (IsRequired_CpShopOffer(place)) {
                        requiered.Add(insert_dialog);
                    }
                    break;
                // ログインドラマ
                case InsertionDialogType.LoginDrama:
                    if (LoginDrama.Check()) {
                        requiered.Add(insert_dialog);
                    }
                    break;
                // レギュレーションバトル告知 (ログインごとに一度, 防衛編成が未設定)
                case InsertionDialogType.RegulationBattle:
                    // Both the login notice flag and the rule data must agree; the coroutine
                    // lowers that flag when the notice window closes.
                    if (LoginBonus.NeedRegulationBattleNotice() && RegulationBattleUtil.IsNeedNotifyRegulationBattleData((int)CONSTANT_MASTER.MY_RULE)) {
                        requiered.Add(insert_dialog);
                    }
                    break;

                default:
                    // Types not gated here, such as the login bonuses, news, league results or
                    // ranking results, are queued unconditionally, and their own case in the
                    // coroutine decides whether anything appears.
                    requiered.Add(insert_dialog);
                    break;
            }
        }

        // The result keeps the caller's order and any duplicates, because each requested entry is
        // judged on its own.
        return requiered;
    }


    public IEnumerator EvalInsertion_Coroutine(
        InsertionPlaceDef place,
        params InsertionDialogType[] open_requiers
    ) {
        // The filter runs once at the start; state that changes while earlier dialogs are open is
        // not re-checked for later entries.
        var require = GetRequireDialog(place, open_requiers);

        // Entries are handled strictly in sequence: each waiting case yields until its dialog
        // reports completion, so the next dialog does not open on top of it.
        foreach (var req in require) {
            switch (req) {
                case InsertionDialogType.CpShopOffer:
                    IsAnyDialogActive = true;
                    yield return ShowCpShopOffer(place);
                    IsAnyDialogActive = false;
                    break;

                // カムバックログインボーナス
                case InsertionDialogType.ComebackLoginBonus:
                    // ComebackLoginBonus passes the filter unconditionally, so its real check
                    // happens here.
                    if (EventLoginBonus.Check()) {
                        IsAnyDialogActive = true;
                        yield return ShowComebackLoginBonus();
                        IsAnyDialogActive = false;
                    }
                    break;

                // ログインボーナス
                case InsertionDialogType.LoginBonus:
                    // Only the wait happens here; the loop polls LoginBonus.IsDone every frame
                    // until the bonus flow reports it has finished.
                    if (LoginBonus.Check()) {
                        IsAnyDialogActive = true;
                        while (!LoginBonus.IsDone()) {
                            yield return null;
                        }
                        IsAnyDialogActive = false;
                    }
                    break;

                // 今日のお知らせ
                case InsertionDialogType.TodaysNews:
                    // Check runs first and the flag is raised only if news is still pending
                    // afterwards, so a finished news step costs no frame.
                    TodayInfo.Check();
                    if (!TodayInfo.IsDone()) {
                        IsAnyDialogActive = true;
                        while (!TodayInfo.IsDone()) {
                            yield return null;
                        }
                        IsAnyDialogActive = false;
                    }
                    break;

                // 助っ人報酬
                case InsertionDialogType.HelpedInfo:
                    // Unlike the news step, the flag is raised before HelpedInfo.Check, and the
                    // wait loop runs unconditionally, ending at once if nothing is pending.
                    IsAnyDialogActive = true;
                    HelpedInfo.Check();
                    while (!HelpedInfo.IsDone()) {
                        yield return null;
                    }
                    IsAnyDialogActive = false;
                    break;

                // レンタル通知
                case InsertionDialogType.RentalInfo:
                    IsAnyDialogActive = true;
                    RentalInfo.Check();
                    while (!RentalInfo.IsDone()) {
                        yield return null;
                    }
                    IsAnyDialogActive = false;
                    break;

                // レギュレーションバトル告知
                case InsertionDialogType.RegulationBattle:
                    IsAnyDialogActive = true;
                    var regulation_info_open = true;
                    // The close callback both ends the wait and calls
                    // LoginBonus.SetDownRegulationBattleNotice; the window's URL comes from the
                    // same rule data the filter checked.
                    InfoWindow.Open(
                        (no_more) => { regulation_info_open = false; LoginBonus.SetDownRegulationBattleNotice(); },
                        RegulationBattleUtil.GetOpenOrNotifyRegulationBattleData((int)CONSTANT_MASTER.MY_RULE).infoUrl,
                        false,
                        true);
                    while (regulation_info_open) {
                        yield return null;
                    }
                    IsAnyDialogActive = false;
                    break;

                // リーグ結果
                case InsertionDialogType.LeagueResult_PvP:
                case InsertionDialogType.LeagueResult_GA:
                case InsertionDialogType.LeagueResult_Conquest:
                    // One case body serves three league types. The nested conditional picks the
                    // matching Check, with Conquest as the fall-through, and all three then wait
                    // on the shared IsDone flag.
                    if (req == InsertionDialogType.LeagueResult_PvP ? LeagueRankingResult.Check_PvP()
                        : req == InsertionDialogType.LeagueResult_GA ? LeagueRankingResult.Check_GA()
                        : LeagueRankingResult.Check_Conquest()) {
                        IsAnyDialogActive = true;
                        while (!LeagueRankingResult.IsDone) {
                            yield return null;
                        }
                        IsAnyDialogActive = false;
                    }
                    break;

                // ログインドラマ
                case InsertionDialogType.LoginDrama:
                    IsAnyDialogActive = true;
                    yield return ShowLoginDrama();
                    IsAnyDialogActive = false;
                    break;

                // ギルドチェインランキング報酬 (IsDoneはダイアログを開いた時点で立つので待たない)
                case InsertionDialogType.GuildChainRankingReward:
                    // Nothing is awaited and IsAnyDialogActive is not raised, so the next entry
                    // starts in the same frame while this dialog may still be up.
                    GuildChainRankingRewardInfo.Check();
                    break;

                case InsertionDialogType.OccuredShareQuest:
                    SvQuestAllData[] quests = GameWork
                        .s_btl_result_data
                        .open_friend_share_quests;
                    eventBegins?.Invoke(InsertionDialogType.OccuredShareQuest, quests);
                    // The MapMain dialog coroutine is awaited directly, and the events bracket it
                    // with the same quest array the filter saw.
                    yield return MapMain.Instance.OpenOccuredShareQuestDialog(quests);
                    eventFinished?.Invoke(InsertionDialogType.OccuredShareQuest, quests);
                    IsAnyDialogActive = true;
                    break;

                case InsertionDialogType.OccuredUnlockedQuest:
                    var open_locked_quest_id = GameWork.s_btl_result_data.open_locked_quest_id;
                    eventBegins?.Invoke(InsertionDialogType.OccuredUnlockedQuest, open_locked_quest_id);
                    yield return MapMain.Instance.OpenOccuredUnlockQuestDialog(open_locked_quest_id);
                    eventFinished?.Invoke(InsertionDialogType.OccuredUnlockedQuest, open_locked_quest_id);
                    IsAnyDialogActive = true;
                    break;

                case InsertionDialogType.RaidBossDiscovered:
                    eventBegins?.Invoke(InsertionDialogType.RaidBossDiscovered, null);
                    var discoverdBoss = GameWork.s_btl_result_data.discovered_enemy;
                    IsAnyDialogActive = true;
                    var direction = RaidBossDiscoveredDirection.Open(discoverdBoss);
                    while (direction != null) {
                        yield return null;
                    }

                    eventFinished?.Invoke(InsertionDialogType.RaidBossDiscovered, null);
                    break;

                case InsertionDialogType.CpCoupon:

                    // 同期の必要ないクーポンは後回し
                    break;

                case InsertionDialogType.BattleRepeat:
                    // A legal regulation battle fires no events and adds no wait.
                    var battle = GameWork.s_btl_result_data.regulation_battle;
                    // レギュレーション違反バトルのみポップ表示
                    if (battle.battle_regulation_list.isIllegal) {
                        eventBegins?.Invoke(InsertionDialogType.BattleRepeat, null);
                        bool result = false;

                        // The close callback flips result, which the loop below polls each frame;
                        // IsAnyDialogActive is left untouched for this dialog.
                        BattleRepeatDialog.Open(battle, (no_more) => {
                            result = true;
                        });
                        //閉じるまで待つ
                        while (!result) {
                            yield return null;
                        }

                        eventFinished?.Invoke(InsertionDialogType.BattleRepeat, null);
                    }
                    break;
                // 限定クエスト確認
                case InsertionDialogType.SpecialQuest:
                    IsAnyDialogActive = true;
                    yield return ShowSpecialQuest();
                    IsAnyDialogActive = false;
                    break;
                // ランキングリザルト報酬表示
                case InsertionDialogType.RankingResults:
                    IsAnyDialogActive = true;
                    yield return ShowRankingResults();
                    IsAnyDialogActive = false;
                    break;
            }
        }
    }

    public void StopInsertion() {
        // StopAllCoroutines ends every sequence this component runs, including nested waits
        // started here. A dialog interrupted this way never gets its eventFinished.
        StopAllCoroutines();
        
        IsAnyDialogActive = false;
        // Clearing the events drops every subscriber, so listeners must subscribe again before the
        // next EvalInsertion.
        eventBegins = null;
        eventFinished = null;
    }

    /// <summary>カムバックログインボーナスを表示</summary>
    IEnumerator ShowComebackLoginBonus() {
        //データがDLし終わってまでチェック
        while (!EventLoginBonus.IsDone()) {
            yield return null;
        }

        // After the bonus data is ready, this starts and awaits a fresh copy of itself while Check
        // still reports a bonus, repeating until Check returns false.
        if (EventLoginBonus.Check()) {
            yield return StartCoroutine(ShowComebackLoginBonus());
        }
    }

    private bool IsRequierd_SpecialQuest() {
        // Only the previous scene name decides which trigger data counts: after "map" a currently
        // valid special quest, after "boot" a guide quest; any other scene gives false.
        var scene_name = SceneManager.PrevScene.name;

        if (scene_name == "map") {
            var sp_quest = SpecialQuestTrigger.GetValidQuestData();

            if (sp_quest != null) {
                return true;
            }
        } else if (scene_name == "boot") {
            var sp_quest = SpecialQuestTrigger.GetGuideQuestData();

            if (sp_quest != null) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 限定クエスト
    /// </summary>
    IEnumerator ShowSpecialQuest() {
        eventBegins?.Invoke(InsertionDialogType.SpecialQuest, null);

        var quest = SpecialQuestTrigger.GetValidQuestData();
        // The trigger is polled every frame until it reports done, then handed to eventFinished
        // subscribers as the payload.
        var sp_quest_trigger = new SpecialQuestTrigger(quest);

        while (!sp_quest_trigger.IsDone()) {
            yield return null;
        }

        eventFinished?.Invoke(InsertionDialogType.SpecialQuest, sp_quest_trigger);
    }

    /// <summary>
    /// 確認必要なCpShopオファー
    /// </summary>
    private bool IsRequired_CpShopOffer(
        InsertionPlaceDef place
    ) {
        // チュートリアル中は免除
        if (TutorialManager.IsTutorial) {
            // During the tutorial no offer is queued, whatever the user data holds.
            return false;
        }

        var offers = UserDataManager.GetOffer(place);

        // オファー有無
        if (offers == null) {
            return false;
        }

        if (offers.Length == 0) {
            return false;
        }

        // 未確認
        foreach (var offer in offers) {
            // One unconfirmed offer is enough. With confirmed flags [1, 0] the loop returns true
            // at the second offer; with [1, 1] it ends with false.
            if (offer.confirmed == 0) {
                return true;
            }
        }

        // 条件外
        return false;
    }

    /// <summary>
    /// 未確認オファーの表示
    /// </summary>
    private IEnumerator ShowCpShopOffer(
        InsertionPlaceDef place
    ) {
        eventBegins?.Invoke(InsertionDialogType.CpShopOffer, null);

        var offers = UserDataManager.GetOffer(place);

        // 全部を確認できるようにするために、
        // ダイアログを閉じてから次のダイアログを出すのを待つ。
        var is_active = true;
        // The window receives the full offer list for the place, confirmed ones included, and its
        // close callback ends the wait below.
        ShopOfferWindow.Create(
            place,
            offers,
            () => is_active = false);

        while (is_active) {
            yield return null;
        }

        eventFinished?.Invoke(InsertionDialogType.CpShopOffer, null);
    }

    IEnumerator ShowLoginDrama() {
        eventBegins?.Invoke(InsertionDialogType.LoginDrama, null);

        var ld = new LoginDrama();
        // Yielding the enumerator makes Unity run GetDramaName as a nested coroutine, so
        // eventFinished fires only after it completes.
        yield return ld.GetDramaName();

        eventFinished?.Invoke(InsertionDialogType.LoginDrama, null);
    }

    private IEnumerator ShowRankingResults() {
        // Each ranking reward gets its own window, one after another, with a fresh wait flag per
        // item.
        var results = SimMain.GetSimMain().recieved_ranking_rewards;
        foreach (var item in results) {
            // Ranks of zero or below are skipped without a window.
            if (item.rank <= 0 ) {
                //ランク外
                continue;
            }

            bool wait4close = true;
            //閉じたイベントへの登録
            Action<WindowResponse.Reply> closed = (WindowResponse.Reply reply) => {
                wait4close = false;
            };

            // The rank number fills the first placeholder of the localized template; only the
            // default branch below uses this text.
            string rank_text = string.Format(Localization.Get("RANKING_BONUS_DIRECTION_RANK"), item.rank);

            //ランキングの種類によって演出を変更
            switch ((RankingCountTypeDef)item.ranking_type) {
                case RankingCountTypeDef.TOWER_EVNET_POINT: {//タワーイベント ポイント
                        // Tower event rankings use TowerResultDialog with name and rank. Every
                        // other type goes through MapQuestClearDirection with the rank text, the
                        // reward items and the ranking name as season text.
                        var result = TowerResultDialog.Open(item.ranking_name, item.rank, closed);
                    }
                    break;

                default: {//その他
                        var direction = MapQuestClearDirection.Open(false, false, 0, 0, closed, rank_text, 0, null, false, false);
                        direction.SetRewards(item.reward.items);
                        direction.SetSeasonText(item.ranking_name);
                    }
                    break;
            }
            while (wait4close) {
                yield return null;
            }
        }

    }
}
