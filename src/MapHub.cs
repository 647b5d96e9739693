/*
 * Holds one map hub. TextWrite and TextRead persist only the hub's id and position. Load reads the
 * hub's title, type and products from the area's hub data, creates a 3D marker and a 2D UI icon,
 * and links the 2D container to the 3D point so the icon follows it on screen. Load also scans the
 * hub's quests, and the boss and condition flags it sets later choose sprites, balloon height and
 * the 3D look in Enable. Treasure-type hubs use a separate chest button and skip colour, badge and
 * label handling. Most members dereference containers that only Load assigns, so Load must run
 * first.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

//
// 説明：港マッピングデータ構造
//

public class MapHub : BinaryData
{
    /// <summary>
    /// Sprite names for the 3D point. The active name is applied only by Enable, for hubs without a
    /// boss quest. The deactive name is used by Disable, by boss hubs and by title-only glory hubs.
    /// </summary>
    const string POINT_TEX_ACTIVE = "map_point_tex_active";
    const string POINT_TEX_DEACTIVE = "map_point_tex_deactive";

    //
    // 機能：タイトル 
    //
    string m_title;         // 拠点名

    //
    // 機能：座標
    //
    Vector3 m_pos = new Vector3();      // 海図座標


    //
    // 機能：このポイントのID
    //
    int m_id;

    //
    // 機能：種別
    //
    MAP_HUB_TYPE m_type;

    /// <summary>
    /// Components taken from the 3D and 2D prefab copies in Load. They stay null until then, so
    /// members that use them without a null check need Load to have run.
    /// </summary>
    private MapHubContainer m_container_3d;
    private MapHubContainer m_container_2d;

    //
    // 機能：バトルエリア番号
    //
    int m_area_id;

    //
    // 機能：情報のアクティブフラグ
    //
    bool m_enable = false;

    //
    // 機能：アイコンのオンオフフラグ
    //
    bool m_icon_enable = false;

    // 機能：商品
    int m_product_gold;         // 金
    int m_product_food;         // 食料

    // 機能：エリア番号の未クリア件数
    int m_badge_count;

    // 色表現
    UnityEngine.Color m_default_color;
    /// <summary>
    /// The 2D button's own colours, captured in Load for non-treasure hubs so that RestoreColor can
    /// undo the grey-out from SetDisabledColor.
    /// </summary>
    UnityEngine.Color m_pressed_color;
    UnityEngine.Color m_hover_color;

    // 描画処理用
    public GameObject m_gameobject_3d;          // ハブの3Dアイコン
    public GameObject m_gameobject_2d;          // ハブの2Dアイコン

    /// <summary>
    /// The two quest flags are set by Load and are only ever assigned true. The title-only flag is
    /// recomputed by SetGloryIcon and read by SetBalloonPos.
    /// </summary>
    private bool containts_condition_quest;
    private bool containts_boss_quest;
    private bool is_symbol_title_only;

    // コンストラクタ
    public MapHub()
    {

    }

    /// <summary>
    /// Sets only the id and position; the remaining data comes from Load, through the area's hub
    /// data.
    /// </summary>
    public MapHub(int id_, Vector3 pos_)
    {
        m_id = id_;
        m_pos = pos_;
        m_enable = false;
    }

    // タイトル
    public string Title { get { return m_title; } }

    /// <summary>
    /// Resets the area, the flags and the badge count, and drops every click delegate. The created
    /// GameObjects, containers, title, type and position are left as they are.
    /// </summary>
    public void Clear()
    {
        m_area_id = 0;

        m_enable = false;
        m_icon_enable = false;
        m_badge_count = 0;
        onClick = null;
    }

    //
    // 機能: データの書き込み
    //
    public override void TextWrite(TextWriter tw)
    {
        // Writes only the id and the position, in the order int, x, y, z, and TextRead must read
        // them back in that same order. Title, type and products are restored by Load from the hub
        // data instead.
        tw.WriteInt32(m_id);
        tw.WriteFloat(m_pos.x);
        tw.WriteFloat(m_pos.y);
        tw.WriteFloat(m_pos.z);
    }

    //
    // 機能: データの読み込み
    //
    public override void TextRead(TextReader tr)
    {
        m_id = tr.ReadInt32();
        m_pos.x = tr.ReadFloat();
        m_pos.y = tr.ReadFloat();
        m_pos.z = tr.ReadFloat();
    }

    /// <summary>
    /// Clicks invoke this with only the area and hub id, so force_select is false and quest_base is
    /// null in that case.
    /// </summary>
    public delegate void OnClickDelegate(int bg_num, int index, bool force_select = false, SvQuestData quest_base = null);
    /// <summary>
    /// Multicast: SetOnClickDelegate appends to it, while Load and Clear reset it to null.
    /// </summary>
    private OnClickDelegate onClick;

    //機能: ロード
    public void Load(Object icon_obj_3d, Object icon_obj_2d, Transform parent, int area_id, Transform uiRootParent = null, GameCamera gameCamera = null)
    {
        // Looks the hub up by area and id. If no entry exists, title, type and products keep their
        // earlier values, such as those from SetTitle or SetType.
        SvMapHubData map_hub_data = BaseDataManager.GetMapHubData(area_id, m_id);
        if (map_hub_data != null)
        {
            m_title = map_hub_data.title_text;
            m_type = (MAP_HUB_TYPE)map_hub_data.type;
            m_product_gold = map_hub_data.product_gold;
            m_product_food = map_hub_data.product_food;
        }

        m_area_id = area_id;
        // The 3D marker is placed under parent at m_pos as a local position, with unit scale.
        m_gameobject_3d = SceneManager.Instantiate(icon_obj_3d) as GameObject;
        Transform trans_3d = m_gameobject_3d.transform;
        trans_3d.parent = parent;
        trans_3d.localPosition = m_pos;
        trans_3d.localScale = new Vector3(1f, 1f, 1f);

        // 2Dアイコン
        m_gameobject_2d = SceneManager.Instantiate(icon_obj_2d) as GameObject;
        Transform trans_2d = m_gameobject_2d.transform;
        // The 2D icon goes beside the map UI when a MapMain singleton exists, otherwise beside
        // uiRootParent. With neither, it keeps the parent it was instantiated with.
        if (SingletonBase<MapMain>.Instance != null)
        {
            trans_2d.parent = SingletonBase<MapMain>.Instance.m_map_ui.transform.parent;
        }
        else if (uiRootParent != null)
        {
            trans_2d.parent = uiRootParent.parent;
        }

        this.m_container_2d = m_gameobject_2d.GetComponent<MapHubContainer>();
        this.m_container_3d = m_gameobject_3d.GetComponent<MapHubContainer>();

        // This link lets MapHubContainer.UpdatePosition project the 3D point to screen space and
        // place the 2D icon there.
        m_container_2d.m_trans_3d = m_container_3d.m_map_point.transform;

        // MEMO: 倍率0.8で出しているため、回転はIdentityに戻す。
        m_container_2d.m_trans_2d.localRotation = Quaternion.identity;
        m_container_2d.m_trans_2d.localScale = Vector3.one * 0.8f;
        // Enable shows the 2D button object according to this flag, and Clear turns it back off.
        m_icon_enable = true;

        // Treasure hubs skip the colour capture and the label. RestoreColor and SetDisabledColor
        // return early for them for the same reason.
        if (!IsTreasure(m_type))
        {
            m_default_color = m_container_2d.m_icon_button.defaultColor;
            m_pressed_color = m_container_2d.m_icon_button.pressed;
            m_hover_color = m_container_2d.m_icon_button.hover;

            m_container_2d.m_icon_label.text = m_title;
            m_container_2d.m_icon_next.SetActive(false);
        }

        // Stored so that UpdatePosition can still project the icon when no MapMain singleton
        // exists.
        if (gameCamera != null)
        {
            m_container_2d.SetGameCamera(gameCamera);
        }

        UpdatePosition();

        // 栄光の記憶シンボルスポット対応
        // クエストタイプ17の条件付きクエストと
        // ボスクエストを持つかどうかを調べます
        List<SvQuestData> quests = QuestUtil.GetBaseQuestsByAreaAndHub(m_area_id, m_id);
        // A single condition-type quest or a single quest with is_boss == 1 is enough to set the
        // matching flag. A null or empty list leaves both flags unchanged.
        if (quests != null && quests.Count > 0)
        {
            foreach (SvQuestData q in quests)
            {
                if (q.type == GameDef.QUEST_CONDITION)
                {
                    containts_condition_quest = true;
                }

                if (q.is_boss == 1)
                {
                    containts_boss_quest = true;
                }
            }
        }

        // m_enable is false after construction, so a first Load usually ends in Disable. An Enable
        // call made before Load skips the visuals (its containers are null) but still sets
        // m_enable, so Load then applies the enabled look.
        if (m_enable)
        {
            Enable();
        }
        else
        {
            Disable();
        }

        // マップシンボル２D表示
        SetSymbolIcon2d();

        // The count is zeroed before SetBadge, so the badge starts hidden. IncrementBadge followed
        // by SetBadge shows it later.
        ClearBadge();

        //栄誉以外
        //   クエストの進捗（？）
        //栄光の記憶
        //   栄光の記憶はマップが栄光の記憶ですでに全てクリアとなっているのでバッジは不要
        //バッジにクエストのクリア数が反映されない問題が起きたので再修正
        SetBadge();

        // 栄光の記憶は3Dシンポルのちらつき対策
        if (containts_boss_quest)
        {
            // Boss hubs keep the deactive point sprite, which matches the boss branch in Enable.
            m_container_3d.m_map_point.spriteName = POINT_TEX_DEACTIVE;
        }

        // Any delegate added before Load is dropped here, so handlers have to be registered with
        // SetOnClickDelegate after Load.
        onClick = null;

        UIEventListener listener = null;
        // Treasure hubs take input on the chest button, all others on the icon button object.
        // Clicks, drags and presses are routed through this one listener.
        if (IsTreasure(m_type))
        {
            listener = UIEventListener.Get(m_container_2d.m_map_tresure_button.gameObject);
        }
        else
        {
            listener = UIEventListener.Get(m_container_2d.m_icon_button_object);
        }
        listener.onClick += OnClickButton;
        listener.onDrag += OnDrag;
        listener.onPress += OnPress;
    }

    /// <summary>
    /// Chooses the button's normal sprite by priority: boss gate first, then condition quest, then
    /// hub type. Types not in the switch, such as the treasure types, keep the prefab's sprite. The
    /// method returns early when the 2D container has no button.
    /// </summary>
    private void SetSymbolIcon2d()
    {
        if (this.m_container_2d.m_icon_button == null)
        {
            return;
        }

        if (containts_boss_quest)
        {
            // ボス門マーカーボタンアイコン設定
            this.m_container_2d.m_icon_button.normalSprite = "map_symbol_icon_gate";
        }
        else if (containts_condition_quest)
        {
            // 栄光の記憶マーカーボタンアイコン設定
            this.m_container_2d.m_icon_button.normalSprite = "map_symbol_icon_quest";
        }
        else
        {
            // マップ上にあるシンボルタイプにより選択
            switch (m_type)
            {
                case MAP_HUB_TYPE.HUB:
                    this.m_container_2d.m_icon_button.normalSprite = "map_symbol_icon_sea";
                    break;
                case MAP_HUB_TYPE.TOWN:
                    this.m_container_2d.m_icon_button.normalSprite = "map_symbol_icon_land";
                    break;
                case MAP_HUB_TYPE.PVP:
                    this.m_container_2d.m_icon_button.normalSprite = "map_symbol_icon_pvp";
                    break;
                case MAP_HUB_TYPE.FRIEND_SHARE:
                    this.m_container_2d.m_icon_button.normalSprite = "map_symbol_icon_friend";
                    break;
                case MAP_HUB_TYPE.GUILD_CHAIN:
                    this.m_container_2d.m_icon_button.normalSprite = "map_symbol_icon_guild";
                    break;
                case MAP_HUB_TYPE.CHEST_EVENT:
                    this.m_container_2d.m_icon_button.normalSprite = "map_symbol_icon_land";

                    // ドロップ宝箱イベント、宝箱回収ゲージオブジェクト追加
                    Object gauge_res = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Map/chest_gauge.prefab");
                    GameObject gauge_obj = (GameObject)SceneManager.Instantiate(gauge_res);
                    Transform gauge_trans = gauge_obj.transform;
                    gauge_trans.parent = m_container_2d.m_event_2d_root;
                    gauge_trans.localPosition = Vector3.zero;
                    gauge_trans.localScale = Vector3.one;
                    // Requires a MapMain singleton whose m_map_func is a MapChestEvent; the
                    // gauge's parts component is handed to it.
                    MapChestEvent map_chest_event = (MapChestEvent)SingletonBase<MapMain>.Instance.m_map_func;
                    map_chest_event.m_parts = gauge_obj.GetComponent<MapChestEventParts>();
                    break;
                case MAP_HUB_TYPE.KEY:
                    this.m_container_2d.m_icon_button.normalSprite = "map_symbol_icon_key";
                    break;
            }
        }
    }


    //
    // 機能: 栄光の記憶。条件付きクエストが設定が間違っていないかを表示しておく
    //
    private void DebugCheckConditionQuest(SvQuestData quest_data)
    {
        // 設定エラーのテストを行っています
        SvBattleConditionData battle_condition = QuestUtil.GetQuestConditionData(quest_data.id);

        // Looks up condition data by quest id. When there is none, it logs the quest id and title
        // and pauses the editor through Debug.Break.
        if (battle_condition == null)
        {
            Debug.LogError("クエストID: " + quest_data.id + ":「" + quest_data.title_text + "」が\n条件付きクエストタイプなのに条件が設定されていません");
            Debug.Break();
        }
    }


    ///
    /// 機能: 未クリアクエスト数バッジ
    ///

    //バッジにはこのマップハブのクエストの未クリア件数を表示する
    public void SetBadge()
    {
        // Treasure hubs and hubs whose 2D container isn't loaded return here. Otherwise a count of
        // 0 hides the badge and, for example, 3 shows it with the text "3". The display reflects
        // the count only at the moment of this call.
        if (IsTreasure(m_type) == true)
        {
            return;
        }

        if (this.m_container_2d == null)
        {
            return;
        }

        if (m_badge_count == 0)
        {
            this.m_container_2d.m_badge_base.SetActive(false);
        }
        else
        {
            this.m_container_2d.m_badge_base.SetActive(true);
            this.m_container_2d.m_badge_text.text = m_badge_count.ToString();
        }
    }

    /// クエストの進捗（未クリアのクエスト数かな？）を増加します
    public void IncrementBadge()
    {
        // Changes only the counter. SetBadge, called directly or through Enable, shows the new
        // value.
        ++m_badge_count;
    }

    public void ClearBadge()
    {
        m_badge_count = 0;
    }
    /// <summary>
    /// Returns unless QuestUtil reports m_area_id as part of series 11. It then checks the user's
    /// quests on this hub; one with is_cleared == 1 counts as cleared. Cleared hubs show the clear
    /// icon with a localized label and grey colours, and hubs with uncleared quests hide the clear
    /// icon. Hubs without quests either lose only the 3D effect (boss hubs) or switch to the
    /// title-only icon. Enable calls this after RestoreColor, so the grey-out wins over the
    /// restored colours.
    /// </summary>
    public void SetGloryIcon()
    {
        if (QuestUtil.IsContainAreaInSeries(11, m_area_id) == false)
        {
            return;
        }

        List<SvQuestAllData> quests = QuestUtil.GetUserQuestsByAreaAndHub(m_area_id, m_id);
        bool containt_quest = false;
        bool is_cleared = false;

        if (quests != null && quests.Count > 0)
        {
            containt_quest = true;
            foreach (var q in quests)
            {
                if (q.is_cleared == 1)
                {
                    is_cleared = true;
                    break;
                }
            }
        }

        if (this.m_container_2d != null)
        {
            // Reset on each call, so a hub that now has quests gets the normal balloon height
            // again in SetBalloonPos.
            is_symbol_title_only = false;

            if (containt_quest)
            {
                if (is_cleared)
                {
                    this.m_container_2d.m_clear_icon_object.SetActive(true);
                    this.m_container_2d.m_clear_icon_label.text = Localization.Get("GLORY_HUB_CLEARED");

                    //DisableButtonColorを使用しないとグレーアウトできない模様
                    //XMLのHoverColorも書き換えないとちらつく
                    SetDisabledColor();
                }
                else
                {
                    this.m_container_2d.m_clear_icon_object.SetActive(false);
                }

            }
            else
            {
                if (containts_boss_quest)
                {
                    // 栄光の記憶予告3D地図ちらつき対応
                    m_container_3d.m_map_point_eff.enabled = false;
                }
                else
                {
                    // 栄光の記憶3D地図にシンボルタイトルのみを表示
                    this.m_container_2d.m_icon_button_object.SetActive(false);
                    this.m_container_2d.m_title_only_icon.SetActive(true);
                    this.m_container_2d.m_title_only_label.text = m_title;
                    // The title-only look also turns off the 3D point. The m_map_point_eff that
                    // Enable just enabled is switched off again here.
                    m_container_3d.m_map_point.spriteName = POINT_TEX_DEACTIVE;
                    m_container_3d.m_map_point_eff.enabled = false;
                    //UIのタイトルのみ。3D部分は無効。
                    this.is_symbol_title_only = true;
                }
                this.m_container_2d.m_clear_icon_object.SetActive(false);

            }

        }
    }

    ///
    /// 機能: 次のハブへ移動できるかどうかを表示
    public void SetNext(bool b)
    {
        // Shows or hides the next-hub marker that Load hid. It does nothing for treasure hubs or
        // before Load.
        if (IsTreasure(m_type) == true)
        {
            return;
        }

        if (this.m_container_2d != null)
        {
            this.m_container_2d.m_icon_next.SetActive(b);
        }
    }

    public void SetFriendShare(bool b)
    {
        if (IsTreasure(m_type) == true)
        {
            return;
        }

        // マップのマーカー向けのインフォメーションを経るのは、
        // アイコンが友情マーカーでないときだけ許可する
        if (this.m_container_2d != null && (this.m_type != MAP_HUB_TYPE.FRIEND_SHARE))
        {
            this.m_container_2d.m_badge_friend_share.SetActive(b);
        }
    }

    //
    // 機能: PvP港のアイコン描画の変更
    //
    public void SetupForPvP()
    {
        // Hides both 3D sprites. A later Enable turns the effect back on but never re-enables
        // m_map_point itself.
        m_container_3d.m_map_point.enabled = false;
        m_container_3d.m_map_point_eff.enabled = false;
    }

    public void SetOnClickDelegate(OnClickDelegate on_click)
    {
        // Appends, so registering the same delegate twice fires it twice per click.
        onClick += on_click;
    }

    /// ボタンを押した際の処理
    void OnClickButton(GameObject go)
    {
        // The area id goes into bg_num and the hub id into index.
        onClick(m_area_id, m_id);
    }

    void OnDrag(GameObject go, Vector2 delta)
    {
        // Drags and presses that start on the icon are forwarded to the map camera as well.
        // Without MapMain they are ignored.
        if (SingletonBase<MapMain>.Instance != null)
        {
            SingletonBase<MapMain>.Instance.m_map_camera.OnDrag(delta);
        }
    }

    void OnPress(GameObject go, bool pressed)
    {
        if (SingletonBase<MapMain>.Instance != null)
        {
            SingletonBase<MapMain>.Instance.m_map_camera.OnPress(pressed);
        }
    }

    //
    // 機能: 無効化
    //
    public void Disable()
    {
        // Has no null check on the containers, unlike Enable, so it needs Load first. Treasure
        // hubs keep the chest visible but disable its button and hide the arrow, while other hubs
        // hide the button object.
        m_container_3d.m_map_point.spriteName = POINT_TEX_DEACTIVE;
        m_container_3d.m_map_point_eff.enabled = false;

        if (IsTreasure(m_type))
        {
            this.m_container_2d.m_map_treasure.SetActive(true);
            this.m_container_2d.m_map_tresure_button.isEnabled = false;
            this.m_container_2d.m_map_tresure_arrow.SetActive(false);
        }
        else
        {
            m_container_2d.m_icon_button_object.SetActive(false);
        }

        m_enable = false;
    }

    /// <summary>
    /// Affects treasure hubs only. true shows the chest with a pop-in and repositions it. false
    /// sets m_invisible, which makes UpdatePosition stop repositioning or re-showing the 2D icon.
    /// </summary>
    public void SetTreasure(bool b)
    {
        if (IsTreasure(m_type))
        {
            if (b == true)
            {
                this.m_container_2d.m_invisible = false;
                this.m_container_2d.m_map_treasure.SetActive(true);
                // Begin targets scale 0.8 over 0.25 seconds. Setting value to zero and then
                // calling SetStartToCurrentValue makes the tween grow from 0 to 0.8.
                TweenScale tween_scale = TweenScale.Begin(m_container_2d.gameObject, 0.25f, Vector3.one * 0.8f);
                tween_scale.value = Vector3.zero;
                tween_scale.SetStartToCurrentValue();
                this.m_container_2d.UpdatePosition();
            }
            else
            {
                this.m_container_2d.m_invisible = true;
                this.m_container_2d.gameObject.SetActive(false);
            }
        }
    }

    //
    // 機能: 有効化
    //
    public void Enable()
    {
        // Before Load both containers are null, so only m_enable is set. Afterwards the order is:
        // restore colours, point sprite, effect, button or chest, badge, glory state.
        if (this.m_container_2d != null && this.m_container_3d != null)
        {
            RestoreColor();

            if (containts_boss_quest)
            {
                // 栄光の記憶予告地図ちらつき対応
                m_container_3d.m_map_point.spriteName = POINT_TEX_DEACTIVE;
            }
            else
            {
                m_container_3d.m_map_point.spriteName = POINT_TEX_ACTIVE;
            }

            m_container_3d.m_map_point_eff.enabled = true;

            if (IsTreasure(m_type))
            {
                this.m_container_2d.m_map_treasure.SetActive(true);
                this.m_container_2d.m_map_tresure_button.isEnabled = true;
                this.m_container_2d.m_map_tresure_arrow.SetActive(true);

                // The single balloon is hidden for treasure hubs. SetBalloon also returns early
                // for them while the arrow is active.
                this.m_container_2d.m_feature_icon1.SetActive(false);
            }
            else
            {
                // After Clear, m_icon_enable is false, so this call hides the button.
                m_container_2d.m_icon_button_object.SetActive(m_icon_enable);
            }

            SetBadge();
            SetGloryIcon();
        }

        m_enable = true;
    }

    //
    // 機能: アクティブ化
    //
    public void Activate()
    {
        // Enable followed by the 3D point animation. Non-treasure hubs also pop their 2D icon in
        // from zero scale to 0.8.
        Enable();
        // アニメーション
        m_container_3d.m_map_point_animation.Play();

        if (IsTreasure(m_type) == false)
        {
            TweenScale tween_scale = TweenScale.Begin(m_container_2d.gameObject, 0.25f, Vector3.one * 0.8f);
            tween_scale.value = Vector3.zero;
            tween_scale.SetStartToCurrentValue();
        }
    }

    /// <summary>
    /// Hides both copies and marks them invisible so that UpdatePosition leaves them hidden. In
    /// this class only SetTreasure(true) clears the 2D flag again.
    /// </summary>
    public void Invisible()
    {
        this.m_container_2d.gameObject.SetActive(false);
        this.m_container_2d.m_invisible = true;
        this.m_container_3d.gameObject.SetActive(false);
        this.m_container_3d.m_invisible = true;
    }

    /// <summary>
    /// Writes back the colours captured in Load. Treasure hubs return because none were captured
    /// for them.
    /// </summary>
    private void RestoreColor()
    {
        if (IsTreasure(m_type) == true)
        {
            return;
        }

        m_container_2d.m_icon_button.defaultColor = m_default_color;
        m_container_2d.m_icon_button.pressed = m_pressed_color;
        m_container_2d.m_icon_button.hover = m_hover_color;
    }

    //栄光の記憶ハブでグレーアウト
    public void SetDisabledColor()
    {
        if (IsTreasure(m_type) == true)
        {
            return;
        }

        // Disabled colour is copied into the default, pressed and hover colours so that hovering
        // or pressing keeps the grey. SetState then applies the Disabled state immediately.
        m_container_2d.m_icon_button.defaultColor = m_container_2d.m_icon_button.disabledColor;
        m_container_2d.m_icon_button.pressed = m_container_2d.m_icon_button.disabledColor;
        m_container_2d.m_icon_button.hover = m_container_2d.m_icon_button.disabledColor;
        m_container_2d.m_icon_button.SetState(UIButtonColor.State.Disabled, true);
    }

    //
    // 機能: アクティブかどうか取得
    //
    public bool GetActive()
    {
        return m_enable;
    }

    //
    // 機能：このポイントのIDを取得
    //
    public int GetID()
    {
        return m_id;
    }

    /// <summary>
    /// Re-reads the type from hub data for the current area, overriding any SetType value when an
    /// entry exists. Before Load, m_area_id is 0.
    /// </summary>
    public MAP_HUB_TYPE GetHubType()
    {
        SvMapHubData map_hub_data = BaseDataManager.GetMapHubData(m_area_id, m_id);
        if (map_hub_data != null)
        {
            m_type = (MAP_HUB_TYPE)map_hub_data.type;
        }
        return m_type;
    }

    public void DisableTresureIcon()
    {
        // Switches the chest to its disabled look and hides the arrow. This also lets SetBalloon
        // proceed for treasure hubs.
        m_container_2d.m_map_treasure_enable.SetActive(false);
        m_container_2d.m_map_treasure_disable.SetActive(true);
        m_container_2d.m_map_tresure_arrow.SetActive(false);
    }
    public void TresureIconOpen()
    {
        // Starts the chest's open animation, which IsTresureIconPlaying can poll, and hides the
        // arrow.
        m_container_2d.m_map_treasure_animation.Play();

        m_container_2d.m_map_tresure_arrow.SetActive(false);
    }
    public bool IsTresureIconPlaying()
    {
        return m_container_2d.m_map_treasure_animation.isPlaying;
    }
    public int GetProductGold()
    {
        return m_product_gold;
    }

    public int GetProductFood()
    {
        return m_product_food;
    }

    /// <summary>
    /// Only updates the field. Load writes the label, and SetGloryIcon uses it for the title-only
    /// label, so the new title shows once one of them runs.
    /// </summary>
    public void SetTitle(string title)
    {
        m_title = title;
    }

    /// <summary>
    /// Load and GetHubType overwrite this whenever the hub data has an entry.
    /// </summary>
    public void SetType(MAP_HUB_TYPE type)
    {
        m_type = type;
    }

    public void UpdatePosition()
    {
        if (m_container_2d != null)
        {
            m_container_2d.UpdatePosition();
        }
    }

    /// <summary>
    /// Ships and heroes use their own icon factories at level 1 with the level hidden. Every other
    /// category gets a generic item icon. Each icon gets depth 3 and then sits under parent with an
    /// identity local transform. Each call adds a new child and none removes earlier ones.
    /// </summary>
    void CreateIcon(SvItemData item, Transform parent)
    {
        Transform child;
        if (item.category == ItemDef.SHIP)
        {
            ShipIcon icon = ShipIcon.Create();
            icon.SetShip(item.id, 1, false);
            icon.SetDepth(3);
            icon.DisableLevel();
            child = icon.transform;
        }
        else if (item.category == ItemDef.HERO)
        {
            HeroIcon icon = HeroIcon.Create();
            icon.SetHero(item.id, 1, false);
            icon.SetDepth(3);
            icon.LevelVisible = false;
            icon.FrameVisible = false;
            child = icon.transform;
        }
        else
        {
            ItemIcon icon = IconBase.Create<ItemIcon>(IconType.Item);
            icon.SetItem(item);
            icon.SetButtonStyle(false);
            icon.SetDepth(3);
            icon.SetNoneNumFlag(false);
            child = icon.transform;
        }
        child.parent = parent;
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.identity;
        child.localScale = Vector3.one;
    }

    void SetIconText(SvItemData item, UILabel label, string text)
    {
        // Non-empty text from the caller wins. Otherwise the category picks a localized label, and
        // categories not listed leave the label unchanged.
        if (!string.IsNullOrEmpty(text))
        {
            label.text = text;
            return;
        }
        if (item.category == ItemDef.SHIP)
        {
            label.text = Localization.Get("MAP_SYMBOL_SHIP");
        }
        else if (item.category == ItemDef.HERO_WANTED_POSTER)
        {
            label.text = Localization.Get("MAP_SYMBOL_WANTED_POSTER");
        }
        else if (item.category == ItemDef.LANDMARK)
        {
            label.text = Localization.Get("MAP_SYMBOL_LANDMARK");
        }
        else if (item.category == ItemDef.SHIP_DESIGN_DRAWING)
        {
            label.text = Localization.Get("MAP_SYMBOL_DRAWING");
        }
        else if (item.category == ItemDef.HERO)
        {
            label.text = Localization.Get("MAP_SYMBOL_AWAKE");
        }
    }

    /// <summary>
    /// Overrides the hub title on the 2D label that Load set.
    /// </summary>
    public void SetIconTextByConquestBattles(string title)
    {
        m_container_2d.m_icon_label.text = title;
    }

    public void SetIconSecondLineTextByConquesetBattles(string title)
    {
        // Sets the second label line and shows it; nothing in this class hides it again.
        m_container_2d.m_icon_second_line_label.text = title;
        m_container_2d.m_icon_second_line_label.gameObject.SetActive(true);
    }

    public void SetActiveNonDefenseSettingIcon(bool b)
    {
        m_container_2d.SetActiveNonDefenseSettingIcon(b);
    }

    /// <summary>
    /// Null or empty arrays do nothing, and so do treasure hubs while their arrow is active. One
    /// item fills the single balloon. Two or more fill the double balloon from items[0] and
    /// items[1], and any further items are ignored. Treasure hubs keep their balloon position,
    /// while others get it from SetBalloonPos.
    /// </summary>
    public void SetBalloon(SvItemData[] items, string bg_name = "", string label = "")
    {
        if (items == null || items.Length == 0)
        {
            return;
        }


        if (IsTreasure(m_type) && m_container_2d.m_map_tresure_arrow.activeSelf == true)
        {
            return;
        }

        if (items.Length == 1)
        {
            m_container_2d.m_feature_icon1.SetActive(true);

            if (IsTreasure(m_type) == true)
            {
            }
            else
            {
                SetBalloonPos(m_container_2d.m_feature_icon1.transform, m_enable);
            }

            if (string.IsNullOrEmpty(bg_name) == true)
            {
                // With no bg_name, hero items get the second balloon background and all other
                // items the first. A missing sprite reference is skipped.
                if (m_container_2d.m_feature_icon1_sprite)
                {
                    if (items[0].category == ItemDef.HERO)
                    {
                        m_container_2d.m_feature_icon1_sprite.spriteName = "map_symbol_icon_item_02";
                    }
                    else
                    {
                        m_container_2d.m_feature_icon1_sprite.spriteName = "map_symbol_icon_item_01";
                    }
                }
            }
            else
            {
                m_container_2d.m_feature_icon1_sprite.spriteName = bg_name;
            }

            CreateIcon(items[0], m_container_2d.m_feature_icon1_parent);
            SetIconText(items[0], m_container_2d.m_feature_icon1_text, label);

            if (m_container_2d.m_feature_icon2)
            {
                m_container_2d.m_feature_icon2.SetActive(false);
            }
        }
        else
        {
            m_container_2d.m_feature_icon1.SetActive(false);
            m_container_2d.m_feature_icon2.SetActive(true);

            if (IsTreasure(m_type) == true)
            {
            }
            else
            {
                SetBalloonPos(m_container_2d.m_feature_icon2.transform, m_enable);
            }

            CreateIcon(items[0], m_container_2d.m_feature_icon2_parent1);
            CreateIcon(items[1], m_container_2d.m_feature_icon2_parent2);
            SetIconText(items[0], m_container_2d.m_feature_icon2_text, label);

            // The hidden single-balloon label gets the first item's name. SetBalloonForBoss copies
            // that label when it converts to the double balloon.
            m_container_2d.m_feature_icon1_text.text = ItemUtil.GetItemName(items[0].category, items[0].id);
        }
    }

    public void SetBalloonForBoss(SvItemData item, string bg_name = "", string label = "")
    {
        // A first call fills the single balloon. A call made while it is active converts it to the
        // double balloon: the existing icon moves to slot 1, the new item goes to slot 2, the text
        // is copied over and the single balloon is hidden. After that the single balloon is
        // inactive, so the next call takes this first branch again.
        if (m_container_2d.m_feature_icon1.activeSelf == false)
        {
            m_container_2d.m_feature_icon1.SetActive(true);
            SetBalloonPos(m_container_2d.m_feature_icon1.transform, m_enable);

            m_container_2d.m_feature_icon1_sprite.spriteName = bg_name;

            CreateIcon(item, m_container_2d.m_feature_icon1_parent);
            SetIconText(item, m_container_2d.m_feature_icon1_text, label);

            if (m_container_2d.m_feature_icon2)
            {
                m_container_2d.m_feature_icon2.SetActive(false);
            }
        }
        else
        {
            m_container_2d.m_feature_icon2.SetActive(true);
            SetBalloonPos(m_container_2d.m_feature_icon2.transform, m_enable);

            // 一個目のアイコンがあったら二個目の吹き出しへ移動します
            IconBase icon_base = m_container_2d.m_feature_icon1_parent.GetComponentInChildren<IconBase>();
            if (icon_base != null)
            {
                Transform icon_trans = icon_base.transform;
                icon_trans.parent = m_container_2d.m_feature_icon2_parent1;
                icon_trans.localPosition = Vector3.zero;
                icon_trans.localRotation = Quaternion.identity;
                icon_trans.localScale = Vector3.one;
            }

            CreateIcon(item, m_container_2d.m_feature_icon2_parent2);
            m_container_2d.m_feature_icon2_sprite2.spriteName = bg_name;
            m_container_2d.m_feature_icon2_text.text = m_container_2d.m_feature_icon1_text.text;

            Transform t = m_container_2d.m_feature_icon2_text.transform;
            // The label's x is aligned to the first bubble's sprite, and its y and z stay
            // unchanged.
            t.localPosition = new Vector3(m_container_2d.m_feature_icon2_sprite1.transform.localPosition.x, t.localPosition.y, t.localPosition.z);
            m_container_2d.m_feature_icon1.SetActive(false);
        }
    }

    private void SetBalloonPos(Transform t, bool symbol_enable)
    {
        // The height is y 154 for an enabled hub without the title-only state, and y 44 otherwise.
        // For example, an enabled title-only glory hub gets 44. It uses m_enable as it is at the
        // time of the call and isn't updated by later Enable or Disable calls.
        if (symbol_enable)
        {
            if (is_symbol_title_only)
            {
                // 有効でかつ栄光の記憶でタイトルのみの場合
                // 44pt
                t.localPosition = new Vector3(0.0f, 44.0f, 0.0f);
            }
            else
            {
                // 有効でかつ栄光の記憶でない場合
                t.localPosition = new Vector3(0.0f, 154.0f, 0.0f);
            }
        }
        else
        {
            // 無効の場合
            t.localPosition = new Vector3(0.0f, 44.0f, 0.0f);
        }
    }

    public void PlayClearEffect()
    {
        if (m_container_2d.m_clear_direction == null)
        {
            return;
        }

        // Rewinds the clip to 0 before activating and playing it, so each clear replays from the
        // start. The Animation must hold a clip named exactly "GrolyMapSymbol".
        Animation a = m_container_2d.m_clear_direction.GetComponent<Animation>();
        a["GrolyMapSymbol"].time = 0.0f;
        m_container_2d.m_clear_direction.SetActive(true);
        a.Play();
    }

    public static bool IsTreasure(MAP_HUB_TYPE type)
    {
        // Exactly these three types count as treasure hubs.
        return (type == MAP_HUB_TYPE.TREASURE || type == MAP_HUB_TYPE.TREASURE_GOLD || type == MAP_HUB_TYPE.TREASURE_GOLD_LARGE);
    }

    public Vector3 GetPosition()
    {
        return m_pos;
    }
}
