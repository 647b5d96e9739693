/*
 * Runs one tutorial phase on the sim screen that walks the player from the gold-resource ship to
 * its upgrade confirmation. The drama script sends commands m113 and m114 to OnTutorialCommand,
 * which stores a command object in m_current. Update ticks that object every frame, and
 * IsTutorialCommandDone polls it and drops it once it reports done. The first command pans the
 * camera to the ship and then moves a shared focus circle and arrow across three tap targets, each
 * tap starting the next step. The second command finishes at once.
 */
using UnityEngine;
using ConnectEngine;

/** フロー4.11.4.	自軍：資源批	タップしてレベルアップボタンをタップ **/
public class TutorialSimResourceShip2 : TutorialPhaseSequenceBase {
	#region コマンドクラス
	//--------------------------------------------
	/** チュートリアルコマンドクラス基底 */
	private abstract class TutorialSimResourceShip2Base
	{
		/// <summary>
		/// Set true only by the last step of a command; the owner polls it and then discards the
		/// command.
		/// </summary>
		protected bool m_done = false;
		protected TutorialSimResourceShip2	m_tutorial;
		/// <summary>
		/// Holds the current step function, which the owner's Update runs once per frame through
		/// Update below.
		/// </summary>
		protected Procedure	m_proc = new Procedure();

		protected TutorialSimResourceShip2Base(TutorialSimResourceShip2 tutorial)
		{
			m_tutorial = tutorial;
		}
		public bool IsTutorialCommandDone() { return m_done; }

		public void Update() { m_proc.Execute(); }

		/** 偽通信 */
		public virtual bool DummyCommunication(System.Type type, System.Action<bool, ServerWebResponse> callback) { return false; }
	}
	private	TutorialSimResourceShip2Base	m_current = null;
	/** フロー4.11.4.	自軍：資源批	タップしてレベルアップボタンをタップ */
	private class TutorialSimResourceShip2_1 : TutorialSimResourceShip2Base
	{
		/// <summary>
		/// Counts the camera pan so the focus is placed only after the camera has arrived.
		/// </summary>
		private Drama.TimeCounter	timer = null;
		private SimShip	gold_ship = null;
		public TutorialSimResourceShip2_1(TutorialSimResourceShip2 tutorial) : base(tutorial)
		{
			m_proc.Func = TapShip;
		}
		void TapShip()
		{
			// Takes the first ship in the fleet list whose type is RESOURCE_GOLD; the loop stops
			// at the first match.
			SimShip[] ships = m_tutorial.m_sim_main.GetFleetSetManager.m_ship_list.ToArray();
			foreach (var ship in ships)
			{
				if (ship.m_ship_data.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD)
				{
					gold_ship = ship;
					break;
				}
			}
			// The same 0.1 second value drives both the camera tween and the timer, so the wait
			// ends when the pan does.
			float	move_time = 0.1f;
			// Only the position changes; the camera's current rotation and orthographic size are
			// passed back unchanged.
			m_tutorial.m_sim_main.GetCamera.MoveHorizontal(gold_ship.gameObject.transform.position, m_tutorial.m_sim_main.GetCamera.transform.localRotation, m_tutorial.m_sim_main.GetCamera.GetComponent<Camera>().orthographicSize, move_time, UITweener.Method.EaseInOut);
			timer = new Drama.TimeCounter(move_time, true);
			m_proc.Func = WaitCameraMove;
		}
		void WaitCameraMove()
		{
			// Returns every frame until the timer reaches move_time.
			if (!timer.IsReached)
				return;
			// Runs when the player taps the focus: it passes the tap on to the ship's own handler
			// and chains to TapUpgrade.
			System.Action<GameObject>	action = (obj) =>
			{
				gold_ship.OnTapEvent();
				m_proc.Func = TapUpgrade;
			};
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
			// Focus is 300 by 300, raised 10 units above the ship.
			m_tutorial.m_focus.SetTarget_3D(gold_ship.gameObject, 300, 300, Vector3.up * 10, 300, 300, action);
			m_tutorial.m_arrow.SetTarget(m_tutorial.m_focus.circle, UIAnchor.Side.Top, Vector3.down * 40);
			// Clears the step so this setup runs only once; only the tap callback sets the next
			// step.
			m_proc.Func = null;
		}
		void TapUpgrade()
		{
			GameObject	upgrade_button = m_tutorial.m_sim_main.GetSimUI.m_fleet_set_ui.m_upgrade_button.gameObject;
			UISprite	upgrade_sprite = upgrade_button.GetComponentInChildren<UISprite>();
			// The focus is twice the sprite's bounds, so an 80 by 40 sprite gets a 160 by 80
			// focus.
			Bounds		size = upgrade_sprite.CalculateBounds();
			System.Action<GameObject>	action = (obj) =>
			{
				// Calls the button's registered onClick directly, so the real upgrade flow runs as
				// if tapped.
				UIEventListener.Get(upgrade_button).onClick(upgrade_button);
				m_proc.Func = TapOK;
			};
			// Retargets the arrow and focus created in WaitCameraMove instead of creating new
			// ones.
			m_tutorial.m_arrow.SetTarget(upgrade_sprite, UIAnchor.Side.Top, Vector3.zero);
			m_tutorial.m_focus.SetTarget(upgrade_button, (int)(size.size.x * 2), (int)(size.size.y * 2), Vector3.zero, action);
			m_proc.Func = null;
		}
		void TapOK()
		{
			// Expects the upgrade window that the previous step's click opened.
			var	wnd = ShipUpgradeInfoWindow.Instance;
			GameObject	ok_button = wnd.UpgradeButton;
			UISprite	ok_sprite = ok_button.GetComponentInChildren<UISprite>();
			Bounds		size = ok_sprite.CalculateBounds();
			System.Action<GameObject>	action = (obj) =>
			{
				UIEventListener.Get(ok_button).onClick(ok_button);
				// The last tap removes both helpers before marking the command done.
				Object.Destroy(m_tutorial.m_arrow.gameObject);
				Object.Destroy(m_tutorial.m_focus.gameObject);
				m_done = true;
			};
			m_tutorial.m_arrow.SetTarget(ok_sprite, UIAnchor.Side.Top, Vector3.zero);
			m_tutorial.m_focus.SetTarget(ok_button, (int)(size.size.x * 2), (int)(size.size.y * 2), Vector3.zero, action);
			m_proc.Func = null;
		}
	}
	/** フロー4.11.5.	キャンセル表示 */
	private class TutorialSimResourceShip2_2 : TutorialSimResourceShip2Base
	{
		public TutorialSimResourceShip2_2(TutorialSimResourceShip2 tutorial) : base(tutorial)
		{
			// Needs no UI, so it is done as soon as it is built.
			m_done = true;	// 何もしない
		}
	}
	#endregion

	/** ドラマファイル名 */
	protected override string DramaFilePath { get { return "Tutorial/ingame/map_22_sim_b"; } }
	/** フェーズ番号 */
	public override int PhaseNumber { get { return 38; } }
	/** チュートリアルタイプ */
	public override TutorialType TutorialType { get { return TutorialType.Ingame; } }

	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}
	/** チュートリアルコマンド */
	protected override void OnTutorialCommand(string param)
	{
		switch (param)
		{
		case TutorialCommand.m113:
			// Fetched here because the command's steps read m_sim_main; m114 does not refresh it.
			m_sim_main = SimMain.GetSimMain();
			m_current = new TutorialSimResourceShip2_1(this);
			break;
		case TutorialCommand.m114:
			m_current = new TutorialSimResourceShip2_2(this);
			break;
		}
	}
	/** チュートリアルコマンド完了チェック */
	protected override bool IsTutorialCommandDone()
	{
		// With no active command, the phase reports not done.
		if (m_current == null)
			return false;

		bool result = m_current.IsTutorialCommandDone();
		if (result)
			m_current = null;       // コマンドを終了させたので、破棄しておく
		return result;
	}
	/** 更新 */
	public override void Update()
	{
		if (m_current != null)
			m_current.Update();
		// The active command updates before the base phase logic.
		base.Update();
	}

	MapMain		m_map_main = null;
	SimMain		m_sim_main = null;
	/// <summary>
	/// Shared by the command steps: created in WaitCameraMove and destroyed by TapOK's callback.
	/// </summary>
	FocusCircle	m_focus = null;
	PointingArrow	m_arrow = null;
	Drama.TimeCounter	m_timer = null;
}
