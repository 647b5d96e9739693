/*
 * Fills one row of the raid level picker from a quest's base data and, when present, the player's
 * record for that quest, and reports clicks back by row index. Awake blanks the labels and hides
 * every marker. Setup then writes the title, power, stamina cost, sortie count and stage effect
 * icon, and sets the clear, new and disabled markers. The owner toggles the selection frame with
 * Select and UnSelect, and OnClick passes the stored index to the callback given in Setup.
 */
using UnityEngine;

public class RaidLvSelectCell : MonoBehaviour
{
    [SerializeField]
    private UILabel m_lv;				// 名前

    [SerializeField]
    private UILabel m_power;            // 指定戦力

    [SerializeField]
    private UICustomLabel m_cost;		// 消費スタミナ

    [SerializeField]
    private UICustomLabel m_ship_num;	// 最大出撃隻数

    [SerializeField]
    private UISprite m_statge_eff;		// ステージエフェクトアイコン

    [SerializeField]
    private GameObject m_clear;			// クリア

    [SerializeField]
    private GameObject m_new;			// NEW

	[SerializeField]
    private GameObject m_frame;			// 選択枠

	[SerializeField]
	private GameObject m_disable;		// 無効（クエストデータなし）

	/// <summary>
	/// Set by Setup on every call. When it is null, clicks are ignored.
	/// </summary>
	private System.Action<int> onClicked;

    /// <summary>
    /// The row's position in the owner's list. OnClick echoes it back so the owner can tell which
    /// row was pressed.
    /// </summary>
    private int m_index;                // インデックス


    private void Awake()
    {
        m_lv.text = string.Empty;
        m_power.text = string.Empty;
        m_cost.text = string.Empty;
        m_ship_num.text = string.Empty;
        if (m_clear) { m_clear.SetActive(false); }
        if (m_new) { m_new.SetActive(false); }
        if (m_frame) { m_frame.SetActive(false); }
		if (m_disable) { m_disable.SetActive(false); }
    }

    // クエストIDをもとにライドのレベル選択Cellの情報を設定
    public void Setup(int index, int quest_id, System.Action<int> onClicked = null)
    {
        SvQuestData quest = QuestUtil.GetBaseQuestByID(quest_id);
        // An unknown quest ID only logs an error. The cell keeps whatever it showed before, which
        // is the blank state from Awake on first use.
        if (quest == null)
        {
            Debug.LogErrorFormat("クエストベースが存在しません. quest_id:{0}", quest_id);
            return;
        }
        // The click callback is passed on here, so a cell set up by quest ID reports its clicks.
        Setup(index, quest, null, onClicked);
    }
    // ライドのレベル選択Cellの情報を設定
    public void Setup(int index, SvQuestData quest_base, SvQuestAllData quest = null, System.Action<int> onClicked = null)
    {
        // quest_base must be non-null. A null quest means the player has no record for this level,
        // so the clear and new markers stay off and the disabled overlay is shown.
        m_index = index;
        this.onClicked = onClicked;

        int quest_id = quest_base.id;
        m_lv.text = quest_base.title_text;
        m_power.text = Raid.Text.Power(quest_base.potential);

		// The cost starts as the base stamina cost. It is replaced only when a stamina-rate
		// campaign exists for this area, type and quest and is also currently valid. use_ratecost
		// lets the cost text show that the value was adjusted.
		int cost = quest_base.stamina_cost;
		bool use_ratecost = false;
		SvCampaignData data = null;
		if (CampaignUtil.HasCampaign(out data, CampaignTypeDef.QUEST_REQ_STAMINA_RATE, quest_base.area_id, quest_base.type, quest_id)) {
			if(CampaignUtil.IsCampaignValid(data, quest_base.area_id, quest_base.type, quest_id)) {
				use_ratecost = true;
				cost = CampaignUtil.GetCost(cost, CampaignTypeDef.QUEST_REQ_STAMINA_RATE, quest_base.area_id, quest_base.type, quest_id);
			}
		}

		m_cost.SetTagText(Raid.Text.Cost(cost, use_ratecost));
        m_ship_num.SetTagText(Raid.Text.ShipNum(quest_base.max_sortie));

        string stage_eff = Raid.Util.GetStageEffectSprite(quest_id);
        // A null or empty sprite name hides the icon object instead of showing an empty sprite.
        bool enable_stage_eff = !string.IsNullOrEmpty(stage_eff);
        m_statge_eff.spriteName = (enable_stage_eff) ? stage_eff : string.Empty;
        m_statge_eff.gameObject.SetActive(enable_stage_eff);

        SetClear(quest);

        if (m_disable) { m_disable.SetActive(quest == null); }
    }

    public void Select()
    {
        m_frame.SetActive(true);
    }

    public void UnSelect()
    {
        m_frame.SetActive(false);
    }

    public void Dispose()
    {

    }

    private void SetClear(SvQuestAllData quest)
    {
        // Both markers must be assigned. If either one is missing, neither is changed.
        if (m_clear == null) { return; }
        if (m_new == null) { return; }

        bool is_clear = false;
        bool is_new = false;

        if (quest != null)
        {
            // The server flags are numbers, so any positive value turns the marker on. With no
            // record, both markers stay off.
            is_new = (quest.is_new > 0);
            is_clear = (quest.is_cleared > 0);
        }

        m_clear.SetActive(is_clear);
        m_new.SetActive(is_new);
    }

    // ボタンイベント
    private void OnClick()
    {
        // Does nothing when Setup received no callback.
        if (onClicked != null)
        {
            onClicked(m_index);
        }
    }
}
