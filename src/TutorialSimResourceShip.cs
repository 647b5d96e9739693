/*
 * Runs the resource-ship order tutorial phase. Command m112 fetches SimMain and starts a nested
 * helper that guides the player from the build button, through picking a gold resource ship in the
 * fleet tab menu, to the fleet panel's upgrade button. The outer class owns the shared circle,
 * arrow, timer and SimMain reference, and the nested helpers reach them through m_tutorial. Each
 * frame the outer Update runs the helper's Procedure, IsTutorialCommandDone drops the helper once
 * it sets m_done, and End requests the follow-up SIM_ResourceShip2 tutorial after the base end.
 * Touch input is locked while the code waits for the tab animation and for the camera move.
 */
using UnityEngine;
using System;
///////////////////////////////////////////////////////////////////////
/// <summary>
/// SIMチュートリアル：資源艦命令.
/// </summary>
public class TutorialSimResourceShip : TutorialPhaseSequenceBase
{
	/// <summary>
	/// シーンのパスを返します.
	/// </summary>
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/map_22_sim_a"; }
	}

	/// <summary>
	/// フラグ番号を返します.
	/// </summary>
	public override int PhaseNumber { get { return 34; } }

	/// <summary>
	/// チュートリアルの種類を返します.
	/// </summary>
	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame; }
	}

	/// <summary>
	/// チュートリアル命令の発行されたとき呼び出されます.
	/// </summary>
	protected override void OnTutorialCommand(string param)
	{
		// Other ids are ignored here without a warning, which leaves m_current null, so
		// IsTutorialCommandDone keeps returning false.
		switch (param)
		{
			case "m112": // タップ: 資源艦命令をタップ
				// SimMain is fetched before the helper is built because the helper's steps read
				// m_tutorial.m_sim_main.
				m_sim_main = SimMain.GetSimMain();
				m_current = new TutorialSimResourceShip1_1(this);
				break;
		}
	}

	/// <summary>
	/// チュートリアル命令が完了したかどうかを返します.
	/// </summary>
	/// <returns>現在のチュートリアル命令が完了した場合は true, それ以外の場合は false.</returns>
	protected override bool IsTutorialCommandDone()
	{
		if (m_current == null)
		{
			return false;
		}
		bool is_done = m_current.IsTutorialCommandDone();
		if (is_done)
		{
			m_current = null;
		}
		return is_done;
	}

	/// <summary>
	/// 更新処理.
	/// </summary>
	public override void Update()
	{
		if (m_current != null)
		{
			m_current.Update();
		}
		base.Update();
	}

	/// <summary>
	/// 遷移先の決定.
	/// </summary>
	public override void End()
	{
		// The base end runs first, and only then is the next resource-ship tutorial requested.
		base.End();
		// 資源艦出撃
		TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.SIM_ResourceShip2);
	}

	/// <summary>
	/// 資源艦出撃命令の基底クラス.
	/// </summary>
	abstract class TutorialSimResourceShip1Base
	{
		protected TutorialSimResourceShip1Base(TutorialSimResourceShip tutorial)
		{
			m_tutorial = tutorial;
		}

		/// <summary>
		/// チュートリアルが完了したかどうかを返します.
		/// </summary>
		/// <returns>チュートリアルが完了した場合は true, それ以外の場合は false.</returns>
		public bool IsTutorialCommandDone()
		{
			return m_done;
		}

		/// <summary>
		/// 更新処理.
		/// </summary>
		public void Update()
		{
			m_proc.Execute();
		}

		/// <summary>
		/// ダミーデータ.
		/// </summary>
		/// <returns>ダミーの場合は true, それ以外の場合は false.</returns>
		public virtual bool DummyCommunication(Type type, System.Action<bool, ServerWebResponse> callback)
		{
			return false;
		}

		protected bool m_done;
		protected TutorialSimResourceShip m_tutorial;
		protected Procedure m_proc = new Procedure();
	}

	/// <summary>
	/// 資源艦出撃命令１. 建造.
	/// </summary>
	class TutorialSimResourceShip1_1 : TutorialSimResourceShip1Base
	{
		public TutorialSimResourceShip1_1(TutorialSimResourceShip tutorial)
			: base(tutorial)
		{
			m_proc.Func = TapBuild;
		}

		/// <summary>
		/// チュートリアル生成.
		/// </summary>
		void CreateTutorial()
		{
			// Creates the circle and arrow only when they are absent, so later steps reuse objects
			// that earlier steps merely hid.
			if (m_tutorial.m_focus == null)
			{
				m_tutorial.m_focus = FocusCircle.Create();
			}
			if (m_tutorial.m_arrow == null)
			{
				m_tutorial.m_arrow = PointingArrow.Create();
			}
		}

		/// <summary>
		/// 建造をタップ.
		/// </summary>
		void TapBuild()
		{
			// 艦隊を編成ウィンドウが開いていたら建造をタップしない.
			if (SelectTabMenu.s_select_tab_menu != null)
			{
				// If the fleet tab menu is already open, the build button is skipped and the flow
				// goes straight to picking the gold ship.
				m_proc.Func = TapGoldShip;
				return;
			}

			CreateTutorial();
			GameObject btn = m_tutorial.m_sim_main.GetSimUI.m_sim_main_ui.BuildButton;
			UISprite sprite = btn.GetComponentInChildren<UISprite>();
			Bounds bounds = sprite.CalculateBounds();
			// On tap, starts a 0.5 s timer, presses the build button, hides the highlight for
			// reuse without destroying it, and locks touch until WaitTabAnim sees the list.
			System.Action<GameObject> on_click = (obj) =>
			{
				// 艦隊を編成が出現するまでの時間を設定.
				m_tutorial.m_timer = new Drama.TimeCounter(0.5f, true);
				// ボタン操作
				UIEventListener.Get(btn).onClick(btn);
				// 削除
				m_tutorial.m_arrow.gameObject.SetActive(false);
				m_tutorial.m_focus.gameObject.SetActive(false);
				m_proc.Func = WaitTabAnim;
				UIManager.LockTouch();
				return;
			};
			// フォーカス
			m_tutorial.m_arrow.SetTarget(sprite, UIAnchor.Side.Top, Vector3.zero);
			m_tutorial.m_focus.SetTarget(btn, (int)(bounds.size.x * 2), (int)(bounds.size.y * 2), Vector3.zero, on_click);
			m_proc.Func = null;
		}

		void WaitTabAnim()
		{
			// 艦隊を編成が出現するまでの時間が経っていなかったら何もしない.
			if (m_tutorial.m_timer.IsReached == false)
			{
				return;
			}
			// 艦隊を編成ウィンドウのリストが生成されていなかったらまだアニメーション終了していないので何もしない.
			if (SelectTabMenu.s_select_tab_menu.m_list.m_items == null)
			{
				return;
			}
			// Both the timer and a built item list are required before moving on, and touch is
			// unlocked only at this point.
			m_proc.FuncExec = TapGoldShip;
			UIManager.UnlockTouch();
		}

		/// <summary>
		/// 艦隊を編成ウィンドウでゴールド資源艦をタップ.
		/// </summary>
		void TapGoldShip()
		{
			CreateTutorial();
			// ゴールド資源艦ボタンをさがす
			SelectTabItemPart item = GetGoldShipButton();
			// The focus wraps the item's BG sprite, enlarged 2.5 times; a background 100 wide
			// gives 250.
			UISprite sprite = item.BG;
			Bounds bounds = sprite.CalculateBounds();
			System.Action<GameObject> on_click = (obj) =>
			{
				UIManager.LockTouch();
				// カメラが移動するまでの時間を設定.
				m_tutorial.m_timer = new Drama.TimeCounter(0.2f, true);
				// ボタン操作
				UIEventListener listener = item.gameObject.GetComponentInChildren<UIEventListener>();
				// The click is sent through the item's child UIEventListener, not through
				// UIEventListener.Get on the item itself.
				listener.onClick(item.gameObject);
				// 削除
				m_tutorial.m_arrow.gameObject.SetActive(false);
				m_tutorial.m_focus.gameObject.SetActive(false);
				// Touch stays locked and the highlight stays hidden until WaitCameraMove sees the
				// 0.2 s timer expire.
				m_proc.Func = WaitCameraMove;
				return;
			};
			// フォーカス
			m_tutorial.m_arrow.gameObject.SetActive(true);
			m_tutorial.m_focus.gameObject.SetActive(true);
			m_tutorial.m_arrow.SetTarget(sprite, UIAnchor.Side.Top, Vector3.zero);
			m_tutorial.m_focus.SetTarget(item.gameObject, (int)(bounds.size.x * 2.5f), (int)(bounds.size.y * 2.5f), Vector3.zero, on_click);
			m_proc.Func = null;
		}

		/// <summary>
		/// ゴールド資源艦の戦艦ボタンをさがす.
		/// </summary>
		/// <returns>ゴールド資源艦の戦艦ボタン.</returns>
		SelectTabItemPart GetGoldShipButton()
		{
			// リストを回す
			SelectTabMenuListItem[] list = SelectTabMenu.s_select_tab_menu.m_list.m_items.ToArray();
			// Returns the first item whose personal id is in UserDataManager.Ships and whose ship
			// table entry is RESOURCE_GOLD. Items missing from Ships are skipped, and null is
			// returned when nothing matches.
			foreach (SelectTabMenuListItem icon in list)
			{
				if (UserDataManager.Ships.ContainsKey(icon.ItemData.personal_id))
				{
					SvShipAllData ship = UserDataManager.Ships[icon.ItemData.personal_id];
					ClShipData cl_ship_data = DataTableManager.GetData<ClShipData>(ship.ship_id);
					// 艦種ゴールド資源艦か
					if (cl_ship_data.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD)
					{
						return icon.icon;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// カメラ移動待ち.
		/// </summary>
		void WaitCameraMove()
		{
			// 艦隊を編成が出現するまでの時間が経っていなかったら何もしない.
			if (m_tutorial.m_timer.IsReached == false)
			{
				return;
			}
			m_proc.FuncExec = TapConfirm;
		}

		/// <summary>
		/// OKをタップ.
		/// </summary>
		void TapConfirm()
		{
			// Releases the touch lock taken in TapGoldShip's callback before showing the final
			// highlight.
			UIManager.UnlockTouch();
			GameObject btn = m_tutorial.m_sim_main.GetSimUI.m_fleet_set_ui.m_upgrade_button.gameObject;
			UISprite sprite = btn.GetComponentInChildren<UISprite>();
			Bounds bounds = sprite.CalculateBounds();
			System.Action<GameObject> on_click = (obj) =>
			{
				// ボタン操作
				UIEventListener.Get(btn).onClick(btn);
				// 削除
				GameObject.Destroy(m_tutorial.m_arrow.gameObject);
				GameObject.Destroy(m_tutorial.m_focus.gameObject);
				// Unlike the earlier steps, which only hide the highlight, this one destroys it
				// because the command ends here.
				m_done = true;
				return;
			};

			// Each object is either recreated or shown again, since earlier steps may have left it
			// hidden.
			if (m_tutorial.m_arrow == null)
			{
				m_tutorial.m_arrow = PointingArrow.Create();
			}
			else
			{
				m_tutorial.m_arrow.gameObject.SetActive(true);
			}
			if (m_tutorial.m_focus == null)
			{
				m_tutorial.m_focus = FocusCircle.Create();
			}
			else
			{
				m_tutorial.m_focus.gameObject.SetActive(true);
			}
			// フォーカス
			m_tutorial.m_arrow.SetTarget(sprite, UIAnchor.Side.Top, Vector3.zero);
			m_tutorial.m_focus.SetTarget(btn, (int)(bounds.size.x * 2), (int)(bounds.size.y * 2), Vector3.zero, on_click);
			m_proc.Func = null;
		}
	}

	SimMain m_sim_main;
	/// <summary>
	/// Shared by every helper step; it is hidden between steps and destroyed in TapConfirm.
	/// </summary>
	FocusCircle m_focus;
	PointingArrow m_arrow;
	Drama.TimeCounter m_timer;	// 艦隊を編成ウィンドウが開くまでの時間
	/// <summary>
	/// The active helper; it is null before command m112 and again after the helper reports done.
	/// </summary>
	TutorialSimResourceShip1Base m_current;
	MapMain m_map_main;
}
