/*
 * Binds the colour filter buttons and the select-all and cancel-all buttons to a SortieFilterShip,
 * then calls FilteredAct after each change. Init binds the handlers. Setup and a FilteredAct
 * assignment must come before any click, because the handlers use both without null checks.
 */
using System;
using UnityEngine;

public class ShipSortFilter : MonoBehaviour
{
	[SerializeField]
	public UIEventListener[] m_btn_filter_color;
	[SerializeField]
	public UIEventListener m_btn_filter_AllSelect;
	[SerializeField]
	public UIEventListener m_btn_filter_AllCancel;
	
	public SortieFilterShip m_filter_ship;
	
	private Action m_filtered_act;
	
	public Action FilteredAct{
		set{ m_filtered_act = value; }
	}
	
	public void Init(){
		// Colour buttons are indexed from enum value minus one, so RED must be 1 and the
		// colours from RED to MSHIP must be contiguous.
		for(int i = (int)FilterCategoryColor.RED; i <= (int)FilterCategoryColor.MSHIP; ++i){
			// The colour is copied into a per-iteration local so that each lambda captures its own
			// colour rather than the shared loop variable.
			var crnt_color = (FilterCategoryColor)i;
			m_btn_filter_color[i-1].onClick = (go) => {
				OnClickedFilterColor(crnt_color);
			};
		}
		m_btn_filter_AllSelect.onClick = (go) => {
			OnClickedSetAll(true);
		};
		m_btn_filter_AllCancel.onClick = (go) => {
			OnClickedSetAll(false);
		};
	}
	
	public void Setup( SortieFilterShip filter_ship ){
		m_filter_ship = filter_ship;
		
		UpdateButton();
	}
	
	private void OnClickedFilterColor( FilterCategoryColor color ){
		// フィルター変更
		m_filter_ship.ToggleFilterColor( color );
		// 更新
		m_filtered_act();
		return;
	}
	
	private void OnClickedSetAll( bool value ){
		m_filter_ship.SetAllFilter( value );
		
		// Set-all changes every colour at once, so all toggles are resynced from the filter before
		// the callback runs.
		UpdateButton();
		
		m_filtered_act();
		
		return;
	}
	
	private void UpdateButton(){
		for(int i = (int)FilterCategoryColor.RED; i <= (int)FilterCategoryColor.MSHIP; ++i){
			if( m_filter_ship.GetFilterColor( (FilterCategoryColor)i  ) == true ){
				m_btn_filter_color[i-1].gameObject.GetComponent<UIToggle>().value = true;
			}else{
				m_btn_filter_color[i-1].gameObject.GetComponent<UIToggle>().value = false;
			}
		}
		return;
	}
	
	
}
