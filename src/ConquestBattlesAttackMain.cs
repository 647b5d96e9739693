/*
 * Runs the attacker's side of a conquest battle map on top of the base class state machine.
 * StateLocationRequest asks the server for the map, and OnResultConquestMap stores the enemy base
 * list, starts the countdown, records the opponent and computes the destroy rate.
 * StateSetUpForHubs matches each map hub to a base entry by base_no, and StateDisplay ticks the
 * timer and reacts to the UI's finish flag. Clicking a live hub starts a battle through BtlStart;
 * its skip callback sends a force-end request whose reply marks the base destroyed and recomputes
 * the rate. The result request goes out when every base is destroyed, on forced finish, or after
 * the timeout dialog, and closing the result dialog returns to the "sim" scene.
 */
using GvG;
using System.Collections.Generic;
using System;
using UnityEngine;
public class ConquestBattlesAttackMain : ConquestBattlesMainBase
{
    private ConquestBattlesAttackUI conquestBattlesAttackUI;
    /// <summary>
    /// Created only in OnResultConquestMap; StateDisplay calls Update on it, so the map reply must
    /// have arrived before the Display state runs.
    /// </summary>
    private TimeCounter leftTimeCounter;
    /// <summary>
    /// Set when the result dialog closes, so StateDisplay takes its finish branch even when the UI
    /// flag is not set.
    /// </summary>
    private bool isForceFinish;
    private UIResultContentsConquest uiResultContentsConquest;
    /// <summary>
    /// Whole-number percentage from 0 to 100, written by CalculateDestroyRate.
    /// </summary>
    private int destroyRate;
    private int opponentUserId;
    private string opponentUserName;
    private int opponentUserLevel;
    /// <summary>
    /// Hub index of the last clicked hub; the force-end reply later uses it to find which base to
    /// mark destroyed.
    /// </summary>
    private int selectingBaseNumber;
    /// <summary>
    /// One entry per enemy base from the map reply; base_no links an entry to a hub index and
    /// is_destroyed is 1 for a destroyed base.
    /// </summary>
    List<ConquestMapHubAttackData> conquestMapHubAttackDeckDatas = new List<ConquestMapHubAttackData>();

    /// <summary>
    /// isForce is passed straight into the request: 1 from a forced finish or when every base is
    /// destroyed, 0 after the player confirms the timeout dialog.
    /// </summary>
    private void ResultConquest(int isForce)
    {
        GameResultConquestBattleRequest request = GameResultConquestBattleRequest.Create(isForce);
        connector.Request(request, OnResultResultConquestBattle, false, true, null, null);
        SetState(StateId.WaitingForConnection);
    }

    private void OnResultResultConquestBattle(bool success, ServerWebResponse resp)
    {
        // On failure this callback shows nothing and changes no state.
        if (success)
        {
            GameResultConquestBattleResponse response = resp as GameResultConquestBattleResponse;
            ShowResultDialog(response);
            SetState(StateId.ShowingResult);
        }
    }

    private void ShowResultDialog(GameResultConquestBattleResponse response)
    {
        var prefab = UIManager.Create("Assets/Resources/Prefabs/Interfaces/ConquestBattles/result_contents_conquest.prefab", PANEL_TYPE.UI_MAIN);
        uiResultContentsConquest = prefab.GetComponent<UIResultContentsConquest>();
        // The close callback changes to the "sim" scene, sets isForceFinish and moves the state
        // machine to Release.
        uiResultContentsConquest.Open(response.result, response.leader, opponentUserName, opponentUserId, opponentUserLevel, connector, () =>
        {
            SceneManager.ChangeScene("sim");
            isForceFinish = true;
            SetState(StateId.Release);
        });
    }

    private void ShowTimeOutDialog()
    {
        UIDialogData dialogData = new UIDialogData("", Localization.Get("CONQUEST_BATTLES_RUN_OUT_OF_TIME"), DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_YES"), Localization.Get("DIALOG_BUTTON_NO"));
        // Only Yes sends the result request; any other reply leaves the dialog's outcome unhandled
        // here.
        dialogBase = DialogMessage.Open(dialogData, null, delegate (WindowResponse.Reply rep)
        {
            if (rep == WindowResponse.Reply.Yes)
            {
                ResultConquest(0);
            }
        });
        // Closing by tapping outside or by the close button is turned off, so the dialog can only
        // end through a reply.
        dialogBase.m_window.EnableWallClose = false;
        dialogBase.m_window.EnableCloseButton = false;
    }

    private void OnResultConquestMap(bool success, ServerWebResponse resp)
    {
        if (success)
        {
            GameGetConquestMapResponse response = resp as GameGetConquestMapResponse;

            // When the server reports the battle as already over, only the timeout dialog is
            // shown; bases, timer and opponent are not stored and the base callback is not called.
            if(response.is_end_conquest_battle == 1)
            {
                ShowTimeOutDialog();
                return;
            }

            mapId = (int)BaseDataManager.GetDefineData(DefineDataType.CONQUEST_MAP_ID);

            //基地の状態を取得する処理、リストに渡す
            for (int i = 0; i < response.enemy_base_status.Length; i++)
            {
                conquestMapHubAttackDeckDatas.Add(response.enemy_base_status[i]);
            }

            // battle_finish_time is used as the remaining seconds for the countdown.
            long leftSeconds = response.battle_finish_time;
            leftTimeCounter = new TimeCounter(leftSeconds);
            leftTimeCounter.AddTimeReachEvent(() =>
            {
                ShowTimeOutDialog();
            });
            opponentUserId = response.opponent_user_id;
            opponentUserName = response.opponent_user_name;
            opponentUserLevel = response.opponent_user_level;

            // The base callback runs after the data is stored; CalculateDestroyRate comes last and
            // may send the result request at once if every base is already destroyed.
            OnResultConquestCallBack(success, resp);
            CalculateDestroyRate();
        }
    }

    //*================================================================================
    //  StateMachine
    //================================================================================*

    protected override void StateLoad()
    {
        //BGM
        BgmManager.StartScene("conquest");

        base.StateLoad();
    }

    protected override void StateLocationRequest()
    {
        // The map request is sent first and the base step runs after; the reply arrives later
        // through OnResultConquestMap.
        connector.Request(GameGetConquestMapRequest.Create(), OnResultConquestMap, true, true, null, null);
        base.StateLocationRequest();
    }

    protected override void StateGenerateMap()
    {
        base.StateGenerateMap();
    }

    protected override void StateGenerateUI()
    {
        UIManager.BeginGroup("map");
        var prefab = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Map/conquest_battles_attack_map_ui_root.prefab", PANEL_TYPE.UI_MAIN);
        conquestBattlesAttackUI = prefab.GetComponent<ConquestBattlesAttackUI>();
        UIManager.EndGroup();

        // The caption format takes the opponent name stored by OnResultConquestMap.
        conquestBattlesAttackUI.SetFotterTargetNameCaption( string.Format(Localization.Get("CONQUEST_BATTLES_ATTACK_FOTTER_CAPTION"), opponentUserName));
        base.StateGenerateUI();
    }

    private void SetBaseCondition(MapHub hub, bool isDestroyed)
    {
        // Always hides the non-defense icon and sets the background for the destroyed state; a
        // destroyed base also gets a label and a smoke effect.
        MapHubContainer container = hub.m_gameobject_2d.GetComponent<MapHubContainer>();
        container.SetActiveNonDefenseSettingIcon(false);
        container.SetConquestBaseBackgroundIcon(isDestroyed);
        if(isDestroyed)
        {
            container.m_icon_label.text = Localization.Get("CONQUEST_BASE_ALREADY_DESTROYED");

            // Each call with isDestroyed true creates a new smoke instance under the hub
            // container, placed 5 units up at local scale 1.
            UnityEngine.Object smokeLoad = ResourceLoader.Load("Assets/Download/Prefabs/Effects/eff_gvg_smoke_001.prefab");
            GameObject smokeEffect = (GameObject)Instantiate(smokeLoad);
            smokeEffect.transform.parent = container.gameObject.transform;
            smokeEffect.transform.localPosition = new Vector3(0, 5, 0);
            smokeEffect.transform.localScale = Vector3.one;
            
            var smokeComponent = smokeEffect.GetComponentInChildren<UIParticle>();
            // Depth 4 sets the smoke's UI draw order; the particle system is switched to local
            // space with an upward velocity maximum of 0.1.
            smokeComponent.depth = 4;
            
            var smokeParticle = smokeEffect.GetComponentInChildren<ParticleSystem>();
            var vol = smokeParticle.velocityOverLifetime;
            vol.y = new ParticleSystem.MinMaxCurve() { constantMax = 0.1f };
            smokeParticle.simulationSpace = ParticleSystemSimulationSpace.Local;
        }
    }

    protected override void StateSetUpForHubs()
    {

        //初期化はココで行っちゃう
        UnityEngine.Object symbol3D = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Map/map_symbol_icon_3d.prefab");
        UnityEngine.Object symbol2D = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Map/map_symbol_icon_2d.prefab");

        // Every hub loads the shared 2D and 3D icon prefabs and gets OnClickHub; only hubs with a
        // matching base_no entry get level text, Enable and the destroyed state.
        MapHub[] hubs = mapConquestBattles.GetMapHubs();
        for (int h = 0; h < hubs.Length; h++)
        {
            UnityEngine.Object prefab2d = symbol2D;
            UnityEngine.Object prefab3d = symbol3D;
            hubs[h].Load(prefab3d, prefab2d, mapRootGameObject.transform, mapId, conquestBattlesAttackUI.transform, mapConquestBattles.GetGameCamera());
            hubs[h].SetOnClickDelegate(OnClickHub);

            //データに合わせて調整
            int hubIdx = GetHubIndexByMapHub(hubs[h]);
            for (int i = 0; i < conquestMapHubAttackDeckDatas.Count; i++)
            {
                var conquestBaseData = conquestMapHubAttackDeckDatas[i];
                // The first entry whose base_no matches the hub index is used, and the search
                // stops there.
                if (conquestBaseData.base_no == hubIdx)
                {
                    hubs[h].SetIconTextByConquestBattles(string.Format(Localization.Get("CONQUEST_BATTLES_MAP_HUB_LEVEL_TEXT"), conquestBaseData.base_level));
                    hubs[h].Enable();
                    SetBaseCondition(hubs[h], conquestBaseData.is_destroyed == 1);
                    break;
                }
            }
        }

        // The rate shown is the one computed when the map reply arrived.
        conquestBattlesAttackUI.SetDestroyRateText(destroyRate);

        base.StateSetUpForHubs();
    }

    protected override void StateDisplay()
    {
        //残り時間の処理を入れる
        leftTimeCounter.Update();
        // The timer is advanced first, so the hours, minutes and seconds shown are from this
        // frame.
        conquestBattlesAttackUI.SetLeftTime(
            leftTimeCounter.left_hour,
            leftTimeCounter.left_min,
            leftTimeCounter.left_sec
        );

        // Entered when the UI reports a finish or after the result dialog has closed.
        if (conquestBattlesAttackUI.HasFinished() || isForceFinish)
        {
            ConquestBattlesAttackUI.UIMapStatus nextMapStatus = conquestBattlesAttackUI.GetUIMapStatus();
            switch (nextMapStatus)
            {
                //STOP, OUT_OF_REGIONはない

                //兵力回復へ行く処理
                case ConquestBattlesAttackUI.UIMapStatus.ForceFinish:
                    // A finish from the battle menu sends the result request with isForce 1.
                    ResultConquest(1);
                    break;

                //村に戻る
                case ConquestBattlesAttackUI.UIMapStatus.Null:

                    //確認ダイアログを被せる
                    UIDialogData dialogData = new UIDialogData(
                        Localization.Get("CONQUEST_SUSPEND_ATTACK_TO_AJITO_TITLE_TEXT"),
                        Localization.Get("CONQUEST_SUSPEND_ATTACK_TO_AJITO_MAIN_TEXT"),
                        DialogBase.Type.NoYes,
                        Localization.Get("DIALOG_BUTTON_YES"),
                        Localization.Get("DIALOG_BUTTON_NO")
                        );
                    dialogBase = DialogMessage.Open(dialogData, null, delegate (WindowResponse.Reply rep)
                    {
                        if (rep == WindowResponse.Reply.Yes)
                        {
                            SceneManager.ChangeScene("sim");
                            SetState(StateId.Release);
                        }
                        else if (rep == WindowResponse.Reply.Cancel || rep == WindowResponse.Reply.Deny)
                        {
                            conquestBattlesAttackUI.InitializeFinishedFlag();
                            SetState(StateId.Display);
                        }
                    });

                    // The state moves to ShowingResult as soon as the dialog opens; the reply
                    // later moves it to Release or back to Display.
                    SetState(StateId.ShowingResult);

                    break;
            }
        }
        // The base step runs on every call, whether or not the finish branch was taken.
        base.StateDisplay();
    }

    protected override void StateRelease()
    {
        base.StateRelease();
    }

    //*================================================================================
    //  Sequence
    //================================================================================*

    void StateLocationRequestWaiting()
    {
    }

    //*================================================================================
    //  Event
    //================================================================================*

    void OnClickHub(int area_id, int hub_id, bool force_select = false, SvQuestData quest_base = null)
    {
        // The hub id is turned into the same index that base_no uses.
        selectingBaseNumber = mapConquestBattles.GetHubIndexByHubId(hub_id);

        //note: HubListの何番目の全体をターゲットにすればいいのかわかっていなかったのでmapからget
        int heroNum = 0;

        // hero_num comes from the matching entry, and a destroyed base returns here without
        // starting a battle.
        for (int i = 0; i < conquestMapHubAttackDeckDatas.Count; i++)
        {
            if (conquestMapHubAttackDeckDatas[i].base_no == selectingBaseNumber)
            {
                heroNum = conquestMapHubAttackDeckDatas[i].hero_num;
                //破壊済みならば、クエストに飛ばずに帰る。
                if (conquestMapHubAttackDeckDatas[i].is_destroyed == 1)
                {
                    return;
                }
            }
        }

        int level = 0;

        // The level comes from the first matching entry; if no entry matches, both heroNum and
        // level stay 0.
        for (int i = 0; i < conquestMapHubAttackDeckDatas.Count; i++)
        {
            if (conquestMapHubAttackDeckDatas[i].base_no == selectingBaseNumber)
            {
                level = conquestMapHubAttackDeckDatas[i].base_level;
                break;
            }
        }

        // The callback receives a skip skill id and sends it as a string in the force-end request
        // for the selected base.
        BtlStart.ReadyConquestBattle(
            selectingBaseNumber,
            heroNum,
            level,
            (int battleSkippSkillId) =>
            {
                GameForceEndConquestBattleRequest request = GameForceEndConquestBattleRequest.Create(selectingBaseNumber,battleSkippSkillId.ToString());
                connector.Request(request, OnResultForceEndConquestBattle, false, true, null, null);


            });
    }

    /// <summary>
    /// Counts the destroyed entries and turns them into a rounded percentage of all entries.
    /// </summary>
    private void CalculateDestroyRate()
    {
        //破壊状況を取得する処理
        int destroyedBaseCount = 0;
        for (int i = 0; i < conquestMapHubAttackDeckDatas.Count; i++)
        {
            var conquestBaseData = conquestMapHubAttackDeckDatas[i];
            if (conquestBaseData.is_destroyed == 1)
            {
                destroyedBaseCount += 1;
            }
        }

        // Example: 3 of 7 destroyed gives 42.857 and rounds to 43; 1 of 8 gives 12.5, which
        // Mathf.Round rounds to the even value 12.
        destroyRate = (int)Mathf.Round((float)destroyedBaseCount / (float)conquestMapHubAttackDeckDatas.Count * 100);
        // When every entry is destroyed the result request is sent with isForce 1; an empty list
        // also meets this test, since 0 equals 0.
        if(destroyedBaseCount == conquestMapHubAttackDeckDatas.Count)
        {
            ResultConquest(1);
        }
    }

    private void OnResultForceEndConquestBattle(bool success, ServerWebResponse resp)
    {
        if (success)
        {
            GameForceEndConquestBattleResponse response = resp as GameForceEndConquestBattleResponse;

            // Only the hub whose index equals selectingBaseNumber is updated.
            MapHub[] hubs = mapConquestBattles.GetMapHubs();
            for (int h = 0; h < hubs.Length; h++)
            {
                //データに合わせて調整
                int hubIdx = GetHubIndexByMapHub(hubs[h]);
                if (hubIdx == selectingBaseNumber)
                {
                    for (int i = 0; i < conquestMapHubAttackDeckDatas.Count; i++)
                    {
                        var conquestBaseData = conquestMapHubAttackDeckDatas[i];
                        if (conquestBaseData.base_no == selectingBaseNumber)
                        {
                            // is_destroyed is set to 1 on the first entry with that base_no, and
                            // the hub is then drawn as destroyed.
                            conquestBaseData.is_destroyed = 1;
                            break;
                        }
                    }
                    SetBaseCondition(hubs[h], true);
                }
            }

            // If the server reports the battle over, the timeout dialog is shown and the rate is
            // not recalculated.
            if(response.is_end_conquest_battle == 1)
            {
                ShowTimeOutDialog();
                return;
            }

            // The recalculation can send the result request when this was the last base standing.
            CalculateDestroyRate();
            conquestBattlesAttackUI.SetDestroyRateText(destroyRate);
        }
    }
}
