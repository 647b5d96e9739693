/*
 * Runs a crew management panel: a filterable crew list, a toggle between crews attached to a hero
 * and unattached ones, and an info panel whose buttons act on the crew in SelectedUserCrewID.
 * Setup wires the filter window so its conditions are cached here and passed to the list's Sort.
 * Reset reruns Sort with those cached values and then restores the selection. Whether a list click
 * opens the info panel or feeds a sale depends on the sell part's mode. Opening or closing the
 * panel plays tweens; a request made while the panel's Animation runs is stored in m_proc, whose
 * Execute runs every Update, and WaitAnimation replays it once the Animation stops.
 */
using UnityEngine;
using System;

public class CrewSettingCrewPart : MonoBehaviour {

	[SerializeField] UILabel m_crew_title;
	[SerializeField] UIButton m_filter_button;				// フィルター切り替えボタン表示用
	[SerializeField] UILabel m_filter_button_label;			// フィルター切り替えボタン内のラベル
	[SerializeField] UILabel m_filter_button_on_off_label;	// フィルター切り替えボタンのON/OFF状態表示用
	[SerializeField] CrewSettingFilterWindow m_filter_window;
	[SerializeField] UISprite m_select_frame;

	// 艦娘情報
	[SerializeField] GameObject m_crew_info;
	[SerializeField] TweenAlpha m_tween_alpha;
	[SerializeField] TweenPosition m_tween_pos;
	[SerializeField] UISprite m_info_eff;
	[SerializeField] UILabel m_crew_name;
	[SerializeField] UILabel m_reinforce_label;
	[SerializeField] UILabel m_fire_label;
	[SerializeField] UILabel m_set_label;
	[SerializeField] UICrewSkillBonusLabel m_crew_skill_bonus;
	[SerializeField] UILabel m_evolve_button_label;
	[SerializeField] UILabel m_reset_button_label;
	[SerializeField] UIButton	m_reinforce_button;
	[SerializeField] UIButton	m_fire_button;
	[SerializeField] UIButton	m_set_button;
	[SerializeField] UIEventListener m_info_close_button;
	[SerializeField] UIButton	m_evolve_button;
	[SerializeField] UIButton	m_reset_button;

	[SerializeField] CrewSettingCrewList m_crew_list;
	[SerializeField] UILabel m_crew_count;

	// 売却
	[SerializeField] CrewSellPart m_sell_part;

	// 男装要素表示フィルター
	[SerializeField] GameObject	m_filter_change_button;
	[SerializeField] UILabel	m_filter_change_label;
	[SerializeField] UILabel	m_filter_title;

	/// <summary>
	/// OnClickFilter cycles through these values by their integer value, so they must stay numbered
	/// from 0 without gaps.
	/// </summary>
	public enum CrewFilterType
	{
		Unset = 0,
		Set,
	}

	// 艦隊検索フィルター検索条件
	private int[] 				m_filter_condition;
	private int[]				m_sort_condition;
	private int[]				m_sort_order;
	private CrewFilterType		m_hero_set_filter_type;

	Procedure m_proc = new Procedure();
	/// <summary>
	/// 0 means the info panel shows no crew, which is the value CloseCrewInfo sets.
	/// </summary>
	long m_select_user_crew_id;
	public long SelectedUserCrewID
	{
		get { return m_select_user_crew_id; }
		set { m_select_user_crew_id = value; }
	}

	/// <summary>
	/// Button handlers return early while this is true, so no action can start in the middle of a
	/// transition.
	/// </summary>
	bool IsPlayingAnimation
	{
		get { return m_crew_info.GetComponent<Animation>().isPlaying || m_tween_pos.enabled; }
	}

	public CrewSettingCrewList CrewList
	{
		get { return m_crew_list; }
	}
	
	public CrewSellPart SellPart
	{
		get { return m_sell_part; }
	}


	void Awake()
	{
		// The reinforce button is bound to OnReinforceButton2, which opens the level-up window.
		UIEventListener.Get( m_reinforce_button.gameObject ).onClick	= OnReinforceButton2;
		UIEventListener.Get( m_fire_button.gameObject ).onClick			= OnFireButton;
		UIEventListener.Get( m_set_button.gameObject ).onClick			= OnSettingButton;
		UIEventListener.Get( m_evolve_button.gameObject).onClick		= OnEvoleveButton;
		UIEventListener.Get( m_reset_button.gameObject).onClick		= OnResetButton;
		m_info_close_button.onClick						= OnInfoCloseButton;
	}




	void Update()
	{
		m_proc.Execute();
	}

	

	/// <summary>
	/// The info panel is closed before the list is built, so no earlier crew stays on show; the
	/// sell part is set up last and given this panel.
	/// </summary>
	public void Setup()
	{
		SetTitle();
		SetSelectFrame(false);
		CloseCrewInfo();
		SetCrewList();
		SetCrewCount();
		SetCrewFilter();

		m_sell_part.Setup(this);
	}

	public void Reset()
	{
		m_crew_list.ResetCrewList();
		SetSelectFrame(false);
		SetCrewCount();
		CheckCrewInfo();
	}

	/// <summary>
	/// Reselecting through SelectOpt.OnIconClicked selects the crew rather than toggling it off,
	/// because Sort builds fresh entries with SelectedNum 0. If the crew is no longer in the
	/// filtered list, the panel closes instead.
	/// </summary>
	private void CheckCrewInfo()
	{
		foreach(var icon in m_crew_list.Crews)
		{
			if(icon.UserData.user_crew_id == SelectedUserCrewID){
				m_crew_list.SelectOpt.OnIconClicked(icon);
				SetCrewInfo(SelectedUserCrewID);
				return;
			}
		}
		CloseCrewInfo();
	}

	private void SetTitle(string sort_condition = "")
	{
		m_crew_title.text = Localization.Get("CREW_SET_HAVE_CREW");
	}

	/// <summary>艦娘アイコンをクリックしたイベント</summary>
	void SelectCrew( CrewSettingCrewList.CrewListIcon crew_icon )
	{
		// In set mode, clicking a different crew opens its info and clicking the crew already
		// shown closes it; in sell mode, the entry's bound icon goes to the sell part.
		if(m_sell_part.m_select_mode == CrewSellPart.SelectMode.Set)
		{
			if ( crew_icon.UserData.user_crew_id != SelectedUserCrewID ) {
				OpenCrewInfo( crew_icon.UserData.user_crew_id );
				
				// 艦隊リスト表示状態なら閉じる
				CrewSettingWindow.Instance.Dialog.Close();
				
			} else {
				CloseCrewInfo();

				// 艦隊リスト表示状態なら閉じる
				CrewSettingWindow.Instance.Dialog.Close();
			}
		}
		else if(m_sell_part.m_select_mode == CrewSellPart.SelectMode.Sell)
		{
			m_sell_part.SelectCrewIcon(crew_icon.icon);
		}
	}

	public void OpenCrewInfo( long user_crew_id )
	{
		// The ID is stored first so that the button handlers act on this crew.
		SelectedUserCrewID = user_crew_id;
		PlayAnimCrewInfo( true );
		SetCrewInfo( user_crew_id );
		// 誕生エフェクト
		SetEff(false);
	}

	public void CloseCrewInfo()
	{
		// Resetting the ID to 0 and clearing the selection keep the list markers in step with the
		// closed panel.
		SelectedUserCrewID = 0;
		PlayAnimCrewInfo( false );

		CrewSettingCrewList.CrewSelectOption opt = m_crew_list.SelectOpt;
		opt.OnClearClicked(null);
	}
	
	private void SetCrewInfo( long user_crew_id )
	{
		SetCrewName( user_crew_id );
		SetButton( user_crew_id );

		// When the window's selected hero ID has no matching hero, the bonus is computed with
		// personal_id 0.
		var personal_id = 0;
		if(UserDataManager.Heroes.ContainsKey(CrewSettingWindow.Instance.SelectedUserHeroID)){
			personal_id = UserDataManager.Heroes[CrewSettingWindow.Instance.SelectedUserHeroID].personal_id;
		}
		m_crew_skill_bonus.SetCrewBonus( user_crew_id, personal_id );
	}

	private void SetCrewName( long user_crew_id )
	{
 		// IDs that are not in UserDataManager.Crews, such as 0 after CloseCrewInfo, show the
 		// not-set label.
 		if ( UserDataManager.Crews.ContainsKey( user_crew_id ) ){
			m_crew_name.text = UserDataManager.Crews[ user_crew_id ].name;
 		}else{
			m_crew_name.text = m_crew_name.text = Localization.Get("CREW_SET_NOT_SET");
		}
	}

	public void SetButton(long user_crew_id = -1)
	{
		// The default of -1, or any other negative ID, falls back to the crew currently selected.
		if(user_crew_id < 0){
			user_crew_id = SelectedUserCrewID;
		}

		SetReinforceButton( user_crew_id );
		SetFireButton( user_crew_id );
		SetSettingButton( user_crew_id );
	}

	/// <summary>
	/// Reinforce is shown only while the crew is below the level returned by
	/// CrewUtil.GetCrewMaxLevel(1). Evolve or reset appears only at or above that level, and only
	/// when both the crew data and its rarity data have enable_limitbreak 1. A skillex_id of 0
	/// shows evolve and any other value shows reset. Example: level 20 under a cap of 30 shows
	/// reinforce alone, while level 30 with skillex_id 0 shows evolve.
	/// </summary>
	private void SetReinforceButton( long user_crew_id )
	{
		// 強化ボタン
		m_reinforce_label.text = Localization.Get("CREW_SET_REINFORCE");
		m_evolve_button_label.text = Localization.Get("CREW_SET_EVOLVE_MINI");
		m_reset_button_label.text = Localization.Get("CREW_SET_RESET_CREW");

		bool can_reinforce = false;		// 強化可能か
		bool is_none_crew = true;		// 艦娘を選択しているか
 		bool can_evoleve = false;		// 進化可能か
		bool is_evolveded = false;		// 進化済みか

		// 艦娘を強化できるか検索
		SvUserCrewData crew =  CrewUtil.GetUserCrewData( user_crew_id );
		int max_level = 0;

		SvCrewData crew_data = null;
		SvCrewRarityData crew_rarity_data = null;
		if ( crew != null ) {
			max_level = CrewUtil.GetCrewMaxLevel(1);

			if ( crew.level < max_level ) {
				can_reinforce = true;
			}

			is_evolveded = crew.skillex_id != 0;

			is_none_crew = false;
			crew_data = CrewUtil.GetCrewData(crew.crew_id);
			crew_rarity_data = CrewUtil.GetCrewRarityData(crew.crew_id, crew.rarity);
		}
		
		// 強化可能状態をを設定
		m_reinforce_button.isEnabled = can_reinforce;
		
		// 進化可能条件を検索
		if(crew_data != null && crew_rarity_data != null)
		{
			can_evoleve = crew_data.enable_limitbreak == 1 && crew_rarity_data.enable_limitbreak == 1;
		}

		m_reinforce_button.gameObject.SetActive( can_reinforce );
		m_reinforce_button.gameObject.SetActive( can_reinforce );
		
		// 進化ボタン
		if(can_evoleve && !can_reinforce && !is_none_crew)
		{
			if(!is_evolveded)
			{
				m_evolve_button.gameObject.SetActive(true);
				m_reset_button.gameObject.SetActive(false);
			}
			else
			{
				m_evolve_button.gameObject.SetActive(false);
				m_reset_button.gameObject.SetActive(true);
			}
		}
		else 
		{
			m_evolve_button.gameObject.SetActive(false);
			m_reset_button.gameObject.SetActive(false);
		}
	}

	private void SetFireButton( long user_crew_id )
	{
		m_fire_label.text = Localization.Get("CREW_SET_FIRE");
		// Fire stays enabled for IDs that are not in UserDataManager.Crews, and is disabled when
		// the crew's user_hero_id is a key of UserDataManager.Heroes.
		bool can_fire = true;
		if ( UserDataManager.Crews.ContainsKey( user_crew_id ) ) {
			SvUserCrewData crew = UserDataManager.Crews[ user_crew_id ];
			if ( UserDataManager.Heroes.ContainsKey( crew.user_hero_id ) ) {
				// 当該艦娘が、艦娘に設定済みの場合、編成不能
				can_fire = false;
			}
		}

		m_fire_button.isEnabled = can_fire;
	}

	private void SetSettingButton( long user_crew_id )
	{
		m_set_label.text = Localization.Get("CREW_SET_SETTING_BUTTON");
		// Three checks narrow can_setting in turn. First, when the hero part has no crew selected,
		// setting needs a free slot: 2 crews in 3 slots allow it, 3 in 3 do not. Second, a crew
		// that is already on a hero disables the button and relabels it with that hero's name.
		// Last, the rental check is ANDed in, so it can only turn the result off.
		bool can_setting = true;

 		// 艦娘の艦娘欄が埋まっていたらセット不能
		if(CrewSettingWindow.Instance.HeroPart.SelectedUserCrewID == 0){
			// 艦娘未設定
			SvUserHeroData user_hero = UserDataManager.Heroes[CrewSettingWindow.Instance.SelectedUserHeroID];
			SvSoldierTeamObj user_soldier = UserDataManager.Soldiers[CrewSettingWindow.Instance.SelectedUserHeroID];

			// 枠数 > 艦娘装備数ならセット可能
			can_setting = user_soldier.crew_list.Length < user_hero.slot_num;
		}

		if ( UserDataManager.Crews.ContainsKey( user_crew_id ) ) {
			SvUserCrewData crew = UserDataManager.Crews[ user_crew_id ];
			if ( UserDataManager.Heroes.ContainsKey( crew.user_hero_id ) ) {
				// 当該艦娘が、艦娘に設定済みの場合、編成不能
				SvUserHeroData hero = UserDataManager.Heroes[crew.user_hero_id];
				m_set_label.text = string.Format(
										Localization.Get("CREW_SET_SETTING_BUTTON_SET_AS_HERO"),
										HeroUtil.GetName(hero.hero_id)
									);
				can_setting = false;
			}
		}

		//他の艦船がレンタル中で、所属していることを表すマークがついていたら変更不可に。
		can_setting &= HeroUtil.CanCrewSettingIfRental(CrewSettingWindow.Instance.SelectedUserHeroID);

		m_set_button.isEnabled = can_setting;
	}

	/// <summary>艦娘欄を作成</summary>
	private void SetCrewList()
	{
		// フィルター検索ボタン
		m_filter_button_label.text = Localization.Get("HERO_LIST_SORT_BUTTON");
		EventDelegate.Add(m_filter_button.onClick, new EventDelegate.Callback(OnClickFilterChange));

		// 艦隊フィルター検索ウィンドウを読み込み、艦隊一覧を作成
		m_filter_window.Load( (filter_condition,sort_condition,sort_order) => {
			// Sort runs first so that m_crews exists before Setup links the selection helper to it
			// and registers SelectCrew as the click callback.
			OnConditionChange(filter_condition, sort_condition, sort_order );
			m_crew_list.Setup( SelectCrew );
		});

		// フィルター状態ON/OFF切り替え表示
		SetFilterOnOff();
	}

	private void SetFilterOnOff()
	{
		string str = string.Empty;
		// ON means the window reports at least one filter condition; a null or empty list counts
		// as OFF.
		if ( m_filter_window.FilterConditionList != null && 0 < m_filter_window.FilterConditionList.Length ) {
			// フィルターが有効状態なら、テキスを ON に変更
			str = Localization.Get("FILTER_ON");
			m_filter_button.normalSprite = "common_button_28";
		} else {
			// フィルターが有効でなければ、テキストを OFF に変更
			str = Localization.Get("FILTER_OFF");
			m_filter_button.normalSprite = "common_button_27";
		}

		m_filter_button_on_off_label.text = str;
	}

	private void OnClickFilterChange()
	{
		m_filter_window.Open( OnConditionChange );
	}

	/// <summary>艦隊絞り込み＆並び替え条件を変更したイベントに反応し、艦隊リストを再作成</summary>
	private void OnConditionChange( int[] filter_condition, int[] sort_condition, int[] sort_order )
	{
		// The new conditions are applied together with the current hero-set filter.
		m_filter_condition = filter_condition;
		m_sort_condition = sort_condition;
		m_sort_order = sort_order;

		// 艦隊リスト作成
		m_crew_list.Sort( filter_condition, sort_condition, sort_order, m_hero_set_filter_type );

		// フィルター状態ON/OFF切り替え表示
		SetFilterOnOff();
	}
	
	private void SetCrewCount()
	{
		string label = Localization.Get("CREW_SET_CREW_COUNT");
		// The localized pattern receives the unset-crew count and the crew maximum as its first
		// and second arguments.
		int num = CrewUtil.GetUnsetCrewCount();
		int count_max = UserDataManager.Param.crew_max;
		// 表示名
		m_crew_count.text = string.Format( label, num, count_max );
	}

	// 男装要素表示切替
	private void SetCrewFilter()
	{
		// クリックイベント登録
		UIEventListener.Get( m_filter_change_button ).onClick = OnClickFilter;
		
		// 表示内容変更 
		SetFilterText();
		
		// ラベル変更
		m_filter_change_label.text = Localization.Get("CREW_SET_FILTER_CHANGE");
	}

	private void OnClickFilter(GameObject go)
	{
		// With two values, Unset (0) becomes Set (1), and Set becomes 2, which reaches the value
		// count and wraps back to 0.
		int type = (int)m_hero_set_filter_type;
		type++;
		if(type >= System.Enum.GetValues(typeof(CrewFilterType)).Length){
			type = 0;
		}
		
		ChangeCrewFilter((CrewFilterType)type);
	}

	/// <summary>男装要素表示を変更</summary>
	public void ChangeCrewFilter(CrewFilterType type)
	{
		// Reuses the cached conditions, so the rebuilt list differs only in its hero-set filter.
		m_hero_set_filter_type = type;
		SetFilterText();

		// リフレッシュ
		OnConditionChange(m_filter_condition, m_sort_condition, m_sort_order);
	}

	public void SetEnableFilterChangeButton(bool enable)
	{
		UIButton button_class = m_filter_change_button.GetComponent<UIButton>();
		button_class.isEnabled = enable;
		m_filter_button.isEnabled = enable;
	}

	/// <summary>表示中の内容に合わせて表示変更</summary>
	private void SetFilterText()
	{
		string str = string.Empty;
		switch(m_hero_set_filter_type)
		{
		// 男装未装備艦だけ表示中。ラベルを「装備なし」で。
		case CrewFilterType.Unset:
			str = Localization.Get("CREW_SET_FILTER_UNSET_CREW");
			break;

		// 男装装備艦だけ表示中。ラベルを「装備あり」で。
		case CrewFilterType.Set:
			str = Localization.Get("CREW_SET_FILTER_SET_CREW");
			break;
		}
		m_filter_title.text = str;
	}
	

	private void PlayAnimCrewInfo( bool forward )
	{
		// アニメーションを再生中で、再生開始する場合は、
		// アニメーション終了して、再生するプロセスをセットする
		if ( m_crew_info.GetComponent<Animation>().isPlaying ) {
			// Only the first request made while the Animation plays is kept; later ones are
			// dropped until WaitAnimation clears Func. When the Animation is not playing, both
			// tweens play at once in the requested direction.
			if(m_proc.Func == null){
				m_wait_forward = forward;
				m_proc.Func = WaitAnimation;
			}
		}else{
			m_tween_alpha.Play( forward );
			m_tween_pos.Play( forward );
		}
	}

	/// <summary>
	/// Polled through m_proc each frame. Func is cleared before the replay, so the replay goes
	/// through PlayAnimCrewInfo with the stored direction and plays the tweens directly.
	/// </summary>
	private void WaitAnimation()
	{
		if ( m_crew_info.GetComponent<Animation>().isPlaying ) {
			return;
		}
		m_proc.Func = null;

		PlayAnimCrewInfo( m_wait_forward );
	}


	/// <summary>燐光エフェクトを点灯</summary>
	public void SetEff( bool active )
	{
		// Activating the effect plays the info Animation, and PlayAnimCrewInfo waits for that
		// Animation before it runs its tweens.
		m_info_eff.gameObject.SetActive( active );
		
		if ( active ) {
			m_crew_info.GetComponent<Animation>().Play();
 		}
	}

	public void SetSelectFrame( bool active )
	{
		m_select_frame.gameObject.SetActive( active );
	}

	/// <summary>
	/// Frames only the entry with the given ID. A real ID halts the scroll view unless the view can
	/// move vertically, while -1, the default, turns scrolling back on.
	/// </summary>
	public void SetSelectFrameCrew(long user_crew_id = -1)
	{
		foreach(var crew in m_crew_list.Crews){
			if(crew.UserData.user_crew_id == user_crew_id){
				crew.SelectedFrame = true;
			}else{
				crew.SelectedFrame = false;
			}
		}

 		if ( user_crew_id != -1 ) {
			// スクロールを止めます
			if ( ! m_crew_list.ScrollView.shouldMoveVertically ) {
				m_crew_list.ScrollView.enabled = false;
			}
		} else {
			// スクロールを再開
			m_crew_list.ScrollView.enabled = true;
		}
	}


	private void OnInfoCloseButton(GameObject go)
	{
		if ( IsPlayingAnimation ) {
			return;
		}

		// キャンセル音
		SeManager.PlayCancel();

		CloseCrewInfo();

		// 艦隊リスト表示状態なら閉じる
		CrewSettingWindow.Instance.Dialog.Close();
	}

	bool m_wait_forward;

	/// <summary>
	/// Shows the next bonus while the free-crew reinforce dialog is open, and the dialog's
	/// CloseEvent restores the current bonus, reading m_select_user_crew_id at the moment the
	/// dialog closes.
	/// </summary>
	void OnReinforceButton(GameObject go)
	{
		if ( IsPlayingAnimation ) {
			return;
		}
		
		if ( CrewSettingWindow.Instance.HeroPart.Preview.IsFading ) {
			return;
		}
		
		// 強化ボタン
		if ( UserDataManager.Crews.ContainsKey( SelectedUserCrewID ) ) {
			SeManager.PlaySelect();

			var personal_id = 0;
			if(UserDataManager.Heroes.ContainsKey(CrewSettingWindow.Instance.SelectedUserHeroID)){
				personal_id = UserDataManager.Heroes[CrewSettingWindow.Instance.SelectedUserHeroID].personal_id;
			}

			m_crew_skill_bonus.SetCrewBonusNextPlus(m_select_user_crew_id, personal_id );
			System.Action delegate_value = () => {
				m_crew_skill_bonus.SetCrewBonus( m_select_user_crew_id, personal_id );
			};

			CrewSettingWindow.Instance.Dialog.OpenReinforceFreeCrew( SelectedUserCrewID );
			CrewSettingWindow.Instance.Dialog.CloseEvent = delegate_value;
		}
	}

	void OnReinforceButton2(GameObject go){
		if ( IsPlayingAnimation ) {
			return;
		}
		
		if ( CrewSettingWindow.Instance.HeroPart.Preview.IsFading ) {
			return;
		}
		
		// 強化ボタン
		if ( UserDataManager.Crews.ContainsKey( SelectedUserCrewID ) ) {
			SeManager.PlaySelect();
			// Closes the dialog before opening the level-up window for the selected crew.
			CrewSettingWindow.Instance.Dialog.Close();
			CrewLvUpWindow.Create( SelectedUserCrewID );
		}
	}

	void OnFireButton(GameObject go)
	{
		if ( IsPlayingAnimation ) {
			return;
		}

		// 解雇ボタン
		if ( UserDataManager.Crews.ContainsKey( SelectedUserCrewID ) ) {
			SeManager.PlaySelect();

			// The sell confirmation takes an array, which here holds only this crew.
			long[] user_crew_ids = new long[]{ SelectedUserCrewID };
			m_sell_part.SellConfirm( user_crew_ids );
		}
	}

	void OnSettingButton(GameObject go)
	{
		if ( IsPlayingAnimation ) {
			return;
		}
		
		// 編集する艦隊を表示状態にする
		SeManager.PlaySelect();
		CrewSettingWindow.Instance.Dialog.OpenSetCrew( SelectedUserCrewID );
	}

	void OnEvoleveButton(GameObject go){
		if ( IsPlayingAnimation ) {
			return;
		}
		
		if ( CrewSettingWindow.Instance.HeroPart.Preview.IsFading ) {
			return;
		}
		
		// 進化ボタン
		if ( UserDataManager.Crews.ContainsKey( SelectedUserCrewID ) ) {
			SeManager.PlaySelect();
			CrewSettingWindow.Instance.Dialog.OpenEvolveFreeCrew( SelectedUserCrewID );
		}
	}

	void OnResetButton(GameObject go)
	{
		if ( IsPlayingAnimation ) {
			return;
		}
		
		if ( CrewSettingWindow.Instance.HeroPart.Preview.IsFading ) {
			return;
		}
		
		// リセットボタン
		if ( UserDataManager.Crews.ContainsKey( SelectedUserCrewID ) ) {
			SeManager.PlaySelect();
			CrewSettingWindow.Instance.Dialog.OpenResetCrewInfoFreeCrew( SelectedUserCrewID );
		}
	}








	// チュートリアル用
	public CrewIcon GetTutorialCrewIcon()
	{
		// Returns the first entry with a non-zero ID whose icon is bound, that is, shown in the
		// scroll; returns null if there is none.
		foreach(var icon in m_crew_list.Crews)
		{
			if(icon.UserData.user_crew_id != 0 
			   && icon.icon != null)
			{
				return icon.icon;
			}
		}
		return null;
	}

	public UIButton GetSetButton()
	{
		return m_set_button;
	}

	// 艦船を選んで実行…というチュートリアルが発生した場合、他のボタンを封印する。
	public void TutorialSealedButtons()
	{
		// Disables colliders on the filter button, on the sell part's multi-select and auto-select
		// buttons, and on every icon currently bound; TutorialReleaseButtons re-enables the same
		// set.
		m_filter_button.gameObject.GetComponent<Collider>().enabled = false;
		m_sell_part.MultiSelectButton.GetComponent<Collider>().enabled = false;
		m_sell_part.AutoSelectButton.GetComponent<Collider>().enabled = false;
		
		foreach(var icon in m_crew_list.Crews)
		{
			if(icon.icon != null)
			{
				icon.icon.gameObject.GetComponent<Collider>().enabled = false;
			}
		}
	}

	public void TutorialReleaseButtons()
	{
		m_filter_button.gameObject.GetComponent<Collider>().enabled = true;
		m_sell_part.MultiSelectButton.GetComponent<Collider>().enabled = true;
		m_sell_part.AutoSelectButton.GetComponent<Collider>().enabled = true;
		
		foreach(var icon in m_crew_list.Crews)
		{
			if(icon.icon != null)
			{
				icon.icon.gameObject.GetComponent<Collider>().enabled = true;
			}
		}
	}
}
