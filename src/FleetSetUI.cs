/*
 * Drives the floating panel shown beside the selected ship on the fleet formation screen. Load
 * caches the simulation main and the fleet manager, hooks up the buttons and hides both button
 * sets. OnSelectShip then places the panel over the ship and fills it in. SetActiveShipItemObject
 * chooses the upgradable set or the max-level set, writes the cost labels, and restyles the
 * buttons for a ship still being built, an upgradable ship, or a max-level ship. Button clicks
 * read the fleet manager's currently selected ship, not the ship passed in earlier.
 */
using UnityEngine;
using System;

public class FleetSetUI : MonoBehaviour 
{
	[SerializeField]
	public UIButton m_info_button;
	[SerializeField]
	public UIButton m_upgrade_button;
	[SerializeField] 
	public UIButton m_info_button_03;
	
	[SerializeField]
	private GameObject m_parent_root;
	[SerializeField]
	private GameObject m_set_01;
	[SerializeField]
	private GameObject m_set_03;
	[SerializeField]
	private UICustomLabel m_upgrade_cost_label;
	[SerializeField]
	private UILabel m_info_label;
	[SerializeField] 
	private UILabel m_upgrade_label;
	[SerializeField] 
	private GameObject m_upgrade_drawing_obj;		//!< 設計図情報親
	[SerializeField] 
	private UISprite m_upgrade_drawing_icon;		//!< 設計図アイコン
	[SerializeField] 
	private UILabel m_upgrade_drawing_cost;			//!< 設計図コストラベル
	
	[SerializeField] 
	private UILabel m_info_label_03;
	[SerializeField]
	private SetUIParam m_param;		//!< 母艦パラメータ
	
	private FleetSetManager m_fleet_set;
	private SimMain m_sim_main;
	private SelectTabMenu m_select_tab_menu;
	/// <summary>
	/// Level of the ship last filled in with can_set true. MoveShipItemObject compares against it
	/// to tell whether the ship's level has changed since then.
	/// </summary>
	private int m_ship_level;
	
	/// <summary>
	/// These sprite names are swapped into the buttons' normalSprite by state. A ship still being
	/// built shows "no" on the info button and "yes" on the upgrade button; the other states show
	/// the info and upgrade sprites.
	/// </summary>
	private string m_no_sprite = "common_button_no";
	private string m_yes_sprite = "common_button_yes";
	private string m_info_sprite = "common_button_info";
	private string m_upgrade_sprite = "common_button_up";

	
	//-------------------------------------------------------------------------------------------------------------------
	public UILabel LevelLabel { get { return m_param.m_level_value; } }
	public GameObject ShipDesignDrawing { get { return m_upgrade_drawing_obj; } }

	
	//-------------------------------------------------------------------------------------------------------------------
	public void Load()
	{
		// Load must run before any click or refresh, since the handlers and callbacks use these
		// two fields.
		this.m_sim_main = SimMain.GetSimMain();
		this.m_fleet_set = this.m_sim_main.GetFleetSetManager;
		
		UIEventListener.Get(this.m_info_button.gameObject).onClick += OnInfoButton;
		UIEventListener.Get(this.m_upgrade_button.gameObject).onClick += OnUpgradeButton;
		// Both info buttons share one handler, which branches on the selected ship rather than on
		// which button fired.
		UIEventListener.Get(this.m_info_button_03.gameObject).onClick += OnInfoButton;
		
		// Nothing shows until a ship is selected with can_set true.
		m_set_01.SetActive(false);
		m_set_03.SetActive(false);
	}
	
	public void OnSelectShip(SimShip ship, bool can_set)
	{
		if (ship != null) {
			// This must run first: MoveShipItemObject compares against m_ship_level before
			// SetActiveShipItemObject overwrites it.
			MoveShipItemObject(ship);
			SetActiveShipItemObject(ship, can_set);
		}
	}
	
	public void SetActiveShipItemObject(SimShip sim_ship, bool can_set)
	{
		if (can_set) {
			m_ship_level = sim_ship.m_ship_level;
			
			SvShipData data = BaseDataManager.GetSvShipData(sim_ship.m_ship_id);
			// level_max is the number of entries in the ship's level table. With 5 entries, level
			// 3 shows set 01 and level 5 shows set 03.
			int level_max = data.level.Length;
			
			m_set_01.SetActive(sim_ship.m_ship_level < level_max);
			m_set_03.SetActive(sim_ship.m_ship_level >= level_max);
			
			SetCommon(sim_ship.m_ship_id, sim_ship.m_ship_level);
			SetGoldCost(sim_ship.m_ship_id, sim_ship.m_ship_level, m_upgrade_cost_label);
			SetDrawingCost(sim_ship.m_ship_id, sim_ship.m_ship_level, m_upgrade_drawing_cost, m_upgrade_drawing_obj);
			
			if (sim_ship.m_is_temp) {
				SetBuildTemp(sim_ship);
			} else {
				// Ships still being built branch off before this UserDataManager lookup by
				// m_user_ship_id. The max check here uses ShipUtil's maximum, not the table length
				// used above.
				if (UserDataManager.Ships[sim_ship.m_user_ship_id].level >= ShipUtil.GetShipLevelMax(sim_ship.m_ship_id)) {
					SetLavelMax(sim_ship);
				} else {
					SetUpgrade(sim_ship);
				}
			}
		} else {
			// When can_set is false (the callers pass the overlap test), the whole panel is
			// hidden.
			CancellSelectShip();
		}
	}	
	
	private void SetCommon(int ship_id, int now_level)
	{
		m_param.SetShip(ship_id, now_level);
		string upgrade_text = Localization.Get("SHIP_SET_UI_UPGRADE");
		m_upgrade_label.text = upgrade_text;
		string info_text = Localization.Get("SHIP_SET_UI_INFORMATION");
		m_info_label.text = info_text;
		m_info_label_03.text = info_text;
	}
	
	private void SetBuildTemp(SimShip ship)
	{
		// Only the text labels are hidden, so the buttons show just their yes/no sprites. The cost
		// labels keep whatever the cost setters chose.
		m_upgrade_label.gameObject.SetActive(false);
		m_info_label.gameObject.SetActive(false);
		
		m_upgrade_button.gameObject.SetActive(true);
		
		m_info_button.normalSprite = m_no_sprite;
		m_upgrade_button.normalSprite = m_yes_sprite;
	}

	private void SetUpgrade(SimShip ship)
	{
		m_upgrade_cost_label.gameObject.SetActive(true);
		m_upgrade_label.gameObject.SetActive(true);
		m_info_label.gameObject.SetActive(true);
		
		m_upgrade_button.gameObject.SetActive(true);
		
		m_info_button.normalSprite = m_info_sprite;
		m_upgrade_button.normalSprite = m_upgrade_sprite;
	}
	
	private void SetLavelMax(SimShip ship)
	{
		// The upgrade button is hidden at max level, so only the info action stays reachable.
		m_upgrade_label.gameObject.SetActive(true);
		m_info_label.gameObject.SetActive(true);
		m_upgrade_button.gameObject.SetActive(false);
		
		m_info_button.normalSprite = m_info_sprite;
	}

	private void SetGoldCost(int ship_id, int now_level, UICustomLabel gold_cost_label)
	{
		// Level 0, and any level at or above the maximum, shows no gold cost. With a maximum of 5,
		// levels 1 to 4 show the cost of the next upgrade.
		if (now_level == 0 || now_level >= ShipUtil.GetShipLevelMax(ship_id)) {
			gold_cost_label.gameObject.SetActive(false);
		} else {
			gold_cost_label.gameObject.SetActive(true);
			string gold_cost_text = SimFunc.ShipUpgradeCostTagText(ship_id, now_level);
			
			if (!SimFunc.IsHaveEnoughGold(ship_id, now_level)) {
				// The text is recoloured by ref before it is applied when gold is short.
				SimFunc.ColloringResourceText(ref gold_cost_text);
			}
			gold_cost_label.SetTagText(gold_cost_text);
		}
	}
	
	private void SetDrawingCost(int ship_id, int now_level, UILabel drawing_cost_label, GameObject drawing_obj)
	{
		// The same level window as SetGoldCost decides whether the drawing block appears at all.
		if (now_level == 0 || now_level >= ShipUtil.GetShipLevelMax(ship_id)) {
			// Upgrade Level MAX
			drawing_obj.SetActive(false);
		} else {
			// Upgrade
			SvShipLevelData svShipData = BaseDataManager.GetSvShipLevelData(ship_id, now_level+1);
			if(svShipData.req_drawings > 0)		// 設計図に必要な素材チェック
			{
				drawing_obj.SetActive(true);
				
				// 必要設計図種類アイコン設置
				SetDrawingIcon(svShipData.req_item_category);

				// 素材コスト
				string drawing_cost_text = SimFunc.ShipUpgradeDrawingCostText(ship_id, now_level);
							
				// 必要設計図が足りていなければ色を変える
				if (!SimFunc.IsHaveEnoughDrawing(ship_id, now_level)) {
					SimFunc.ColloringResourceText(ref drawing_cost_text);
				}
				drawing_cost_label.text = drawing_cost_text;
			}
			else
			{
				// 必要設計図がなければ非表示
				drawing_obj.SetActive(false);
			}
		}
	}
	
	private void SetDrawingIcon(int item_category)
	{
		string sprite_name;
		// 設計図アイコンデータ設定
		switch (item_category) {
			case 17:
				sprite_name = "draught_counter_bg";
				break;
			case 46:
				sprite_name = "draught_counter_bg_02";
				break;
			case 54:
				sprite_name = "draught_counter_bg_03";
				break;
			default:
				sprite_name = "draught_counter_bg";
				break;
		}
		
		m_upgrade_drawing_icon.spriteName = sprite_name;
	}
	
	public void MoveShipItemObject(SimShip target_ship)
	{
		// If the level changed since the panel was last filled (for example after an upgrade), the
		// panel is refilled instead of moved, but only while set 01 is visible. Refilling updates
		// m_ship_level, so the next call moves the panel.
		if (m_ship_level != target_ship.m_ship_level) {
			if (m_set_01.activeSelf) {
				SetActiveShipItemObject(target_ship, true);
			}
		} else if (target_ship != null) {
			Vector3 ship_pos = SimMain.GetSimMain().GetCamera.m_camera.WorldToScreenPoint(target_ship.transform.position);
			UIPanel panel = this.GetComponent<UIPanel>();
			// Converts screen pixels to panel units by taking the offset from the screen centre
			// and dividing it by pixels per panel unit. Screen width 1920, panel width 960, ship
			// at x 1440: (1440 - 960) / 2 = 240.
			float x = (ship_pos.x - Screen.width / 2.0f) / (Screen.width / panel.width);
			float y = (ship_pos.y - Screen.height / 2.0f) / (Screen.height / panel.height);
			
			Vector3 move_pos = new Vector3(x, y, 0.0f);
			
			// The position is only written while the root is active.
			if (m_parent_root.activeSelf) {
				this.m_parent_root.transform.localPosition = move_pos;
			}
		}
	}
	
	public void CancellSelectShip()
	{
		m_set_01.SetActive(false);
		m_set_03.SetActive(false);

		m_param.gameObject.SetActive(false);
	}
	
	private void OnInfoButton(GameObject go)
	{
		// For a ship still being built, the info button acts as cancel; otherwise it opens the
		// info window.
		SimShip ship = m_fleet_set.m_selected_sim_ship;
		if (ship.m_is_temp) {
			OnClickBuildCancell(ship);
		} else {
			OnClickInfoButton(ship);
		}
	}
	
	private void OnUpgradeButton(GameObject go)
	{
		SimShip ship = m_fleet_set.m_selected_sim_ship;
		
		if (ship.m_is_temp) {
			OnClickBuildOK(ship);
		} else {
			OnClickUpgradeButton(ship);
		}
	}
	
	private void OnClickInfoButton(SimShip ship)
	{
		SetActiveShipInfoWindow(ship);
	}
	
	private void OnClickUpgradeButton(SimShip ship)
	{
		// Positions are confirmed before the upgrade window opens.
		m_fleet_set.ConfirmShipPos();
		OpenShipUpgradeInfoWindow(ship);
	}
	
	private void OnClickBuildCancell(SimShip ship)
	{
		SeManager.PlayCancel();
		m_fleet_set.DestroyTempUserShip();
	}
	
	private void OnClickBuildOK(SimShip ship)
	{
		// Placement is checked before the count. An out-of-area or on-island ship only gets a
		// message, and the temporary ship stays for another try.
		if(!ship.IsInsideFleetArea() || SimIslandColChecker.Instance.IsOnIsland(ship))
		{
			CantSetPlace();
		}
		else if(m_fleet_set.m_ship_list.Count <= SimDef.SIM_SHIP_MAX)
		{
			// The build goes ahead while the ship list count is at most SIM_SHIP_MAX. Otherwise
			// the temporary ship is discarded and a full message is shown.
			m_fleet_set.BuildParmanentUserShip();
		}
		else
		{
			m_fleet_set.DestroyTempUserShip();
			FullShipCount();
		}
	}
	
	private void SetActiveShipInfoWindow(SimShip ship)
	{
		m_fleet_set.ChangeFormationSetMode(FormationSetMode.NONE);
		// If the window reports an id above 0, that ship is selected and the upgrade badge is
		// shown again. The badge stays hidden while the window is open.
		Action<long> callback = (long id) => {
			if (id > 0) {
				m_fleet_set.SelectShip(id);
				this.SetDisplayUpgradeBadge(true);
			}
		};
		
		m_sim_main.GetSimUI.m_ship_info_window.OpenWindow(ship.m_user_ship_id, callback);
		this.SetDisplayUpgradeBadge(false);
	}
	
	private void SetDisplayUpgradeBadge(bool active)
	{
		// The upgrade manager may be null, and then the badge is left alone.
		if (m_sim_main.GetUpgradeManager != null) {
			m_sim_main.GetUpgradeManager.SetDisplay(active);
		}
	}
	
	private void OpenShipUpgradeInfoWindow(SimShip ship)
	{
		// The panel is hidden before the window opens. Either choice returns to NONE mode, and
		// only "decide" starts the upgrade.
		CancellSelectShip();
		
		Action on_decede = () => { 
			m_fleet_set.StartUpgradeUserShip(ship, null); 
			m_fleet_set.ChangeFormationSetMode(FormationSetMode.NONE);
		};
		Action on_cancell = () => { 
			m_fleet_set.ChangeFormationSetMode(FormationSetMode.NONE);
		};
		
		ShipUpgradeInfoWindow.Open(ship.m_user_ship_id, on_decede, on_cancell);
	}
	
	private void FullShipCount()
	{
		string full_message = Localization.Get("DIALOG_CONTEXT_FULL_SHIP_COUNT");
		SingletonBase<UIInstantMessage>.Instance.Add(full_message);
		// The full message also leaves formation mode.
		m_fleet_set.ChangeFormationSetMode(FormationSetMode.NONE);
	}
	
	private void CantSetPlace()
	{
		string message = Localization.Get("SHIP_PLACEMENT_ERROR_PLACE_POINT");
		SingletonBase<UIInstantMessage>.Instance.Add(message);
	}
}
