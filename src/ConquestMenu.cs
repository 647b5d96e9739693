/*
 * Sets up the conquest menu's buttons: Awake hides the log badge, and Start gives each button its
 * click handler and its label localized text. Ranking opens the conquest league ranking dialog,
 * log opens the conquest log window, the shop button switches to the league tab of the exchange
 * store, and the info button opens the hero special-effect window.
 */
using UnityEngine;

public class ConquestMenu : MonoBehaviour {

	[SerializeField]
	private UIEventListener				m_ranking_button = null;
    [SerializeField]
    private UILabel                     m_ranking_label = null;
	[SerializeField]
	private UIEventListener				m_log_button = null;
	[SerializeField]
	private UILabel						m_log_label = null;
    [SerializeField]
    private GameObject                  m_log_badge = null;
    [SerializeField]
    public UIEventListener				m_defense_button = null;
    [SerializeField]
    private UILabel                     m_defense_label = null;
	[SerializeField]
	private UIEventListener				m_deco_shop_button = null;
	[SerializeField]
	public UIEventListener				m_hero_specilal_effect_info_button = null;



	void Awake()
	{
		// Runs before Start, so the badge starts hidden; nothing in this class shows it again.
		m_log_badge.SetActive(false);

	}
	void Start ()
	{
		m_ranking_button.onClick = OnClickRankingButton;
		m_ranking_label.text = Localization.Get("SIM_UI_RANKING");
        // Only the defense button may be left unassigned; every other serialized reference is used
        // here without a null check, so each must be set in the inspector.
        if (m_defense_button != null)
        {
            m_defense_button.onClick = this.OnClickDefenseButton;
            m_defense_label.text = Localization.Get("SIM_UI_DEFFENSE");
        }
        m_log_button.onClick = OnClickLogButton;
		m_log_label.text = Localization.Get("SIM_UI_LOG");
		m_deco_shop_button.onClick = OnPointShopButton;
		m_hero_specilal_effect_info_button.onClick =OnClickHeroSpecialEffectInfoButton;
	}

	void OnPointShopButton(GameObject go)
	{
		ExchangeStoreUtil.ChangeScene(ExchangeStoreUI.Tab.LEAGUE);
	}

	void OnClickRankingButton(GameObject go)
    {
        LeagueRankingWindow.Create(League.Type.Conquest, null, PANEL_TYPE.UI_DIALOG);
	}

	void OnClickLogButton(GameObject go)
	{
		ConquestLogWindow.CreateAndOpen(0);
	}

    void OnClickDefenseButton(GameObject go)
    {
    }

	void OnClickHeroSpecialEffectInfoButton(GameObject go)
	{
		ConquestHeroSpecialEffectInfoWindow.CreateAndOpen();
	}
}
