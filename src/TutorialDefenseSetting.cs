/*
 * Ingame tutorial phase 15 for the sim_11 drama, guiding the player through setting up defense.
 * Command s106 leads to the PvP button and then to the defense button. Command s107 leads through
 * auto-select, its confirm dialog, the start button and an optional not-full dialog. Each step is
 * stored in m_proc, which Update executes. A step places a FocusCircle and a PointingArrow on a
 * real button, and the circle's tap forwards the click to that button and hands m_proc the next
 * step through FuncExec. The last tap sets m_done, which IsTutorialCommandDone reports.
 */
using System;
using UnityEngine;

public class TutorialDefenseSetting : TutorialPhaseSequenceBase {
	protected override string DramaFilePath { get { return "Tutorial/ingame/sim_11"; } }
	public override int PhaseNumber { get { return 15; } }
	public override TutorialType TutorialType { get { return TutorialType.Ingame; } }

	private SimMain m_sim_main;
	private FocusCircle m_circle;
	private PointingArrow m_arrow;

    private Procedure m_proc = new Procedure();
	/// <summary>
	/// Cleared by each new command and set only by the final step of a chain.
	/// </summary>
	private bool m_done = false;

	protected override void OnTutorialCommand(string param) {
		m_done = false;
		switch(param) {
			case "s106":
				m_proc.Func = TapPvp;
				break;

			case "s107":
				m_proc.Func = TapOmakase;
				break;
			
			default:
				TutorialCommandWarning(param);
				break;
		}
	}

	protected override bool IsTutorialCommandDone() {
		return m_done;
	}

	public override void Update() {
		base.Update();
		m_proc.Execute();
	}

	private void TapPvp() {
		GameObject sim_object = SceneManager.GetSceneObject("sim");
		if (sim_object == null) {
			return;
		}
		m_sim_main = sim_object.GetComponent<SimMain>();

		// In the SimUI2 layout the PvP button sits inside the multi button's right menu. The first
		// circle therefore targets the menu's right button, and TapMulti opens the menu.
		if (SimUI.IsEnableSimUI2) {
			CreateFocusArrow();

			GameObject battle_button = MultiButtonManager.Instance.GetRightButton().Button.gameObject;
			var battle_button_sp = MultiButtonManager.Instance.GetRightButton().Icon;
			Bounds bounds = battle_button_sp.CalculateBounds();
			// The circle is twice the sprite bounds; bounds of 80 x 40 give a 160 x 80 circle.
			m_circle.SetTarget(battle_button, (int)(bounds.size.x * 2), (int)(bounds.size.y * 2), Vector3.zero, TapMulti);
			m_arrow.SetTarget(battle_button_sp, UIAnchor.Side.Top, Vector3.zero);

			m_proc.Func = null;
		}
		else {
			GameObject simObject = SceneManager.GetSceneObject("sim");
			if (simObject == null) {
				return;
			}

			m_sim_main = SceneManager.GetSceneObject("sim").GetComponent<SimMain>();
			m_circle = FocusCircle.Create();
			m_arrow = PointingArrow.Create();

			GameObject pvp_button = m_sim_main.GetSimUI.m_sim_main_ui.PvPButton;
			var battle_button_sp = pvp_button.GetComponent<UISprite>();
			Bounds bounds = battle_button_sp.CalculateBounds();
			// Forwards the tap to the real PvP button's click handler, then queues WaitPvPSelect.
			Action<GameObject> tap_responce = (GameObject obj) => {
				UIEventListener.Get(pvp_button).onClick(pvp_button);
				m_proc.FuncExec = WaitPvPSelect;
				
			};
			m_circle.SetTarget(pvp_button, (int)(bounds.size.x * 2), (int)(bounds.size.y * 2), Vector3.zero, tap_responce);
			m_arrow.SetTarget(battle_button_sp, UIAnchor.Side.Bottom, Vector3.zero);
			m_proc.Func = null;
		}
	}

	/// <summary>
	/// Removes the current overlays, forces the right menu open, and only in its completion
	/// callback puts new overlays on the PvP button.
	/// </summary>
	private void TapMulti(GameObject go) {
		DestroyFocusArrow();
		MultiButtonManager.Instance.ForceOpenRight(() => {
			CreateFocusArrow();

			GameObject pvp_button = m_sim_main.GetSimUI.m_sim_main_ui.PvPButton;
			var sp = pvp_button.GetComponent<UISprite>();
			Bounds bounds = sp.CalculateBounds();
			Action<GameObject> tap_responce = (GameObject obj) => {
				UIEventListener.Get(pvp_button).onClick(pvp_button);
				m_proc.FuncExec = WaitPvPSelect;
			};
			m_circle.SetTarget(pvp_button, (int)(bounds.size.x * 2), (int)(bounds.size.y * 2), Vector3.zero, tap_responce);
			m_arrow.SetTarget(sp, UIAnchor.Side.Top, Vector3.zero);
			m_proc.Func = null;
		});
	}

	private void CreateFocusArrow() {
		m_circle = FocusCircle.Create();
		m_arrow = PointingArrow.Create();
	}

	private void DestroyFocusArrow() {
		if (m_circle != null) {
			UnityEngine.Object.Destroy(m_circle.gameObject);
		}
		if (m_arrow != null) {
			UnityEngine.Object.Destroy(m_arrow.gameObject);
		}
	}

	/// <summary>
	/// Returns without acting until the PvP battle select window exists, then targets its defense
	/// button. Tapping it ends the command.
	/// </summary>
	private void WaitPvPSelect() {
		if (PvPBattleSelectWindow.Instance != null) {
			GameObject btn = PvPBattleSelectWindow.Instance.PvPMenu.m_defense_button.gameObject;
			UISprite sp = btn.GetComponentInChildren<UISprite>();

			Action<GameObject> tap_responce = (GameObject obj) => {
				UIEventListener.Get(btn).onClick(btn);
				UnityEngine.Object.Destroy(m_arrow.gameObject);
				UnityEngine.Object.Destroy(m_circle.gameObject);
				m_done = true;
			};
			// Uses the sprite's width and height here, not its bounds.
			m_circle.SetTarget(btn, sp.width * 2, sp.height * 2, Vector3.zero, tap_responce);
			m_arrow.SetTarget(sp, UIAnchor.Side.Top, Vector3.zero);
			m_proc.Func = null;
		}
	}

	/// <summary>
	/// Targets the sortie window's auto-select button, then queues TapOmakaseYes.
	/// </summary>
	private void TapOmakase() {
		m_circle = FocusCircle.Create();
		m_arrow = PointingArrow.Create();

		GameObject btn = SortieSelectWindow.GetAutoSelectButton();
		UISprite sp = btn.GetComponentInChildren<UISprite>();

		Action<GameObject> tap_responce = (GameObject obj) => {
			UIEventListener.Get(btn).onClick(btn);
			UnityEngine.Object.Destroy(m_arrow.gameObject);
			UnityEngine.Object.Destroy(m_circle.gameObject);
			m_proc.FuncExec = TapOmakaseYes;
		};
		m_circle.SetTarget(btn, sp.width * 2, sp.height * 2, Vector3.zero, tap_responce);
		m_arrow.SetTarget(sp, UIAnchor.Side.Bottom, Vector3.zero);
		m_proc.Func = null;
	}

	/// <summary>
	/// Returns without acting until the auto-select dialog exists, then targets its accept button
	/// and queues TapSet.
	/// </summary>
	private void TapOmakaseYes() {
		DialogBase dialog_base = SortieSelectWindow.GetAutoSelectDialog();
		if (dialog_base == null) {
			return;
		}

		m_circle = FocusCircle.Create();
		m_arrow = PointingArrow.Create();

		GameObject btn = dialog_base.m_noYes.m_button_accept.gameObject;
		UISprite sp = btn.GetComponentInChildren<UISprite>();

		Action<GameObject> tap_responce = (GameObject obj) => {
			UIEventListener.Get(btn).onClick(btn);
			UnityEngine.Object.Destroy(m_arrow.gameObject);
			UnityEngine.Object.Destroy(m_circle.gameObject);
			m_proc.FuncExec = TapSet;
		};
		m_circle.SetTarget(btn, sp.width * 2, sp.height * 2, Vector3.zero, tap_responce);
		// The arrow points at the circle itself rather than at the sprite.
		m_arrow.SetTarget(m_circle.circle.gameObject, Vector3.zero);
		m_proc.Func = null;
	}

	/// <summary>
	/// Targets the sortie start button, then queues CheckConfirm.
	/// </summary>
	private void TapSet() {
		m_circle = FocusCircle.Create();
		m_arrow = PointingArrow.Create();

		GameObject btn = SortieSelectWindow.Instance.m_start_button.gameObject;
		UISprite sp = btn.GetComponentInChildren<UISprite>();

		Action<GameObject> tap_responce = (GameObject obj) => {
			UIEventListener.Get(btn).onClick(btn);
			UnityEngine.Object.Destroy(m_arrow.gameObject);
			UnityEngine.Object.Destroy(m_circle.gameObject);
			m_proc.FuncExec = CheckConfirm;
		};
		m_circle.SetTarget(btn, sp.width * 2, sp.height * 2, Vector3.zero, tap_responce);
		m_arrow.SetTarget(m_circle.circle.gameObject, Vector3.zero);
		m_proc.Func = null;
	}

	/// <summary>
	/// With no not-full dialog the command finishes at once. Otherwise it highlights the dialog's
	/// accept button and finishes on that tap.
	/// </summary>
	private void CheckConfirm() {
		DialogBase dialog_base = SortieSelectWindow.GetNotFullDialog();
		if (dialog_base == null) {
			m_proc.Func = null;
			m_done = true;
			return;
		}

		m_circle = FocusCircle.Create();
		m_arrow = PointingArrow.Create();

		GameObject btn = dialog_base.m_noYes.m_button_accept.gameObject;
		UISprite sp = btn.GetComponentInChildren<UISprite>();

		Action<GameObject> tap_responce = (GameObject obj) => {
			UIEventListener.Get(btn).onClick(btn);
			UnityEngine.Object.Destroy(m_arrow.gameObject);
			UnityEngine.Object.Destroy(m_circle.gameObject);
			m_done = true;
		};
		m_circle.SetTarget(btn, sp.width * 2, sp.height * 2, Vector3.zero, tap_responce);
		m_arrow.SetTarget(m_circle.circle.gameObject, Vector3.zero);
		m_proc.Func = null;
	}
}
