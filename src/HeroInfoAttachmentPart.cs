/*
 * Fills the lower part of a hero detail view: a crew slot, a crew skill bonus block and a hero
 * skill list, each shown or hidden depending on the data given. The owned-hero Setup stores the
 * hero data and the two crew delegates, then calls SetCrewSlot, SetCrewSkill and SetHeroSkill in
 * that order. The overload for unowned heroes passes null and -1 so the crew parts hide. A click
 * on the crew slot goes to OnCrewSlotClicked, which uses the stored hero data and delegates to
 * open a crew setting window that is created on first use and then reused.
 */
using UnityEngine;

/// <summary>
/// ステータス情報下部（クルー、バッジ、スキル）
/// </summary>
public class HeroInfoAttachmentPart : MonoBehaviour
{
	/// <summary>クルースロット</summary>
	[SerializeField] private HeroCrewSlot m_crew_slot;
	/// <summary>クルーボーナスラベル</summary>
	[SerializeField] private UICrewSkillBonusLabel m_crew_skill_bonus;
	/// <summary>クルーボーナス表示用ラベル</summary>
	[SerializeField] private UILabel m_crew_bonus_label;
	/// <summary>スキルリスト</summary>
	[SerializeField] private HeroInfoSkillList m_hero_skill_list;
	/// <summary>クルースキルボーナスオブジェクト</summary>
	[SerializeField] private GameObject m_crew_skill_obj;
	/// <summary> 選択中のヒーローデータ </summary>
	private SvUserHeroData m_hero_data;
	/// <summary>クルー設定ウィンドウ</summary>
	private CrewSettingWindow m_crew_setting_window;
	/// <summary> ドミ基地かどうかの判定 </summary>
	private bool m_is_rest;
	/// <summary>クルースロットクリック delegate</summary>
	private System.Action m_CrewSlotClicked;
	/// <summary>クルースロット解放 Close delegate</summary>
	private System.Action<long> m_CrewSlotClosed;

	/// <summary>
	/// クルースロット
	/// </summary>
	public HeroCrewSlot CrewSlot
	{
		get {return m_crew_slot;}
	}
	public HeroInfoSkillList SkillList
	{
		get{ return m_hero_skill_list;}
	}

	public CrewSettingWindow CrewSettingWindow
	{
		get{ return m_crew_setting_window;}
	}

	public bool IsRest
	{
		get{ return m_is_rest; }
		set{ m_is_rest = value; }
	}

	void Awake()
	{
		//クルーボーナスラベルのテキスト指定
		m_crew_bonus_label.text = Localization.Get("HERO_INFO_BONUS");
	}


	/// <summary>
	/// セットアップ main
	/// </summary>
	/// <param name="hero_data">ヒーローデータ</param>
	/// <param name="crew_slot_Close">クルースロット解放 Close</param>
	/// <param name="crew_slot_click">クルースロットクリック時</param>
	public void Setup(SvUserHeroData hero_data, System.Action<long> crew_slot_close = null, System.Action crew_slot_click = null)
	{
		// These defaults are passed on when hero_data is null: hero_id 0 makes SetHeroSkill hide
		// the skill list, and user_hero_id -1 goes to SetCrewSkill, which shows the bonus block
		// only for IDs found in UserDataManager.Heroes.
		long user_hero_id = -1;
		int hero_id = 0;
		int level = -1;
		int job_level = 0;

		if (hero_data != null)
		{
			user_hero_id = hero_data.user_hero_id;
			hero_id = hero_data.hero_id;
			level = hero_data.level;
			job_level = hero_data.job_level;
		}

		m_hero_data = hero_data;

		//delegateの中身がから出ない時、新規にデリゲートを作りたいとき
		if (crew_slot_close != null)
		{
			// A null argument keeps the delegate stored by an earlier call instead of clearing it,
			// so callers that pass null still get the earlier callbacks.
			m_CrewSlotClosed = crew_slot_close;
		}

		//delegateの中身がから出ない時、新規にデリゲートを作りたいとき
		if (crew_slot_click != null)
		{
			m_CrewSlotClicked = crew_slot_click;
		}

		// SetCrewSlot reads m_CrewSlotClosed and m_CrewSlotClicked to decide whether the slot
		// button is enabled, so the delegates must be stored before this call.
		SetCrewSlot(hero_data);
		SetCrewSkill(user_hero_id);
		SetHeroSkill(hero_id, level, job_level, user_hero_id);
		// Setup resets the flag on every call, so a caller that needs it true must set it after
		// Setup returns.
		IsRest = false;
	}


	/// <summary>
	/// セットアップ sub 未所持ヒーロー用
	/// </summary>
	/// <param name="hero_id">ヒーローID</param>
	/// <param name="level">ヒーローレベル</param>
	/// <param name="job_level">転職レベル</param>
	public void Setup(int hero_id, int level, int job_level = 0)
	{
		// Clearing m_hero_data makes OnCrewSlotClicked skip both the click delegate and the
		// window; the close delegate is dropped here, while the click delegate stays stored.
		m_hero_data = null;
		SetCrewSlot(null);
		SetCrewSkill(-1);
		SetHeroSkill(hero_id, level, job_level);
		m_CrewSlotClosed = null;
	}


	/// <summary>
	/// クルースロットコンポーネントを初期化する
	/// </summary>
	/// <param name="hero_data">セットするヒーローデータ</param>
	public void SetCrewSlot(SvUserHeroData hero_data)
	{
		// The handler is assigned rather than added, so repeated setups leave exactly one click
		// handler on the slot.
		m_crew_slot.eventSlotClicked = OnCrewSlotClicked;
		m_crew_slot.gameObject.SetActive(hero_data != null);
		
		if (hero_data != null)
		{
			m_crew_slot.SetHero(hero_data, true);

			// For example, if no setup so far has supplied either delegate, the slot shows the
			// hero but its button is disabled.
			bool is_button_enable = (m_CrewSlotClosed != null || m_CrewSlotClicked != null);
			m_crew_slot.SetButtonEnable(is_button_enable);
		}

		//クルーチュートリアル中はボタンを触れなくする
		if (TutorialManager.IsIngameTutorialPlaying(TutorialIngameDef.SIM_TreatCrew))
		{
			m_crew_slot.GetComponent<Collider>().enabled = false;
		}
	}


	/// <summary>
	/// クルーのスキルボーナスオブジェクトを初期化する
	/// </summary>
	/// <param name="user_hero_id">セットするヒーローのユーザーヒーローID</param>
	public void SetCrewSkill(long user_hero_id)
	{
		// IDs that are not keys of UserDataManager.Heroes, such as the -1 from the unowned setup,
		// hide the bonus block and skip SetHeroBonus.
		bool active = UserDataManager.Heroes.ContainsKey(user_hero_id);
		m_crew_skill_obj.SetActive(active);
		
		if (active)
		{
			m_crew_skill_bonus.SetHeroBonus(user_hero_id);
		}
	}


	/// <summary>
	/// ヒーローのスキルコンポーネントを初期化する
	/// </summary>
	/// <param name="hero_id">ヒーローID</param>
	/// <param name="level">ヒーローレベル</param>
	/// <param name="job_level">転職レベル</param>
	/// <param name="user_hero_id">ユーザーヒーローID</param>
	public void SetHeroSkill(int hero_id, int level, int job_level, long user_hero_id = -1)
	{
		// hero_id 0 is the no-hero value from Setup's defaults; it hides the skill list and skips
		// its Setup.
		bool active = (hero_id != 0);
		m_hero_skill_list.gameObject.SetActive(active);

		if (active)
		{
			m_hero_skill_list.Setup(hero_id, level, job_level, user_hero_id);
		}
	}


	/// <summary>
	/// クルースロットボタンクリック時に呼ばれる
	/// </summary>
	public void OnCrewSlotClicked()
	{
		// メニュー内のデリゲート
		if(m_hero_data != null)
		{
			// The click delegate runs before the window opens, and the stored close delegate is
			// passed to OpenWindow together with the hero's user_hero_id.
			if (m_CrewSlotClicked != null)
			{
				m_CrewSlotClicked();
			}
			if(m_crew_setting_window == null)
			{
				// Created on the first click and reused for later clicks; the same instance is
				// exposed through the CrewSettingWindow property.
				m_crew_setting_window = CrewSettingWindow.Create();
			}
			m_crew_setting_window.OpenWindow(m_hero_data.user_hero_id, m_CrewSlotClosed);

		}
		// ドミ基地のヒーロー選択画面から開いた際の処理
		if (m_is_rest)
		{
			// When IsRest is true, the buttons in the window's hero part are sealed after the
			// window opens.
			m_crew_setting_window.HeroPart.SealedButtons();
		}
	}

}
