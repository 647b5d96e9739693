/*
 * Drives the hero side of the crew setting screen: it shows one hero's name, level, rarity, type,
 * job level, preview model, skill bonus and rental state, and lays out one crew icon per slot the
 * hero has. A fixed pool of icons is built once in Awake and moved between the scroll view
 * (hidden) and the grid (shown) on each Setup or Reset. Clicking a slot icon toggles it as the
 * single selection and slides a crew info panel in or out. That panel's release, reinforce, evolve
 * and reset buttons are enabled from the selected crew's data and open dialogs on
 * CrewSettingWindow.Instance. SelectedUserCrewID carries the selection between these steps and is
 * set to 0 on close. Tutorial helpers hand out specific icons and buttons and can swap the
 * reinforce handler.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CrewSettingHeroPart : MonoBehaviour
{
	[SerializeField] private UILabel m_hero_name;
	[SerializeField] private UILabel m_hero_level;
	[SerializeField] private UISprite m_hero_rarity;
	[SerializeField] private UISprite m_hero_type;
	[SerializeField] private UILabel m_hero_job_level;
	[SerializeField] private CharacterModelPreviewTexture m_hero_preview;
	[SerializeField] private UICrewSkillBonusLabel m_hero_skill_bonus;
	[SerializeField] private UILabel m_have_crew;
	[SerializeField] private UIScrollView m_scroll;
	[SerializeField] private UIGrid m_grid;
	[SerializeField] private GameObject m_crew_info;
	[SerializeField] private TweenAlpha m_tween_alpha;
	[SerializeField] private TweenPosition m_tween_pos;
	[SerializeField] private UISprite m_info_eff;
	[SerializeField] private UILabel m_crew_name;
	[SerializeField] private UILabel m_release_label;
	[SerializeField] private UILabel m_reinforce_label;
	[SerializeField] private UICrewSkillBonusLabel m_crew_skill_bonus;
	[SerializeField] private UILabel m_evolve_button_label;
	[SerializeField] private UILabel m_reset_button_label;
	[SerializeField] private UIButton m_release_button;
	[SerializeField] private UIButton m_reinforce_button;
	[SerializeField] private UIEventListener m_info_close_button;
	[SerializeField] private UIEventListener m_hero_select_button;
	[SerializeField] private UILabel m_hero_select_label;
	[SerializeField] private UIButton m_evolve_button;
	[SerializeField] private UIButton m_reset_button;
	[SerializeField] private GameObject m_rental;
	[SerializeField] private UILabel m_rental_label;

	private Procedure m_proc = new Procedure();
	/// <summary>
	/// Width of the rarity sprite as laid out in the scene, read once in Awake. SetRarity
	/// multiplies it by the star count, so it must be taken before any SetRarity call, or widths
	/// would compound across heroes.
	/// </summary>
	private int init_rarity_width;
	/// <summary>
	/// Pool with one icon per slot of the largest rarity; entries beyond the current hero's slot
	/// count stay hidden under the scroll view.
	/// </summary>
	private List<CrewIcon> m_crew_icon_list;
	/// <summary>
	/// The first slot_num entries of the pool, rebuilt by SetCrewList; the selection, frame,
	/// tutorial and sealing loops only look at these.
	/// </summary>
	private List<CrewIcon> m_using_crew_icon_list;
	/// <summary>
	/// Hero picker, created on the first hero-button click, reused afterwards and destroyed in
	/// OnClosed.
	/// </summary>
	private SelectTabMenu m_select_tab_menu;
	private long m_select_user_crew_id;

	/// <summary>
	/// Direction (true = show) remembered while WaitAnimation waits for the info panel's Animation
	/// to finish.
	/// </summary>
	private bool m_wait_forward;
	private const string RarityIcon = "icon_rarity";
	private const string RarityIconJobChange = "icon_rarity_jc";
	private const string RarityIconLegend = "icon_rarity_legend";
	private const string RarityIconLegendJC = "icon_rarity_legend_jc";


	public long SelectedUserCrewID {
		get { return m_select_user_crew_id; }
		set { m_select_user_crew_id = value; }
	}

	public CharacterModelPreviewTexture Preview {
		get { return m_hero_preview; }
	}

	/// <summary>
	/// True while the info panel's Animation plays or its position tween still runs (NGUI tweens
	/// stay enabled until done); most button handlers ignore clicks then.
	/// </summary>
	private bool IsPlayingAnimation {
		get { 
			return m_crew_info.GetComponent<Animation> ().isPlaying || m_tween_pos.enabled;
		}
	}

	private void Awake ()
	{
		init_rarity_width = m_hero_rarity.width;
		UIEventListener.Get (m_release_button.gameObject).onClick = OnReleaseButton;
		// The default reinforce handler opens CrewLvUpWindow; GetTutorialReinforceButton
		// temporarily replaces it.
		UIEventListener.Get (m_reinforce_button.gameObject).onClick = OnReinforceButton2;
		UIEventListener.Get (m_evolve_button.gameObject).onClick = OnEvoleveButton;
		UIEventListener.Get (m_reset_button.gameObject).onClick = OnResetButton;
		m_info_close_button.onClick = OnInfoCloseButton;
		m_hero_select_button.onClick = OnHeroButton;

		CreateCrewIcons ();

		m_rental.gameObject.SetActive(false);
		m_rental_label.text = string.Empty;
	}

	private void CreateCrewIcons ()
	{
		m_crew_icon_list = new List<CrewIcon> ();
		m_using_crew_icon_list = new List<CrewIcon> ();

		// 最大箇所を割り出す
		int crew_slot_max = 0;
		// Size the pool by the largest max_slot_num of any rarity, so SetCrewList can index it by
		// slot for any hero; e.g. rarities with 3, 4 and 6 slots give 6 icons.
		foreach (var rarity in BaseDataManager.GetBaseData().heroRarityList.Values)
		{
			if( rarity.max_slot_num > crew_slot_max )
			{
				crew_slot_max = rarity.max_slot_num;
			}
		}
		for (int i = 0; i < crew_slot_max; i++) {
			CrewIcon icon = CrewIcon.Create ();
			// Each icon starts empty and single-select, and stays hidden under the scroll view
			// until SetCrewList moves it into the grid.
			icon.SetCrew (null, true);
			icon.eventClicked = OnSelectCrew;
			icon.SelectMode = CrewIcon.Marker.Single;
			m_crew_icon_list.Add (icon);
			icon.transform.parent = m_scroll.transform;
			icon.gameObject.SetActive (false);
		}
	}

	private void Update ()
	{
		m_proc.Execute ();
	}

	/// <summary>
	/// Full refresh for a newly shown hero; it also closes the crew info panel and clears the
	/// selection.
	/// </summary>
	public void Setup (long user_hero_id)
	{
		SvUserHeroData hero_data = UserDataManager.Heroes [user_hero_id];

		SetName (user_hero_id);
		SetLevel (hero_data);
		SetRarity (hero_data);
		SetPreview (hero_data);
		SetTypeIcon (hero_data);
		SetJobLevel (hero_data.job_level);
		SetCrewList (hero_data);
		CloseCrewInfo ();

		m_hero_skill_bonus.SetHeroBonus (user_hero_id);
		SetRentalData(hero_data.rental);
	}

	/// <summary>
	/// Lighter refresh after crew changes on the same hero. Name, level, rarity and type stay as
	/// they are, while slots, preview, bonus and rental are rebuilt, and the previous crew
	/// selection is restored if that crew is still in a slot.
	/// </summary>
	public void Reset (long user_hero_id)
	{
		SvUserHeroData hero_data = UserDataManager.Heroes [user_hero_id];

		SetCrewList (hero_data);
		SetPreview (hero_data);
		m_hero_skill_bonus.SetHeroBonus (user_hero_id);
		CheckCrewInfo ();
		SetRentalData(hero_data.rental);
	}

	/// <summary>
	/// Reselects the icon holding SelectedUserCrewID after SetCrewList has reset every SelectedNum
	/// to 0. The non-zero test keeps empty slots from matching; if the crew is gone, the panel
	/// closes.
	/// </summary>
	private void CheckCrewInfo ()
	{
		for (int i = 0; i < m_using_crew_icon_list.Count; i++) {
			CrewIcon icon = m_using_crew_icon_list [i];
			if (icon.UserCrewId != 0 && icon.UserCrewId == SelectedUserCrewID) {
				icon.SelectedNum = 1;
				SetCrewInfo (SelectedUserCrewID);
				return;
			}
		}

		CloseCrewInfo ();
	}

	private void SetName (long user_hero_id)
	{
		m_hero_name.text = HeroUtil.GetName (user_hero_id);
	}

	private void SetLevel (SvUserHeroData hero_data)
	{
		string level_str = Localization.Get ("CREW_SET_HERO_LEVEL");
		m_hero_level.text = string.Format (level_str, hero_data.level);
	}

	private void SetRarity (SvUserHeroData hero_data)
	{
		// Legend status and job change together pick one of four sprites.
		if( HeroUtil.IsLegend(hero_data.rarity) )
		{
			if( HeroUtil.IsJobChanged(hero_data.job_level) )
			{
				m_hero_rarity.spriteName = RarityIconLegendJC;
				
			}
			else
			{
				m_hero_rarity.spriteName = RarityIconLegend;	
			}
		}
		else if( HeroUtil.IsJobChanged(hero_data.job_level) )
		{
			m_hero_rarity.spriteName = RarityIconJobChange;
		
		} else {
			m_hero_rarity.spriteName = RarityIcon;
		}
		// The sprite width scales with the star count, e.g. a cached width of 20 and 3 stars give
		// 60.
		m_hero_rarity.width = init_rarity_width * HeroUtil.RarityStarCount(hero_data.rarity);
	}

	private void SetPreview (SvUserHeroData hero_data)
	{
		// The preview model is built with the crew currently assigned to this hero.
		SvUserCrewData[] crew_list = UserDataManager.Soldiers[hero_data.user_hero_id].crew_list;
		m_hero_preview.CreateHero (hero_data.hero_id, hero_data.job_level, crew_list, hero_data.rarity, false);
	}

	private void SetTypeIcon (SvUserHeroData hero_data)
	{
		m_hero_type.spriteName = HeroUtil.GetHeroTypeIconName (hero_data.hero_id, HeroUtil.IsAwoken(hero_data.hero_id), hero_data.job_level);
	}

	private void SetJobLevel (int job_level)
	{
		m_hero_job_level.text = HeroUtil.GetHeroJobLevelStr (job_level);
	}

	private void SetRentalData (SvUserRentalData rental)
	{
		bool displayFlag = false;
		string rentedText = string.Empty;
		// Non-rental heroes hide the rental badge and clear its text.
		if (HeroUtil.IsRental(rental))
		{
			displayFlag = true;
			rentedText = HeroUtil.GetRentedText(rental);
		}
		m_rental.gameObject.SetActive(displayFlag);
		m_rental_label.text = rentedText;
	}

	/// <summary>
	/// Frees the preview model, and the hero picker if one was created.
	/// </summary>
	public void OnClosed ()
	{
		m_hero_preview.Destroy ();
		if (m_select_tab_menu != null) {
			UIManager.DestroyUIObject (m_select_tab_menu.gameObject);
		}
	}

	private void SetCrewList (SvUserHeroData hero_data)
	{
		string have_crew = Localization.Get ("CREW_SET_HEROES_CREW");
		m_have_crew.text = string.Format (have_crew, HeroUtil.GetName (hero_data.user_hero_id));

		// Park every icon first, so slots left over from a hero with more slots end up hidden.
		InitializeCrewIconList ();

		List<SvUserCrewData> crew_list = SortCrewList (hero_data.user_hero_id);

		m_using_crew_icon_list = new List<CrewIcon> ();
		// One icon per slot, and slots beyond the sorted crew count show as empty (null data).
		// This needs slot_num no larger than the pool built in CreateCrewIcons.
		for (int i = 0; i < hero_data.slot_num; i++) {
			SvUserCrewData data = (crew_list.Count > i) ? crew_list [i] : null;

			m_crew_icon_list [i].gameObject.SetActive(true);
			m_crew_icon_list [i].transform.parent = m_grid.transform;
			m_crew_icon_list [i].transform.localScale = Vector3.one;
			m_crew_icon_list [i].SetCrew (data, true);

			// Crew locked to a rental hero is extended with the RentalFixed situation of
			// Extend_UnableSelect.
			if (HeroUtil.IsFixedCrewIfRental(hero_data, data))
			{
				// 追加条件
				m_crew_icon_list [i].Extend_UnableSelect ( CrewIconExtend_UnableSelect.Situation.RentalFixed );
			}
			
			m_using_crew_icon_list.Add (m_crew_icon_list [i]);
		}

		// Ask the grid to lay out the reparented icons, and reset the scroll once it has done so.
		m_grid.repositionNow = true;
		m_grid.onReposition = () => {
			m_scroll.ResetPosition ();
		};

	}

	private void InitializeCrewIconList ()
	{
		for (int i = 0; i < m_crew_icon_list.Count; i++) {
			CrewIcon icon = m_crew_icon_list [i];
			icon.SelectedNum = 0;
			icon.transform.parent = m_scroll.transform;
			icon.gameObject.SetActive (false);
		}
	}

	private List<SvUserCrewData> SortCrewList (long user_hero_id)
	{
		List<SvUserCrewData> crew_list = new List<SvUserCrewData> ();
		foreach (SvUserCrewData data in UserDataManager.Soldiers[user_hero_id].crew_list) {
			crew_list.Add (data);
		}

		crew_list.Sort (Sort);
		return crew_list;
	}

	/// <summary>
	/// Orders by level descending, then rarity descending, then user_crew_id ascending, by
	/// weighting the differences. Example: a has level 10, rarity 3, id 5 and b has level 12,
	/// rarity 2, id 7, giving 20000 - 100 - 1 = 19899 &gt; 0, so b comes first.
	/// </summary>
	private int Sort (SvUserCrewData a, SvUserCrewData b)
	{
		int val = 0;
		val += (b.level - a.level) * 10000;
		val += (b.rarity - a.rarity) * 100;
		val += (a.user_crew_id >= b.user_crew_id) ? 1 : -1;
		return val;
	}

	/// <summary>
	/// Click handler for every pooled icon: it toggles the clicked slot and clears all others, so
	/// at most one slot has SelectedNum 1.
	/// </summary>
	private void OnSelectCrew (IconBase icon_base)
	{
		CrewIcon crew_icon = (CrewIcon)icon_base;
		

		bool is_crew_info_open = false;
		for (int i = 0; i < m_using_crew_icon_list.Count; i++) {
			CrewIcon icon = m_using_crew_icon_list [i];
			if (icon == crew_icon) {
				if (icon.SelectedNum == 0) {
					icon.SelectedNum = 1;
					is_crew_info_open = true;
				} else {
					icon.SelectedNum = 0;
					is_crew_info_open = false;
				}
			} else {
				icon.SelectedNum = 0;
			}
		}

		if (is_crew_info_open) {
			OpenCrewInfo (crew_icon.UserCrewId);
		} else {
			CloseCrewInfo ();
		}

		// Any open crew dialog is closed on each slot click.
		CrewSettingWindow.Instance.Dialog.Close ();
	}

	//CrewSettingWindow から呼ぶ用
	public void OpenCrewInfo (long user_crew_id)
	{
		// Also called from CrewSettingWindow. It stores the selection, slides the panel in, fills
		// it and turns the highlight effect off.
		SelectedUserCrewID = user_crew_id;
		PlayAnimCrewInfo (true);
		SetCrewInfo (user_crew_id);
		SetEff (false);
		CrewSettingWindow.Instance.CrewPart.SetButton (-1);
	}

	public void CloseCrewInfo ()
	{
		// Clears the selection id and every slot highlight, and slides the panel out.
		SelectedUserCrewID = 0;
		PlayAnimCrewInfo (false);

		for (int i = 0; i < m_using_crew_icon_list.Count; i++) {
			CrewIcon icon = m_using_crew_icon_list [i];
			icon.SelectedNum = 0;
		}

		CrewSettingWindow.Instance.CrewPart.SetButton (-1);
	}

	private void SetCrewInfo (long user_crew_id)
	{
		SetCrewName (user_crew_id);
		SetReleaseButton (user_crew_id);
		SetReinforceButton (user_crew_id);

		// personal_id of the selected hero (0 if it is not in Heroes) feeds the crew skill bonus.
		int personal_id = 0;
		if (UserDataManager.Heroes.ContainsKey (CrewSettingWindow.Instance.SelectedUserHeroID)) {
			personal_id = UserDataManager.Heroes [CrewSettingWindow.Instance.SelectedUserHeroID].personal_id;
		}

		m_crew_skill_bonus.SetCrewBonus (user_crew_id, personal_id);
	}

	private void SetCrewName (long user_crew_id)
	{
		if (UserDataManager.Crews.ContainsKey (user_crew_id)) {
			m_crew_name.text = UserDataManager.Crews[user_crew_id].name;
		} else {
			m_crew_name.text = Localization.Get ("CREW_SET_NOT_SET");
		}
	}

	private void SetReinforceButton (long user_crew_id)
	{
		m_reinforce_label.text = Localization.Get ("CREW_SET_REINFORCE");
		m_evolve_button_label.text = Localization.Get ("CREW_SET_EVOLVE");
		m_reset_button_label.text = Localization.Get ("CREW_SET_RESET_CREW");

		// Reinforce is shown only for a crew that exists, is not fixed to a rental hero, and is
		// below the level from CrewUtil.GetCrewMaxLevel(1).
		bool is_enabled = false;

		bool can_release = true;
		bool has_skillex = false;
		SvUserCrewData crew_data = null;
		SvCrewData crew_master_data = null;
		SvCrewRarityData crew_rarity_data = null;

		// レンタルで固定クルーは無効にしておく
		if( !HeroUtil.IsFixedCrewIfRental(CrewSettingWindow.Instance.SelectedUserHeroID, user_crew_id) )
		{
			crew_data = CrewUtil.GetUserCrewData (user_crew_id);
			if (crew_data != null) {
				// 最大レベルを取得する
				int crew_max_level = CrewUtil.GetCrewMaxLevel(1);

				if (crew_data.level < crew_max_level) {
					is_enabled = true;
				}
				// limit はスキル有か無しで判定
				has_skillex = UserDataManager.Crews [user_crew_id].skillex_id != 0;
				// can_release stays true only when no crew data was found, and that keeps the
				// evolve and reset buttons hidden.
				can_release = false;

				crew_master_data = CrewUtil.GetCrewData (crew_data.crew_id);
				crew_rarity_data = CrewUtil.GetCrewRarityData (crew_data.crew_id, crew_data.rarity);
			}
		}

		m_reinforce_button.isEnabled = is_enabled;

		bool is_evolve_enabled = false;
		if (crew_master_data != null && crew_rarity_data != null) {
			is_evolve_enabled = crew_master_data.enable_limitbreak == 1 && crew_rarity_data.enable_limitbreak == 1;
		}

		m_reinforce_button.gameObject.SetActive (is_enabled);
		// Evolve or reset appears only for an existing crew already at max level whose master and
		// rarity data both have enable_limitbreak == 1. Evolve shows when it has no skillex_id and
		// reset when it has one; e.g. a max-level crew with skillex_id 0 shows evolve.
		if (is_evolve_enabled && !is_enabled && !can_release) {
			if (!has_skillex) {
				m_evolve_button.gameObject.SetActive (true);
				m_reset_button.gameObject.SetActive (false);
			} else {
				m_evolve_button.gameObject.SetActive (false);
				m_reset_button.gameObject.SetActive (true);
			}
		} else {
			m_evolve_button.gameObject.SetActive (false);
			m_reset_button.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Release is enabled for any crew present in UserDataManager.Crews that is not fixed to a
	/// rental hero.
	/// </summary>
	private void SetReleaseButton (long user_crew_id)
	{
		m_release_label.text = Localization.Get ("CREW_SET_REMOVE");
		bool is_enabled = false;
		// レンタルで固定クルーは無効にしておく
		if( !HeroUtil.IsFixedCrewIfRental(CrewSettingWindow.Instance.SelectedUserHeroID, user_crew_id) 
		   && UserDataManager.Crews.ContainsKey (user_crew_id)) {
			is_enabled = true;
		}

		m_release_button.isEnabled = is_enabled;
	}

	//--------------------------------
	//	Anim
	//--------------------------------
	private void PlayAnimCrewInfo (bool forward)
	{
		// A running Animation must finish before the tweens play, so the request is deferred to
		// WaitAnimation; while one is pending, only the first stored direction is used.
		if (m_crew_info.GetComponent<Animation> ().isPlaying) {
			if (m_proc.Func == null) {
				m_wait_forward = forward;
				m_proc.Func = WaitAnimation;
			}
		} else {
			m_tween_alpha.Play (forward);
			m_tween_pos.Play (forward);
		}
	}

	/// <summary>
	/// Polled through m_proc, which Update executes each frame. Once the Animation stops, it clears
	/// itself and replays the stored direction.
	/// </summary>
	private void WaitAnimation ()
	{
		if (m_crew_info.GetComponent<Animation> ().isPlaying) {
			return;
		}

		m_proc.Func = null;
		PlayAnimCrewInfo (m_wait_forward);
	}

	/// <summary>
	/// Toggles the info highlight effect. Turning it on also starts the panel's Animation, which
	/// later PlayAnimCrewInfo calls wait for.
	/// </summary>
	public void SetEff (bool active)
	{
		m_info_eff.gameObject.SetActive (active);
		if (active) {
			m_crew_info.GetComponent<Animation> ().Play ();
		}
	}

	/// <summary>
	/// Frames the selected slot, or failing that the first empty slot, and unframes all others;
	/// with no target, every frame is off. While framed, scrolling is switched off if the grid fits
	/// without vertical scrolling, and a call with false turns it back on.
	/// </summary>
	public void SetSelectFrameCrew (bool active)
	{
		CrewIcon target_crew_icon = null;
		for (int i = 0; i < m_using_crew_icon_list.Count; i++) {
			CrewIcon icon = m_using_crew_icon_list [i];
			if (icon.SelectedNum == 1) {
				target_crew_icon = icon;
				break;
			} else if (icon.UserCrewId == 0 && target_crew_icon == null) {
				target_crew_icon = icon;
			}
		}
		for (int i = 0; i < m_using_crew_icon_list.Count; i++) {
			CrewIcon icon = m_using_crew_icon_list [i];
			if (target_crew_icon == null) {
				icon.SetSelectFrame (false);
			} else if (icon == target_crew_icon) {
				icon.SetSelectFrame (active);
			} else {
				icon.SetSelectFrame (false);
			}
		}

		if (active) {
			if (!m_scroll.shouldMoveVertically) {
				m_scroll.enabled = false;
			}
		} else {
			m_scroll.enabled = true;
		}
	}

	//--------------------------------
	//	Button
	//--------------------------------
	private void OnInfoCloseButton (GameObject go)
	{
		if (IsPlayingAnimation) {
			return;
		}

		SeManager.PlayCancel ();
		CloseCrewInfo ();

		CrewSettingWindow.Instance.Dialog.Close ();
	}

	private void OnReleaseButton (GameObject go)
	{
		if (IsPlayingAnimation) {
			return;
		}

		// Release needs a crew present in Crews and fewer unset crews than crew_max; e.g. with
		// crew_max 100 and 100 unset crews, the cancel sound and a notice dialog appear instead.
		if (UserDataManager.Crews.ContainsKey (SelectedUserCrewID)) {

			if( CrewUtil.GetUnsetCrewCount() < UserDataManager.Param.crew_max )
			{
				SeManager.PlaySelect ();

				// A valid CREW_REMOVE_FREE campaign supplies its id to the release request;
				// otherwise 0 is sent.
				int campaignID = 0;
				SvCampaignData campaignData;
				if( CampaignUtil.IsCampaignValid( CampaignTypeDef.CREW_REMOVE_FREE )
				   && CampaignUtil.HasCampaign(out campaignData, CampaignTypeDef.CREW_REMOVE_FREE) )
				{
					campaignID = campaignData.campaign_id;
				}

				// 全てのクルーの放出料を算出しておく - 2015/02/25
				int releaseCost = CrewUtil.GetReleaseCost(SelectedUserCrewID);
				// Zero cost skips the confirmation dialog and sends the release request straight
				// through ResourceConsumeManager. Only on success is the crew unlinked locally
				// (user_hero_id 0) and the crew lists refreshed; any other cost opens the release
				// dialog.
				if( releaseCost == 0 )
				{
					// 料金が０円の場合は、料金なしで放出通信
					ResourceConsumeManager.Consume(ConsumeType.Food, releaseCost, (b) =>
					{
						if (b)
						{
							SvUserCrewData release_crew_data = UserDataManager.Crews [SelectedUserCrewID];
							release_crew_data.user_hero_id = 0;
							UserDataManager.UpdateCrew (release_crew_data, CrewSettingWindow.Instance.SelectedUserHeroID);
							CrewSettingWindow.Instance.ResetCrews ();
						}
					}, false, GameReleaseUserCrewsRequest.Create(new long[]{SelectedUserCrewID}, campaignID));
				}
				else
				{
					CrewSettingWindow.Instance.Dialog.OpenReleaseCrew (SelectedUserCrewID);
				}
			}
			else
			{
				// 放出不可を通知する - 2015/02/25
				SeManager.PlayCancel ();
				CantRelease();
			}
		}
	}

	// for front tutorial - 2015/02/25
	public void TestReleaseAll()
	{
		// Gathers the crew ids of all occupied slots and opens one release-all dialog; nothing
		// happens when every slot is empty.
		List<long> user_crew_ids = new List<long> ();
		foreach (CrewIcon icon in m_using_crew_icon_list) {
			if( UserDataManager.Crews.ContainsKey(icon.UserCrewId) )
			{
				user_crew_ids.Add(icon.UserCrewId);
			}
		}

		if (user_crew_ids.Count > 0) {
			SeManager.PlaySelect ();
			CrewSettingWindow.Instance.Dialog.OpenReleaseAll (user_crew_ids.ToArray ());
		}
	}

	// 放出できない
	private void CantRelease ()
	{
		// Both dialog buttons use the same OK text.
		UIDialogData data = new UIDialogData (
			Localization.Get ("CREW_SET_CANT_REMOVE_CONFIRM"), 
			Localization.Get ("CREW_SET_CANT_REMOVE_CONFIRM_TEXT"),
			DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK")
			);
		DialogMessage.Open (data);
	}

	/// <summary>
	/// Switches the bonus label to SetCrewBonusNextPlus and opens the reinforce dialog. The close
	/// event restores the current bonus and reads SelectedUserCrewID at close time. This handler is
	/// wired in only by the tutorial reinforce handler.
	/// </summary>
	private void OnReinforceButton (GameObject go)
	{
		if (IsPlayingAnimation) {
			return;
		}

		if (m_hero_preview.IsFading) {
			return;
		}

		if (UserDataManager.Crews.ContainsKey (SelectedUserCrewID)) {
			SeManager.PlaySelect ();

			int personal_id = 0;
			if (UserDataManager.Heroes.ContainsKey (CrewSettingWindow.Instance.SelectedUserHeroID)) {
				personal_id = UserDataManager.Heroes [CrewSettingWindow.Instance.SelectedUserHeroID].personal_id;
			}
			m_crew_skill_bonus.SetCrewBonusNextPlus (SelectedUserCrewID, personal_id);

			System.Action close_action = () => {
				m_crew_skill_bonus.SetCrewBonus (SelectedUserCrewID, personal_id);
			};
			CrewSettingWindow.Instance.Dialog.OpenReinforceHeroesCrew (SelectedUserCrewID);
			CrewSettingWindow.Instance.Dialog.CloseEvent = close_action;
		}
	}

	/// <summary>
	/// Closes the crew dialog before opening CrewLvUpWindow, and ignores clicks during panel
	/// animation or preview fading.
	/// </summary>
	private void OnReinforceButton2 (GameObject go)
	{
		if (IsPlayingAnimation) {
			return;
		}

		if (m_hero_preview.IsFading) {
			return;
		}

		if (UserDataManager.Crews.ContainsKey (SelectedUserCrewID)) {
			SeManager.PlaySelect ();
			// クルーや合体演出の位置を少しあげるため呼び出し時にクルー画面を閉じる。呼び出したときは、クルー影響などを管理するために開いたままにする後ので。。。
			CrewSettingWindow.Instance.Dialog.Close ();
			CrewLvUpWindow.Create (SelectedUserCrewID);
		}
	}

	private void OnHeroButton (GameObject go)
	{
		if (m_hero_preview.IsFading) {
			return;
		}

		// The picker is created once and reused on later clicks.
		if (m_select_tab_menu == null) {
			m_select_tab_menu = SelectTabMenu.CreateTabMenu (gameObject, PANEL_TYPE.UI_DIALOG);
		}

		Action<SelectTabItemPart> select_heroes = (SelectTabItemPart item) => {
			// Picking the entry whose personal_id equals the current SelectedUserHeroID does
			// nothing and leaves the picker open; any other entry rebuilds the window for that
			// hero and closes the picker.
			if (item.m_tab_item_data.personal_id != CrewSettingWindow.Instance.SelectedUserHeroID) {			
				ChangeHero (item.m_tab_item_data.personal_id);
				if( m_select_tab_menu != null )
					m_select_tab_menu.CloseAndDestroy();
			}
		};
		
		Action<SelectTabItemPart> detail_action = (SelectTabItemPart item) => {
			ChatHeroWindow.CreateAndOpen (item.m_tab_item_data.personal_id, true);
		};

		m_select_tab_menu.SetCrewSettingHeroList (CrewSettingWindow.Instance.SelectedUserHeroID, select_heroes, detail_action, null, null);
		m_select_tab_menu.OpenAnim ();
	}

	private void OnEvoleveButton (GameObject go)
	{
		if (IsPlayingAnimation) {
			return;
		}

		if (m_hero_preview.IsFading) {
			return;
		}

		if (UserDataManager.Crews.ContainsKey (SelectedUserCrewID)) {

			SeManager.PlaySelect ();
			CrewSettingWindow.Instance.Dialog.OpenEvolveHeroesCrew (SelectedUserCrewID);

		}
	}

	private void OnResetButton (GameObject go)
	{
		if (IsPlayingAnimation) {
			return;
		}

		if (m_hero_preview.IsFading) {
			return;
		}

		if (UserDataManager.Crews.ContainsKey (SelectedUserCrewID)) {
			SeManager.PlaySelect ();
			CrewSettingWindow.Instance.Dialog.OpenResetCrewInfoHeroesCrew (SelectedUserCrewID);
		}
	}

	private void ChangeHero (long user_hero_id)
	{
		// Switching hero is handled by CrewSettingWindow.ResetWindow, not locally.
		CrewSettingWindow.Instance.ResetWindow (user_hero_id);
	}


	//--------------------------------
	//	Tutorial
	//--------------------------------
	public CrewIcon GetTutorialEmptyCrewIcon ()
	{
		// Returns the first empty slot icon, or null when every slot is filled.
		foreach (CrewIcon icon in m_using_crew_icon_list) {
			if (icon.UserCrewId == 0) {
				return icon;
			}
		}

		return null;
	}

	/// <summary>
	/// Returns the first slot whose crew level is below the CREW_MAX_LEVEL define, or null if none
	/// is.
	/// </summary>
	public CrewIcon GetTutorialUpgradableCrewIcon ()
	{
		foreach (CrewIcon icon in m_using_crew_icon_list) {
			if (UserDataManager.Crews.ContainsKey (icon.UserCrewId) && UserDataManager.Crews [icon.UserCrewId].level < BaseDataManager.GetDefineData (DefineDataType.CREW_MAX_LEVEL)) {
				return icon;
			}
		}

		return null;
	}

	public GameObject GetTutorialReinforceButton ()
	{
		// Rewires the reinforce button to the tutorial handler and returns it for the tutorial to
		// target.
		UIEventListener.Get (m_reinforce_button.gameObject).onClick = OnTutorialReinforceButton;
		return m_reinforce_button.gameObject;
	}

	private void OnTutorialReinforceButton (GameObject go)
	{
		if (IsPlayingAnimation) {
			return;
		}

		if (UserDataManager.Crews.ContainsKey (SelectedUserCrewID)) {
			SeManager.PlaySelect ();

			int personal_id = 0;
			if (UserDataManager.Heroes.ContainsKey (CrewSettingWindow.Instance.SelectedUserHeroID)) {
				personal_id = UserDataManager.Heroes [CrewSettingWindow.Instance.SelectedUserHeroID].personal_id;
			}
			m_crew_skill_bonus.SetCrewBonusNextPlus (SelectedUserCrewID, personal_id);

			System.Action close_action = () => {
				m_crew_skill_bonus.SetCrewBonus (SelectedUserCrewID, personal_id);
			};
			CrewSettingWindow.Instance.Dialog.OpenReinforceTutorial (SelectedUserCrewID);
			CrewSettingWindow.Instance.Dialog.CloseEvent = close_action;

			// After one tutorial reinforce, the button is wired to OnReinforceButton, not to the
			// OnReinforceButton2 set in Awake.
			UIEventListener.Get (m_reinforce_button.gameObject).onClick = OnReinforceButton;
		}
	}

	/// <summary>
	/// Disables colliders on the hero button and every slot icon so they ignore taps;
	/// TutorialReleaseButtons reverses this.
	/// </summary>
	public void TutorialSealedButtons ()
	{
		m_hero_select_button.gameObject.GetComponent<Collider> ().enabled = false;
		foreach (CrewIcon icon in m_using_crew_icon_list) {
			icon.gameObject.GetComponent<Collider> ().enabled = false;
		}
	}

	public void TutorialReleaseButtons ()
	{
		m_hero_select_button.gameObject.GetComponent<Collider> ().enabled = true;
		foreach (CrewIcon icon in m_using_crew_icon_list) {
			icon.gameObject.GetComponent<Collider> ().enabled = true;
		}
	}

	// 一部ボタンを塞ぐ対応
	public void SealedButtons ()
	{
		// Only the hero select button is blocked; slot icons stay clickable.
		m_hero_select_button.gameObject.GetComponent<Collider> ().enabled = false;
	}
}
