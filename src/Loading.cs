/*
 * Fades a background texture and its widgets toward a target colour, with all fade state kept in
 * statics. Start enables the collider and runs a coroutine that waits out the delay, then either
 * applies the colour at once or sets up a linear fade that Update advances each frame. When either
 * path finishes, the done delegate runs.
 */
using UnityEngine;
using System.Collections;

public class Loading : SingletonBase<Loading> {
	public UITexture m_bg;
	public BoxCollider m_Collider;
	public UIWidget[] m_widgets;
	private static Color m_StartColor = Color.clear;
	private static Color m_DestColor = Color.clear;
	/// <summary>
	/// Colour change per second: a fade from alpha 0 to 1 over 2 s gives 0.5 per second, so alpha
	/// is 0.5 after 1 s.
	/// </summary>
	private static Color m_DeltaColor = Color.clear;
	private static bool m_End = true;
	private static float m_Timer = 0;
	private static float m_FadeTime = 0;
	private static System.Action m_DoneDelegate = null;
	private static bool m_FadeStart = false;

	private static bool m_Pause = false;	// フェードの一時停止フラグ

	/// <summary>
	/// False while a fade is waiting out its delay (m_FadeStart) or is still running (m_End false).
	/// </summary>
	public static bool IsDone {
		get { return (m_End && !m_FadeStart); }
	}

	void Update() {
		if (m_End) return;
		if (m_Pause) return;

		m_Timer += Time.deltaTime;

		// Snaps to the exact target on the final frame, because the timer usually overshoots the
		// fade time. The delegate is not cleared, so it runs again after later fades.
		if( m_Timer >= m_FadeTime ) {
			SetColor(m_DestColor);
			m_End = true;
			if( m_DoneDelegate != null ) m_DoneDelegate();
		}
		else {
			SetColor(m_StartColor + m_DeltaColor*m_Timer);
		}
	}

	public static void SetColor(Color color) {
		Instance.m_bg.color = color;
		foreach (UIWidget widget in Instance.m_widgets) {
			widget.color = color;
		}

		// Near-transparent colours hide everything and turn off the collider, so a faded-out
		// overlay no longer blocks input.
		if( Instance.m_bg.color.a <= 0.01f ) {
			Instance.m_bg.enabled = false;
			Instance.m_Collider.enabled = false;
			foreach (UIWidget widget in Instance.m_widgets) {
				widget.gameObject.SetActive(false);
			}
		}
		else {
			Instance.m_bg.enabled = true;
			Instance.m_Collider.enabled = true;
			foreach (UIWidget widget in Instance.m_widgets) {
				widget.gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// フェードを開始する。
	/// <param name="destColor">フェード先の色</param>
	/// <param name="time">フェード時間</param>
	/// <param name="delay">フェードを開始するまでの遅延時間</param>
	/// </summary>
	public static void Start(Color destColor, float time=1.0f, float delay=0.0f) {
		if (Instance == null)
			return;
		Instance.m_Collider.enabled = true;
		Instance._Start(destColor, time, delay);
	}

	public static Color GetColor() {
		return Instance.m_bg.color;
	}

	public static float GetAlpha() {
		return Instance.m_bg.color.a;
	}

	public static void Pause() {
		m_Pause = true;
	}

	public static void Restart() {
		m_Pause = false;
	}

	public static void SetDoneDelegate(System.Action dlgt) {
		m_DoneDelegate = dlgt;
	}

	public static void AddDoneDelegate( System.Action dlgt ) {
		m_DoneDelegate += dlgt;
	}

	public static void RemoveDoneDelegate(System.Action dlgt) {
		m_DoneDelegate -= dlgt;
	}

	protected override void OnSingletonAwake() {
		
	}
	
	protected override void OnSingletonDestroy() {
	}

	private void _Start(Color destColor, float time, float delay) {
		m_FadeStart = true;
		m_Pause = false;
		
		StartCoroutine(__Start(destColor, time, delay));
	}

	private static IEnumerator __Start(Color destColor, float time, float delay) {
		yield return new WaitForSeconds( delay );

		m_DestColor = destColor;
		// 時間の指定がない場合は即座にフェード色に設定する。
		if( time <= 0.0f ) {
			SetColor(destColor);
			m_End = true;
		}
		else {
			// Starting from the current colour lets a new fade take over mid-fade without a
			// visible jump.
			m_StartColor = Instance.m_bg.color;
			m_DestColor = destColor;
			m_DeltaColor = (m_DestColor-m_StartColor)/time;
			m_Timer = 0;
			m_FadeTime = time;
			m_End = false;
		}
		m_FadeStart = false;
		if( time <= 0.0f && m_DoneDelegate != null ) m_DoneDelegate();
	}
}
