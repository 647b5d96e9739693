/*
 * Drives an in-game tutorial phase that walks the player through preparing a battleship defense,
 * one highlighted button at a time, using a focus circle and a pointing arrow. OnTutorialCommand
 * maps each drama step id to a starting handler on m_proc and clears m_done. Update runs m_proc
 * every frame, and IsTutorialCommandDone reports m_done back to the base sequence. Each handler
 * creates the circle and arrow, targets one button and clears m_proc's step. Its tap callback
 * forwards the click to the real button, destroys the highlight, and then either sets m_done or
 * queues the next handler. The auto-select step alternates with the next-deck step, counted by
 * deck_count, before moving on to the start button and an optional dialog.
 */
using UnityEngine;
using System;
///////////////////////////////////////////////////////////////////////
/// <summary>
/// SIMチュートリアル：遷移:戦艦防衛 準備.
/// </summary>
public class TutorialSimGADefenseSetting : TutorialPhaseSequenceBase
{
	/// <summary>
	/// シーンのパスを返します.
	/// </summary>
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/sim_15"; }
	}

	/// <summary>
	/// フラグ番号を返します.
	/// </summary>
	public override int PhaseNumber { get { return 43; } }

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
		// Cleared before each command so that IsTutorialCommandDone stays false until the newly
		// chosen handler's callback, or CheckConfirm, sets it again.
		m_done = false;
		switch (param)
		{
			case "s001":
				m_proc.FuncExec = TapPvp;
				break;
			case "s002":
				m_proc.FuncExec = TapPvPSelect;
				break;
			case "s003":
				m_proc.FuncExec = TapOmakase;
				break;
			default:
				// Unknown ids are only passed to the base warning, and no handler is queued for
				// them.
				TutorialCommandWarning(param);
				break;
		}
	}

	/// <summary>
	/// チュートリアル命令が完了したかどうかを返します.
	/// </summary>
	/// <returns>現在のチュートリアル命令が完了した場合は true, それ以外の場合は false.</returns>
	protected override bool IsTutorialCommandDone()
	{
		return m_done;
	}

	/// <summary>
	/// 更新処理.
	/// </summary>
	public override void Update()
	{
		base.Update();
		// Runs whichever handler is queued on m_proc. Handlers clear that step once their
		// highlight is in place, so from then on only a tap callback advances the flow.
		m_proc.Execute();
	}

	/// <summary>
	/// 遠征アイコンをタップ.
	/// </summary>
	void TapPvp()
	{
		// There are two UI layouts. With SimUI2 the PvP button sits inside the right-side multi
		// button, which TapMulti must open first; otherwise the PvP button is highlighted
		// directly.
		if (SimUI.IsEnableSimUI2)
		{
			var sim_main_obj = SceneManager.GetSceneObject("sim");
			// If the sim scene object is not there yet, this returns without clearing m_proc's
			// step, so Update retries this handler on later frames.
			if (sim_main_obj == null)
			{
				return;
			}
			m_sim_main = SceneManager.GetSceneObject("sim").GetComponent<SimMain>();
			CreateFocusArrow();
			// フォーカスセット
			GameObject btn = MultiButtonManager.Instance.GetRightButton().Button.gameObject;
			UISprite sprite = MultiButtonManager.Instance.GetRightButton().Icon;
			Bounds bounds = sprite.CalculateBounds();
			// The focus area is twice the icon's bounds. Tapping it calls TapMulti, which expands
			// the menu, instead of finishing the command.
			m_circle.SetTarget(btn, (int)(bounds.size.x * 2), (int)(bounds.size.y * 2), Vector3.zero, TapMulti);
			m_arrow.SetTarget(sprite, UIAnchor.Side.Top, Vector3.zero);
			m_proc.Func = null;
		}
		else
		{
			if (SceneManager.GetSceneObject("sim") == null)
			{
				return;
			}
			m_sim_main = SceneManager.GetSceneObject("sim").GetComponent<SimMain>();
			m_circle = FocusCircle.Create();
			m_arrow = PointingArrow.Create();
			// フォーカスセット
			GameObject btn = m_sim_main.GetSimUI.m_sim_main_ui.PvPButton;
			UISprite sprite = btn.GetComponent<UISprite>();
			Bounds bounds = sprite.CalculateBounds();
			// Forwards the tap to the real PvP button's onClick, removes both highlight objects
			// and marks the command done.
			System.Action<GameObject> on_click = (obj) =>
				{
					// ボタン操作
					UIEventListener.Get(btn).onClick(btn);
					// 削除
					GameObject.Destroy(m_arrow.gameObject);
					GameObject.Destroy(m_circle.gameObject);
					m_done = true;
					return;
				};
			m_circle.SetTarget(btn, (int)(bounds.size.x * 2), (int)(bounds.size.y * 2), Vector3.zero, on_click);
			m_arrow.SetTarget(sprite, UIAnchor.Side.Bottom, Vector3.zero);
			m_proc.Func = null;
		}
	}

	/// <summary>
	/// マルチ出撃をタップ.
	/// </summary>
	void TapMulti(GameObject go)
	{
		// 削除
		DestroyFocusArrow();
		// マルチボタンを展開
		MultiButtonManager.Instance.ForceOpenRight(() =>
			{
				// Runs after the right multi button has finished opening. A fresh circle and arrow
				// are needed because the previous ones were destroyed just before ForceOpenRight.
				CreateFocusArrow();
				GameObject btn = m_sim_main.GetSimUI.m_sim_main_ui.PvPButton;
				UISprite sprite = btn.GetComponent<UISprite>();
				Bounds bounds = sprite.CalculateBounds();
				System.Action<GameObject> on_click = (obj) =>
					{
						// ボタン操作
						UIEventListener.Get(btn).onClick(btn);
						// 削除
						GameObject.Destroy(m_arrow.gameObject);
						GameObject.Destroy(m_circle.gameObject);
						m_done = true;
						return;
					};
				m_circle.SetTarget(btn, (int)(bounds.size.x * 2), (int)(bounds.size.y * 2), Vector3.zero, on_click);
				m_arrow.SetTarget(sprite, UIAnchor.Side.Top, Vector3.zero);
				m_proc.Func = null;
				return;
			}
		);
	}

	/// <summary>
	/// フォーカスサークル＆矢印作成
	/// </summary>
	void CreateFocusArrow()
	{
		m_circle = FocusCircle.Create();
		m_arrow = PointingArrow.Create();
	}

	/// <summary>
	/// フォーカスサークル＆矢印破棄
	/// </summary>
	void DestroyFocusArrow()
	{
		// The null checks let this run whether or not a highlight currently exists.
		if (m_circle != null)
		{
			GameObject.Destroy(m_circle.gameObject);
		}
		if (m_arrow != null)
		{
			GameObject.Destroy(m_arrow.gameObject);
		}
	}

	/// <summary>
	/// 戦艦防衛をタップ.
	/// </summary>
	void TapPvPSelect()
	{
		// If the battle select window is not open yet, the step stays queued and is retried on the
		// next Update.
		if (PvPBattleSelectWindow.Instance != null)
		{
			GameObject btn = PvPBattleSelectWindow.Instance.GAMenu.m_defense_button.gameObject;
			UISprite sprite = btn.GetComponentInChildren<UISprite>();
			m_circle = FocusCircle.Create();
			m_arrow = PointingArrow.Create();
			// フォーカスセット
			System.Action<GameObject> on_click = (obj) =>
				{
					// ボタン操作
					UIEventListener.Get(btn).onClick(btn);
					// 削除
					GameObject.Destroy(m_arrow.gameObject);
					GameObject.Destroy(m_circle.gameObject);
					m_done = true;
					return;
				};
			// The focus size is the sprite's width and height doubled; for example, a 100×40
			// sprite gives a 200×80 focus area.
			m_circle.SetTarget(btn, sprite.width * 2, sprite.height * 2, Vector3.zero, on_click);
			m_arrow.SetTarget(sprite, UIAnchor.Side.Top, Vector3.zero);
			m_proc.Func = null;
		}
	}

	/// <summary>
	/// おまかせをタップ.
	/// </summary>
	void TapOmakase()
	{
		m_circle = FocusCircle.Create();
		m_arrow = PointingArrow.Create();
		GameObject btn = SortieSelectWindow.GetAutoSelectButton();
		UISprite sprite = btn.GetComponentInChildren<UISprite>();
		System.Action<GameObject> on_click = (obj) =>
			{
				// ボタン操作
				UIEventListener.Get(btn).onClick(btn);
				// 削除
				GameObject.Destroy(m_arrow.gameObject);
				GameObject.Destroy(m_circle.gameObject);
				// デッキのカウント
				++deck_count;
				// deck_count starts at 0 and counts auto-select taps across the loop with
				// TapNextDeck. Taps one and two go to TapNextDeck, and the third (count 3) goes to
				// TapSet.
				if (deck_count >= 3)
				{
					m_proc.FuncExec = TapSet;
				}
				else
				{
					m_proc.FuncExec = TapNextDeck;
				}
				return;
			};
		m_circle.SetTarget(btn, sprite.width * 2, sprite.height * 2, Vector3.zero, on_click);
		m_arrow.SetTarget(sprite, UIAnchor.Side.Bottom, Vector3.zero);
		m_proc.Func = null;
	}

	/// <summary>
	/// 次のデッキをタップ.
	/// </summary>
	void TapNextDeck()
	{
		m_circle = FocusCircle.Create();
		m_arrow = PointingArrow.Create();
		GameObject btn = SortieDeckGA.Instance.m_ga_select_right.gameObject;
		UISprite sprite = btn.GetComponentInChildren<UISprite>();
		System.Action<GameObject> on_click = (obj) =>
			{
				// ボタン操作
				UIEventListener.Get(btn).onClick(btn);
				// 削除
				GameObject.Destroy(m_arrow.gameObject);
				GameObject.Destroy(m_circle.gameObject);
				// Returns to TapOmakase so the deck now shown is also auto-filled.
				m_proc.FuncExec = TapOmakase;
				return;
			};
		m_circle.SetTarget(btn, sprite.width * 2, sprite.height * 2, Vector3.zero, on_click);
		// The arrow is anchored to the focus circle's own object rather than to the button sprite.
		m_arrow.SetTarget(m_circle.circle.gameObject, Vector3.zero);
		m_proc.Func = null;
	}

	/// <summary>
	/// 決定をタップ.
	/// </summary>
	void TapSet()
	{
		m_circle = FocusCircle.Create();
		m_arrow = PointingArrow.Create();
		GameObject btn = SortieSelectWindow.Instance.m_start_button.gameObject;
		UISprite sprite = btn.GetComponentInChildren<UISprite>();
		System.Action<GameObject> on_click = (obj) =>
			{
				// ボタン操作
				UIEventListener.Get(btn).onClick(btn);
				// 削除
				GameObject.Destroy(m_arrow.gameObject);
				GameObject.Destroy(m_circle.gameObject);
				// After the start button is tapped, CheckConfirm checks whether a confirmation
				// dialog came up.
				m_proc.FuncExec = CheckConfirm;
				return;
			};
		m_circle.SetTarget(btn, sprite.width * 2, sprite.height * 2, Vector3.zero, on_click);
		m_arrow.SetTarget(m_circle.circle.gameObject, Vector3.zero);
		m_proc.Func = null;
	}

	/// <summary>
	/// 転入確認ダイアログが出現しているか調べる
	/// </summary>
	void CheckConfirm()
	{
		// 転入確認ダイアログが開くのを待つ
		DialogBase dialog = SortieSelectWindow.GetNotFullDialog();
		// When GetNotFullDialog returns null, the command ends at once with no further highlight.
		// Otherwise the dialog's accept button is highlighted, and tapping it ends the command.
		if (dialog == null)
		{
			m_proc.Func = null;
			m_done = true;
			return;
		}

		m_circle = FocusCircle.Create();
		m_arrow = PointingArrow.Create();
		GameObject btn = dialog.m_noYes.m_button_accept.gameObject;
		UISprite sprite = btn.GetComponentInChildren<UISprite>();
		System.Action<GameObject> on_click = (obj) =>
		{
			// ボタン操作
			UIEventListener.Get(btn).onClick(btn);
			// 削除
			GameObject.Destroy(m_arrow.gameObject);
			GameObject.Destroy(m_circle.gameObject);
			m_done = true;
			return;
		};
		m_circle.SetTarget(btn, sprite.width * 2, sprite.height * 2, Vector3.zero, on_click);
		m_arrow.SetTarget(m_circle.circle.gameObject, Vector3.zero);
		m_proc.Func = null;
	}

	SimMain m_sim_main;
	FocusCircle m_circle;
	PointingArrow m_arrow;
	/// <summary>
	/// Read by IsTutorialCommandDone. It is set true only in the tap callbacks and in
	/// CheckConfirm's no-dialog path.
	/// </summary>
	bool m_done;

	/// <summary>
	/// Holds the current step handler. OnTutorialCommand and the tap callbacks replace it, and
	/// Update runs it.
	/// </summary>
	Procedure m_proc = new Procedure();
	Drama.TimeCounter timer;
	int deck_count;	// デッキ開いたカウント
}
