/*
 * Loads the player's defence-fleet ships from the server, builds the list of ships that can be
 * picked and the list already deployed, and opens the sortie selection window with both lists.
 * Start sends the request. Its callback fills UserDataManager and the two lists, then starts a
 * coroutine that closes any open selection window, waits for it to go, and opens a new one. When
 * that window closes, OnClose fetches fresh user data and pushes it into the shared managers. It
 * then destroys this object and, on an OK reply, runs the delegate given through SetDelegate.
 * SetMax has to be called before the ship response arrives, because the limit is read only when
 * the window opens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 防衛艦選択シーン
public class DefenceSelect : MonoBehaviour
{
    /// <summary>
    /// One connector serves both the ship-list request and the user-data request sent when the
    /// window closes.
    /// </summary>
    private ConnectBase m_connector = new ConnectBase();  //!< 通信用クラスmulti.

    private System.Action m_delegate = null;

    private int m_max = 0;

    public static SortieSelectWindow m_window;

    //艦船データ
    private List<SvShipAllData> m_ship_pool = new List<SvShipAllData>();
    //選択中の艦船データ
    private List<SvShipAllData> m_selected = new List<SvShipAllData>();

    void Start()
    {
        CreateSortieList();
    }

    // 選抜可能な艦船とキャラクターのリストを作成
    void CreateSortieList()
    {
        // 防衛艦選択リストを取得する
        m_connector.Request(GameGetDefenseUserShipRequest.Create(),
                (bool success, ServerWebResponse res) =>
                {
                    // The response can arrive after this component has been destroyed. Unity's
                    // overloaded null check then reports it as null, so the handler stops before
                    // it touches fields or starts a coroutine.
                    if (this == null)
                    {
                        return;
                    }
                    if (success)
                    {
                        GameGetDefenseUserShipResponse rep = res as GameGetDefenseUserShipResponse;

                        UserDataManager.SetUserShips(rep.ships);
                        UserDataManager.SetUserSoldiers(rep.soldiers);

                        int cnt = 0;
                        // Level 0 ships and gold or food resource ships are dropped. Every
                        // remaining ship enters the pool, and any ship whose sortie_index is not
                        // -1 is also counted as already deployed.
                        foreach (SvShipAllData sdata in UserDataManager.Ships.Values)
                        {
                            if (sdata.level == 0)
                                continue;

                            ClShipData cldata = DataTableManager.GetData<ClShipData>(sdata.ship_id);
                            if (cldata.ship_type ==
                                    BTL_SHIP_TYPE.RESOURCE_GOLD ||
                                    cldata.ship_type ==
                                    BTL_SHIP_TYPE.RESOURCE_FOOD)
                            { //資源艦は選択リストに表示しない
                                continue;
                            }
                            //リストを作成
                            m_ship_pool.Add(sdata);

                            // m_selected is filled in the same pass as the pool, so its order
                            // follows the order in which UserDataManager.Ships yields the ships.
                            if (sdata.sortie_index != -1)
                            {
                                //プールの順番に依存する
                                m_selected.Add(sdata);
                                cnt++;
                            }
                        }
                        StartCoroutine(OpenWindow());
                    }
                });
    }

    private IEnumerator OpenWindow()
    {
        // ウィンドウOpen
        if (SortieSelectWindow.Instance) // 閉じられるまで待機
        {
            SortieSelectWindow.CloseWindow();
            // Polls once per frame until the old window's Instance clears, so the new window opens
            // only after the old one is gone.
            while (SortieSelectWindow.Instance != null)
            {
                yield return null;
            }
        }
        SortieSelect.m_window = SortieSelectWindow.Open(
            m_ship_pool, //艦船データ
            m_selected, //配備中の艦船
            m_max,
            OnClose,
            true);
    }

    private void OnClose(WindowResponse.Reply rep)
    {
        // Whatever the reply, user data is reloaded before leaving. If this request fails, nothing
        // below runs and this object stays alive.
        m_connector.Request(GameGetUserDataRequest.Create(),
                (bool success, ServerWebResponse res) =>
                {
                    if (this == null)
                        return;
                    if (success)
                    {
                        GameGetUserDataResponse response_data = res as GameGetUserDataResponse;

                        // ユーザーデータ受け取り
                        UserDataManager.SetUserData(response_data.user_data);

                        // クラン情報
                        UserDataManager.SetUserGuildData(response_data.user_guild_data,
                                response_data.guild_name,
                                response_data.last_guild_invite_time);

                        // ゲーム機能制御
                        GameFunction.SetGameFunctionData(response_data.functions);

                        // サーバ時間
                        TimeManager.ServerTime = response_data.server_time;

                        // Unity defers Destroy to the end of the frame, so the lines below still
                        // run in this callback.
                        Destroy(this.gameObject);

                        // 前の画面に戻る
                        if (rep == WindowResponse.Reply.RESPONSE_OK) {
                            // Only an OK reply runs the return delegate. Any other reply just
                            // destroys the screen and redraws the characters.
                            m_delegate?.Invoke();
                            m_window = null;
                        }
                        // キャラクターの再描画
                        if (SimMain.GetSimMain() != null)
                            SimMain.GetSimMain().GetCharaManager.AllReloadHero();
                    }
                });
    }
    public void SetDelegate(System.Action d) { m_delegate = d; }
    public void SetMax(int m) { m_max = m; }
}
