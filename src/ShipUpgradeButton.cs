/*
 * Shows the upgrade button for one ship: a label, the gold cost and, when the next level needs
 * them, the required drawings with an icon chosen by item category. Setup either looks up the
 * user's ship by ID or takes a ship ID and level directly, and the button hides itself at or past
 * the last table level. Each cost string goes through SimFunc.ColloringResourceText when the
 * player lacks enough. A click invokes whichever delegate was last registered.
 */
using System;
using UnityEngine;
using Diag = System.Diagnostics;

/// <summary>
/// 艦船のアップグレードボタン
/// </summary>
public class ShipUpgradeButton : MonoBehaviour
{
    [SerializeField]
    private UILabel m_upgrade_label;

    [SerializeField,Tooltip("設計図が表示されるオブジェクト")]
    private GameObject m_drawing_obj;

    [SerializeField,Tooltip("設計図の画像")]
    private UISprite m_upgrade_drawing_icon;

    [SerializeField,Tooltip("設計図の数")]
    private UILabel m_upgrade_drawing_cost;

    [SerializeField]
    private UICustomLabel m_upgrade_gold_cost;

    [SerializeField]
    private UIEventListener m_upgrade_button;

    public Action UpgradeDelegate;

    private void Awake()
    {
        // The handler is wired once here but reads UpgradeDelegate only at click time, so a
        // delegate registered later by Setup still takes effect.
        m_upgrade_button.onClick = OnUpgrade;
    }

    public void Setup(long user_ship_id, Action upgrade = null)
    {
        // An unknown user ship ID leaves the button unchanged.
        if(UserDataManager.Ships.ContainsKey(user_ship_id))
        {
            SvShipAllData user_ship_data = UserDataManager.Ships[user_ship_id];
            Setup(user_ship_data.ship_id, user_ship_data.level, upgrade);
        }
    }

    public void Setup(int ship_id, int level, Action upgrade = null)
    {
        SvShipData ship_data = BaseDataManager.GetSvShipData(ship_id);
        // The length of the ship's level array is the upper bound; e.g. with 5 entries, a level of
        // 5 or more hides the whole button.
        if (level >= ship_data.level.Length)
        {
            gameObject.SetActive(false);
            return;
        }

        // テキストの更新
        string str = Localization.Get("SHIP_SET_UI_UPGRADE");
        m_upgrade_label.text = str;

        // 資金、ゴールドを更新
        SetDrawingCost(ship_id, level);
        SetGoldCost(ship_id, level);

        // デリゲートを登録
        if (upgrade != null)
        {
            // Only a non-null delegate replaces the stored one, so calling Setup without one keeps
            // the previous handler.
            UpgradeDelegate = upgrade;
        }
    }

    /// <summary>
    /// 設計図の表示
    /// </summary>
    /// <param name="ship_id">艦船ID</param>
    /// <param name="now_level">現在のレベル</param>
    private void SetDrawingCost(int ship_id, int now_level)
    {
        SvShipData ship_data = BaseDataManager.GetSvShipData(ship_id);
        // Level 0, or a level at or past the table length, shows no drawing cost.
        if (now_level == 0 || now_level >= ship_data.level.Length)
        {
            m_drawing_obj.SetActive(false);
            return;
        }

        // 次のレベルで必要になるアイテム情報
        SvShipLevelData level_data = BaseDataManager.GetSvShipLevelData(ship_id, now_level + 1);
        // The requirement is read from the next level's row, and zero or a negative count means no
        // drawings are needed.
        if (level_data.req_drawings <= 0)
        {
            m_drawing_obj.SetActive(false);
            return;
        }

        // 必要な設計図の表示
        m_drawing_obj.SetActive(true);

        // 消費アイテムに応じて画像切り替え
        SetDrawingIcon(level_data.req_item_category);

        // 必要な設計図の数
        string drawing_str = SimFunc.ShipUpgradeDrawingCostText(ship_id, now_level);

        // 必要な数を満たしていない場合は赤くしたい
        if (!SimFunc.IsHaveEnoughDrawing(ship_id, now_level))
        { 
            // The text is changed in place through ref when the player does not have enough
            // drawings.
            SimFunc.ColloringResourceText(ref drawing_str);
        }

        m_upgrade_drawing_cost.text = drawing_str;
    }

    /// <summary>
    /// アイテム画像を変更する
    /// </summary>
    /// <param name="item_category">変更先アイテムのカテゴリ</param>
    private void SetDrawingIcon(int item_category)
    {
        string spriteName;
        // Category 17 and any unlisted category share the default sprite, while 46 and 54 each get
        // their own.
        switch (item_category)
        {
            case 17:
            default:
                spriteName = "draught_counter_bg";
                break;

            case 46:
                spriteName = "draught_counter_bg_02";
                break;

            case 54:
                spriteName = "draught_counter_bg_03";
                break;
        }

        m_upgrade_drawing_icon.spriteName = spriteName;
    }

    /// <summary>
    /// 必要な資金の表示
    /// </summary>
    /// <param name="ship_id">艦船ID</param>
    /// <param name="now_level">現在のレベル</param>
    private void SetGoldCost(int ship_id, int now_level)
    {
        SvShipData ship_data = BaseDataManager.GetSvShipData(ship_id);
        // The same bounds as the drawing cost: level 0, or a level at or past the table length,
        // hides the gold cost.
        if (now_level == 0 || now_level >= ship_data.level.Length)
        {
            m_upgrade_gold_cost.gameObject.SetActive(false);
            return;
        }

        // 表示する
        m_upgrade_gold_cost.gameObject.SetActive(true);

        // 必要資金
        string cost_str = SimFunc.ShipUpgradeCostTagText(ship_id, now_level);

        // 資金が足りているかどうか
        if (!SimFunc.IsHaveEnoughGold(ship_id, now_level))
        {
            SimFunc.ColloringResourceText(ref cost_str);
        }

        m_upgrade_gold_cost.SetTagText(cost_str);
    }

    private void OnUpgrade(GameObject go)
    {
        if (UpgradeDelegate != null)
        {
            UpgradeDelegate();
        }
    }
}
