/*
 * Runs the ship-introduction tutorial phase on the sim screen. Command s107 pans the camera to the
 * selected ship and points a focus circle and arrow at the ship design drawing. Command s108
 * removes those helpers. Both commands report done as soon as they are built. Any other command
 * only raises a warning. Update and IsTutorialCommandDone tick and clear the active command in the
 * same way as the other phases.
 */
using UnityEngine;
using ConnectEngine;		// Drama

/** 船紹介 */
public class TutorialSimShipDesignDrawing : TutorialPhaseSequenceBase {
	#region コマンドクラス
	//--------------------------------------------
	/** チュートリアルコマンドクラス基底 */
	private abstract class TutorialSimShipDesignDrawingBase
	{
		protected bool m_done = false;
		protected TutorialSimShipDesignDrawing	m_tutorial;
		protected Procedure	m_proc = new Procedure();

		protected TutorialSimShipDesignDrawingBase(TutorialSimShipDesignDrawing tutorial)
		{
			m_tutorial = tutorial;
		}
		public bool IsTutorialCommandDone() { return m_done; }

		public void Update() { m_proc.Execute(); }

		/** 偽通信 */
		public virtual bool DummyCommunication(System.Type type, System.Action<bool, ServerWebResponse> callback) { return false; }
	}
	private TutorialSimShipDesignDrawingBase	m_current = null;
	/** フロー10.1.船紹介――日本語：こちらは、戦闘時のアイコンです。（左図へタップ） */
	private class TutorialSimShipDesignDrawing1 : TutorialSimShipDesignDrawingBase
	{
		public TutorialSimShipDesignDrawing1(TutorialSimShipDesignDrawing tutorial) : base(tutorial)
		{
			// Both helpers stay on screen after this command finishes; the s108 command destroys
			// them.
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			//  移動させる位置と回転、視野角
			Vector3 movePos = tutorial.m_sim_main.GetFleetSetManager.m_selected_sim_ship.transform.position;
			Quaternion moveRot = tutorial.m_sim_main.GetCamera.transform.rotation;

			var move_target = tutorial.m_sim_main.GetCamera.GetComponent<Camera>();
			float moveSize = move_target.orthographicSize;
			float moveTime = 0.2f;      // 移動時間
			tutorial.m_sim_main.GetCamera.MoveHorizontal(movePos, moveRot, moveSize, moveTime, UITweener.Method.EaseInOut);

			var gameObj = m_tutorial.m_sim_main.GetSimUI.m_fleet_set_ui.ShipDesignDrawing;
			var sprite = gameObj.GetComponent<UISprite>();
			Bounds	size = sprite.CalculateBounds();
			m_tutorial.m_arrow.SetTarget(sprite, UIAnchor.Side.Top, Vector3.zero);
			// No tap callback is given and the command is marked done right away, so the drama
			// advances while the highlight stays visible.
			m_tutorial.m_focus.SetTarget(gameObj, (int)(size.size.x * 2), (int)(size.size.y * 2), Vector3.zero, null);
			m_done = true;		// 後処理を入れてない
		}
	}
	/** フロー11.2.船紹介――日本語：船の説明（船情報はスキップ） */
	private class TutorialSimShipDesignDrawing2 : TutorialSimShipDesignDrawingBase
	{
		public TutorialSimShipDesignDrawing2(TutorialSimShipDesignDrawing tutorial) : base(tutorial)
		{
			// Relies on s107 having run first, because these fields are assigned only there.
			Object.Destroy(m_tutorial.m_focus.gameObject);
			Object.Destroy(m_tutorial.m_arrow.gameObject);
			m_done = true;		// 一度しか来ない
		}
	}
	#endregion

	/** ドラマファイル名 */
	protected override string DramaFilePath { get { return "Tutorial/ingame/sim_12"; } }
	/** フェーズ番号 */
	public override int PhaseNumber { get { return (int)TutorialIngameDef.SIM_ShipDesignDrawing; } }
	/** チュートリアルタイプ */
	public override TutorialType TutorialType { get { return TutorialType.Ingame; } }

	/** チュートリアルコマンド */
	protected override void OnTutorialCommand(string param)
	{
		switch (param)
		{
		case TutorialCommand.s107:
			// Set before the command is constructed, since its constructor reads m_sim_main.
			m_sim_main = SimMain.GetSimMain();
			m_current = new TutorialSimShipDesignDrawing1(this);
			break;
		case TutorialCommand.s108:
			m_current = new TutorialSimShipDesignDrawing2(this);
			break;
		default:
			// Unknown commands are reported and leave m_current unchanged.
			TutorialCommandWarning(param);
			break;
		}
	}
	/** チュートリアルコマンド完了チェック */
	protected override bool IsTutorialCommandDone()
	{
		if (m_current == null)
			return false;

		// A finished command is cleared, so a later call returns false until a new command
		// arrives.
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
		base.Update();
	}

	MapMain		m_map_main = null;
	SimMain		m_sim_main = null;
	FocusCircle	m_focus = null;
	PointingArrow	m_arrow = null;
}
