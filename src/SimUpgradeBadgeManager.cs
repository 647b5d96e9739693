/*
 * Keeps one badge object over each fleet ship that can be upgraded right now. Exec, called from
 * outside, moves each badge to its ship and removes badges whose ship is no longer upgradable. It
 * also adds badges for ships in the fleet list that became upgradable, and AddBadge skips ships
 * already tracked by user ship id. SetDisplay shows or hides every badge at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimUpgradeBadgeManager : MonoBehaviour
{
	[SerializeField] GameObject m_badge_prefab;	//badgeのprefab

	class UpgradeBadge
	{
		public SimShip ship;
		public GameObject obj;

		public UpgradeBadge( SimShip _ship ,GameObject _obj)
		{
			ship = _ship;
			obj = _obj;
		}

		public void Exec()
		{
			if( ship != null) {
				obj.transform.localPosition = ship.gameObject.transform.localPosition;
			}
		}
	}

	List<UpgradeBadge> m_badge_list;

	//=========================================
	void Awake () 
	{
		// レイヤ設定バグのフォロー
		gameObject.layer = LayersDefine.UI_3D;
	}

	/// <summary>
	/// A ship is upgradable when it is below max level and the next level requires one of three
	/// drawing categories with a positive drawing count. SimFunc must also report enough drawings;
	/// any other requirement returns false.
	/// </summary>
	bool IsUpgradable(SimShip ship) 
	{
		if(ship != null) {
			if( ship.m_ship_level < ShipUtil.GetShipLevelMax(ship.m_ship_id) ) {
				SvShipLevelData leveldata = BaseDataManager.GetSvShipLevelData(ship.m_ship_id, ship.m_ship_level + 1);
				if( leveldata.req_item_category == ItemDef.SHIP_DESIGN_DRAWING
					|| leveldata.req_item_category == ItemDef.SHIP_ADVANCED_DESIGN_DRAWING 
					|| leveldata.req_item_category == ItemDef.SHIP_SUPER_DESIGN_DRAWING ) {
					//改造図が必要な場合
					if( 0 < leveldata.req_drawings ) {
						return SimFunc.IsHaveEnoughDrawing(ship.m_ship_id, ship.m_ship_level);
					}
				}
			}
		}
		return false;
	}

	GameObject Createbadge()
	{
		// prefabからbadgeを生成してくる
		var obj = Object.Instantiate(m_badge_prefab);
		obj.transform.parent = transform;

		// The local transform is reset after parenting, so the badge starts at the manager's
		// origin at unit scale.
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;

		return obj;
	}
	void AddBadge(SimShip ship)
	{
		// The list is created lazily, which is why the other methods check it for null.
		if( m_badge_list == null ) {
			m_badge_list = new List<UpgradeBadge>();
		}

		//保持していなければ追加する
		bool ishave = false;
		foreach(var bg in m_badge_list) {
			if( bg.ship.m_user_ship_id == ship.m_user_ship_id) {
				ishave = true;
				break;
			}
		}

		if(!ishave) {
			UpgradeBadge ship_set = new UpgradeBadge(ship, Createbadge());
			m_badge_list.Add(ship_set);
		}
	}
	void CheckAllBadge()
	{
		if( m_badge_list != null && 0 < m_badge_list.Count ) {
			// Removals are collected first because removing from m_badge_list inside its own
			// foreach would throw.
			List<UpgradeBadge> destroy_badges = new List<UpgradeBadge>();

			// 改造をし終わったバッジを削除する
			foreach(var bg in m_badge_list) {
				if( !IsUpgradable( bg.ship ) ) {
					Destroy(bg.obj);
					destroy_badges.Add(bg);
				}
			}
			// 管理しているリストからも削除する
			foreach(var db in destroy_badges) {
				m_badge_list.Remove(db);
			}
		}
	}

	public void SetDisplay( bool active )
	{
		// 行動制御中を見えないようにする
		if( m_badge_list != null && 0 < m_badge_list.Count ) {
			foreach(var bg in m_badge_list) {
				bg.obj.SetActive(active);
			}
		}
	}

	public void Exec()
	{	
		bool is_need_destroy = false;
		if( m_badge_list != null && 0 < m_badge_list.Count ) {
			// ペアにしたものを走らせて位置整合
			foreach(var bg in m_badge_list) {
				if( bg.ship != null ) {
					bg.Exec();
				}
				// This only sets a flag; the actual removal happens in CheckAllBadge after the
				// loop.
				if( !IsUpgradable( bg.ship ) ) {
					is_need_destroy = true;
				}
			}
		}
		// 忘れているものもありそうだから、改造終了チェックを行う
		if( is_need_destroy ) {
			CheckAllBadge();
		}
		// 新しく改造可能になったものも生成する必要がある　
		foreach(var simship in SimMain.GetSimMain().GetFleetSetManager.m_ship_list) {
			if( IsUpgradable( simship ) ) {
				AddBadge(simship);
			}
		}
	}
}
