/*
 * Shows a dialog describing what the next level of one of the user's landmarks would change, and
 * lets the player accept or decline the upgrade. Open builds the window from its prefab, fills the
 * labels through SetupInfo before showing it, and stores the caller's callback in
 * eventWindowResponce. The upgrade button raises that callback with Accept, and Close raises it
 * with Deny; each then closes the underlying window. When the window closes, DestroyWindow drops
 * the callback. SetupInfo combines the user's landmark entry, the server landmark table and the
 * client data tables, reading the current level's entry as "before" and the next level's entry as
 * "after".
 */
using UnityEngine;
using System;

public class SimLandmarkUpgradeInfoWindow : WindowContentBase
{
    [SerializeField]
    protected UIEventListener m_upgrade_button;

    [SerializeField]
    protected UILabel m_name;

    [SerializeField]
    protected UILabel m_level_now;

    [SerializeField]
    protected UILabel m_level_after;

    [SerializeField]
    protected UILabel m_effect;

    [SerializeField]
    protected UILabel m_coefficient_before;

    [SerializeField]
    protected UICustomLabel m_coefficient_after;

    [SerializeField]
    protected UICustomLabel m_cost;

    [SerializeField]
    protected AsyncTexture m_model_preview;

    [SerializeField]
    protected UILabel m_upgrade_button_caption;

    [SerializeField]
    protected UILabel m_effect_caption;

    [SerializeField]
    protected UILabel m_add_info;

    public event System.Action<WindowResponse.Reply> eventWindowResponce;

    /// <summary>
    /// Dereferences m_upgrade_button directly, so callers need the serialized button to be
    /// assigned.
    /// </summary>
    public GameObject UpgradeButton { get { return m_upgrade_button.gameObject; } }

    protected override void Awake()
    {
        base.Awake();

        // The click handler is attached only when the button reference is set, so a prefab without
        // one gives a window that can only answer through Close.
        if (m_upgrade_button != null)
        {
            m_upgrade_button.onClick += OnClickUpgradeBtn;
        }
    }

    protected override void OnOpend()
    {
        base.OnOpend();
    }

    protected override void OnClosed()
    {
        base.OnClosed();
        // Closing always ends in DestroyWindow, which clears the callback, so no Accept or Deny is
        // sent to the caller after the window has gone.
        DestroyWindow();
    }

    public override void DestroyWindow()
    {
        base.DestroyWindow();
        this.eventWindowResponce = null;
    }

    public static SimLandmarkUpgradeInfoWindow Open(long user_landmark_id, string next_model, System.Action<WindowResponse.Reply> closed)
    {
        SimLandmarkUpgradeInfoWindow win = WindowBase.Create<SimLandmarkUpgradeInfoWindow>("Assets/Resources/Prefabs/Interfaces/Sim/" + "sim_landmark_upgrade_info_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
        // SetupInfo runs before Open so the labels, title and preview are already filled when the
        // dialog appears.
        win.SetupInfo(user_landmark_id, next_model);

        // A null callback leaves the event empty; the button and Close then only play their sound
        // or do nothing, and the window is not closed by them.
        if (closed != null)
        {
            win.eventWindowResponce = closed;
        }

        win.Open();
        return win;
    }

    protected void OnClickUpgradeBtn(GameObject go)
    {
        SeManager.PlaySelect();

        // The callback receives Accept before m_window.Close is called, so the caller sees the
        // answer while this window still exists.
        if (this.eventWindowResponce != null)
        {
            this.eventWindowResponce(WindowResponse.Reply.Accept);
            this.m_window.Close();
        }
    }

    public override void Close()
    {
        // With no callback registered this override does nothing, neither replying nor closing the
        // window.
        if (this.eventWindowResponce != null)
        {
            this.eventWindowResponce(WindowResponse.Reply.Deny);
            this.m_window.Close();
        }
    }

    public void SetupInfo(long user_landmark_id, string next_model)
    {
        m_upgrade_button_caption.text = Localization.Get("LANDMARK_LEVELUP_BUTTON");
        m_effect_caption.text = Localization.Get("LANDMARK_LEVELUP_EFFECT");

        // The user entry supplies the master landmark_id and the current level; both server and
        // client data are then looked up by that master id, not by user_landmark_id.
        SvLandmarkAllData user_data = UserDataManager.Landmarks[user_landmark_id];  // ユーザーランドマークデータ
        var mst_id = user_data.landmark_id;                                         // ランドマークID

        SvLandmarkData landmarkData = BaseDataManager.GetBaseData().landmarkList[mst_id];          // ランドマークサーバーデータ
        ClLandmarkData bMst = DataTableManager.GetData<ClLandmarkData>(mst_id);                    // ランドマーククライアントデータ

        // The landmark name goes into the window title instead, so the separate name label is
        // blanked.
        m_name.text = string.Empty;
        this.m_window.TitleText = DataTableManager.GetText(bMst.name);
        m_level_now.text = "Lv." + user_data.level;
        m_level_after.text = "Lv." + (user_data.level + 1);

        // An effect_text of 0 means the landmark has no effect row, and the else branch blanks the
        // effect and both coefficient labels.
        if (bMst.effect_text != 0)
        {
            m_effect.text = DataTableManager.GetText(bMst.effect_text);

            // Level arrays are zero-based, so current level N is read at index N-1 and the next
            // level at index N; for example Lv.3 reads index 2 as before and index 3 as after.
            var before_data = landmarkData.level[user_data.level - 1];
            var after_data = landmarkData.level[user_data.level];

            // A coefficient of -1 means this level has no multiplier, so the additional value is
            // checked next; if that is also -1, both labels are cleared.
            if (before_data.coefficient != -1f)
            {
                switch (landmarkData.type)
                {
                    case 8:
                    case 14:
                        {
                            // For types 8 and 14 the coefficient is shown as 60 divided by it and
                            // truncated to int; a coefficient of 1.5 gives 40, and 1.6 gives 37
                            // (from 37.5).
                            var before_timer = (int)(60f / before_data.coefficient);
                            var after_timer = (int)(60f / after_data.coefficient);

                            m_coefficient_before.text = string.Format(Localization.Get("LANDMARK_CP_PRODUCT_TIME"), before_timer);
                            m_coefficient_after.SetTagText("<icon=font_arrow_icon_20>" + string.Format(Localization.Get("LANDMARK_CP_PRODUCT_TIME"), after_timer));
                        }
                        break;

                    default:
                        // The "#.##" format keeps up to two decimals and drops trailing zeros, so
                        // 1.25 shows as "1.25" and 2.0 shows as "2".
                        m_coefficient_before.text = before_data.coefficient.ToString("#.##") + Localization.Get("LANDMARK_EFFECT_MULTIPLY");
                        m_coefficient_after.SetTagText("<icon=font_arrow_icon_20>" + after_data.coefficient.ToString("#.##") + Localization.Get("LANDMARK_EFFECT_MULTIPLY"));
                        break;
                }
            }
            else if (before_data.additional != -1)
            {
                int before_add = 0;
                int after_add = 0;

                switch (landmarkData.type)
                {
                    case 1:
                        // Type 1 adds a fixed 8 to the level's additional value; additional values
                        // of 2 before and 3 after show as 10 and 11.
                        before_add = 8 + before_data.additional;
                        after_add = 8 + after_data.additional;
                        break;

                    case 3:
                        // For these types the before value is the user's live maximum. The after
                        // value swaps this level's bonus for the next one: hero_max 50, before
                        // additional 5, after additional 8 gives 53.
                        before_add = UserDataManager.Param.hero_max;
                        after_add = UserDataManager.Param.hero_max - before_data.additional + after_data.additional;
                        break;

                    case 5:
                        before_add = UserDataManager.Products[1].max;
                        after_add = UserDataManager.Products[1].max - before_data.additional + after_data.additional;
                        break;

                    case 6:
                        before_add = UserDataManager.Products[2].max;
                        after_add = UserDataManager.Products[2].max - before_data.additional + after_data.additional;
                        break;

                    case 9:
                    case 15:
                        before_add = UserDataManager.Param.stamina_max;
                        after_add = UserDataManager.Param.stamina_max - before_data.additional + after_data.additional;
                        break;

                    case 11:
                        before_add = UserDataManager.Param.crew_max;
                        after_add = UserDataManager.Param.crew_max - before_data.additional + after_data.additional;
                        break;

                    case 16:
                        before_add = UserDataManager.Param.pvp_cost_max;
                        after_add = UserDataManager.Param.pvp_cost_max - before_data.additional + after_data.additional;
                        break;

                    case 19:
                        before_add = UserDataManager.Param.ga_cost_max;
                        after_add = UserDataManager.Param.ga_cost_max - before_data.additional + after_data.additional;
                        break;

                    case 25:
                        before_add = UserDataManager.Param.rest_max;
                        after_add = UserDataManager.Param.rest_max - before_data.additional + after_data.additional;
                        break;

                    default:
                        // Unlisted types show the raw additional values of the two levels.
                        before_add = before_data.additional;
                        after_add = after_data.additional;
                        break;
                }

                m_coefficient_before.text = before_add.ToString();
                m_coefficient_after.SetTagText("<icon=font_arrow_icon_20>" + after_add.ToString());


                // ランドマークに紐づく資源の生産量を表示する
                if (landmarkData.type == 5)
                {
                    // Products[1] and Products[2] are the same entries whose max is used for types
                    // 5 and 6 above; their per_hour value is appended to the localized caption.
                    // For other types m_add_info keeps whatever text it already has.
                    var system_product_data = UserDataManager.Products[1];
                    m_add_info.text = Localization.Get("LANDMARK_MARKET_SHIP_PER_HOUR") + system_product_data.per_hour;
                }
                else if (landmarkData.type == 6)
                {
                    var metal_product_data = UserDataManager.Products[2];
                    m_add_info.text = Localization.Get("LANDMARK_MARKET_SHIP_PER_HOUR") + metal_product_data.per_hour;
                }
            }
            else
            {
                m_coefficient_before.text = string.Empty;
                m_coefficient_after.SetTagText(string.Empty);
            }
        }
        else
        {
            m_effect.text = string.Empty;
            m_coefficient_before.text = string.Empty;
            m_coefficient_after.SetTagText(string.Empty);
        }

        // The cost shown is the gold of the next level's entry, the same index used for
        // after_data.
        m_cost.SetTagText("<icon=font_gold_icon_20>" + SimFunc.GetResourcesStr(landmarkData.level[user_data.level].gold));

        // The preview texture comes from the client level data for level + 1, so the image shows
        // the landmark as it will look after upgrading.
        ClLandmarkLevelData new_bMst = DataTableManager.GetLevelData<ClLandmarkLevelData>(user_data.landmark_id, user_data.level + 1);
        this.m_model_preview.SetTexture("Assets/Download/Textures/Sim/" + new_bMst.preview_texture + ".png");
    }
}
