/*
 * Drives the raid top scene. On singleton wake it builds the UI and starts Load, which picks
 * island, ocean and optional effect prefab paths from the selected boss and quest. Load then waits
 * for the asset bundles, instantiates them, waits for the effect manager, spawns ships at the
 * island's anchor points and waits until every ship reports LoadComplete. Only then does it mark
 * the scene loaded and start MainLoop. MainLoop either plays the quest-clear direction after a
 * cleared raid battle or opens boss selection, and on destroy the effects, ships, instances and
 * bundles are released.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RaidTopMain : SceneObject
{
    private const string RAID_ASSET_PATH = "Assets/Download/Prefabs/Models/raid/";
    private const string BGM_NAME = "MAP_07";

    public BtlEffectManager m_effect_manager;

    /// <summary>
    /// Reported by IsSceneLoadCompleted and set only after Load has passed every wait.
    /// </summary>
    bool m_is_loaded;

    /// <summary>
    /// Filled by CreateShips; Load polls it for completion and DestroyShips unloads each entry.
    /// </summary>
    List<RaidShip> m_ships = new List<RaidShip>();

    // UI
    RaidUI m_ui;

    // モデル・リソース
    GameObject m_island_obj;
    GameObject m_ocean_obj;
    GameObject m_effect_obj;
    GameObject m_ranking_obj;

    // RaidIslandController
    RaidIsland m_island;

    // リソースパス
    string[] m_island_path;

    protected override void OnSingletonAwake()
    {
        m_is_loaded = false;

        // The UI is created synchronously before Load starts, so m_ui exists when Load calls
        // SetStageEffect and when MainLoop uses it.
        CreateUI();

        StartCoroutine(Load());

        base.OnSingletonAwake();
    }

    protected override void OnSingletonDestroy()
    {
        base.OnSingletonDestroy();

        m_effect_manager.Release();

        DestroyShips();
        DestroyIsland();
    }

    IEnumerator MainLoop()
    {
        // CheckBackFromRTS resets the return flag, so this branch can run only once per battle
        // return.
        if (CheckBackFromRTS())
        {
            bool done_direction = false;
            // 汎用クエストクリア演出
            SeManager.PlayJingle("ME_03", false);
            System.Action<WindowResponse.Reply> handler = (rep) =>
            {
                done_direction = true;
            };
            bool is_click_replay = false;
            System.Action replay = null;
            // Replay is offered only when a boss is selected and the quest is replayable. Choosing
            // it sets the flag and starts the sortie through the UI's start handler.
            if (!(RaidWork.Data == null) && RaidWork.Data.IsSelectedBoss && QuestUtil.IsReplayable())
            {
                replay = () =>
                {
                    is_click_replay = true;
                    m_ui.OnClicked_Start();
                };
            }
            MapQuestClearDirection.Open(false, true, RaidWork.Data.GotGoldByLastQuest, RaidWork.Data.GotFoodByLastQuest, handler, replay, Localization.Get("RAID_QUEST_CLEAR"));
			// Polls each frame until the direction window's reply handler sets the flag.
			while (!done_direction)
            {
                yield return null;
            }
            
            if(is_click_replay)
            {
                // もう一度挑戦する場合クエスト情報は消さない
            }
            else
            {
                QuestUtil.ClearLastQuest();
            }
        }
        else
        {
            m_ui.OpenRaidBossSelectWindow();
        }

        // Starts the BGM only when it is not already playing, so a running track is not restarted.
        if (!BgmManager.IsPlaying(BGM_NAME))
        {
            BgmManager.StartBGM(BGM_NAME);
        }
    }

    IEnumerator Load()
    {
        // パス初期化
        string island_path = RAID_ASSET_PATH + "raid_top_island_01.prefab";
        string ocean_path = RAID_ASSET_PATH + "raid_top_ocean_normal_01.prefab";
        string effect_path = null;

        // ボスごとのアセット設定
        if (RaidWork.Data.IsSelectedBoss)
        {
            SvRaidEnemyData svre = BaseDataManager.GetSvRaidEnemy(RaidWork.Data.SelectedBoss.eid);
            if (svre != null)
            {
                island_path = RAID_ASSET_PATH + svre.bg_model + ".prefab";
            }
        }

        // エリアごとのアセット設定
        SvQuestData qd_base = QuestUtil.GetBaseQuestByID(RaidWork.Data.SelectedQuestID);
        // A quest with effect_type 0 keeps the default ocean and has no stage effect. An empty
        // prefab name in the effect data also keeps the default for that slot.
        if (qd_base != null && qd_base.effect_type != 0)
        {
            StageEffectData sed = DataTableManager.GetData<StageEffectData>(qd_base.effect_type);
            if (!string.IsNullOrEmpty(sed.top_ocean_prefab))
            {
                ocean_path = RAID_ASSET_PATH + sed.top_ocean_prefab + ".prefab";
            }
            if (!string.IsNullOrEmpty(sed.top_effect_prefab))
            {
                effect_path = RAID_ASSET_PATH + sed.top_effect_prefab + ".prefab";
            }
        }

        // パスを配列に積む
        m_island_path = new string[effect_path == null ? 2 : 3];
        m_island_path[0] = island_path;
        m_island_path[1] = ocean_path;
        if (effect_path != null)
        {
            m_island_path[2] = effect_path;
        }

        // ロード
        var itr = AssetBundleManager.WaitForLoad(m_island_path);
        while (itr.MoveNext())
        {
            yield return null;
        }
        yield return null;

        // モデル生成
        UnityEngine.Object res_island = ResourceLoader.Load(m_island_path[0]);
        m_island_obj = SceneManager.Instantiate(res_island) as GameObject;
        // The island prefab must carry RaidIsland, because CreateShips reads its ship anchor
        // lists.
        m_island = m_island_obj.GetComponent<RaidIsland>();

        UnityEngine.Object res_ocean = ResourceLoader.Load(m_island_path[1]);
        m_ocean_obj = SceneManager.Instantiate(res_ocean) as GameObject;

        // ステージごとのエフェクト
        if (effect_path != null)
        {
            UnityEngine.Object res_effect = ResourceLoader.Load(m_island_path[2]);
            m_effect_obj = SceneManager.Instantiate(res_effect) as GameObject;
            m_ui.SetStageEffect(m_effect_obj);
        }

        // Ships are created only after the effect manager has loaded, because CreateShips passes
        // it to PlayWakeEffect.
        m_effect_manager.Load();
        while (!m_effect_manager.m_load_end)
        {
            yield return null;
        }

        CreateShips();
        // Every ship is checked, one frame is yielded, and the loop exits if all ships were
        // complete at the check. At least one frame always passes, and an empty list exits after
        // that frame.
        while (true)
        {
            bool loaded = true;
            foreach(var ship in m_ships)
            {
                if (!ship.LoadComplete)
                {
                    loaded = false;
                }
            }

            yield return null;
            if (loaded)
            {
                break;
            }
        }

        m_is_loaded = true;

        StartCoroutine(MainLoop());
    }

    private void Update()
    {
        // The manager is not ticked before its load ends.
        if (m_effect_manager.m_load_end)
        {
            m_effect_manager.Exec();
        }
    }

    /// <summary>
    /// Pairs anchors with the first row of each deck by position: anchor i gets entry [0][i]. For
    /// example, five anchors and three ships leave anchors 3 and 4 unloaded and untracked.
    /// </summary>
    void CreateShips()
    {
        // プレイヤーパーティ生成
        int i = 0;
        if (RaidWork.Data.PlayerDeck.Exist)
        {            
            foreach (var ship_null in m_island.m_player_ship_null)
            {
                RaidShip rs = ship_null.GetComponent<RaidShip>();

                if (i < RaidWork.Data.PlayerDeck[0].Length)
                {
                    rs.LoadShip(RaidWork.Data.PlayerDeck[0][i], Vector3.zero);

                    rs.PlayWakeEffect(m_effect_manager);

                    m_ships.Add(rs);                    
                }

                i++;
            }
        }

        // エネミーパーティ生成
        if (RaidWork.Data.EnemyDeck.Exist)
        {
            i = 0;
            foreach (var ship_null in m_island.m_enemy_ship_null)
            {
                RaidShip rs = ship_null.GetComponent<RaidShip>();

                if (i < RaidWork.Data.EnemyDeck[0].Length)
                {
                    rs.LoadShip(RaidWork.Data.EnemyDeck[0][i], Vector3.zero);

                    rs.PlayWakeEffect(m_effect_manager);

                    m_ships.Add(rs);
                }

                i++;
            }
        }
    }

    /// <summary>
    /// Only calls Unload; the RaidShip components sit on island anchors, which DestroyIsland
    /// destroys.
    /// </summary>
    void DestroyShips()
    {
        foreach (var ship in m_ships)
        {
            ship.Unload();
        }
    }

    void DestroyIsland()
    {
        Destroy(m_island_obj);
        Destroy(m_ocean_obj);
        // m_effect_obj stays null when the quest had no stage effect.
        if (m_effect_obj != null)
        {
            Destroy(m_effect_obj);
        }

        // Releases the same paths Load waited for, then runs the queued unload.
        AssetBundleManager.UnloadFile(m_island_path);
        AssetBundleManager.UnloadExec();
    }

    void CreateUI()
    {
        UIManager.BeginGroup("raid");
        GameObject ui_go = UIManager.Create(GetUIPath(), PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center);
        m_ui = ui_go.GetComponent<RaidUI>();
        UIManager.EndGroup();
    }

    string GetUIPath()
    {
        // The same IsEnableMapUI2 flag decides whether RaidUI wires its quest button, so the
        // prefab and that setup stay matched.
        if(MapUI.IsEnableMapUI2)
        {
            return "Assets/Resources/Prefabs/Interfaces/Raid/RaidUIRoot_2.prefab";
        }

        return "Assets/Resources/Prefabs/Interfaces/Raid/RaidUIRoot.prefab";

    }

    public override bool IsSceneLoadCompleted()
    {
        return m_is_loaded;
    }

    /// <summary>
    /// Raid and raid event quests count as a raid return only if the battle was also cleared. Clearing
    /// the return flag makes this true once per return.
    /// </summary>
    private bool CheckBackFromRTS()
    {
        SvQuestData lastQuest = QuestUtil.GetLastBaseQuest();
        if (lastQuest != null)
        {
            if (lastQuest.type == GameDef.QUEST_RAID ||
                lastQuest.type == GameDef.QUEST_RAID_EVNET)
            {
                if (GameWork.s_map_start_data.m_is_battle_return &&
                    GameWork.s_map_start_data.m_is_battle_cleared)
                {
                    // Only the return flag is reset; m_is_battle_cleared keeps its value.
                    GameWork.s_map_start_data.m_is_battle_return = false;
                    return true;
                }
            }
        }
        return false;
    }
}
