/*
 * Runs the in-game debug menu as a small state machine and hosts the monkey-test auto-tapper. The
 * current DebugState indexes debug_menu, so each menu must sit at the array position equal to its
 * enum value. OnGUI always draws a corner button (Debug when closed, Back otherwise), then the
 * active menu's page, then a battle label. Every CreateGUIButton overload performs a transition by
 * calling End on the old menu and Begin on the new one, skipping both for Close. When monkeyTest
 * is set, Update sends automatic clicks on alternate frames.
 */
using System;
using ExtensionMethods;
using UnityEngine;

/// <summary>
/// デバッグ関連を管理するクラス
/// </summary>
public class DebugManager : SingletonBase<DebugManager>
{
    // ボタンの大きさ
    private const float btn_width  = 120f;
    private const float btn_height =  60f;

    // キャラセットをフリーでやるかどうか
    public bool is_charaset_free = false;

    // デバッグメニュー
    private DebugState current_state = DebugState.Close;
    /// <summary>
    /// Order matters: the element at index n is the menu for DebugState value n.
    /// </summary>
    public AbstractDebugMenu[] debug_menu = new AbstractDebugMenu[] {
        new DebugTopMenu(),
        new DebugSysMenu(),
        new DebugBtlMenu(),
        new DebugSimMenu(),
        new DebugMapMenu(),
        new DebugToolMenu(),
        new DebugLogViewMenu(),
        new DebugTutorialMenu(),
        new DebugGvGMenu(),
        new DebugLeague(),
        new DebugRaidMenu(),
        new DebugTowerMenu(),
        new DebugPlayerParam(),
    };
    /// <summary>
    /// Every caller here reads this only when current_state is not Close.
    /// </summary>
    private AbstractDebugMenu current_menu { get { return debug_menu[(int)current_state]; } }

    // デバッグメニューは個々のクラスに書くので、ここにあるのは共通で使うメソッドのみ
    private GUIScaler gui_scaler = GUIScaler.Instance;

    // 「PLAYER」or「ENEMY」both the case when adding characters
    // -1: not set, 0: Player, 1: Enemy
    private int add_chara_pl_idx = -1;

    public float m_chara_scale = 1f;

    public static bool monkeyTest = false;

    public static bool chimpanzeeTest = false;

    private static Vector2 last_tap;

    private static TapPoint tap_point;

    private int monkey_count;

    /// <summary>
    /// Resets the add-side index, the free character set flag and the character scale; the
    /// monkey-test flags and menu state are left unchanged.
    /// </summary>
    public void Init()  // ないよりはあったほうが安全
    {
        add_chara_pl_idx = -1;
        is_charaset_free = false;
        m_chara_scale = 1f;
    }

    /// <summary>
    /// The fixed button runs first, so in a frame where it triggers a transition, the menu drawn
    /// next is already the new one.
    /// </summary>
    private void OnGUI()
    {
        ShowFixedButton();
        if (current_state != DebugState.Close) {
            current_menu.OnGUI();
        }
        ShowUIButton();
    }

    /// <summary>
    /// 常に表示するボタン
    /// </summary>
    private void ShowFixedButton()
    {
        // When closed, the button opens Top. Otherwise Back goes to the menu's PrevState, which
        // can be Close (the league menu returns Close) and then shuts the whole menu.
        string btnName = "";
        DebugState state;
        if (current_state == DebugState.Close) {
            btnName = "Debug";
            state   = DebugState.Top;
        } else {
            btnName = "Back";
            state   = current_menu.PrevState();
        }
        CreateGUIButton(GetRectBasedOnScreenSize(Screen.width, -150f, 0f, 100f), btnName, state);
    }

    // UIの表示中のみ出すボタン
    private void ShowUIButton()
    {
        // The label is shown only during a battle that has at least one player.
        BtlMain btlMain = BtlMain.GetBtlMain();
        if (btlMain == null) {
            return;
        }
        BtlPlayer[] players = btlMain.m_player;
        if (players.IsNullOrEmpty()) {
            return;
        }

        GUI.color = Color.black;

        // Shows which side a character will be added to: 0 is PLAYER and any other non-negative
        // value is ENEMY, while -1 hides the label.
        if (add_chara_pl_idx >= 0) {
            GUI.color = Color.red;
            string tmp_str = (add_chara_pl_idx == 0) ? "PLAYER" : "ENEMY";
            GUI.Label(GetRectBasedOnScreenSize(Screen.width, -200f, 0f, 240f, 350f, 50f),
                "Add :" + tmp_str);
        }

        // Resets the global tint so later GUI calls are not drawn black or red.
        GUI.color = Color.white;
    }

    /// <summary>
    /// ボタンを生成するメソッド
    /// </summary>
    /// <param name="x">スクリーン座標で表記したx座標</param>
    /// <param name="y">スクリーン座標で表記したy座標</param>
    /// <param name="btn_name">ボタン名</param>
    /// <param name="state">次のステート</param>
    public void CreateGUIButton(float x, float y, string btn_name, DebugState state)
    {
        CreateGUIButton(x, y, btn_width, btn_height, btn_name, state);
    }

    /// <summary>
    /// ボタンを生成するメソッド
    /// </summary>
    /// <param name="x">スクリーン座標で表記したx座標</param>
    /// <param name="y">スクリーン座標で表記したy座標</param>
    /// <param name="btn_w">ボタンの幅</param>
    /// <param name="btn_h">ボタンの高さ</param>
    /// <param name="btn_name">ボタン名</param>
    /// <param name="state">次のステート</param>
    public void CreateGUIButton(float x, float y, float btn_w, float btn_h, string btn_name, DebugState state)
    {
        // The transition order is End on the old menu, then the state change, then Begin on the
        // new menu. Close has no menu, so neither call is made for it, and the other overloads
        // repeat the same sequence.
        if (GUI.Button(GetRect(x, y, btn_w, btn_h), btn_name)) {
            // 現在のメニュービューを終了
            if (current_state != DebugState.Close) {
                current_menu.End();
            }
            // 次のステートへ
            current_state = state;
            // デバッグ開始
            if (current_state != DebugState.Close) {
                current_menu.Begin();
            }
        }
    }

    /// <summary>
    /// ボタンを生成するメソッド
    /// </summary>
    /// <param name="rect">ボタンの表示領域</param>
    /// <param name="btn_name">ボタン名</param>
    /// <param name="state">次のステート</param>
    public void CreateGUIButton(Rect rect, string btn_name, DebugState state)
    {
        if (GUI.Button(rect, btn_name)) {
            // 現在のメニュービューを終了
            if (current_state != DebugState.Close) {
                current_menu.End();
            }
            // 次のステートへ
            current_state = state;
            // デバッグ開始
            if (current_state != DebugState.Close) {
                current_menu.Begin();
            }
        }
    }

    /// <summary>
    /// ボタンを生成するメソッド(レイアウト)
    /// </summary>
    /// <param name="btn_name">ボタン名</param>
    /// <param name="state">次のステート</param>
    /// <param name="options">レイアウトオプション</param>
    public void CreateGUIButton(string btn_name, DebugState state, params GUILayoutOption[] options)
    {
        if (GUILayout.Button(btn_name, options))
        {
            // 現在のメニューを終了
            if (current_state != DebugState.Close)  current_menu.End();

            // 次のステートへ移行
            current_state = state;

            // 新しいメニューを開始
            if (current_state != DebugState.Close)  current_menu.Begin();
        }
    }

    public Rect GetRect(float x, float y, float width, float height)
    {
        return gui_scaler.GetRect(x, y, width, height);
    }

    /// <summary>
    /// 画面の長さを基準にボタンを設置するメソッド
    /// </summary>
    /// <param name="screen_width">スクリーン幅</param>
    /// <param name="x">横方向の設置位置（スクリーン幅基準）</param>
    /// <param name="screen_height">スクリーン高さ</param>
    /// <param name="y">縦方向の設置位置（スクリーン高さ基準）</param>
    public Rect GetRectBasedOnScreenSize(float screen_width, float x, float screen_height, float y)
    {
        return GetRectBasedOnScreenSize(screen_width, x, screen_height, y, btn_width, btn_height);
    }

    /// <summary>
    /// 画面の長さを基準にボタンを設置するメソッド
    /// </summary>
    /// <param name="screen_width">スクリーン幅</param>
    /// <param name="x">横方向の設置位置（スクリーン幅基準）</param>
    /// <param name="screen_height">スクリーン高さ</param>
    /// <param name="y">縦方向の設置位置（スクリーン高さ基準）</param>
    /// <param name="width">ボタンの幅</param>
    /// <param name="height">ボタンの高さ</param>
    /// <returns>新しいRect</returns>
    public Rect GetRectBasedOnScreenSize(float screen_width, float x, float screen_height, float y,
        float width, float height)
    {
        return gui_scaler.GetRectBasedOnScreenSize(screen_width, x, screen_height, y, width, height);
    }

    /// <summary>
    /// キャラクターを追加する側を設定する
    /// </summary>
    /// <param name="pl_idx">プレーヤインデックス 味方 : 0, 敵 : 1</param>
    public void SetPlIdx(int pl_idx)
    {
        // Passing -1 hides the Add label in ShowUIButton.
        add_chara_pl_idx = pl_idx;
    }

    public Vector3 GetCharacterScale()
    {
        return Vector3.one * m_chara_scale;
    }

    /// <summary>
    /// monkey_count rises once per frame. On odd counts a click goes through TestUtil.TryClick,
    /// either at a random screen point or, in chimpanzee mode, at the last Fire1 press position.
    /// After the increment, a count divisible by 4 also passes that same point to TapPoint.OnTap;
    /// for example, count 3 clicks, becomes 4, and taps. The TapPoint lookup repeats each frame
    /// while none is found.
    /// </summary>
    private void Update()
    {
        if (DebugManager.monkeyTest)
        {
            if (tap_point == null)
            {
                tap_point = FindObjectOfType<TapPoint>();
            }
            Vector2 zero = Vector2.zero;
            if ((this.monkey_count & 1) == 1)
            {
                if (DebugManager.chimpanzeeTest)
                {
                    // last_tap is static, so the replayed position stays the same until Fire1 is
                    // pressed again.
                    if (Input.GetButtonDown("Fire1"))
                    {
                        DebugManager.last_tap = Input.mousePosition;
                    }
                    zero = DebugManager.last_tap;
                }
                else
                {
                    zero = new Vector2(UnityEngine.Random.Range(0f, (float)Screen.width), UnityEngine.Random.Range(0f, (float)Screen.height));
                    DebugManager.last_tap = zero;
                }
                TestUtil.TryClick(zero);
            }
            this.monkey_count++;
            // Unity's object truth test also treats a destroyed TapPoint as absent.
            if (tap_point && this.monkey_count % 4 == 0)
            {
                tap_point.OnTap(zero);
            }
        }
    }
}
