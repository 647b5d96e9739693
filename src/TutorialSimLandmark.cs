/*
 * Runs a landmark tutorial phase whose only recognised command creates a TutorialLandmark_1
 * helper. The helper finds the market building, moves the camera to it, and guides a tap on the
 * building and then on its info button. The phase keeps the helper in m_current, updates it before
 * the base class each frame, and drops it once it reports done. Inside the helper a Procedure
 * chains TapMarket, which searches and starts the camera move, to WaitMoveCamera, which arms the
 * building tap after a timer, and then to TapInfo, whose tap sets m_done.
 */
using UnityEngine;
using System;
///////////////////////////////////////////////////////////////////////
/// <summary>
/// SIMチュートリアル：ランドマーク.
/// </summary>
public class TutorialSimLandmark : TutorialPhaseSequenceBase
{
	/// <summary>
	/// シーンのパスを返します.
	/// </summary>
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/sim_08"; }
	}

	/// <summary>
	/// フラグ番号を返します.
	/// </summary>
	public override int PhaseNumber { get { return 12; } }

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
		switch (param)
		{
			case "s105": // ビルド情報を触る
				m_current = new TutorialLandmark_1();
				break;
			default:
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
		// With no active helper (no command yet, an unknown id, or a finished helper), the command
		// reports not done.
		if (m_current == null)
		{
			return false;
		}
		bool is_done = m_current.IsTutorialCommandDone();
		if (is_done)
		{
			// Cleared once done, so later polls return false until a new command creates another
			// helper.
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

	TutorialLandmark_1 m_current;
}
// 市場の情報を見る.
public class TutorialLandmark_1
{
	/// <summary>
	/// Landmark id compared against each building's user landmark entry to pick out the market.
	/// </summary>
	public const int MARKET_ID = 11;
	public TutorialLandmark_1()
	{
		m_sim_main = SimMain.GetSimMain();
		m_proc.Func = TapMarket;
		// The circle is created up front so that TapMarket can target it, and DestroyFocusArrow
		// can remove it even when no market is found.
		m_focus = FocusCircle.Create();
	}

	public bool IsTutorialCommandDone()
	{
		return m_done;
	}

	public void Update()
	{
		m_proc.Execute();
	}

	// 市場をタップ.
	void TapMarket()
	{
		// 市場をさがす
		m_market = null;
		// Takes the first building whose landmark user id exists in UserDataManager.Landmarks with
		// a landmark_id of MARKET_ID. Null entries and ids missing from the dictionary are
		// skipped.
		foreach (SimBuilding building in SimBuildingManager.m_sim_building)
		{
			if (building != null && UserDataManager.Landmarks.ContainsKey(building.m_landmark_user_id))
			{
				if (UserDataManager.Landmarks[building.m_landmark_user_id].landmark_id == MARKET_ID)
				{
					m_market = building;
					break;
				}
			}
		}
		// 市場が出現していないならチュートリアルを終了する.
		if (m_market == null)
		{
			// With no market, the command finishes at once and the circle is removed, so the
			// tutorial does not wait for a tap.
			m_proc.Func = null;
			m_done = true;
			DestroyFocusArrow();
			return;
		}
		// カメラ移動
		System.Action<GameObject> on_click = (go) =>
		{
			// The circle's callback goes through on_tap, which stays null until WaitMoveCamera
			// sets it, so taps during the camera move do nothing.
			if (on_tap != null)
			{
				on_tap(go);
			}
		};
		m_focus.SetTarget_3D(m_market.gameObject, 300, 300, Vector3.up * 10, 300, 300, on_click);
		const float MOVE_TIME = 0.2f;
		m_sim_main.GetCamera.MoveHorizontal(m_market.transform.position, m_sim_main.GetCamera.transform.rotation, m_sim_main.GetCamera.transform.GetComponent<Camera>().orthographicSize, MOVE_TIME, UITweener.Method.EaseInOut);
		// The timer lasts the same MOVE_TIME as the camera move, so WaitMoveCamera acts only once
		// the move has ended.
		timer = new Drama.TimeCounter(MOVE_TIME, true);
		m_proc.Func = WaitMoveCamera;
	}

	// カメラ移動待ち.
	void WaitMoveCamera()
	{
		if (timer.IsReached == false)
		{
			return;
		}
		// 建物をタップする。
		System.Action<GameObject> on_click = (obj) =>
		{
			// Tapping the market opens its building UI, and TapInfo is queued to look for the info
			// button in that UI.
			m_market.OnTapEvent();
			m_proc.Func = TapInfo;
		};
		on_tap = on_click;
		m_arrow = PointingArrow.Create();
		m_arrow.SetTarget(m_focus.circle, UIAnchor.Side.Top, Vector3.down * 40);
		m_proc.Func = null;
	}

	// 情報をタップ.
	void TapInfo()
	{
		// 情報ボタンをさがす
		GameObject btn = m_sim_main.GetSimUI.m_building_set_ui.InfoButton1;
		UISprite sprite = btn.GetComponentInChildren<UISprite>();
		// If InfoButton1 has no child sprite, InfoButton2 is used instead.
		if (sprite == null)
		{
			btn = m_sim_main.GetSimUI.m_building_set_ui.InfoButton2;
			sprite = btn.GetComponentInChildren<UISprite>();
		}
		// フォーカスセット
		System.Action<GameObject> on_click = (obj) =>
		{
			// ボタン操作
			UIEventListener.Get(btn).onClick(btn);
			// 削除
			DestroyFocusArrow();
			m_done = true;
			return;
		};
		// Both focus dimensions use the sprite width, so the area is square; a width of 60 gives
		// 120 by 120.
		m_focus.SetTarget(btn, sprite.width * 2, sprite.width * 2, Vector3.zero, on_click);
		m_arrow.SetTarget(sprite, UIAnchor.Side.Top, Vector3.zero);
		m_proc.Func = null;
	}

	/// <summary>
	/// フォーカスサークル＆矢印破棄
	/// </summary>
	void DestroyFocusArrow()
	{
		if (m_focus != null)
		{
			GameObject.Destroy(m_focus.gameObject);
		}
		if (m_arrow != null)
		{
			GameObject.Destroy(m_arrow.gameObject);
		}
	}

	bool m_done;
	SimMain m_sim_main;
	FocusCircle m_focus;
	PointingArrow m_arrow;
	SimBuilding m_market;
	Drama.TimeCounter timer;
	System.Action<GameObject> on_tap; // 建物をタップするイベント
	Procedure m_proc = new Procedure();
}
