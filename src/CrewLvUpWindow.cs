/*
 * Shows a confirmation dialog for raising one crew member's level by a chosen amount, and submits
 * that upgrade to the server. Create looks the crew up in UserDataManager, builds the window from
 * its prefab, calls Set to store the crew and wire the buttons, then opens it. The up, down and
 * max buttons move m_add_lv between INIT_LV and m_add_max_lv. Every change reruns
 * SetCrewBonusNextPlusText, which refreshes the stat deltas, the level labels and the cost.
 * Confirm sends the summed cost and an upgrade request through ResourceConsumeManager, then closes
 * and destroys the window; CallbackReinforce stores the returned crew and refreshes the crew
 * setting window.
 */
using System;
using UnityEngine;

/// <summary>
/// 乗組員強化ポップアップ
/// 検索:crewlvup
/// </summary>
public class CrewLvUpWindow : WindowContentBase
{
    #region Define
    /// <summary>
    /// Smallest step the level picker allows and the starting value of m_add_lv. The cost loops
    /// also add it to the current level, so the first priced level is the one right after the
    /// crew's current level.
    /// </summary>
    const int INIT_LV = 1; //最低強化数
    #endregion
    #region Member

    /// <summary>
    /// 補正説明文
    /// </summary>
    [SerializeField]
    UICustomLabel m_description_text;

    /// <summary>
    /// 変更前のLv
    /// </summary>
    [SerializeField]
    private UILabel m_before_lv_text;

    /// <summary>
    /// 変更後のLv
    /// </summary>
    [SerializeField]
    private UILabel m_after_lv_text;

    /// <summary>
    /// 上矢印ボタン
    /// </summary>
    [SerializeField]
    private UIButton m_up_button;

    /// <summary>
    /// 下矢印ボタン
    /// </summary>
    [SerializeField]
    private UIButton m_down_button;

    /// <summary>
    /// 最大回数ボタン
    /// </summary>
    [SerializeField]
    private UIButton m_max_button;

    /// <summary>
    /// 最大回数ボタンテキスト
    /// </summary>
    [SerializeField]
    private UILabel m_max_button_text;

    /// <summary>
    /// 強化確定ボタン
    /// </summary>
    [SerializeField]
    private UIButton m_confirm_button;

    /// <summary>
    /// 強化確定ボタンテキスト
    /// </summary>
    [SerializeField]
    private UILabel m_confirm_button_text;

    /// <summary>
    /// バッジ表示
    /// </summary>
    [SerializeField]
    private CampaignPartsPercent m_sale_badge;
    /// <summary>
    /// 強化対象の乗組員
    /// </summary>
    [SerializeField]
    SvUserCrewData m_crew_data;
    /// <summary>
    /// 強化する値(Lv)
    /// </summary>
    [SerializeField]
    int m_add_lv;
    /// <summary>
    /// 強化可能な値(Lv)
    /// </summary>
    [SerializeField]
    int m_add_max_lv;

    /// <summary>
    /// コールバック
    /// </summary>
    Action m_callback = null;
    #endregion
    #region Method

    /// <summary>
    /// 生成
    /// </summary>
    /// <param name="user_crew_id"></param>
    /// <returns></returns>
    public static CrewLvUpWindow Create(long user_crew_id)
    {
        // An unknown user_crew_id produces no window and Create returns null, so callers must
        // check the result.
        if (UserDataManager.Crews.ContainsKey(user_crew_id))
        {
            var crew_data = UserDataManager.Crews[user_crew_id];
            //ウィンドウ生成
            var window = CrewLvUpWindow.Create<CrewLvUpWindow>(
                //プレハブパス
                "Assets/Resources/Prefabs/Interfaces/Sim/crew_LvUp.prefab",
                //パネルタイプ
                PANEL_TYPE.UI_DIALOG,
                //表示タイプ
                UIAnchor.Side.Center,
                //親オブジェクト
                (string)null
            );

            // Set runs before Open, so the labels, cost and button handlers are filled in before
            // the dialog is shown.
            window.Set(crew_data);

            //ウィンドウオープン
            window.Open();

            return window;
        }

        return null;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="crew_data"></param>
    private void Set(SvUserCrewData crew_data)
    {
        // Every later refresh and Reinforce read the stored crew. The ceiling set below is
        // CrewUtil.GetCrewMaxLevel(INIT_LV) minus the current level; if that call returned 50 for
        // a level 47 crew, the picker would allow 1 to 3.
        m_crew_data = crew_data;

        //強化Lv数
        m_add_lv = INIT_LV;

        //最大変更数
        m_add_max_lv = CrewUtil.GetCrewMaxLevel(INIT_LV) - crew_data.level;

        //タイトル変更
        m_window_title = Localization.Get("CREW_SET_REINFORCE_CONFIRM");
        m_window.TitleText = m_window_title;

        //補正情報
        SetCrewBonusNextPlusText(m_add_lv);

        //ボタン初期化
        m_up_button.onClick.Clear();
        // Each onClick list is cleared before a handler is added, so calling Set again leaves one
        // handler per button instead of stacking duplicates.
        EventDelegate.Add(m_up_button.onClick, OnClicked_UpButton);

        m_down_button.onClick.Clear();
        EventDelegate.Add(m_down_button.onClick, OnClicked_DownButton);

        m_max_button.onClick.Clear();
        EventDelegate.Add(m_max_button.onClick, OnClicked_MaxButton);
        m_max_button_text.text = Localization.Get("COMMON_MAX");

        m_confirm_button.onClick.Clear();
        EventDelegate.Add(m_confirm_button.onClick, OnClicked_ConfirmButton);
    }

    /// <summary>
    /// 閉じた時
    /// </summary>
    protected override void OnClosed()
    {
        // DestroyWindow runs after the base close logic, so every Create builds a fresh instance
        // and no state from an earlier crew survives.
        base.OnClosed();
        //強化ウィンドウは閉じたら毎回削除する
        DestroyWindow();
    }
    #endregion

    #region Call
    /// <summary>
    /// 上ボタンをクリックした
    /// </summary>
    private void OnClicked_UpButton()
    {
        // Stops at the ceiling computed in Set; the clamp below keeps m_add_lv at m_add_max_lv
        // even if the step overshoots.
        if (m_add_lv >= m_add_max_lv)
        {
            return;
        }
        m_add_lv++;

        if (m_add_lv > m_add_max_lv)
        {
            m_add_lv = m_add_max_lv;
        }

        SetCrewBonusNextPlusText(m_add_lv);
    }

    /// <summary>
    /// 下ボタンをクリックした
    /// </summary>
    private void OnClicked_DownButton()
    {
        // Mirrors the up button: the value never drops below INIT_LV, so at least one level is
        // always requested.
        if(m_add_lv <= INIT_LV)
        {
            return;
        }
        m_add_lv--;

        if(m_add_lv < INIT_LV)
        {
            m_add_lv = INIT_LV;
        }

        SetCrewBonusNextPlusText(m_add_lv);
    }

    /// <summary>
    /// 最大ボタンをクリックした
    /// </summary>
    private void OnClicked_MaxButton()
    {
        // Skips the refresh when the value already equals the ceiling.
        if(m_add_lv == m_add_max_lv)
        {
            return;
        }

        m_add_lv = m_add_max_lv;

        SetCrewBonusNextPlusText(m_add_lv);
    }

    /// <summary>
    /// 強化実行ボタンをクリックした
    /// </summary>
    private void OnClicked_ConfirmButton()
    {
        // Sends the amount currently shown; no further confirmation dialog sits between this click
        // and the request.
        Reinforce(m_add_lv);
    }

    /// <summary>
    /// 乗組員の補正説明文を強化後のステータスに修正
    /// </summary>
    /// <param name="addlv"></param>
    public void SetCrewBonusNextPlusText(int addlv)
    {
        // Collects one line per stat, joined by AddText.
        string text = string.Empty;

        //体力プラス

        //体力が存在するかどうか、またプラスがあるかどうか
        int hp_plus = CrewUtil.GetHpPlus(m_crew_data, m_crew_data.level + addlv) - m_crew_data.hp;
        // The delta is the stat at level + addlv minus the current stat. A line appears if the
        // stat is nonzero now or would change, and the up suffix is added only when the delta is
        // nonzero. Example: hp 100 with GetHpPlus returning 120 gives the HP string for 100
        // followed by the formatted 20.
        if (hp_plus != 0 || m_crew_data.hp != 0)
        {
            string hp_text = CrewUtil.GetHpString(m_crew_data.hp);
            if (hp_plus != 0)
            {
                string format = Localization.Get("CREW_SET_UP_VALUE");//+{0}up
                hp_text += string.Format(format, hp_plus);
            }
            AddText(ref text, hp_text);
        }

        //攻撃プラス
        int atk_plus = CrewUtil.GetAtkPlus(m_crew_data, m_crew_data.level + addlv) - m_crew_data.atk;
        // Attack, cannon skill and cannon interval follow the same rule as HP, each comparing
        // against its own current field.
        if (atk_plus != 0 || m_crew_data.atk != 0)
        {
            string atk_text = CrewUtil.GetAtkString(m_crew_data.atk);
            if (atk_plus != 0)
            {
                string format = Localization.Get("CREW_SET_UP_VALUE");//+{0}up
                atk_text += string.Format(format, atk_plus);
            }
            AddText(ref text, atk_text);
        }

        //大砲補正プラス
        int power_plus = CrewUtil.GetCannonSkillPlus(m_crew_data, m_crew_data.level + addlv) - m_crew_data.cannon_skill;
        if (power_plus != 0 || m_crew_data.cannon_skill != 0)
        {
            string power_text = CrewUtil.GetCannonSkillPlusString(m_crew_data.cannon_skill);
            if (power_plus != 0)
            {
                string format = Localization.Get("CREW_SET_UP_VALUE");//+{0}up
                power_text += string.Format(format, power_plus);
            }
            AddText(ref text, power_text);
        }

        //CT速度プラス
        int ct_plus = CrewUtil.GetCannonIntervalPlus(m_crew_data, m_crew_data.level + addlv) - m_crew_data.cannon_interval;
        if (ct_plus != 0 || m_crew_data.cannon_interval != 0)
        {
            string ct_text = CrewUtil.GetCannonIntervalPlusString(m_crew_data.cannon_interval);
            if (ct_plus != 0)
            {
                string format = Localization.Get("CREW_SET_UP_VALUE");//+{0}up
                ct_text += string.Format(format, ct_plus);
            }
            AddText(ref text, ct_text);
        }

        //説明文を更新
        m_description_text.text = text;

        //Lvの変更後テキスト
        SetLvText(addlv);

        //値段表記
        string cost_text = Localization.Get("CREW_SET_REINFORCE") + "\n" + Localization.Get("CREW_SET_REINFORCE_COST");
        int cost = 0;

        //強化後の値段を保存
        for (int i = 0; i < addlv; i++)
        {
            // Sums the per-level cost for each level crossed: a level 5 crew with addlv 3 adds the
            // costs for levels 6, 7 and 8. This displayed total has no campaign adjustment;
            // Reinforce passes the same sum through CampaignUtil.GetCost.
            cost += CrewUtil.GetUpgradeCost(m_crew_data.crew_id, m_crew_data.level + INIT_LV + i, m_crew_data.rarity);
        }

        // The badge receives the player's current food before the label and cost are set.
        m_sale_badge.SetCheckLessResource(UserDataManager.Param.food);
        m_sale_badge.SetNumber(cost_text, cost);
    }
    
    /// <summary>
    /// 文字列を追加
    /// </summary>
    /// <param name="text"></param>
    /// <param name="add"></param>
    private void AddText(ref string text, string add)
    {
        // A newline goes only between entries, so the first line has no leading break and an empty
        // result stays empty.
        Indention(ref text);
        text = text + add;
    }

    /// <summary>
    /// インデント
    /// </summary>
    /// <param name="text"></param>
    private void Indention(ref string text)
    {
        if (text != string.Empty)
        {
            text = text + "\n";
        }
    }

    /// <summary>
    /// Lvの文字列を設定
    /// </summary>
    /// <param name="addlv"></param>
    public void SetLvText(int addlv)
    {
        //変更前後のレベル表記
        int before_lv = m_crew_data.level;
        // Both labels use the CREW_SET_LEVEL format; the after value is the current level plus the
        // chosen amount.
        int after_lv = m_crew_data.level + addlv;
        //Lv{0}
        string format = Localization.Get("CREW_SET_LEVEL");

        //Lv変更表記文字列をセット
        m_before_lv_text.text = string.Format(format, before_lv);
        m_after_lv_text.text = string.Format(format, after_lv);
    }

    /// <summary>
    /// 強化
    /// </summary>
    private void Reinforce(int addlv)
    {
        //期間限定キャンペーン取得
        int campaign_id = CampaignUtil.GetCampaignID(CampaignTypeDef.CREW_LEVELUP_DISCOUNT_RATE);
        int cost = 0;

        //強化後の値段を保存
        for (int i = 0; i < addlv; i++)
        {
            // Recomputes the same sum as the display, using the amount chosen at click time.
            cost += CrewUtil.GetUpgradeCost(m_crew_data.crew_id, m_crew_data.level + INIT_LV + i, m_crew_data.rarity);
        }

        // Passes the food type, the campaign-adjusted cost, a callback for the consume result, and
        // an upgrade request targeting level + addlv with CallbackReinforce for the server reply.
        ResourceConsumeManager.Consume(ConsumeType.Food, CampaignUtil.GetCost(cost, CampaignTypeDef.CREW_LEVELUP_DISCOUNT_RATE, 0, 0, 0), (bool b) =>
        {
            //資源が足りた場合
            if (b == true)
            {
                CrewSettingWindow.Instance.HeroPart.SetEff(true);
                CrewSettingWindow.Instance.CrewPart.SetEff(true);
                //メッセージ表示
                string format = Localization.Get("CREW_SET_REINFORCE_COMPLETE");
                // On a true result, the crew name is read back from UserDataManager.Crews by
                // user_crew_id rather than taken from m_crew_data.
                SingletonBase<UIInstantMessage>.Instance.Add(string.Format(format, UserDataManager.Crews[m_crew_data.user_crew_id].name), ColorType.InstMessage_Accept);
            }

        }
        , true
        , GameUpgradeUserCrewRequest.Create(m_crew_data.user_crew_id, campaign_id, m_crew_data.level + addlv)
        , CallbackReinforce
        , null
        , null);

        // The window is closed and destroyed as soon as Consume returns, without waiting for
        // either callback.
        OnClosed();
    }

    /// <summary>
    /// 強化コールバック
    /// </summary>
    /// <param name="success"></param>
    /// <param name="response"></param>
    private void CallbackReinforce(bool success, ServerWebResponse response)
    {
        // On success the response is cast to the upgrade response, and its crew record replaces
        // the cached one under its user_hero_id.
        if (success)
        {
            //レスポンスを格納
            GameUpgradeUserCrewResponse responseCast = response as GameUpgradeUserCrewResponse;
            //クルー情報を更新
            UserDataManager.UpdateCrew(responseCast.crew, responseCast.crew.user_hero_id);

        }

        // The crew list is refreshed whether or not the request succeeded.
        CrewSettingWindow.Instance.ResetCrews();
    }
    #endregion
}
