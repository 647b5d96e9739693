/*
 * Grand Arena menu panel that sets the labels on its ranking, battle-log, defence-fleet and
 * point-exchange buttons and sends each click to the matching window or scene. A per-frame poll
 * keeps the battle-log badge in step with the GA log badge flag held by UserDataManager.
 */
using UnityEngine;

public class GAMenu : MonoBehaviour
{
    //ランキング
    [SerializeField]
    private UIEventListener m_ranking_button;
    [SerializeField]
    private UILabel m_ranking_label;
    //戦歴
    [SerializeField]
    private UIEventListener m_log_button;
    [SerializeField]
    private UILabel m_log_label;
    [SerializeField]
    private GameObject m_log_badge;
    //防衛艦編成
    [SerializeField]
    public UIEventListener m_defense_button; //防衛艦編成で参照するためpublic
    [SerializeField]
    private UILabel m_defense_label;
    // ポイント交換
    [SerializeField]
    private UIEventListener m_deco_shop_button;

    private bool prev_badge_pvp = false;

    void Awake()
    {
        // prev_badge_pvp starts false, so the badge stays hidden until Update first sees the flag
        // set.
        m_log_badge.SetActive(prev_badge_pvp);
    }

    void Start()
    {
        m_ranking_button.onClick = OnClickRankingButton;
        m_ranking_label.text = Localization.Get("SIM_UI_RANKING");
        // The defence button is optional. When it is absent, its label is left untouched as well.
        if (m_defense_button != null)
        {
            m_defense_button.onClick = OnClickDefenseButton;
            m_defense_label.text = Localization.Get("SIM_UI_DEFFENSE");
        }
        m_log_button.onClick = OnClickLogButton;
        m_log_label.text = Localization.Get("SIM_UI_LOG");

        m_deco_shop_button.onClick= OnPointShopButton;  // ポイント交換
    }

    void Update()
    {
        bool badge_valid = UserDataManager.IsBadgeValid(GameDef.BADGE_GA_LOG);
        // SetActive is called only when the flag flips, not on every frame.
        if (badge_valid != prev_badge_pvp)
        {
            m_log_badge.SetActive(badge_valid);
        }
        prev_badge_pvp = badge_valid;
    }

    //ポイント交換
    private void OnPointShopButton(GameObject go)
    {
        ExchangeStoreUtil.ChangeScene(ExchangeStoreUI.Tab.LEAGUE);
    }

    //ランキングボタン押下時の挙動を定義
    private void OnClickRankingButton(GameObject go)
    {
        LeagueRankingWindow.Create(
            League.Type.GA,
            null,
            PANEL_TYPE.UI_DIALOG
        );
    }

    //戦歴ボタン押下時の挙動を定義
    private void OnClickLogButton(GameObject go)
    {
        GrandArenaLogWindow.CreateAndOpen(0);
    }

    //防衛艦編成ボタン押下時の挙動を定義
    private void OnClickDefenseButton(GameObject go)
    {
        // Opens defence deck 0 with is_init left at true, so the deck limits and the backup used
        // to detect cancelled edits are taken afresh.
        GrandArenaSelect.OpenSortieSelectWindow(0, true);
    }
}
