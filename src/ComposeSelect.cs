/*
 * Drives a hero improvement screen with three flows chosen by ComposeSelectType: training,
 * evolution and job change. m_mode moves between Base (pick the hero to improve), Material (pick
 * what is consumed) and HeroInfo (a detail overlay), and SetMode passes that mode and the matching
 * click handlers to the hero list, base window and material panel. Each selection change rebuilds
 * the consume lists in OnConsumeHerosSelected, which also sets the cost label and the exec button.
 * Pressing exec runs a chain of confirmation dialogs, then ResourceConsumeManager.Consume spends
 * food and sends the server request, and the response handler drives ComposeResult callbacks that
 * update UserDataManager and refresh the panels. The static m_is_composing flag blocks input from
 * the exec step until consumption fails or the result sequence finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Compose;

public class ComposeSelect : MonoBehaviour, IComposeComponent {

	/// <summary>
	/// Update polls IsPlaying on these two clips to detect the end of each transition.
	/// </summary>
	const string OPEN_ANIMATION = "ComposeSelectEnter";
	const string CLOSE_ANIMATION = "ComposeSelectExit";

	/// <summary>
	/// A material hero whose rarity is at or above this value triggers the rare-hero confirmation
	/// in WarningRareHero.
	/// </summary>
	const int WARNING_RARITY = 3;
	/// <summary>
	/// A crew's rarity must be strictly greater than this value for the rare-crew message to be
	/// used, so a crew of rarity 4 counts only as ordinary crew.
	/// </summary>
	const int WARNING_CREW_RARITY = 4;

	[SerializeField] private Animation m_animation;

	[SerializeField] public ComposeHeroList        m_hero_list;
	[SerializeField] public ComposeBaseHero        m_base_hero_window;
	[SerializeField] public ComposeMaterial        m_material_list;

	[SerializeField] public JobChangeBaseHero      m_jobchange_base_window;
	[SerializeField] public JobChangeMaterial      m_jobchange_material_list;

	[SerializeField] public ComposeResult          m_result;

	[SerializeField] public UIEventListener        m_upgrade_listener;
	[SerializeField] public UIButton               m_upgrade_button;
	[SerializeField] private UILabel               m_upgrade_label;
	[SerializeField] private UICustomLabel         m_upgrade_cost;
	[SerializeField] public UnityEngine.GameObject m_jump_vortex_label;

	[SerializeField] private UILabel  m_sort_button_label;
	[SerializeField] private UIButton m_sort_button;

	/// <summary>
	/// Cost label format: the formatted resource string fills {0}, after a food icon tag.
	/// </summary>
	string m_def_button_str = "<icon=font_food_icon_24> {0}";

	/// <summary>
	/// Each flag is set when its transition animation starts and cleared by Update once the clip
	/// stops, which then calls OnOpened or OnClosed exactly once.
	/// </summary>
	private bool m_is_opening = false;
	private bool m_is_closing = false;

	private ComposeSelectMode    m_mode;
	/// <summary>
	/// Holds the mode from before the last SetMode call, so closing the HeroInfo overlay can return
	/// to whatever mode preceded it.
	/// </summary>
	private ComposeSelectMode    m_mode_back;
	private ComposeSelectType    m_type;
	private ComposeMain          m_main;
	private SvUserHeroData       m_base_hero;
	/// <summary>
	/// The four consume lists are replaced with new lists on every OnConsumeHerosSelected call and
	/// are read by ExecCompose and the response handlers; they are null until that method first
	/// runs.
	/// </summary>
	private List<long>           m_consume_hero_ids;
	private List<int>            m_consume_item_ids;
	private List<SvUserHeroData> m_consume_hero_datas;
	private List<SvItemTrainingData> m_consume_item_datas;
	private HeroInfoContent          m_hero_info;
	private ComposeSortSetting       m_sort_setting;


	/// <summary>
	/// Food amount spent on exec, set by the SetExecButton_* helpers and passed to
	/// ResourceConsumeManager.Consume.
	/// </summary>
	private int m_consume_resource = 0;

	/// <summary>
	/// Static, so IsComposing can report it without an instance and every instance shares the same
	/// value.
	/// </summary>
	private static bool m_is_composing = false;

	/// <summary>
	/// Invoked only from the training/evolution list handler, after a base hero is picked.
	/// </summary>
	public System.Action m_base_selected_callback;

	/// ベースのやつだよ.
	public SvUserHeroData BaseHero {
		get { return m_base_hero; }
		set { m_base_hero = value; }
	}

	//---------------------------------------------------------------------------------------

	void Awake() {
		// The result overlay stays hidden until a server response activates it.
		m_result.gameObject.SetActive(false);

		m_upgrade_listener.onClick = OnClickExecButton;

		// The sort window is created as a child and hidden at the end of Awake. The sort button
		// passes it the list's key, its sort condition by ref so the window can change it, the
		// filter, and callbacks for re-sorting and for rebuilding after a filter change.
		m_sort_setting = UIManager.Create( "Assets/Resources/Prefabs/Interfaces/Sim/compose_sort_setting.prefab", transform ).GetComponent<ComposeSortSetting>();
		m_sort_setting.transform.position = new Vector3( 0.0f, 0.0f, 0.0f );
		m_hero_list.Init( this );
		m_sort_setting.Init( this );
		m_sort_button.onClick.Add( new EventDelegate( () => {
			m_sort_setting.OpenWindow(m_hero_list.m_key, ref m_hero_list.m_sorthero_condition, m_hero_list.m_filter, m_hero_list.Sort, ResetListForFilter );
		} ) );

		m_sort_setting.gameObject.SetActive( false );

	}

	void Update() {

		if( m_is_opening && !m_animation.IsPlaying( OPEN_ANIMATION ) ) {
			m_is_opening = false;
			OnOpened();
		}
		if( m_is_closing && !m_animation.IsPlaying( CLOSE_ANIMATION ) ) {
			m_is_closing = false;
			OnClosed();
		}
	}

	/// <summary>
	/// Rebuilds the hero list after a filter change and restores selection state on the new icons.
	/// The icon holding the base hero gets single marker 1 and becomes the base window's list icon.
	/// Each icon whose hero matches an entry in OrgIconList replaces that entry and gets a multi
	/// marker numbered by position, so the hero at index 2 gets SelectedNum 3.
	/// </summary>
	public void ResetListForFilter() {
		m_hero_list.ResetList();
		foreach( ComposeHeroIcon icon in m_hero_list.HeroesList ) {
			if( icon.UserData == m_base_hero ) {
				icon.SelectedNum = 1;
				icon.SelectMode = HeroIcon.Marker.Single;
				m_base_hero_window.ListIcon = icon;
			}
			for( int i = 0; i < m_material_list.OrgIconList.Count; i++ ) {
				if( m_material_list.OrgIconList[i].GetType() == typeof( ComposeHeroIcon ) ) {
					ComposeHeroIcon org_icon = ( ComposeHeroIcon )m_material_list.OrgIconList[i];
					if( icon.UserData == org_icon.UserData ) {
						m_material_list.OrgIconList[i] = icon;
						icon.SelectMode = HeroIcon.Marker.Multi;
						icon.SelectedNum = i + 1;
					}
				}
			}
		}
		// An open info overlay is closed only after its favorite request completes, which restores
		// the previous mode and the exec button state saved when the overlay opened.
		if( m_mode == ComposeSelectMode.HeroInfo ) {
			m_hero_info.FavoriteHerorequest( () => { 
				UnityEngine.Object.Destroy( m_hero_info.gameObject );
				SetMode( m_mode_back );
				m_upgrade_button.isEnabled = m_hero_info_button_backup;
			} );
		}
		// Rebinds the list's click handler for the current type without changing the mode.
		ResetMode();

		// Reapplies the rarity rules: evolution restricts the list and material panel to the base
		// hero's rarity, training uses rarity 0, and job change leaves both unchanged.
		if( m_base_hero != null ) {
			if( m_type == ComposeSelectType.Evolve ) {
				m_hero_list.FillterEvolve( m_base_hero.rarity );
				m_material_list.SetRarity( m_base_hero.rarity );
			}
			else if( m_type != ComposeSelectType.JobChange ) {
				m_material_list.SetRarity( 0 );
			}
		}
		// If the material slots are already full, the rebuilt list is told that no more materials
		// may be added.
		if( m_mode == ComposeSelectMode.Material ) {
			if( m_material_list.GetMaterialList().Count == GetRequestNum() ) {
				m_hero_list.SetNoMoreMaterial( true );
			}
		}
		SetSortButtonLabel();
		m_hero_list.Refresh();
	}

	/// <summary>
	/// The label is the sort text, a newline, then the filter on or off text; the button sprite
	/// also changes with whether the filter is active.
	/// </summary>
	public void SetSortButtonLabel() {
		m_sort_button_label.text = Localization.Get( "SORT_SETTING_SORT" ) + "\n";
		if( m_hero_list.m_filter.IsActiveFilter() ) {
			m_sort_button_label.text += Localization.Get( "FILTER_ON" );
			m_sort_button.normalSprite = "common_button_28";
		}
		else {
			m_sort_button_label.text += Localization.Get( "FILTER_OFF" );
			m_sort_button.normalSprite = "common_button_27";
		}
	}

	/// <summary>
	/// List click handler for training and evolution. In Base mode the clicked hero becomes the
	/// base and the mode moves to Material. In Material mode, clicking the base icon clears it and
	/// returns to Base, clicking a selected material removes it, and any other icon is added while
	/// slots remain. In HeroInfo mode, clicks retarget the overlay or open the item window.
	/// </summary>
	private void HeroListIconClicked( ComposeIconBase icon ) {

		// Clicks are ignored while a compose request is in flight or the close animation is
		// playing.
		if( m_is_composing || m_is_closing ) return;

		switch( m_mode ) {
			case ComposeSelectMode.Base:
				if( icon.GetType() == typeof( ComposeHeroIcon ) ) {
					ComposeHeroIcon hero_icon = ( ComposeHeroIcon )icon;
					// Hero icons whose icon member is null are ignored.
					if( hero_icon.icon == null ) break;
					m_base_hero_window.SetHero( hero_icon, OpenHeroInfo );
					OnBaseHeroSelected( hero_icon.UserData );
					SetMode( ComposeSelectMode.Material );
					SeManager.PlaySelect();

					if( m_base_selected_callback != null ) {
						m_base_selected_callback();
					}
				}
				break;

			case ComposeSelectMode.Material:
				if( icon.GetType() == typeof( ComposeHeroIcon ) ) {
					ComposeHeroIcon hero_icon = ( ComposeHeroIcon )icon;
					if( hero_icon.icon == null ) break;
					// Single marker with number 1 identifies the current base hero's icon.
					if( hero_icon.SelectMode == HeroIcon.Marker.Single && hero_icon.SelectedNum == 1 ) {
						m_base_hero = null;
						m_base_hero_window.Reset();
						SetMode( ComposeSelectMode.Base );
						SeManager.PlayCancel();
						break;
					}
					else if( hero_icon.SelectMode == HeroIcon.Marker.Multi && hero_icon.SelectedNum != 0 ) {
						m_hero_list.SetNoMoreMaterial( false );
						m_material_list.RemoveFromOrg( icon );
						OnConsumeHerosSelected( m_material_list.GetMaterialList() );
						SeManager.PlayCancel();
						break;
					}
				}
				// This is reached for unselected heroes and for every non-hero icon such as items.
				// Training allows 5 slots, so with 4 selected the fifth add fills them and locks
				// the list.
				if( m_material_list.GetMaterialList().Count < GetRequestNum() ) {
					m_material_list.AddMaterial( icon );
					if( m_material_list.GetMaterialList().Count == GetRequestNum() ) {
						m_hero_list.SetNoMoreMaterial( true );
					}
					OnConsumeHerosSelected( m_material_list.GetMaterialList() );
					SeManager.PlaySelect();
				}
				break;

			case ComposeSelectMode.HeroInfo:
				if( m_hero_info == null ) break;
				if( icon.GetType() == typeof( ComposeHeroIcon ) ) {
					ComposeHeroIcon hero_icon = ( ComposeHeroIcon )icon;
					if( m_hero_info.SelectedUserHeroID != hero_icon.UserData.user_hero_id ) {
						m_hero_info.Reset( hero_icon.UserData.user_hero_id, true );
					}
				}
				else if( icon.GetType() == typeof( ComposeItemIcon ) ) {
					ComposeItemIcon item_icon = ( ComposeItemIcon )icon;
					ComposeItemWindow.Open( item_icon.SvData.category, item_icon.SvData.id );
				}
				break;
		}
		m_hero_list.Refresh();
	}

	/// <summary>
	/// Job change variant, where the base hero alone defines the needed materials. In Material
	/// mode, clicking the current base (SelectedNum 1) clears it, returns to Base and zeroes the
	/// cost. Clicking any other hero replaces the base directly and stays in Material mode.
	/// </summary>
	private void JobChangeHeroListIconClicked( ComposeIconBase icon ) {
		if( m_is_composing || m_is_closing ) return;

		switch( m_mode ) {
			case ComposeSelectMode.Base:
				ComposeHeroIcon hero_icon = ( ComposeHeroIcon )icon;
				if( hero_icon.icon == null ) break;
				m_jobchange_base_window.SetHero( hero_icon, OpenHeroInfo );
				m_jobchange_material_list.SetMaterial( hero_icon.UserData );
				OnBaseHeroSelected( hero_icon.UserData );
				SetMode( ComposeSelectMode.Material );
				SeManager.PlaySelect();
				break;

			case ComposeSelectMode.Material:
				ComposeHeroIcon jbhero_icon = ( ComposeHeroIcon )icon; //クリックしたアイコンを取得
				if(jbhero_icon.icon == null) break;

				if( jbhero_icon.SelectedNum == 1 ) {
					m_base_hero = null;
					m_jobchange_base_window.Reset(false);
					m_jobchange_material_list.Reset();
					SetMode( ComposeSelectMode.Base );
					SeManager.PlayCancel();
					m_upgrade_button.isEnabled = false;
					SetCostLabel( 0 );
				}
				else {
					//今までのメインを選択状態から脱却
					if( m_base_hero != null ) {
						if( m_base_hero_window.ListIcon != null )
							m_base_hero_window.ListIcon.SelectedNum = 0;
					}

					//基準を変えるので一旦リセット
					m_base_hero = null;
					// The window and material panel are reset before SetHero, so they hold only
					// the new hero's data.
					m_jobchange_base_window.Reset(false);
					m_jobchange_material_list.Reset();

					//メインを設定
					m_jobchange_base_window.SetHero( jbhero_icon, OpenHeroInfo );
					m_jobchange_material_list.SetMaterial( jbhero_icon.UserData );
					OnBaseHeroSelected( jbhero_icon.UserData );
					SeManager.PlaySelect();
				}
				break;
			case ComposeSelectMode.HeroInfo:
				if( m_hero_info == null ) break;
				if( icon.GetType() == typeof( ComposeHeroIcon ) ) {
					ComposeHeroIcon hero_icon2 = ( ComposeHeroIcon )icon;
					if( m_hero_info.SelectedUserHeroID != hero_icon2.UserData.user_hero_id ) {
						m_hero_info.Reset( hero_icon2.UserData.user_hero_id, true );
					}
				}
				else if( icon.GetType() == typeof( ComposeItemIcon ) ) {
					ComposeItemIcon item_icon = ( ComposeItemIcon )icon;
					ComposeItemWindow.Open( item_icon.SvData.category, item_icon.SvData.id );
				}
				break;
		}
		m_hero_list.Refresh();
	}
	/// <summary>
	/// キャラ情報を開く.
	/// </summary>
	/// <param name="icon"></param>
	public void OpenHeroInfo( ComposeIconBase icon ) {
		// Also blocked while the training tutorial is playing.
		if( m_is_composing || m_is_closing ) return;
		if( TutorialManager.IsIngameTutorialPlaying( TutorialIngameDef.SIM_Training ) ) return;

		// Hero icons open a HeroInfo overlay parented to whichever base window the current type
		// shows; item icons open the item window instead and keep the mode.
		if( icon.GetType() == typeof( ComposeHeroIcon ) ) {
			SetMode( ComposeSelectMode.HeroInfo );
			ComposeHeroIcon hero_icon = ( ComposeHeroIcon )icon;

			Transform base_window;

			if(m_type == ComposeSelectType.JobChange) {
				base_window = m_jobchange_base_window.transform;
			}
			else {
				base_window = m_base_hero_window.transform;
			}
			m_hero_info = HeroInfoContent.Create( base_window );
			m_hero_info.Setup( hero_icon.UserData.user_hero_id, true );
			m_hero_info.SetArrowButton( OnClickHeroInfoArrow );
			m_hero_info.mLockButtonDelegate   = OnLockButton;
			m_hero_info.mSellCompleteDelegate = OnSellButton;
			m_hero_info.mCanCellDelegate      = CanSellCallback;
			m_hero_info.SetDepth( m_hero_info.gameObject, 50 );

			// The exec button state is saved and the button disabled while the overlay is up; the
			// overlay close paths restore it from this backup.
			m_hero_info_button_backup = m_upgrade_button.isEnabled;
			m_upgrade_button.isEnabled = false;
		}
		else {
			ComposeItemIcon item_icon = ( ComposeItemIcon )icon;
			ComposeItemWindow.Open( item_icon.SvData.category, item_icon.SvData.id );
		}
	}

	private bool m_hero_info_button_backup = false;

	/// <summary>
	/// Finds the shown hero's index in the list and steps one place right or left, wrapping at both
	/// ends. With 5 icons, right from index 4 goes to 0 and left from 0 goes to 4. If the hero is
	/// not found, index ends at Length, so right wraps to 0 and left picks Length - 1.
	/// </summary>
	private void OnClickHeroInfoArrow( bool right ) {
		int index = 0;
		ComposeHeroIcon[] icons = m_hero_list.GetHeroIcons();
		for( index = 0; index < icons.Length; index++ ) {
			if( icons[index].UserData.user_hero_id == m_hero_info.SelectedUserHeroID ) {
				break;
			}
		}
		if( right ) {
			index++;
			if( index >= icons.Length ) index = 0;
		}
		else {
			index--;
			if( index < 0 ) index = icons.Length - 1;
		}
		m_hero_info.Reset( icons[index].UserData.user_hero_id, true );
	}
	/// <summary>
	/// When the shown hero is now locked, it is removed from the materials (except in job change),
	/// the consume state is recomputed, and the saved exec state is overwritten with the button's
	/// current state.
	/// </summary>
	private void OnLockButton( long user_hero_id ) {
		foreach( ComposeHeroIcon icon in m_hero_list.GetHeroIcons() ) {
			if( icon.UserData.user_hero_id == user_hero_id ) {
				if( UserDataManager.Heroes[user_hero_id].is_locked == 1 ) {
					if( m_type != ComposeSelectType.JobChange ) {
						m_material_list.RemoveFromOrg( icon );
						OnConsumeHerosSelected( m_material_list.GetMaterialList() );
					}
					m_hero_info_button_backup = m_upgrade_button.isEnabled;
				}
			}
		}
		m_hero_list.Refresh();
	}
	/// <summary>
	/// After the shown hero is sold, the material panel is cleared, the list is rebuilt, the base
	/// window reset, the overlay destroyed and the mode set to Base.
	/// </summary>
	private void OnSellButton() {
		RefreshList();
		RefreshBase();
		if( m_type == ComposeSelectType.JobChange ) {
			m_jobchange_base_window.Reset(false);
		}
		else {
			m_base_hero_window.Reset();
		}
		UnityEngine.Object.Destroy( m_hero_info.gameObject );
		SetMode( ComposeSelectMode.Base );
	}
	/// <summary>
	/// A sale is refused with a message while the hero is selected in the list, either as base or
	/// as material.
	/// </summary>
	private bool CanSellCallback() {
		foreach( ComposeHeroIcon icon in m_hero_list.GetHeroIcons() ) {
			if( icon.UserData.user_hero_id == m_hero_info.SelectedUserHeroID ) {
				if( icon.SelectedNum != 0 ) {
					SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get( "HERO_SELL_CANT_SELL_IS_COMPOSE_SELECTED" ) );
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Clicking the base window in Material mode returns to Base; m_base_hero itself is not cleared
	/// here.
	/// </summary>
	private void HeroBaseIconClicked() {

		if( m_is_composing || m_is_closing ) return;

		if( m_mode == ComposeSelectMode.Material ) {
			SeManager.PlayCancel();
			if( m_type == ComposeSelectType.JobChange ) {
				m_jobchange_base_window.Reset(false);
			}
			else {
				m_base_hero_window.Reset();
			}
			SetMode( ComposeSelectMode.Base );
		}
	}

	/// <summary>
	/// Recomputes the consume state from the material panel's current list and lets the hero list
	/// accept picks again.
	/// </summary>
	private void HeroMaterialIconClicked() {

		if( m_is_composing || m_is_closing ) return;
		SeManager.PlayCancel();

		OnConsumeHerosSelected( m_material_list.GetMaterialList() );
		m_hero_list.SetNoMoreMaterial( false );
		m_hero_list.Refresh();

	}


	/// <summary>
	/// Runs once the open animation ends: enters Base mode, requests the evolution tutorial for the
	/// evolve type, and sorts the list.
	/// </summary>
	private void OnOpened() {
		SetMode( ComposeSelectMode.Base );

		// 進化のチュートリアルの場合
		if( m_type == ComposeSelectType.Evolve ) {
			TutorialManager.RequestTutorial_Ingame( TutorialIngameDef.SIM_Evolution );
		}
		m_hero_list.Sort();
	}

	private void OnClosed() {
		m_material_list.Clear();
	}


	/// <summary>
	/// Poses the open clip at its first frame with speed 0, so the screen holds its start pose
	/// until OpenAnimation plays it at speed 1.
	/// </summary>
	public void OnBeginScene(IComposeSequenceManager sequencer) {
		m_animation[OPEN_ANIMATION].time = 0f;
		m_animation[OPEN_ANIMATION].speed = 0f;
		m_animation.Play( OPEN_ANIMATION );
	}


	/// <summary>
	/// Builds the list for the type and shows either the normal base and material windows or the
	/// job change pair. It clears the base hero, sets the exec caption, zeroes the cost, disables
	/// exec, and starts the open animation coroutine.
	/// </summary>
	public void Open( ComposeSelectType type, ComposeMain main ) {
		m_main = main;
		m_type = type;
		m_hero_list.CreateList( m_type, OpenHeroInfo );

		if( type == ComposeSelectType.JobChange ) {
			m_base_hero_window.gameObject.SetActive( false );
			m_material_list.gameObject.SetActive( false );
			m_jobchange_base_window.gameObject.SetActive( true );
			m_jobchange_material_list.gameObject.SetActive( true );

			m_base_hero = null;
			m_jobchange_base_window.Reset(false);
		}
		else {
			m_base_hero_window.gameObject.SetActive( true );
			m_material_list.gameObject.SetActive( true );
			m_jobchange_base_window.gameObject.SetActive( false );
			m_jobchange_material_list.gameObject.SetActive( false );
			m_base_hero = null;
			m_base_hero_window.SetTitle( m_type );
			m_base_hero_window.Reset();
			m_material_list.SetTitle( m_type );
		}


		if(type == ComposeSelectType.Evolve) {
			m_upgrade_label.text = Localization.Get("COMPOSE_EVOLUTION");
		} else if (type == ComposeSelectType.Training) {
			m_upgrade_label.text = Localization.Get("COMPOSE_LEVELUP");
		} else if (type == ComposeSelectType.JobChange) {
			m_upgrade_label.text = Localization.Get("JOB_CHANGE_BTN_CAPTION");
		}

		m_upgrade_label.gameObject.SetActive( true );

		SetCostLabel( 0 );
		m_upgrade_button.isEnabled = false;
		m_consume_resource = 0;
		SetSortButtonLabel();
		StartCoroutine( OpenAnimation() );
	}

	/// <summary>
	/// Plays the open clip after two frames. It is also reused after a job change finishes to bring
	/// the screen back.
	/// </summary>
	private System.Collections.IEnumerator OpenAnimation() {
		yield return null;
		yield return null;
		m_animation[OPEN_ANIMATION].time = 0f;
		m_animation[OPEN_ANIMATION].speed = 1f;
		m_animation.Play( OPEN_ANIMATION );

		m_is_opening = true;
		m_is_closing = false;
	}


	/// <summary>
	/// Returns false and does nothing while composing or closing. If the info overlay is open, only
	/// the overlay is closed, after its favorite request, and the call returns false. Otherwise it
	/// starts the close animation and returns true; OnClosed runs from Update when the clip ends.
	/// </summary>
	public bool Close() {

		if( m_is_composing || m_is_closing ) return false;

		if( m_mode == ComposeSelectMode.HeroInfo ) {
			m_hero_info.FavoriteHerorequest( () => { 
				UnityEngine.Object.Destroy( m_hero_info.gameObject );
				SetMode( m_mode_back );
				m_upgrade_button.isEnabled = m_hero_info_button_backup;
			} );
			return false;
		}

		m_jump_vortex_label.gameObject.SetActive( false );

		m_hero_list.Close();
		m_material_list.Reset();
		m_is_opening = false;
		m_is_closing = true;
		m_animation[CLOSE_ANIMATION].time = 0f;
		m_animation[CLOSE_ANIMATION].speed = 1f;
		m_animation.Play( CLOSE_ANIMATION );

		return true;
	}


	/// <summary>
	/// Records the previous mode, then sends the new mode and the type's click handlers to the
	/// panels. For training and evolution it also recomputes the consume state, which refreshes the
	/// cost and the exec button.
	/// </summary>
	public void SetMode( ComposeSelectMode mode, bool immediate = false ) {
		m_mode_back = m_mode;
		m_mode = mode;
		if( m_type == ComposeSelectType.JobChange ) {
			m_hero_list.SetMode( m_type, m_mode, JobChangeHeroListIconClicked );
			m_jobchange_base_window.SetMode( m_type, m_mode, HeroBaseIconClicked, immediate );
			m_jobchange_material_list.SetMode( m_type, m_mode );
		}
		else {
			m_material_list.SetMode( m_type, m_mode, HeroMaterialIconClicked );
			m_hero_list.SetMode( m_type, m_mode, HeroListIconClicked );
			m_base_hero_window.SetMode( m_type, m_mode, HeroBaseIconClicked );
			OnConsumeHerosSelected( m_material_list.GetMaterialList() );
		}
	}

	/// <summary>
	/// Only rebinds the hero list's click handler, without touching the mode or the other panels.
	/// </summary>
	public void ResetMode() {
		if( m_type == ComposeSelectType.JobChange ) {
			m_hero_list.SetMode( JobChangeHeroListIconClicked );
		}
		else {
			m_hero_list.SetMode( HeroListIconClicked );
		}
	}

	/// <summary>
	/// Stores the base hero. Evolution filters the list and material panel by its rarity and sets
	/// the evolution cost; job change checks material stock; training sets rarity 0.
	/// </summary>
	private void OnBaseHeroSelected( SvUserHeroData dat ) {
		m_base_hero = dat;
		if( m_type == ComposeSelectType.Evolve ) {
			m_hero_list.FillterEvolve( m_base_hero.rarity );
			m_material_list.SetRarity( m_base_hero.rarity );
			SetExecButton_Evolution();
		}
		else if( m_type == ComposeSelectType.JobChange ) {
			SetExecButton_JobChange();
		}
		else {
			m_material_list.SetRarity( 0 );
		}
	}

	/// <summary>
	/// Number of material slots: 0 with no base, the rarity table's evolve_req_num for evolution,
	/// and 5 otherwise, including job change.
	/// </summary>
	private int GetRequestNum() {
		if( m_base_hero == null ) return 0;
		if( m_type == ComposeSelectType.Evolve ) {
			SvHeroRarityData master = BaseDataManager.GetBaseData().heroRarityList[m_base_hero.rarity];
			return master.evolve_req_num;
		}
		else {
			return 5;
		}
	}

	/// <summary>
	/// Splits materials by exact runtime type: HeroIcon entries become hero ids, and all other
	/// entries are cast to ItemIcon and looked up in the training item table. Training then sets
	/// the cost and exec button. Evolution enables exec only when hero and item counts together
	/// equal the request number; with 3 required and 2 picked, exec stays disabled. Job change does
	/// nothing here.
	/// </summary>
	private void OnConsumeHerosSelected( List<IconBase> materials ) {

		m_consume_hero_ids  = new List<long>();
		m_consume_item_ids  = new List<int>();
		m_consume_hero_datas = new List<SvUserHeroData>();
		m_consume_item_datas = new List<SvItemTrainingData>();

		for( int i = 0; i < materials.Count; i++ ) {
			if( materials[i].GetType() == typeof( HeroIcon ) ) {
				HeroIcon icon = ( HeroIcon )materials[i];
				m_consume_hero_ids.Add( icon.UserData.user_hero_id );
				m_consume_hero_datas.Add( icon.UserData );
			}
			else {
				ItemIcon icon = ( ItemIcon )materials[i];
				SvItemTrainingData item = BaseDataManager.GetItemTraningData( icon.SvData.category, icon.SvData.id );
				m_consume_item_ids.Add( item.item_id );
				m_consume_item_datas.Add( item );
			}
		}

		if( m_type == ComposeSelectType.Training ) {
			SetExecButton_Training( m_consume_hero_datas.ToArray(),m_consume_item_datas.ToArray());
		}
		else if( m_type == ComposeSelectType.Evolve ) {
			if( materials.Count == 0 ) {
				m_upgrade_button.isEnabled = false;
			}
			else {
				bool isEnabled = GetRequestNum() == m_consume_hero_ids.Count+m_consume_item_ids.Count;
				m_upgrade_button.isEnabled = isEnabled;
				m_base_hero_window.SetEvolve( isEnabled, ComposeUtil.GetTrainingCrewAdd( m_base_hero, m_consume_hero_datas.ToArray(), m_consume_item_datas.ToArray() ) );
			}
		}
	}

	/// <summary>
	/// Looks up the job change data for the next job level. Stock is enough only when each required
	/// item is held in at least the needed count, with a missing item counting as 0; needing 3 and
	/// holding 2 fails. When short, the vortex label replaces the caption and cost. Exec stays
	/// enabled either way, since OnClickExecButton uses the label to choose its action.
	/// </summary>
	private void SetExecButton_JobChange() {
		SvHeroJobChangeData jobChangeData = BaseDataManager.GetSvHeroJobChangeData(m_base_hero.hero_id, m_base_hero.job_level + 1);
		bool isEnabled = true;

		foreach(SvItemData data in jobChangeData.materials) {
			int now = 0;
			SvItemData data1 = UserDataManager.GetItemData(data.category, data.id);
			if(data1 != null) {
				now = data1.num;
			}
			if(now < data.num) {
				isEnabled = false;
				break;
			}
		}

		m_consume_resource = jobChangeData.job_change_price;

		if(isEnabled) {
			string resource = SimFunc.GetResourcesStr(m_consume_resource);
			string cost_text = string.Format(m_def_button_str, resource);
			m_upgrade_cost.SetTagText(cost_text);

			m_upgrade_cost.gameObject.SetActive(true);
			m_upgrade_label.gameObject.SetActive(true);
			m_jump_vortex_label.gameObject.SetActive(false);
		}
		else {
			m_upgrade_cost.gameObject.SetActive(false);
			m_upgrade_label.gameObject.SetActive(false);
			m_jump_vortex_label.gameObject.SetActive(true);
		}

		m_upgrade_button.isEnabled = true;
	}

	/// <summary>
	/// The evolution cost comes from the rarity table entry for the base hero's current rarity.
	/// </summary>
	private void SetExecButton_Evolution() {
		SvHeroRarityData master = BaseDataManager.GetBaseData().heroRarityList[m_base_hero.rarity];
		m_consume_resource = master.evolve_req_resource;
		SetCostLabel( m_consume_resource );
	}

	/// <summary>
	/// The training cost and the exp and crew preview come from ComposeUtil; with no materials the
	/// preview is zeroed and exec disabled.
	/// </summary>
	private void SetExecButton_Training( SvUserHeroData[] heros, SvItemTrainingData[] items ) {
		if( heros.Length + items.Length > 0 ) {
			m_consume_resource = ComposeUtil.GetTrainingTotalCost( m_base_hero, heros, items );
			m_base_hero_window.SetAdditiveExp(ComposeUtil.GetTrainingTotalExp( heros, items ),ComposeUtil.GetTrainingCrewAdd( m_base_hero, heros, items ) );

			SetCostLabel(m_consume_resource);
			m_upgrade_button.isEnabled = true;
		}
		else {
			m_base_hero_window.SetAdditiveExp(0,0);

			SetCostLabel(0);
			m_upgrade_button.isEnabled = false;
		}
	}

	/// <summary>
	/// Always shows the cost object, even when the cost is 0.
	/// </summary>
	private void SetCostLabel( int total_cost ) {
		string resource = SimFunc.GetResourcesStr( total_cost );
		string cost_text = string.Format( m_def_button_str, resource );
		m_upgrade_cost.gameObject.SetActive( true );
		m_upgrade_cost.SetTagText( cost_text );
	}

	/// <summary>
	/// Opens a yes/no dialog if any hero material has rarity 3 or more; otherwise calls the
	/// callback with Accept at once, so the chain continues within the same call.
	/// </summary>
	private void WarningRareHero( System.Action<WindowResponse.Reply> callback ) {

		bool isWarning = false;
		foreach( IconBase icon in m_material_list.GetMaterialList() ) {
			if( icon.GetType() == typeof( HeroIcon ) ) {
				HeroIcon tmp_icon = ( HeroIcon )icon;
				if( tmp_icon.UserData.rarity >= WARNING_RARITY ) {
					isWarning = true;
				}
			}
		}

		if( isWarning ) {
			UIDialogData dialog_data = new UIDialogData( m_type == ComposeSelectType.Evolve ? Localization.Get( "EVOLVE_WARNING_TITLE" ) : Localization.Get( "COMPOSE_WARNING_TITLE" ), Localization.Get( "COMPOSE_WARNING_RARE_HERO" ), DialogBase.Type.YesNo, Localization.Get( "DIALOG_BUTTON_YES" ), Localization.Get( "DIALOG_BUTTON_NO" ) );
			DialogMessage.Open( dialog_data, null, callback );
		}
		else {
			callback( WindowResponse.Reply.Accept );
		}
	}

	/// <summary>
	/// Warns if any hero material has crew, choosing the rare-crew message when one crew is above
	/// the threshold; scanning stops at the first rare crew found.
	/// </summary>
	private void WarningCrew( System.Action<WindowResponse.Reply> callback ) {

		bool hasCrew = false;
		bool hasRareCrew = false;
		foreach( IconBase icon in m_material_list.GetMaterialList() ) {
			if( icon.GetType() == typeof( HeroIcon ) ) {
				HeroIcon tmp_icon = ( HeroIcon )icon;
				if( HeroUtil.GetCrewNum( tmp_icon.UserData.user_hero_id ) > 0 ) {
					hasCrew = true;
					SvSoldierTeamObj crews = UserDataManager.Soldiers[tmp_icon.UserData.user_hero_id];
					foreach( SvUserCrewData crew in crews.crew_list ) {
						if( crew.rarity > WARNING_CREW_RARITY ) {
							hasRareCrew = true;
							break;
						}
					}
					if( hasRareCrew ) {
						break;
					}
				}
			}
		}

		if( hasCrew ) {
			UIDialogData dialog_data = new UIDialogData( m_type == ComposeSelectType.Evolve ? Localization.Get( "EVOLVE_WARNING_TITLE" ) : Localization.Get( "COMPOSE_WARNING_TITLE" ), hasRareCrew ? Localization.Get( "COMPOSE_WARNING_MATERIAL_HERO_HAS_RARE_CREW" ) : Localization.Get( "COMPOSE_WARNING_MATERIAL_HERO_HAS_CREW" ), DialogBase.Type.YesNo, Localization.Get( "DIALOG_BUTTON_YES" ), Localization.Get( "DIALOG_BUTTON_NO" ) );
			DialogMessage.Open( dialog_data, null, callback );
		}
		else {
			callback( WindowResponse.Reply.Accept );
		}
	}

	/// <summary>
	/// Only evolution asks for confirmation here, so the title inside this branch is always the
	/// evolve title.
	/// </summary>
	private void WarningEvolution( System.Action<WindowResponse.Reply> callback ) {

		if( m_type == ComposeSelectType.Evolve ) {
			UIDialogData dialog_data = new UIDialogData( m_type == ComposeSelectType.Evolve ? Localization.Get( "EVOLVE_WARNING_TITLE" ) : Localization.Get( "COMPOSE_WARNING_TITLE" ), Localization.Get( "COMPOSE_WARNING_AFTER_EVOLUTION" ), DialogBase.Type.YesNo, Localization.Get( "DIALOG_BUTTON_YES" ), Localization.Get( "DIALOG_BUTTON_NO" ) );
			DialogMessage.Open( dialog_data, null, callback );
		}
		else {
			callback( WindowResponse.Reply.Accept );
		}
	}

	/// <summary>
	/// Job change always asks for confirmation.
	/// </summary>
	private void WarningJobChange( System.Action<WindowResponse.Reply> callback ) {

		UIDialogData dialog_data = new UIDialogData( Localization.Get( "JOB_CHANGE_COMFIRM_CAPTION" ), Localization.Get( "JOB_CHANGE_CONFIRM_CONTEXT" ), DialogBase.Type.YesNo, Localization.Get( "DIALOG_BUTTON_YES" ), Localization.Get( "DIALOG_BUTTON_NO" ) );
		DialogMessage.Open( dialog_data, null, callback );

	}

	/// <summary>
	/// For job change, a visible vortex label means materials are short, so the button changes to
	/// the vortex map scene instead of executing. Other types run three confirmations in order
	/// (evolution, rare hero, crew), and only an Accept at each step continues the chain.
	/// </summary>
	private void OnClickExecButton( UnityEngine.GameObject go ) {

		if( m_is_closing ) return;
		SeManager.PlaySelect();
		if(m_type == ComposeSelectType.JobChange) {
			if(m_jump_vortex_label.gameObject.activeSelf) {
				SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.vortex_map));
			}
			else {
				WarningJobChange((WindowResponse.Reply rep) => {
					if(rep == WindowResponse.Reply.Accept)	ExecJobChange();
				});
			}
		}
		else {
			WarningEvolution( ( WindowResponse.Reply rep ) => {
				if( rep == WindowResponse.Reply.Accept ) {
					WarningRareHero( ( WindowResponse.Reply rep2 ) => {
						if( rep2 == WindowResponse.Reply.Accept ) {
							WarningCrew( ( WindowResponse.Reply rep3 ) => {
								if( rep3 == WindowResponse.Reply.Accept ) {
									ExecCompose();
								}
							} );
						}
					} );
				}
			} );
		}
	}

	/// <summary>
	/// Marks composing before spending food. On success the close clip plays (without setting
	/// m_is_closing), the cost is zeroed, and exec, the base window and the top bar close button
	/// are disabled; on failure the flag is cleared. The server request and its response handler go
	/// to Consume together.
	/// </summary>
	private void ExecJobChange() {

		if( m_is_closing ) return;
		m_is_composing = true;
		ResourceConsumeManager.Consume(ConsumeType.Food, m_consume_resource, (bool success) => {
			if( success ) {
				m_animation[CLOSE_ANIMATION].time = 0f;
				m_animation[CLOSE_ANIMATION].speed = 1f;
				m_animation.Play( CLOSE_ANIMATION );
				SetCostLabel( 0 );
				m_upgrade_button.isEnabled = false;
				m_jobchange_base_window.SetButtonEnable( false );
				m_main.TopBar.m_close_button.GetComponent<UIButton>().isEnabled = false;
			}
			else {
				m_is_composing = false;
			}
		},
		true,
		GameChangeUserHeroJobRequest.Create(m_base_hero.user_hero_id),
		OnConnectionResponce_JobChange);
	}

	/// <summary>
	/// Returns early when nothing is selected. Training splits the item ids into two arrays by
	/// category and sends a tutorial flag of 1 or 0 and a campaign id; evolution sends every item
	/// id.
	/// </summary>
	private void ExecCompose() {

		if( m_is_closing ) return;
		if( m_consume_hero_ids.Count+m_consume_item_ids.Count == 0 ) return;

		m_is_composing = true;

		switch( m_type ) {
			case ComposeSelectType.Training:
				List<int> recoveryItems = new List<int>();
				List<int> charaExpItems = new List<int>();
				foreach (SvItemTrainingData trainingDt in m_consume_item_datas) {
					// Monkeys and monkey ladies go into separate request arrays; items in other
					// categories are left out of the combine request.
					if (trainingDt.item_category == ItemDef.MONKEY) {
						recoveryItems.Add(trainingDt.item_id);
					} else if (trainingDt.item_category == ItemDef.MONKEY_LADY) {
						charaExpItems.Add(trainingDt.item_id);
					}
				}
				ResourceConsumeManager.Consume( ConsumeType.Food, m_consume_resource, (bool success) => {
					if( success ) {
						SetCostLabel( 0 );
						m_upgrade_button.isEnabled = false;
						m_base_hero_window.SetButtonEnable( false );
						m_main.TopBar.m_close_button.GetComponent<UIButton>().isEnabled = false;
					}
					else {
						m_is_composing = false;
					}
				},
				true,
				GameCombineRequest.Create(
				m_base_hero.user_hero_id,
				m_consume_hero_ids.ToArray(),
				recoveryItems.ToArray(),
				charaExpItems.ToArray(),
				TutorialManager.IsIngameTutorialPlaying(TutorialIngameDef.SIM_Training) ? 1 : 0,                         
				CampaignUtil.GetCampaignID(CampaignTypeDef.COMBINE_BIG_SUCCESS_RATE)),
				OnConnectionResponce_Combine );
				break;

				// 進化
			case ComposeSelectType.Evolve:
				ResourceConsumeManager.Consume(ConsumeType.Food, m_consume_resource, (bool success) => {
					if( success ) {
						SetCostLabel( 0 );
						m_upgrade_button.isEnabled = false;
						m_base_hero_window.SetButtonEnable( false );
						m_main.TopBar.m_close_button.GetComponent<UIButton>().isEnabled = false;
					}
					else {
						m_is_composing = false;
					}
				},
				true,
				GameEvolveRequest.Create(m_base_hero.user_hero_id, m_consume_hero_ids.ToArray(), m_consume_item_ids.ToArray()),
				OnConnectionResponce_Evolve);
				break;
		}
	}

	/// <summary>
	/// On success, stores the updated hero and points both the base window's icon and the list icon
	/// at the new data, destroying the list icon's icon object. m_base_hero still holds the old
	/// data here, so its job_level is the level before the change. When the job change scene
	/// finishes, the screen returns to Base, replays the open animation, re-enables closing and
	/// clears m_is_composing.
	/// </summary>
	private void OnConnectionResponce_JobChange( bool success, ServerWebResponse responce ) {
		if( success ) {
			GameChangeUserHeroJobResponse res = ( GameChangeUserHeroJobResponse )responce;
			SvUserHeroData hero = res.result;
			UserDataManager.UpdateHero( hero, hero.user_ship_id );


			m_jobchange_base_window.m_list_icon.UserData = UserDataManager.Heroes[hero.user_hero_id];

			ComposeHeroIcon icon = m_hero_list.GetHeroIcon(hero);
			if(icon != null) {
				icon.UserData = UserDataManager.Heroes[hero.user_hero_id];
				if(icon.icon != null) {
					Destroy(icon.icon.gameObject);
					icon.icon = null;
				}
			}


			m_main.TopBar.CloseFullWindow();

			HeroJobChangeScene.Create(m_base_hero.hero_id, m_base_hero.job_level, hero.job_level, res.result_msg,()=> {			
				SetMode( ComposeSelectMode.Base, true );
				m_hero_list.Refresh();
				StartCoroutine( OpenAnimation() );

				m_main.TopBar.m_close_button.GetComponent<UIButton>().isEnabled = true;
				m_main.TopBar.OpenFullWindow();

				m_is_composing = false;
			});
		}
	}


	/// <summary>
	/// The training result updates the hero at once, then ComposeResult drives the rest. Effect
	/// start clears the material panel. Icon moved plays the level animation from the old level to
	/// the new one, then deletes the consumed heroes and rebuilds the base. The button skips the
	/// level-up, and finish re-enables closing and picks the next mode.
	/// </summary>
	private void OnConnectionResponce_Combine( bool success, ServerWebResponse responce ) {
		bool isGreatSuccess = false;
		if( success ) {
			GameCombineResponse res = ( GameCombineResponse )responce;
			isGreatSuccess = ( res.is_great_success == 1 );
			SvUserHeroData after = res.hero[0];
			UserDataManager.UpdateHero( after, after.user_ship_id );
			m_result.m_icon_moved_callback = () => {
				m_base_hero_window.LevelUp( m_base_hero.level, after.level, after.exp, () => {
					foreach( long id in m_consume_hero_ids ) {
						UserDataManager.DeleteHero( id );
					}
					m_base_hero = after;
					RefreshBase();
					m_result.FlashBasePlate();
				} );
			};

			m_result.m_effect_start_callback = () => {
				RefreshList();
			};

			m_result.m_button_callback = () => {
				m_base_hero_window.LevelUpSkip( after.level );
			};

			// Added with += and then set to null inside itself, so this handler runs once and is
			// not kept for the next compose.
			m_result.m_finish_callback += () => {
				m_main.TopBar.m_close_button.GetComponent<UIButton>().isEnabled = true;

				RefreshMode();

				m_result.m_finish_callback = null;

				m_is_composing = false;
			};

			// The gains are computed against m_base_hero, which still holds the old data here; old
			// level 10 and new level 15 show +5.
			m_result.SetDisplayWidgets( m_base_hero.hero_id, isGreatSuccess ? ComposeResult.Type.GreatSuccess : ComposeResult.Type.Training, after.level - m_base_hero.level, after.slot_num - m_base_hero.slot_num, 0, 0 );

			m_result.SetMaterialIcons( m_material_list.GetMaterialList(), m_base_hero_window.GetIconPos() );
			m_result.gameObject.SetActive( true );
		}
	}

	/// <summary>
	/// Unlike training, the evolve result updates the stored hero only in the icon moved callback,
	/// and finish clears the base and returns to Base.
	/// </summary>
	private void OnConnectionResponce_Evolve( bool success, ServerWebResponse responce ) {
		if( success ) {
			GameEvolveResponse res = ( GameEvolveResponse )responce;
			SvUserHeroData after = res.hero;

			m_result.m_effect_start_callback = () => {
				RefreshList();
			};

			m_result.m_icon_moved_callback = () => {
				foreach( long id in m_consume_hero_ids ) {
					UserDataManager.DeleteHero( id );
				}
				UserDataManager.UpdateHero( after, after.user_ship_id );
				m_base_hero = after;
				RefreshBase();
				m_result.FlashBasePlate();
			};

			m_result.m_button_callback = () => {
			};

			m_result.m_finish_callback += () => {
				m_main.TopBar.m_close_button.GetComponent<UIButton>().isEnabled = true;
				m_base_hero = null;
				m_base_hero_window.Reset();
				SetMode( ComposeSelectMode.Base );
				m_result.m_finish_callback = null;
				m_is_composing = false;
			};

			// Shows the level cap gain between the two rarity entries, for example a cap of 40
			// before and 50 after shows 10, plus the slot and rarity gains.
			SvHeroRarityData before = BaseDataManager.GetBaseData().heroRarityList[m_base_hero.rarity];
			SvHeroRarityData barges = BaseDataManager.GetBaseData().heroRarityList[after.rarity];
			m_result.SetDisplayWidgets( m_base_hero.hero_id, ComposeResult.Type.Evolution, 0, after.slot_num - m_base_hero.slot_num, barges.levelcap - before.levelcap, after.rarity - m_base_hero.rarity );

			m_result.SetMaterialIcons( m_material_list.GetMaterialList(), m_base_hero_window.GetIconPos() );
			m_result.gameObject.SetActive( true );
		}
	}

	/// <summary>
	/// Only clears the material panel.
	/// </summary>
	private void RefreshList() {

		m_material_list.Clear();
	}

	/// <summary>
	/// Rebuilds the hero list, then re-marks the base hero's icon with single marker 1 and shows it
	/// in the base window with its button disabled.
	/// </summary>
	public void RefreshBase() {

		m_hero_list.CreateList( m_type, OpenHeroInfo, true );

		if( m_base_hero != null ) {
			ComposeHeroIcon icon = m_hero_list.GetHeroIcon( m_base_hero );
			if( icon != null ) {
				icon.SelectMode = HeroIcon.Marker.Single;
				icon.SelectedNum = 1;
			}

			m_base_hero_window.SetHero( icon, OpenHeroInfo, true );
			m_base_hero_window.SetButtonEnable( false );
		}
	}

	/// <summary>
	/// If the base is at its level cap and its slot count equals max_slot_num for its pre-evolution
	/// rarity (rarity minus evolve_count), training has nothing left to add, so the mode returns to
	/// Base; otherwise it stays in Material. A rarity 4 hero evolved once has its slot limit read
	/// at rarity 3.
	/// </summary>
	private void RefreshMode() {
		SvHeroRarityData rarityData   = BaseDataManager.GetBaseData().heroRarityList[m_base_hero.rarity];
		SvHeroRarityData maxSlotRarity = BaseDataManager.GetBaseData().heroRarityList[m_base_hero.rarity-m_base_hero.evolve_count];
		if( m_base_hero.level >= rarityData.levelcap && m_base_hero.slot_num == maxSlotRarity.max_slot_num ) {
			SetMode( ComposeSelectMode.Base );
		}
		else {
			SetMode( ComposeSelectMode.Material );
		}
		m_base_hero_window.SetButtonEnable( true, OpenHeroInfo );
	}

	/// <summary>
	/// Acts as a tap on the result OK button by invoking its listener with null, if one is set.
	/// </summary>
	public void SendMessageBack() {
		if( m_result.m_ok_listener.onClick != null ) {
			m_result.m_ok_listener.onClick.Invoke( null );
		}
	}

	/// <summary>
	/// Tweens the icon to a world-space target over 0.2 seconds with ease-out, starting from its
	/// current position. The callback is added as a one-shot finish handler, and inverse plays the
	/// tween in reverse.
	/// </summary>
	public static void AutoMoveIcon( IconBase icon, Vector3 target, bool inverse = false, System.Action callback = null ) {
		var t = icon.transform;
		var tween = TweenPosition.Begin( icon.gameObject, 0.2f, target );
		tween.worldSpace = true;
		tween.value = t.position;
		tween.SetStartToCurrentValue();
		tween.method = UITweener.Method.EaseOut;

		EventDelegate.Add( tween.onFinished, () => {
			if( callback != null ) {
				callback();
			}
		}, true );

		tween.Play( !inverse );
	}

	/// <summary>
	/// Lets other code check for an in-flight compose without holding an instance.
	/// </summary>
	public static bool IsComposing() {
		return m_is_composing;
	}

}
