/*
 * Handles the formation side of the sortie ship selection window: pressing, dragging and dropping
 * the ship and hero icons that sit in the front, middle and back line slots. It also covers
 * auto-formation, clearing the whole formation, switching the view between own and enemy fleets,
 * and the count and fighting power labels. Drag handlers are closures that share per-drag locals
 * such as the slot index and a moved flag. Drops change the per-line data lists and
 * m_selected_object_list together, then redraw through UpdateSelectedIcon and the pool refresh
 * helpers. m_selected_ship is the cursor ship that SetSelectedCursor maintains and hero placement
 * uses.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

/*
016_出撃艦選択画面
 */
// 依存：WindowContentBase
public partial class SortieSelectWindow : WindowContentBase {

/*
 * 艦表示アイコン
 */
//----------------------------------------------------------------------------
	// 艦アイコンを選択
	private void OnPressSelectedIcon(IconBase icon_base) {

        // Arms a drag on a formation ship icon. Nothing is dragged yet; the handlers set below
        // decide what a press, move and release do.
        if (!CanDragging())
            return;

		var sel_icon = (SortieShip)icon_base;

		// A non-null end handler means a drag is already armed on this icon, so a second press is
		// ignored.
		if (sel_icon.eventDragEnd != null)
			return;

		var pool_ship = sel_icon.m_sv_ship_all_data;
		var cl_ship = DataTableManager.GetData<ClShipData>(pool_ship.ship_id);
		var t = sel_icon.transform;
		var old_parent = t.parent;
		// The slot index comes from the parent node's name through null_to_int. DropToShipNode
		// updates it by ref as the icon moves; -1 means the ship is currently out of its line
		// list.
		var tmp_pos = null_to_int[old_parent.name];
		bool is_ship_move = false;

		// 他の操作を抑制(スクロール位置初期化対策)
		m_sortie_scroll.enabled = false;
		m_sortie_scroll_view.enabled = false;
		m_is_obj_dragging = true;

        // ドラッグを開始
        sel_icon.SetDraggable(true, (diff)=>{

            // The drag starts only past a threshold. With a draggable background, a sideways move
            // over 64 units hands the gesture back: it disarms the drag and clears all three
            // handlers. Otherwise a vertical move over 32 starts it. Without a draggable
            // background, either axis over 32 starts it.
            if (SELECTED_ICON_BG_DRAGGABLE) {

                // 左右は動かない
                if (Mathf.Abs(diff.x) > 64f) {

                    sel_icon.SetDraggable(false, null);
                    sel_icon.eventDragStart = null;
                    sel_icon.eventDragging = null;
                    sel_icon.eventDragEnd = null;

                    return false;
            
                } else {

                    return Mathf.Abs(diff.y) > 32f;
                }

            } else {
                return Mathf.Abs(diff.x) > 32f || Mathf.Abs(diff.y) > 32f;
            }
        });

		// Runs once, when the threshold is passed. It replaces the release-only end handler set
		// further down with one that commits the drop.
		sel_icon.eventDragStart = (drag_icon) => {

			sel_icon.eventDragStart = null;

			// マウスイベント終了
			UIManager.MainCamera.GetComponent<UICamera>().CancelTouch();

			// Reparenting to the dummy node lifts the icon out of its slot. Toggling it inactive
			// and active makes it redraw under the new parent.
			t.parent = m_drag_dummy_node;
			sel_icon.gameObject.SetActive(false);
			sel_icon.gameObject.SetActive(true);
			sel_icon.eventDragEnd = (drag_icon_end) => {

				// 他の操作のON（スクロール位置初期化対策）
				m_is_obj_dragging = false;
				m_sortie_scroll.enabled = m_sortie_scroll_enabled;
				m_sortie_scroll_view.enabled = m_sortie_scroll_enabled;
				sel_icon.eventDragEnd = null;
				sel_icon.SetDraggable(false, null);

				// There are three outcomes. If the last move landed on a matching slot, only
				// redraw. If the pointer is over a slot or the player ship area, put the ship and
				// icon back into the lists and mark its pool icon selected. Otherwise destroy the
				// icon, leaving the ship out of the formation.
				if (is_ship_move) {
					// ドロップ状態を更新
					UpdateSelectedIcon(false);

					// 艦を戻す
					sel_icon.gameObject.SetActive(false);
					sel_icon.gameObject.SetActive(true);

				} else if (IsDropAnyNode()) {

					// 配列に戻し、ドロップ状態を更新
					GetSelectedList(pool_ship).Add(pool_ship);
					m_selected_object_list.Add(sel_icon);
					UpdateSelectedIcon(false);

					// 艦を戻す
					sel_icon.gameObject.SetActive(false);
					sel_icon.gameObject.SetActive(true);

					// 選択状態にする
					var pool_list = m_ship_pool_object_list;
					// Looks up the pool icon by the ship key so that the pool list shows the ship
					// as chosen again.
					ShipIcon sel_icon2 = pool_list.Find((a)=>{
						return (a.m_sv_ship_all_data.key == sel_icon.m_sv_ship_all_data.key);
					});
					if (sel_icon2 != null)
						sel_icon2.Selected	= true;

					UpdatePoolHeroIcon();
					UpdatePoolShipIcon();
					UpdateRemainCount();

				} else {

					// 配列に戻さない
					MonoBehaviour.Destroy(sel_icon.gameObject);
					// The pool, hero and count displays are refreshed after the icon is destroyed,
					// so they reflect one ship fewer.
					UpdatePoolHeroIcon();
					UpdatePoolShipIcon();
					UpdateRemainCount();
				}
			};
		};
		// Each move re-evaluates the hovered slot. The result is kept so that the end handler
		// knows whether the last position was a valid slot.
		sel_icon.eventDragging = (dragging_icon, pos)=>{

			is_ship_move = DropToShipNode(sel_icon, pool_ship, cl_ship, pos, ref tmp_pos);
		};
		// This end handler is used only when the icon is released before the drag threshold is
		// reached. It restores scrolling and returns the icon to its original parent without
		// changing any data.
		sel_icon.eventDragEnd = (drag_icon_end) => {

			// 他の操作のON（スクロール位置初期化対策）
			m_is_obj_dragging = false;
			m_sortie_scroll.enabled = m_sortie_scroll_enabled;
			m_sortie_scroll_view.enabled = m_sortie_scroll_enabled;

			sel_icon.eventDragEnd = null;
			sel_icon.SetDraggable(false, null);

			t.parent = old_parent;
		};
	}

	// リストに移動された時の処理
	private bool IsDropAnyNode() {
    	
        // レイを飛ばして当たったものを調べる
        Ray ray = UIManager.MainCamera.ScreenPointToRay(Input.mousePosition);
        // Casts a 2D ray from the current mouse position. It returns true as soon as any hit
        // collider is a slot node (a key in null_to_int) or is named "ship_player".
        RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, ray.direction);

		foreach (RaycastHit2D hit in hits) {
			if (null_to_int.ContainsKey(hit.collider.name)) {
				return true;
			}
			if (hit.collider.name == "ship_player") {
				return true;
			}
		}

		return false;
	}
	
	// ドロップ位置を反映
	private bool DropToShipNode(SortieShip sel_icon, SvShipAllData pool_ship, ClShipData cl_ship, Vector3 pos, ref int tmp_pos) {

        // レイを飛ばして当たったものを調べる
        Ray ray = UIManager.MainCamera.ScreenPointToRay(pos);
        // Casts from the drag position. Any hit at all sets is_hit, which separates "over nothing"
        // (remove the ship) from "over something that is not a usable slot".
        RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, ray.direction);

		// ダイアログ表示中はどのレイヤーを調べるかが問題
		int layer_mask = LayerMask.NameToLayer("ui_dialog");

		bool is_hit = false;

		foreach (RaycastHit2D hit in hits) {
			is_hit = true;
			var t = hit.transform;
			// A slot counts only if it already holds an icon or is the slot the ship currently
			// occupies. An empty slot elsewhere is passed over.
			if (null_to_int.ContainsKey(hit.collider.name) &&
				(t.childCount > 0 || tmp_pos == null_to_int[hit.collider.name])) {

				// 置く船かどうか
				Transform[] ships = null;
				ShipPosition[] null_positions = null;
				BTL_SORTIE_LINE_TYPE sortie_line_type = BTL_SORTIE_LINE_TYPE.FRONT;
				// The slot's parent name picks the line: "01" is front, "02" is middle and "03" is
				// back. Any other name leaves ships null, so the slot is rejected.
				switch (t.parent.name) {
				case "01":
					ships = m_player_front;
					null_positions = m_player_front_null_pos;
					sortie_line_type = BTL_SORTIE_LINE_TYPE.FRONT;
					break;
				case "02":
					ships = m_player_center;
					null_positions = m_player_center_null_pos;
					sortie_line_type = BTL_SORTIE_LINE_TYPE.MIDDLE;
					break;
				case "03":
					ships = m_player_back;
					null_positions = m_player_back_null_pos;
					sortie_line_type = BTL_SORTIE_LINE_TYPE.BACK;
					break;
				}

				// A ship can only be placed in the line matching its table line type. Hovering
				// over another line falls through to the checks after the loop.
				if (ships != null && cl_ship.sortie_line_type == sortie_line_type) {

					// リストをセットして再描画
					var line_ships = GetSelectedList(pool_ship);

					// 新規ドラッグ以外
					if (tmp_pos == -1) {
						// tmp_pos -1 means the ship was removed earlier in this drag, so its icon
						// and pool selection mark are restored before it is inserted again. This
						// indexes m_ship_pool_object_list with an index found in m_ship_pool, so
						// both lists must share order.
						m_selected_object_list.Add(sel_icon);

						int sel_index = m_ship_pool.FindIndex(a => {
							return (sel_icon.m_sv_ship_all_data.key == a.key);
						});
						m_ship_pool_object_list[sel_index].Selected = true;
					}

					// Example, moving within a line: tmp_pos 2 over slot 0 removes entry 2,
					// inserts at 0, and sets tmp_pos to 0. Example, coming back from outside:
					// tmp_pos -1 over slot 1 skips the removal and inserts at 2, just after the
					// hovered ship. If the index is unchanged, nothing is redrawn.
					if (tmp_pos != null_to_int[hit.collider.name]) {
						int	tmp_new_pos = null_to_int[hit.collider.name];
						if (tmp_pos >= 0) {
							line_ships.RemoveAt(tmp_pos);
						} else {
							tmp_new_pos++;
						}
						line_ships.Insert(tmp_new_pos, pool_ship);
						tmp_pos = tmp_new_pos;
						UpdateSelectedIcon(line_ships, ships, null_positions, false, pool_ship);
					}
					return true;
				}
			}
		}

		// The pointer is over nothing, so the ship is taken out of the formation for the rest of
		// the drag. Its icon entry and list entry are removed, and its pool icon is unmarked.
		if (is_hit == false) {
			// リストに移動
			int sel_index = m_ship_pool_object_list.FindIndex(a => {
				return (sel_icon.m_sv_ship_all_data.key == a.m_sv_ship_all_data.key); 
			});
			var pool_icon = m_ship_pool_object_list[sel_index];

            List<SvShipAllData> select_ships = GetSelectedList(pool_icon.m_sv_ship_all_data);

			// マージ解除フォーカス
			if (m_selected_ship != null && m_selected_ship.key == sel_icon.m_sv_ship_all_data.key) {
				m_selected_ship = null;
			}

			// 取り外した艦を選択状態から削除
			int line_index = GetSelectedList(sel_icon.m_sv_ship_all_data).FindIndex(a =>{
				return (sel_icon.m_sv_ship_all_data.key == a.key);
			});
			// The ship may already be absent, for example after an earlier removal in this drag,
			// in which case only the pool mark and redraw below apply.
			if (line_index >= 0) {
				int remove_index = m_selected_object_list.FindIndex(a =>{
					return (a.m_sv_ship_all_data.key == select_ships[line_index].key);
				});

				var disp_ship = m_selected_object_list[remove_index];
				m_selected_object_list.RemoveAt(remove_index);
				select_ships.RemoveAt(line_index);

				// 選択状態のままだったらカーソル移動
				if (m_selected_object_list.Count > 0) {
					// If the removed icon held the cursor and other ships remain, the cursor moves
					// to the first remaining icon's ship.
					if (disp_ship.Selected) {
						disp_ship.Selected = false;
						SetSelectedCursor(m_selected_object_list[0].m_sv_ship_all_data, false, false);
					}
				}
			}

			// The code below also resets tmp_pos to -1, so the next slot hit takes the re-insert
			// path.
			pool_icon.Selected = false;

			// ドロップ状態を更新
			UpdateSelectedIcon(false);

			// ドロップから離れているので居ないのと同じ
			tmp_pos = -1;

		} else if (m_selected_object_list.Find(value => {
			return (value.m_sv_ship_all_data.key == sel_icon.m_sv_ship_all_data.key);
		}) == null) {
			
			// The pointer is over something that is not a usable slot. If the icon is no longer in
			// the formation, this is reported as no move; otherwise the true return keeps the
			// current position.
			return false;
		}
		
		return is_hit;
	}
//----------------------------------------------------------------------------

/*
 * 英雄表示アイコン
 */
//----------------------------------------------------------------------------
	// 艦アイコンを選択
	private void OnClickSelectedHeroIcon(HeroIcon icon) {

        // A click on a hero icon on a formation ship makes that ship the cursor ship, then
        // reapplies the hero from the latest user data. The current selection is reset before the
        // hero is set.
        if (!CanClick())
            return;

		// 他の操作のON（スクロール位置初期化対策）
		m_is_obj_dragging = false;
		m_sortie_scroll.enabled = m_sortie_scroll_enabled;
		m_sortie_scroll_view.enabled = m_sortie_scroll_enabled;

		// 選択カーソルを移動
		m_selected_ship = m_ship_pool.Find(a => {
			return (a.key == icon.UserData.user_ship_id); 
		});

		// Only the icon whose ship key equals the cursor ship is marked selected. The others are
		// cleared.
		foreach (var sortie_ship in m_selected_object_list) {
			sortie_ship.Selected = sortie_ship.m_sv_ship_all_data.key == m_selected_ship.key;
		}

		// 選択英雄に反映
		int index = m_hero_pool.FindIndex(a => { return (a.user_hero_id == icon.UserData.user_hero_id); });
		// Nothing further happens if the hero is not in the hero pool. Otherwise the pool entry
		// and the icon both take the latest hero data before it is set onto the ship.
		if (index != -1) {
			m_hero_pool[index] = UserDataManager.Heroes[icon.UserData.user_hero_id];
			icon.UserData = m_hero_pool[index];
			// 英雄を艦にセット
			SetHeroToShip(m_hero_pool[index]);
			
			// 残り隻数更新
			UpdateRemainCount();

			// 現プールアイコン更新
			UpdatePoolHeroIcon();
		}
	}
    
    // 艦アイコンを選択
	private void OnPressSelectedHeroIcon(IconBase icon_base) {

        // Arms a drag of a hero icon from a formation ship. Dropping it on another ship's slot
        // moves the hero there, and swaps heroes if that ship already had one.
        if (!CanDragging())
            return;

		var sel_icon = (HeroIcon)icon_base;

		if (sel_icon.eventDragEnd != null)
			return;

        SvUserHeroData user_hero = sel_icon.UserData;
		// Redraws the icon from its current hero data, with the awakened state and the conquest
		// effect text, before it is lifted.
		sel_icon.SetHero(user_hero, HeroUtil.IsAwoken(user_hero.hero_id), 0, 0, 0, true);
		if(m_is_conquest){
			sel_icon.SetConquestBattleSpecialEffectText();
		}

		var t = sel_icon.transform;
		var old_parent = t.parent;
		// Unlike the ship drag, this slot index is never updated. It stays -1 for the whole drag.
		int tmp_pos = -1;

		// 他の操作を抑制(スクロール位置初期化対策)
		m_sortie_scroll.enabled = false;
		m_sortie_scroll_view.enabled = false;
		m_is_obj_dragging = true;

        // ドラッグを開始
		sel_icon.SetDraggable(true, (diff)=>{

            if (SELECTED_ICON_BG_DRAGGABLE) {

                // 左右は動かない
                if (Mathf.Abs(diff.x) > 64f) {

                    sel_icon.SetDraggable(false, null);
                    sel_icon.eventDragStart = null;
                    sel_icon.eventDragging = null;
                    sel_icon.eventDragEnd = null;

                    return false;
            
                } else {

                    return Mathf.Abs(diff.y) > 32f;
                }

            } else {
                return Mathf.Abs(diff.x) > 32f || Mathf.Abs(diff.y) > 32f;
            }
        });

		sel_icon.eventDragStart = (drag_icon) => {

			sel_icon.eventDragStart = null;

			// マウスイベント終了
			UIManager.MainCamera.GetComponent<UICamera>().CancelTouch();

			t.parent = m_drag_dummy_node;
			m_drag_dummy_node.localScale = Vector3.one;
			sel_icon.gameObject.SetActive(false);
			sel_icon.gameObject.SetActive(true);
			// While dragging, DropToHeroNode moves the cursor to the hovered ship. So on release,
			// m_selected_ship being the hero's own ship, or the pointer being off every node,
			// means no change, and the icon snaps back to its slot with zero position and unit
			// scale.
			sel_icon.eventDragEnd = (drag_icon_end) => {

				// 他の操作のON（スクロール位置初期化対策）
				m_sortie_scroll.enabled = m_sortie_scroll_enabled;
				m_sortie_scroll_view.enabled = m_sortie_scroll_enabled;
				m_is_obj_dragging = false;
				sel_icon.eventDragEnd = null;
				sel_icon.SetDraggable(false, null);

				// ドロップされてたら英雄とチェンジ
				if (m_selected_ship.key == sel_icon.UserData.user_ship_id || !IsDropAnyNode()) {

					// 艦を戻す
					m_drag_dummy_node.localScale = Vector3.one;
					t.parent = old_parent;

					t.localPosition = Vector3.zero;
					t.localScale = Vector3.one;
					sel_icon.gameObject.SetActive(false);
					sel_icon.gameObject.SetActive(true);

				} else {
					// 選択艦をローカルデータに反映
					m_selected_ship = UserDataManager.Ships[m_selected_ship.key];


					// Swap: the target ship's current hero is remembered before the dragged hero
					// replaces it. The cursor then moves back to the dragged hero's former ship,
					// and the remembered hero is placed there.
					SvUserHeroData orig_hero = null;
					long orig_hero_ship_id = sel_icon.UserData.user_ship_id;
					if (IsHeroSet(m_selected_ship)) {
						orig_hero = m_selected_ship.soldiers[0].hero;
					}
					// The ship id is captured before this call because setting the hero can change
					// the icon's user data.
					SetHeroToShip(UserDataManager.Heroes[sel_icon.UserData.user_hero_id]);
					if (orig_hero != null) {

						// 英雄を外していたらドロップした艦にカーソルを戻す
						SetSelectedCursor(UserDataManager.Ships[orig_hero_ship_id], false, true);

						// アイコンが外していた艦にセット
						SetHeroToShip(UserDataManager.Heroes[orig_hero.user_hero_id]);
					}

					UpdatePoolHeroIcon();
					UpdatePoolShipIcon();
					UpdateRemainCount();
				}
			};
		};
		// Each move retargets the cursor to the hovered slot's ship, which is the ship the end
		// handler compares against.
		sel_icon.eventDragging = (dragging_icon, pos)=>{
			
			// ドロップ位置を反映
			DropToHeroNode(tmp_pos, pos);
		};
		// Used only when the icon is released before the drag threshold. It restores scrolling and
		// disarms the drag; the icon was never reparented.
		sel_icon.eventDragEnd = (drag_icon_end) => {

			// 他の操作のON（スクロール位置初期化対策）
			m_sortie_scroll.enabled = m_sortie_scroll_enabled;
			m_sortie_scroll_view.enabled = m_sortie_scroll_enabled;
			m_is_obj_dragging = false;
			sel_icon.eventDragEnd = null;
			sel_icon.SetDraggable(false, null);
		};

	}

	// リストに移動された時の処理
	private Vector3 DropToHeroNode(int tmp_pos, Vector3 pos) {
    	
        // レイを飛ばして当たったものを調べる
        Ray ray = UIManager.MainCamera.ScreenPointToRay(pos);

		// ダイアログ表示中はどのレイヤーを調べるかが問題
		int layer_mask = LayerMask.NameToLayer("ui_dialog");

		// For the first slot hit that holds an icon, the cursor moves to that slot's ship,
		// ignoring whether it already has a hero. The returned position is the input unchanged.
		RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, ray.direction);

		foreach (RaycastHit2D hit in hits) {
			var t = hit.transform;
			if (null_to_int.ContainsKey(hit.collider.name) &&
				(t.childCount > 0 || tmp_pos == null_to_int[hit.collider.name])) {

				// チェンジ反映
				SetSelectedCursor(t.GetChild(0).GetComponent<SortieShip>().m_sv_ship_all_data, false, true);
				break;
			}
		}

		return pos;
	}
//----------------------------------------------------------------------------

//----------------------------------------------------------------------------

    // 自動編成
    public void OnClickAutoSelect(GameObject go) {
        // Builds a yes/no confirmation. Both paths ask SortieSelect.AutoSelect for a ship list and
        // apply it with UpdateAllSelected; a null result leaves the formation untouched.
        SeManager.PlaySelect();
        UIDialogData dialog_data = new UIDialogData(Localization.Get("SORTIE_SELECT_CAPTION_AUTO_SELECT"), Localization.Get("SORTIE_SELECT_CONFIRM_AUTO_SELECT"), DialogBase.Type.NoYes, Localization.Get("DIALOG_BUTTON_YES"), Localization.Get("DIALOG_BUTTON_NO"));
		
		// グランドアリーナ防衛設定のチュートリアル中は確認なしで編成する
		if (m_is_grandareana && m_is_defence && TutorialManager.IsIngameTutorialPlaying(TutorialIngameDef.SIM_GADefenseSetting)) {
			// During the Grand Arena defence setting tutorial the formation is applied at once,
			// with no dialog.
			List<SvShipAllData> selected = SortieSelect.AutoSelect(m_max, m_is_grandareana, m_is_defence ? 4 : 3, m_ga_deck_index, m_is_guild_chain, m_is_event, 
			                                                       m_is_gvg, m_gvg_location, m_gvg_deck_index, m_is_defence, m_is_conquest, SortieSelectType.current_type);
			
			if(selected == null){
				return;
			}
			UpdateAllSelected(selected);

		} else {

			// The dialog is kept in m_auto_select_dialog. Only a YES reply changes the formation.
			m_auto_select_dialog = DialogMessage.Open(dialog_data, null, (rep) => {
				if (rep == WindowResponse.Reply.YES) {
					List<SvShipAllData> selected = SortieSelect.AutoSelect(m_max, m_is_grandareana, m_is_defence ? 4 : 3, m_ga_deck_index, m_is_guild_chain, m_is_event,
					                                                       m_is_gvg, m_gvg_location, m_gvg_deck_index, m_is_defence, m_is_conquest, SortieSelectType.current_type);

					if(selected == null){
						return;
					}
					UpdateAllSelected(selected);
				}
			});
		}
    }

    /// <summary>
    /// Rebuilds the whole formation from a ship list. An empty list clears it. Existing icons and
    /// line lists are discarded first, so the result depends only on the given list and its order.
    /// </summary>
    public void UpdateAllSelected(List<SvShipAllData> selected) {

        // 選択艦のゲームオブジェクトを削除
        foreach (var sortie_ship in m_selected_object_list) {
            // Icon objects are destroyed before the list is cleared. Otherwise the old icons would
            // stay in the scene.
            MonoBehaviour.Destroy(sortie_ship.gameObject);
        }
        m_selected_object_list.Clear();

        m_selected_front.Clear();
        m_selected_center.Clear();
        m_selected_back.Clear();
        m_selected_ship = null;
        foreach (var pool_ship in selected) {
            var cl_ship = DataTableManager.GetData<ClShipData>(pool_ship.ship_id);

            // Capacity per line is the number of slot transforms for that line. Ships beyond it
            // get sortie_index -1 and receive no icon. Example: with 3 front slots, the fourth
            // front ship in the list is skipped.
            int max_count = 0;
            switch (cl_ship.sortie_line_type) {
            case BTL_SORTIE_LINE_TYPE.BACK:
                max_count = m_player_back.Length;
                break;
            case BTL_SORTIE_LINE_TYPE.MIDDLE:
                max_count = m_player_center.Length;
                break;
            case BTL_SORTIE_LINE_TYPE.FRONT:
                max_count = m_player_front.Length;
                break;
            }

            List<SvShipAllData> line_ships = GetSelectedList(pool_ship);
            if (line_ships.Count >= max_count) {
                pool_ship.sortie_index = -1;
            } else {
                line_ships.Add(pool_ship);
                m_selected_object_list.Add(
					CreateIcon(
					pool_ship, false, OnClickSelectedIcon, OnClickSelectedHeroIcon, OnPressSelectedIcon, OnPressSelectedHeroIcon));
            }
        }
        // ドロップ状態を更新
        SortSelectedShips (m_selected_front, 300); // 手前ライン
        SortSelectedShips (m_selected_center, 200); // 真ん中ライン
        // The front and middle lists are sorted before the redraw, so the slot order follows the
        // sort rather than the input order.
        UpdateSelectedIcon(true);

        // カーソル移動
        List<SvShipAllData> sort_array = GetSelectedAllShips();
        // The cursor starts on the first back-line ship. With no back ships it is cleared.
        SetSelectedCursor(sort_array.Count > 0 && m_selected_back.Count > 0 ? m_selected_back[0] : null, false, false);

        // 選択中の艦以外の表示、英雄をセット
        ShipIcon ship_icon;
        // Every pool icon refreshes its hero display and is marked selected exactly when its ship
        // key is in the new formation.
        foreach (var icon in m_ship_pool_object_list) { 
            ship_icon = icon;
            ship_icon.SetHeroIcon();
            
			// 遠征組の戻しを表示
			if(ship_icon.m_hero_icon){
				ReflectExpeditionHero(ship_icon.m_hero_icon.UserData);
			}

            // 選択状態は見直す
            ship_icon.Selected = sort_array.FindIndex(a => {
                return (a.key == ship_icon.m_sv_ship_all_data.key);
            }) >= 0;
        }

        // Pool and count refreshes run after a short delay.
        StartCoroutine(DelayUpdateIcon());
    }


	/// <summary>
	/// Waits two frames, then refreshes the pool icons and the remaining count.
	/// </summary>
	IEnumerator DelayUpdateIcon() {

		// 現プールアイコン更新
		yield return null;
		yield return null;
		UpdatePoolShipIcon();
		UpdatePoolHeroIcon();
		UpdateRemainCount();
	}


    // 全解除
    public void OnClickAllDrop(GameObject go) {
        SeManager.PlaySelect();
        UIDialogData dialog_data = new UIDialogData(Localization.Get("SORTIE_SELECT_CAPTION_ALL_DROP"), Localization.Get("SORTIE_SELECT_CONFIRM_ALL_DROP"), DialogBase.Type.NoYes, Localization.Get("DIALOG_BUTTON_YES"), Localization.Get("DIALOG_BUTTON_NO"));
        // On YES, an empty list is passed to UpdateAllSelected, which removes every ship from the
        // formation.
        m_auto_select_dialog = DialogMessage.Open(dialog_data, null, (rep_data) =>
        {
            WindowResponse.Reply rep = rep_data;
            if (rep == WindowResponse.Reply.YES)
            {
                List<SvShipAllData> selected = new List<SvShipAllData>();
                UpdateAllSelected(selected);
            } 
        });
    }

    // ギルド連鎖ログボタンクリック
    private void OnClickLogButton(GameObject go)
    {
        // Opens the guild chain battle log window.
        GuildChainBattleLogWindow.CreateAndOpen();
    }

    // ギルド連鎖ランキングボタンクリック
    private void OnClickRankingButton(GameObject go)
    {
        // Opens the guild ranking ordered by guild chain points.
        RankingWindow.OpenGuildRanking(GuildRankingCountTypeDef.GUILD_CHAIN_POINT);
    }

    // 戦闘ログ呼び出し
    private void OnClickGvgLogButton(GameObject go)
    {
		// Opens the GvG log for the current location, on the defence or attack side.
		GvGLogWindow window = GvGLogWindow.CreateAndOpenFullwindow();
        window.SetupBattleActionLog(m_gvg_location, m_is_defence);
    }
//----------------------------------------------------------------------------

    /*
     * 出撃艦切り替え
     */
//----------------------------------------------------------------------------
    private void OnChangeSortieScroll() {
        // The first scroll change made while the view is not being dragged sets the force-scroll
        // flag. It is never cleared here.
        if (!m_sortie_force_scroll) {
            if (!m_sortie_scroll_view.isDragging) {
                m_sortie_force_scroll = true;
            }
        }
        // Only the end positions switch fleets: 1 shows the enemy (m_current_sortie 1) and 0 shows
        // the player (0). Values in between leave the current fleet as it is. The labels update
        // only on an actual change.
        if (m_sortie_scroll.value >= 1.0f) {
            m_sortie_scroll.value = 1.0f;
            if (m_current_sortie == 0) {
                m_current_sortie = 1;
                UpdateFightingPower();
                UpdateWaveCount();
				if(m_is_enemy_wave_visible){
                	m_enemy_wave_list_button.gameObject.SetActive(true);
				}
            }
        } else if (m_sortie_scroll.value <= 0.0f) {
            m_sortie_scroll.value = 0.0f;
            if (m_current_sortie == 1) {
                m_current_sortie = 0;
                UpdateFightingPower();
                UpdateWaveCount();
				if(m_is_enemy_wave_visible){
                	m_enemy_wave_list_button.gameObject.SetActive(false);
				}
            }
        }
        float sortie_scroll_vew = m_sortie_scroll.value;
        // The ocean background shader scrolls in step with the view. Its x offset is the scroll
        // value times OCEAN_SCROLL_VALUE.
        m_bg_ocean.GetComponent<Renderer>().material.SetVector("_ScrollPos", 
            new Vector4(sortie_scroll_vew * OCEAN_SCROLL_VALUE, 0, 0, 0));
    }

    /// <summary>
    /// Switches the fleet view from code. Only the change from 0 to 1 or from 1 to 0 does anything
    /// to the state. Any other target still refreshes the ocean offset, the arrow and the scroll
    /// view.
    /// </summary>
    public void ChangeSortieShipsScroll(int tgt_value = 1) {
        if (m_current_sortie == 0 && tgt_value == 1) {
            m_sortie_scroll.value = 1.0f;
            m_current_sortie = 1;
				
            UpdateFightingPower();
            UpdateWaveCount();
			if(m_is_enemy_wave_visible){
            	m_enemy_wave_list_button.gameObject.SetActive(true);
			}
        } else if (m_current_sortie == 1 && tgt_value == 0) {
            m_sortie_scroll.value = 0.0f;
            m_current_sortie = 0;

            UpdateFightingPower();
            UpdateWaveCount();
			if(m_is_enemy_wave_visible){
            	m_enemy_wave_list_button.gameObject.SetActive(false);
			}
        }

        float sortie_scroll_vew = m_sortie_scroll.value;
        m_bg_ocean.GetComponent<Renderer>().material.SetVector("_ScrollPos", 
            new Vector4(sortie_scroll_vew * OCEAN_SCROLL_VALUE, 0, 0, 0));
        m_scroll_arrow.OnChangeScroll();
        // 順番強制
        m_sortie_scroll_view.Scroll(0);
    }
//----------------------------------------------------------------------------

/*
 * ヘルパー関数
 */
//----------------------------------------------------------------------------

	// 各種表示の更新
	private void UpdateRemainCount() {
	
		// Shows "count/max". At or above the max the text is wrapped in red color markup; for
		// example 6 of 6 gives "[ff0000]6/6[-]".
		int ship_count = GetSelectedShipCount();
		if (ship_count >= m_max) {
			// 最大に達した時は赤く表示
			m_sortie_max_num.text = "[ff0000]" + ship_count + "/" + m_max + "[-]";
		} else {
			m_sortie_max_num.text = ship_count + "/" + m_max;
		}
		
		// 最大を超えたら拡縮させる
		if (ship_count > m_max) {
			// Above the max the label pulses: the tween starts at 1.2 scale and ping-pongs to 1.5
			// over 0.5 seconds. At or below the max, any existing tween is stopped and the scale
			// is reset.
			var tween = TweenScale.Begin(m_sortie_max_num.gameObject, 0.5f, Vector3.one * 1.5f);
			tween.value = Vector3.one * 1.2f;
			tween.SetStartToCurrentValue();
			tween.style = UITweener.Style.PingPong;
		} else {
			var to = m_sortie_max_num.gameObject.GetComponent<TweenScale>();
			if (to != null) {
				to.enabled = false;
				m_sortie_max_num.transform.localScale = Vector3.one;
			}
		}
		UpdateFightingPower();
	}

	// 戦力更新
	private void UpdateFightingPower() {
		// m_current_sortie 0 shows the player fleet's power. 1 shows the enemy's stored power in
		// red.
		if (m_current_sortie == 0) {
			m_power_caption.text = Localization.Get("SORTIE_SELECT_CAPTION_POWER");
			if(m_is_gvg){
				//GvG上でのボーナス反映前の戦力を出しておく・・・
				int pow = FightingPower.CalcFightingPowerShipAll(GetSelectedAllShips().ToArray());
				//ボーナス込み戦力
				int bonusPow = FightingPower.CalcFightingPowerShipAll(GetSelectedAllShips().ToArray(),GameWork.s_map_start_data.m_color_bonus);
				
				// In GvG the power is computed with and without the color bonus. The bonus
				// breakdown (base value plus increase, with the bonus color icon if it has a name)
				// is shown only when the bonus raises it. For example, 1000 and 1200 show 1000 and
				// an increase of 200.
				if(bonusPow > pow){
					m_power.gameObject.SetActive(false);
					m_color_bonus_obj.SetActive(true);
					//ボーナスのアイコンとテキスト
					string spriteName = GetColorBonusIconName(GameWork.s_map_start_data.m_bonus_color_type);
					if(spriteName != null && spriteName.Length > 0){
						m_color_bonus_icon.gameObject.SetActive(true);
						m_color_bonus_icon.spriteName = spriteName;
					} else {
						m_color_bonus_icon.gameObject.SetActive(false);
					}
					m_bonus_base.text = pow.ToString();
					m_bonus_up.text   = string.Format(Localization.Get("GVG_SORTIE_COLOR_BONUS_UP"), bonusPow- pow);
				} else {
					m_color_bonus_obj.SetActive(false);
					m_power.gameObject.SetActive(true);
					m_power.text = bonusPow.ToString();
				}
				
			} else {
				m_power.text = FightingPower.CalcFightingPowerShipAll(GetSelectedAllShips().ToArray()).ToString();
			}
			
		} else {
			m_power_caption.text = "[ff0000]" + Localization.Get("SORTIE_SELECT_CAPTION_POWER_ENEMY") + "[-]";
			//GvGならカラーによる補正が戦力に反映されている
			if(m_is_gvg){
				// The enemy side uses precomputed plain and bonus values, with the same rule as
				// the player side: the breakdown appears only when the bonus is higher.
				if(m_enemy_power_bonus > m_enemy_power){
					m_power.gameObject.SetActive(false);
					m_color_bonus_obj.SetActive(true);
					//ボーナスのアイコンとテキスト
					string spriteName = GetColorBonusIconName(GameWork.s_map_start_data.m_bonus_color_type);
					if(spriteName != null && spriteName.Length > 0){
						m_color_bonus_icon.gameObject.SetActive(true);
						m_color_bonus_icon.spriteName = spriteName;
					} else {
						m_color_bonus_icon.gameObject.SetActive(false);
					}
					m_bonus_base.text = "[ff0000]" + m_enemy_power.ToString() + "[-]";
					m_bonus_up.text   = string.Format(Localization.Get("GVG_SORTIE_COLOR_BONUS_UP"), m_enemy_power_bonus - m_enemy_power);
				}else{
					m_color_bonus_obj.SetActive(false);
					m_power.gameObject.SetActive(true);
					m_power.text = "[ff0000]" + m_enemy_power.ToString() + "[-]";
				}
			} else {
				m_power.text = "[ff0000]" + m_enemy_power + "[-]";		
			}
		}
	}
	// ギルド関連
	private void UpdateWaveCount() {
        // The wave count object is optional. Without it nothing is shown or hidden.
        if (m_enemy_wave_count == null)
            return;

        // Shown only for a positive chain count with a label present. Otherwise it is hidden.
        if (m_chain_count > 0 && m_enemy_wave_count_label != null) { 
		    m_enemy_wave_count_label.text = string.Format(Localization.Get("GULID_CHAIN_SORTIE_WAVE_COUNT"), m_chain_count);
            m_enemy_wave_count.SetActive(true);
        } else
            m_enemy_wave_count.SetActive(false);
	}

	private int GetSelectedShipCount() {
		// Total ships across the three line lists, whether or not they have icons.
		return m_selected_front.Count + m_selected_center.Count + m_selected_back.Count;
	}

	private List<SvShipAllData> GetSelectedAllShips() {
		// The combined list is always ordered front, then middle, then back. SetSelectedCursor
		// relies on this order for its cyclic search.
		List<SvShipAllData> ships = new List<SvShipAllData>();
		ships.AddRange(m_selected_front);
		ships.AddRange(m_selected_center);
		ships.AddRange(m_selected_back);
		return ships;
	}

	/// <summary>
	/// Moves the cursor to a ship, preferring one without a hero. A null ship_data clears the
	/// cursor. It does nothing while the formation is empty or not editable.
	/// </summary>
	private void SetSelectedCursor(SvShipAllData ship_data, bool remove = false, bool ignore_hero = false) {
	
        if (GetSelectedShipCount() == 0)
            return;

        if (!m_is_editable)
            return;

		// 指定の艦が英雄を載せていないかをチェック
		if (ship_data != null) {
			List<SvShipAllData> ships = GetSelectedAllShips();
			bool is_find = false;
			// The search starts at the requested ship and wraps around the combined list, taking
			// the first ship without a hero, or any ship when ignore_hero is set. Example: for
			// [A,B,C] with B requested and B holding a hero, it checks B, then C, then A.
			for (int i=0; i<ships.Count; i++) {
				if (ships[i].key == ship_data.key) {
					for (int j=0; j<ships.Count; j++) {
						int index = 0;
						if (j == 0) {
							index = i;
						} else {
							// remove skips the requested ship itself, so the cursor moves off a
							// ship that is being taken away.
							index = (i + j) % ships.Count;
						}

						// 戻す場合は現在位置の船を選択しない
						if (remove) {
							if (ships[index] == ship_data) {
								continue;
							}
						}

						if (ignore_hero || !IsHeroSet(ships[index])) {
							ship_data = ships[index];
							is_find = true;
							break;
						}
					}
				}
				if (is_find) {
					break;
				}
			}

			// 英雄をセットしている船がない場合両方選択させる
			if (!is_find) {
				// Every ship has a hero. The cursor goes to the first ship whose key differs from
				// the requested one, or to the first ship when there is no cursor ship yet. With
				// more than one ship and no such ship found, it is cleared.
				int i = 0;
				for (; i<ships.Count; i++) {
					// 前回選択した艦を使用する
					if (m_selected_ship == null || ships[i].key != ship_data.key) { 
						ship_data = ships[i];
						break;
					}
				}
				if (ships.Count != 1) {
					if (i == ships.Count) {
						ship_data = null;
					}
				}
			}
		}

		// Exactly the icons matching the chosen ship's key are marked selected.
		for (int i=0; i<m_selected_object_list.Count; i++) {
			m_selected_object_list[i].Selected = (ship_data != null && m_selected_object_list[i].m_sv_ship_all_data.key == ship_data.key); 
		}
        // The cursor ship is taken from UserDataManager.Ships for the latest data. It is cleared
        // when removing down to one icon or fewer, or when the ship is unknown.
        if (remove && m_selected_object_list.Count <= 1) { 
            m_selected_ship = null;
        } else if (ship_data != null && UserDataManager.Ships.ContainsKey(ship_data.key)) {
			m_selected_ship = UserDataManager.Ships[ship_data.key];
        } else {
            m_selected_ship = null;
        }

		UpdatePoolHeroIcon();
	}
//----------------------------------------------------------------------------

	public void UpdatePoolHeroIcon() {
        // Refreshes the hero pool list so that its icons reflect the current cursor ship and hero
        // placements.
        m_hero_content.RefreshItem();
	}
}
