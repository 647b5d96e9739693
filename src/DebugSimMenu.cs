/*
 * Debug page for the sim scenes. On the title scene it shows one button that switches to the sim
 * scene. On the sim or sim_ship scene it shows a column of buttons that send debug server requests
 * for friends, ships and presents, call into scene objects, and set two static override modes.
 * ForceUISetting and ForceInsertionSetting are static with private setters, so only this menu
 * changes them, while any code can read them. On any other scene OnGUI draws nothing.
 */
using System;
using UnityEngine;

public class DebugSimMenu : AbstractDebugMenu
{
    /// <summary> 強制的に差し込みを出す </summary>
    public enum FORCE_INSERTION_MODE
    {
        NONE,
        TOWER,
    }

    /// <summary>どのUIを表示するか</summary>
    public enum FORCE_UI_MODE
    {
        NONE,
        OLD,
        NEW
    }

    /// <summary>
    /// Static, so the chosen modes outlive this menu instance. Both start as NONE, the first member
    /// and default value of each enum.
    /// </summary>
    public static FORCE_UI_MODE ForceUISetting { get; private set; }
    public static FORCE_INSERTION_MODE ForceInsertionSetting { get; private set; }

    public DebugSimMenu()
        : base()
    {
    }

    /// <summary>
    /// One present to grant: category and id are passed unchanged to DbgDbgUserPresentRequest, with
    /// num as the amount.
    /// </summary>
    private class PresentItem
    {
        public int category;	// カテゴリ
        public int id;			// ID
        public int num;			// 数量
    }

    // プレゼント
    private PresentItem[] add_item = new PresentItem[] {
		// カテゴリ, ID, 数量
		new PresentItem() {category = 1, id = 0, num = 100}, // 1 = ゴールド
		new PresentItem() {category = 2, id = 0, num = 100}, // 2 = 食料
		new PresentItem() {category = 3, id = 0, num = 100}, // 3 = 資源
		new PresentItem() {category = 6, id = 10201051, num = 1}, // 6 = 錬金アイテム
		new PresentItem() {category = 6, id = 10201040, num = 1}, // 6 = 錬金アイテム
		new PresentItem() {category = 6, id = 10201140, num = 1}, // 6 = 錬金アイテム
		new PresentItem() {category = 6, id = 10201240, num = 1}, // 6 = 錬金アイテム
		new PresentItem() {category = 6, id = 10201010, num = 1}, // 6 = 錬金アイテム
		new PresentItem() {category = 7, id = 1, num = 1}, // 7 = カード
		new PresentItem() {category = 8, id = 0, num = 1}, // 8 = 家具チケット
		new PresentItem() {category = 19, id = 1, num = 15}, // 19 = ジェム
		new PresentItem() {category = 19, id = 1, num = 15}, // 19 = ジェム
		new PresentItem() {category = 19, id = 1, num = 15}, // 19 = ジェム
		new PresentItem() {category = 19, id = 1, num = 15}, // 19 = ジェム
		new PresentItem() {category = 9, id = 0, num = 1},   // 9 = ガチャ券
		new PresentItem() {category = 25, id = 1, num = 2},   // 25 = コネクト
		new PresentItem() {category = 10, id = 0,num = 5},   // 10 = うるおい
		new PresentItem() {category = 17, id = 20040000, num = 3},   // 17 = 艦船素材
		new PresentItem() {category = 46, id = 20040000, num = 3},   // 46 = 艦船素材ポイント変換
		new PresentItem() {category = 18, id = 10201010, num = 60},   // 18 = 錬金素材
		new PresentItem() {category = 47, id = 10203520, num = 80},   // 47 = 錬金素材ポイント変換
		new PresentItem() {category = 26, id = 0, num = 1000},  // 26 = キューブ
		new PresentItem() {category = 27, id = 0, num = 1000},  // 27 = コア
		new PresentItem() {category = 29, id = 0, num = 1000},  // 29 = 秘宝ポイント
		new PresentItem() {category = 31, id = 1, num = 2},  // 31 = 秘書官ポイント
		new PresentItem() {category = 30, id = 0, num = 1},  // 30 = 秘書官
		new PresentItem() {category = 33, id = 0, num = 1000},  // 33 = ドナドナポイント
		new PresentItem() {category = 34, id = 0, num = 1000},  // 34 = 旅人ポイント
		new PresentItem() {category = 35, id = 49, num = 5},    // 35 = 道具
		new PresentItem() {category = 37, id = 119, num = 1},    // 37 = 家具
		new PresentItem() {category = 38, id = 8, num = 1},    // 38 = 家具なんでも箱
		new PresentItem() {category = 42, id = 1, num = 1},    // 42 = 連絡象牙
		new PresentItem() {category = 100, id = 5, num = 1},  // 100 = 甲板装備箱
		new PresentItem() {category = 200, id = 5, num = 1},  // 200 = 機関室装備箱
		new PresentItem() {category = 300, id = 5, num = 1},  // 300 = 作戦室装備箱
		new PresentItem() {category = 1000, id = 1000, num = 200},  // 1000 = 設計図
		new PresentItem() {category = 2000, id = 1000, num = 200}  // 2000 = 報告書
	};

     
    /// <summary>
    /// UI
    /// </summary>
    public override void OnGUI()
    {
        // Layout origin for the title-scene button. With x and y both 0, the AGITO button is
        // placed at (50, 50) in the coordinates given to GetRect.
        float left = 50.0f;
        float top = 50.0f;
        float width = 200.0f;
        float height = 100.0f;
        int x = 0;
        int y = 0;

        // Scenes are matched by exact name, and "sim" and "sim_ship" share the same button column.
        if( SceneManager.CurrentScene.name == "title" ){
            if( GUI.Button(GetRect(left + x*width, top + height*y, 120, 60), "AGITO") ) {
                SceneManager.ChangeScene("sim");
            }
        }
        else if( SceneManager.CurrentScene.name == "sim" || SceneManager.CurrentScene.name == "sim_ship" )
        {
            // Each button is capped at 100 by 50, and the FlexibleSpace calls between the buttons
            // spread them down the column.
            const int RIGHT_MENU_WIDTH = 100;
            const int RIGHT_MENU_HEIGHT = 50;
            GUILayout.BeginVertical();
            if (GUILayout.Button("BACK", GUILayout.MaxWidth(RIGHT_MENU_WIDTH), GUILayout.MaxHeight(RIGHT_MENU_HEIGHT))) 
            {
                SceneManager.ChangeScene("title"); 
            }

            GUILayout.FlexibleSpace();

            if (GUILayout.Button("SIM PERFORMANCE", GUILayout.MaxWidth(RIGHT_MENU_WIDTH), GUILayout.MaxHeight(RIGHT_MENU_HEIGHT)))
            {
              
            }

            GUILayout.FlexibleSpace();

            if (GUILayout.Button("ADD FRIEND", GUILayout.MaxWidth(RIGHT_MENU_WIDTH), GUILayout.MaxHeight(RIGHT_MENU_HEIGHT)))
            {
                // Sends a single friend request; see DebugAddFriend.
                DebugAddFriend();
            }

             GUILayout.FlexibleSpace();

            if (GUILayout.Button("ADD SHIP", GUILayout.MaxWidth(RIGHT_MENU_WIDTH), GUILayout.MaxHeight(RIGHT_MENU_HEIGHT)))
            {
                DebugAddShip();
            }

            GUILayout.FlexibleSpace();

            if (GUILayout.Button("RELEASE ALL", GUILayout.MaxWidth(RIGHT_MENU_WIDTH), GUILayout.MaxHeight(RIGHT_MENU_HEIGHT)))
            {
                // Acts only while the crew setting window exists; otherwise pressing the button
                // does nothing.
                if( CrewSettingWindow.Instance != null )
                    CrewSettingWindow.Instance.HeroPart.TestReleaseAll();
            }

            GUILayout.FlexibleSpace();

            if (GUILayout.Button("SHIP REARRANGE", GUILayout.MaxWidth(RIGHT_MENU_WIDTH), GUILayout.MaxHeight(RIGHT_MENU_HEIGHT)))
            {
                SimMain.GetSimMain().GetFleetSetManager.AllShipPosRearrange();
            }

            GUILayout.FlexibleSpace();

            if (GUILayout.Button("DOJO", GUILayout.MaxWidth(RIGHT_MENU_WIDTH), GUILayout.MaxHeight(RIGHT_MENU_HEIGHT)))
            {
                Dojo.CheckDojoData();
            }

            GUILayout.FlexibleSpace();

            if (GUILayout.Button("ADD PRESENT", GUILayout.MaxWidth(RIGHT_MENU_WIDTH), GUILayout.MaxHeight(RIGHT_MENU_HEIGHT)))
            {
                AddPresent();
            }

            GUILayout.FlexibleSpace();

            if (GUILayout.Button("OLD GACHA", GUILayout.MaxWidth(RIGHT_MENU_WIDTH), GUILayout.MaxHeight(RIGHT_MENU_HEIGHT)))
            {
                // The flag is raised before OnClickSim2Sakaba runs and is not cleared anywhere in
                // this menu.
                GachaUI.isGachaDebug = true;
                ButtonClickUtil.OnClickSim2Sakaba();
            }

            GUILayout.FlexibleSpace();

            // Shows the current insertion mode every frame, so the label reflects a button press
            // from the previous frame.
            GUILayout.Label("結果画面モード = " + ForceInsertionSetting.ToString());
            GUILayout.BeginHorizontal();
            {
                // Buttons come from Enum.GetValues, so a new FORCE_INSERTION_MODE member gets its
                // own button with no change here.
                foreach (FORCE_INSERTION_MODE e in Enum.GetValues(typeof(FORCE_INSERTION_MODE)))
                {
                    if (GUILayout.Button(e.ToString(), GUILayout.MaxHeight(RIGHT_MENU_HEIGHT)))
                    {
                        ForceInsertionSetting = e;
                    }
                }
            }
            GUILayout.EndHorizontal();

            GUILayout.FlexibleSpace();

            GUILayout.Label("現在のFORCE_UI_MODE = " + ForceUISetting.ToString());
            {
                GUILayout.BeginHorizontal();
                // Unlike the insertion row, these three buttons are written out by hand, so a new
                // FORCE_UI_MODE member would need a button of its own.
                if (GUILayout.Button("FORCE_UI_MODE.NONE", GUILayout.MaxHeight(RIGHT_MENU_HEIGHT)))
                {
                    ForceUISetting = DebugSimMenu.FORCE_UI_MODE.NONE;
                }
                if (GUILayout.Button("FORCE_UI_MODE.OLD", GUILayout.MaxHeight(RIGHT_MENU_HEIGHT)))
                {
                    ForceUISetting = DebugSimMenu.FORCE_UI_MODE.OLD;
                }
                if (GUILayout.Button("FORCE_UI_MODE.NEW", GUILayout.MaxHeight(RIGHT_MENU_HEIGHT)))
                {
                    ForceUISetting = DebugSimMenu.FORCE_UI_MODE.NEW;
                }
                GUILayout.EndHorizontal();
            }
            GUILayout.EndVertical();
        }
    }

    public override string GetMenuName()
    {
        return "SIM";
    }

    public override DebugState ThisState()
    {
        return DebugState.Sim;
    }

    public override DebugState PrevState()
    {
        return DebugState.Top;
    }

    /// <summary>
    /// Sends one debug friend request with the argument "received", and no callback is given.
    /// </summary>
    public void DebugAddFriend()
    {
        ConnectBase conn_request = new ConnectBase();
        conn_request.Request(DbgDbgFriendRequest.Create("received") , null);
    }

    /// <summary>
    /// Adds ship 20010000 with caption 0, is_fake false and position (0, 0). Every value goes to
    /// the request as a string, so false is sent as "False" and 0f as "0".
    /// </summary>
    public void DebugAddShip()
    {
        int ship_id = 20010000;
        int caption_num = 0;
        bool is_fake = false;
        Vector2 pos = Vector2.zero;

        ConnectBase conn_request = new ConnectBase();
        conn_request.Request(DbgDbgUserShipRequest.Create(ship_id.ToString(), caption_num.ToString(), is_fake.ToString(), pos.x.ToString(), pos.y.ToString(), "追加" ), null);
    }

    /// <summary>
    /// Sends one present request per entry of add_item, in array order, through a single
    /// ConnectBase, giving 37 requests per press. The gem entry appears four times, so four
    /// separate requests of 15 are sent rather than one of 60.
    /// </summary>
    private void AddPresent()
    {
        ConnectBase conn_request = new ConnectBase();
        foreach (PresentItem pres in add_item)
        {
            conn_request.Request(DbgDbgUserPresentRequest.Create("テスト付与", "あああ", pres.category, pres.id, pres.num, string.Empty), null);
        }
    }
}
