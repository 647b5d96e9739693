/*
 * Drives the PvP menu's ranking, log, defense and point-shop buttons, switching each between
 * league PvP and regulation PvP according to IsRegulationPvp. Start binds the click handlers and
 * localized labels, and Update polls the PvP log badge flag outside regulation mode. The ranking
 * and log handlers hide the shared SortieSelectWindow instance while their window is open; in
 * league mode they show it again from that window's close event. The defense handler either opens
 * the regulation defense selection or replaces the selection window with a new DefenceSelect
 * object.
 */
using System;
using UnityEngine;

public class PvPMenu : MonoBehaviour
{
	[SerializeField]
	private UIEventListener m_ranking_button;
	[SerializeField]
	private UILabel m_ranking_label;

	[SerializeField]
	private UIEventListener m_log_button;
	[SerializeField]
	private UILabel m_log_label;
	[SerializeField]
	private GameObject m_log_badge;

	[SerializeField]
	public UIEventListener m_defense_button;
	[SerializeField]
	private UILabel m_defense_label;

	[SerializeField]
	private UIEventListener m_deco_shop_button;

	/// <summary>
	/// Last badge state applied; because it starts false, Awake keeps the badge hidden until Update
	/// first reads the flag as set.
	/// </summary>
	private bool prev_badge_pvp = false;

	private bool is_regulation_pvp = false;
	public bool IsRegulationPvp { get { return is_regulation_pvp; } set { is_regulation_pvp = value; } }

	private void Awake()
	{
		m_log_badge.SetActive(prev_badge_pvp);
	}

	private void Start()
	{
		m_ranking_button.onClick = OnClickRankingButton;
		m_ranking_label.text = Localization.Get("SIM_UI_RANKING");

		if (m_defense_button != null)
		{
			m_defense_button.onClick = OnClickDefenseButton;
			m_defense_label.text = Localization.Get("SIM_UI_DEFFENSE");
		}

		m_log_button.onClick = OnClickLogButton;
		m_log_label.text = Localization.Get("SIM_UI_LOG");

		m_deco_shop_button.onClick = OnPointShopButton;
	}

	private void Update()
	{
		if(is_regulation_pvp)
		{
			return;
		}
		bool badge_pvp = UserDataManager.IsBadgeValid(GameDef.BADGE_PVP_LOG);
		// The badge object is toggled only when the flag changes: false to true shows it once, and
		// later frames that still read true do nothing.
		if (badge_pvp != prev_badge_pvp)
		{
			m_log_badge.SetActive(badge_pvp);
		}
		prev_badge_pvp = badge_pvp;
	}

	private void OnPointShopButton(GameObject go)
	{
		// 交換所にとぶまえに「レギュレーション」情報を初期化しておく
		if (GameWork.GetWork<StaticWorkRegulation>().IsRegulationBattle)
		{
			GameWork.GetWork<StaticWorkRegulation>().Init();
		}
		ExchangeStoreUtil.ChangeScene(ExchangeStoreUI.Tab.LEAGUE);
	}

	/// <summary>
	/// ランキング
	/// </summary>
	/// <param name="go"></param>
	private void OnClickRankingButton(GameObject go)
	{
		if (SortieSelectWindow.Instance)
		{
			SortieSelectWindow.Instance.gameObject.SetActive(false);
		}

		if(is_regulation_pvp)
		{
			RankingWindow.OpenPlayerRanking(RankingCountTypeDef.REGULATION_PVP);
		}
		else
		{
			// リーグランキング
			LeagueRankingWindow.Create(League.Type.PvP).eventClose = () =>
			{
				if (SortieSelectWindow.Instance)
				{
					SortieSelectWindow.Instance.gameObject.SetActive(true);
				}
			};
		}
	}

	/// <summary>
	/// ログ
	/// </summary>
	/// <param name="go"></param>
	private void OnClickLogButton(GameObject go)
	{
		if (SortieSelectWindow.Instance)
		{
			SortieSelectWindow.Instance.gameObject.SetActive(false);
		}
		// In regulation mode no close handler is attached, so this method itself does not re-show
		// the selection window.
		if(is_regulation_pvp)
		{
			PvPLogWindow.CreateAndOpen(0, true);
		}
		else
		{
			// PvPログ
			PvPLogWindow.CreateAndOpen(0, false).eventClose = () =>
			{
				if (SortieSelectWindow.Instance)
				{
					SortieSelectWindow.Instance.gameObject.SetActive(true);
				}
			};
		}
	}

	/// <summary>
	/// 防衛隊セット
	/// </summary>
	/// <param name="go"></param>
	private void OnClickDefenseButton(GameObject go)
	{
		if(IsRegulationPvp)
		{
			//まだイベント開催期間中か
			if (RegulationBattleUtil.IsOpened((int)RegulationBattleTypeDef.PVP))
			{
				RegulationBattleSelect.OpenSortieSelectWindow(0, SortieSelectType.TYPE.REGULATION_PVP_DEFENCE, true);
			}
			else　//イベント終了
			{
				// Once the event period is over, the time-over window closes the regulation window
				// and re-downloads instead of opening the selection.
				RegulationBattleUtil.OpenTimeOverWindow((reprep) =>
				{
					UIRegulationBattleWindow.Instance.Close();
					SceneManager.ReDownload();
				});
			}
		}
		else
		{
			// PvP部分のウインドウを閉じておく.
			SortieSelectWindow.CloseWindow();
			GameObject obj = new GameObject("DefenceSelect");
			SceneManager.AddChild(obj);
			// The PvP flag is set before AddComponent, so it is already in place when
			// DefenceSelect's Awake runs; SetMax(7) matches the seven-ship cap used by
			// RegulationBattleSelect.
			GameWork.s_map_start_data.m_is_pvp_battle = true;
			DefenceSelect defence = obj.AddComponent<DefenceSelect>();
			defence.SetMax(7);
		}
	}
}
