using UnityEngine;
using System;

/// <summary>
/// UITimeKeeper.
/// </summary>
public class UITimeKeeper : BtlUIComponent {
	/// <summary>
	/// カウントダウン種別.
	/// </summary>
	public enum TimeCount {
		Finish,
		One,
		Two,
		Three,
		Four,
		Five,
		TenSec,
		ThirtySec,
		OneMinuit,
		Start,
	}

	/// <summary>
	/// 残り N 秒でカウントダウンを開始.
	/// </summary>
	public static int BATTLE_START_SEC = 9999;
	/// <summary>
	/// カウントダウンを表示する秒.
	/// </summary>
	public static float DRAW_TIME = 1.0f;

	/// <summary>
	/// カウントダウン情報.
	/// </summary>
	[System.Serializable]
	public class SprDef {
		public int secondsAt;
		public int no;
		public bool[] draw_flag;
	}
	/// <summary>
	/// 描画オブジェクトの種類.
	/// </summary>
	public enum TIME_DRAW_OBJ {
		CENTER = 0,
		LEFT,
		RIGHT,
		FINISH,
		MAX,
	}

	public enum TIME_MODE {
		WAIT = 0,
		BATTLE_WAIT,
		BATTLE,
	}

	/// <summary>
	/// カウントダウン画像情報(テーブル).
	/// </summary>
	public SprDef[] countDowns;
	/// <summary>
	/// カウントアニメ
	/// </summary>
	public Animation	animCountDown;
	/// <summary>
	/// カウントダウン画像情報.
	/// </summary>
	public UILabel[] time_draw_obj;
	/// <summary>
	/// 時間（文言）.
	/// </summary>
	public UILabel timeLeft;
	/// <summary>
	/// 時間（数値）.
	/// </summary>
	public UILabel timeLabel;
	/// <summary>
	/// バトル開始時のアニメ
	/// </summary>
	public Animation	battleStartAnim;
	/// <summary>
	/// 残り時間 表示文字列書式.
	/// </summary>
	string defTimeLeftText;
	/// <summary>
	/// 前回の残り秒数.
	/// </summary>
	int preSec;
	/// <summary>
	/// モード
	/// </summary>
	public TIME_MODE	m_time_mode;
	/// <summary>
	/// カウントダウン表記描画のタイマー.
	/// </summary>
	float m_draw_timer;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {
		// 残り時間 表示文字列書式を控える.
		defTimeLeftText = timeLeft.text;
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public override void Init()
	{
		// 残り時間, カウントダウン表示オブジェクトの初期化.
		m_time_mode = TIME_MODE.WAIT;
		for ( int i = 0; i < time_draw_obj.Length; ++i )
		{
			time_draw_obj[i].enabled = false;
		}
		// "まもなく チャレンジが スタートします！".
		time_draw_obj[(int)TIME_DRAW_OBJ.LEFT].text  = Localization.Get("BTL_TIME_LEFT");
		time_draw_obj[(int)TIME_DRAW_OBJ.RIGHT].text = Localization.Get("BTL_TIME_RIGHT");
		// "戦闘終了！".
		time_draw_obj[(int)TIME_DRAW_OBJ.FINISH].text = Localization.Get("BTL_TIME_FINISH");
		// バトル開始演出、非表示にする
		battleStartAnim.gameObject.SetActive(false);
	}

	/// <summary>
	/// 毎フレームの処理.
	/// </summary>
	public override void Exec()
	{
		// タイマーを更新.
		TimeSpan time;
		SetTimerText(out time);

		// Truncating the rounded-up time gives the whole second used for countdown lookups and for
		// change detection against preSec.
		int nowSec = (int)time.TotalSeconds;

		// カウントダウン.
		if ( m_time_mode == TIME_MODE.BATTLE ) {
			// A countdown fires only once per second change, so each entry in countDowns is shown
			// at most once as the second passes.
			if ( preSec != nowSec ) {
				DoCountDown( nowSec );
			}
		} else if ( ( m_time_mode == TIME_MODE.WAIT )
				&& ( BtlMain.GetBtlMain().IsGABattle() ) // 連戦
				&& ( GameWork.s_btl_start_data != null ) && ( GameWork.s_btl_start_data.replay == false ) // リプレイなら何もしない
				&& ( preSec != nowSec ) // 秒が変わってる
				&& ( 1 <= nowSec ) && ( nowSec <= 3 ) ) { // 対象秒数の場合
			// 連戦開始カウント
			DoCountDown( nowSec );
		}
		// preSec is updated in every mode, so switching to BATTLE mid-second does not retrigger
		// the second already seen.
		preSec = nowSec;

		// カウントダウン画像の表示時間をカウント.
		if ( m_draw_timer > 0.0f )
		{
			m_draw_timer -= BtlFunc.GetFrameTime(false);
			// Labels are hidden only on the frame the timer crosses zero, not every frame
			// afterwards.
			if ( m_draw_timer <= 0.0f )
			{
				// カウントダウン表示オブジェクトを非表示にする.
				for ( int i = 0; i < time_draw_obj.Length; ++i ) {
					time_draw_obj[i].enabled = false;
				}
			}
		}

		// バトル開始演出の再生終了検知
		ExecBattleStartAnim();
	}

	/// <summary>
	/// カウントダウン実行.
	/// </summary>
	/// <param name="sec">Sec.</param>
	private void DoCountDown( int sec ) {
		// The first entry whose secondsAt matches wins; seconds with no entry leave the current
		// display as it is.
		foreach ( SprDef countDown in countDowns )
		{
			if ( countDown.secondsAt != sec )
			{
				continue;
			}

			for ( int i = 0; i < countDown.draw_flag.Length; ++i )
			{
				// Flags past MAX are ignored, so draw_flag may be longer than the label set
				// without indexing past TIME_DRAW_OBJ.
				if ( i < (int)TIME_DRAW_OBJ.MAX )
				{
					time_draw_obj[i].enabled = countDown.draw_flag[i];
				}
			}

			// カウントダウン画像数字部の表示.
			time_draw_obj[(int)TIME_DRAW_OBJ.CENTER].text = countDown.no.ToString();
			// Restarting the timer on each hit keeps the labels visible for DRAW_TIME seconds
			// after the latest count, not the first.
			m_draw_timer = DRAW_TIME;
			if ( animCountDown != null )
			{
				// Stopping before Play restarts the clip from its start even when the previous
				// count is still animating.
				animCountDown.Stop();
				animCountDown.Play( animCountDown.clip.name );
			}
			break;
		}
	}

	/// <summary>
	/// バトルモードにする.
	/// </summary>
	public void SetBattleMode() {
		m_time_mode = TIME_MODE.BATTLE;
	}

	/// <summary>
	/// バトル予兆モードにする
	/// </summary>
	public void SetBattleWaitMode() {
		m_time_mode = TIME_MODE.BATTLE_WAIT;
	}

	/// <summary>
	/// リミット時間のタイマーを更新する.
	/// </summary>
	public void SetTimeLabel() {
		if ( m_time_mode == TIME_MODE.WAIT || m_time_mode == TIME_MODE.BATTLE_WAIT ) {
			timeLabel.text = Localization.Get("BTL_TIME_START_WAIT");
		} else {
			timeLabel.text = Localization.Get("BTL_TIME_BATTLE");
		}
	}

	/// <summary>
	/// バトル開始演出を開始する
	/// </summary>
	public void SetBattleStart() {
		battleStartAnim.gameObject.SetActive( true );
		battleStartAnim.Play( "BattleStart" );
	}

	/// <summary>
	/// タイマーを更新する.
	/// </summary>
	/// <param name="time">new TimeSpanで引数の時間を算出</param>
	private void SetTimerText(out TimeSpan time) {
		//戦場管理
		BtlMain btlMain = BtlMain.GetBtlMain();

		float bt = 0.0f;
		if ( m_time_mode == TIME_MODE.WAIT ) {
			bt = btlMain.m_game_param.m_wait_timer;
		} else if ( m_time_mode == TIME_MODE.BATTLE_WAIT ) {
			bt = btlMain.m_game_param.m_battle_wait_timer;
		} else {
			bt = btlMain.m_game_param.m_timer;
		}
		// 切り上げ
		bt += 0.99f;

		time = TimeSpan.FromSeconds( bt );

		timeLeft.text = FormatToTimeLeftText( time, defTimeLeftText );
	}

	/// <summary>
	/// バトル開始演出の再生終了検知
	/// </summary>
	private void ExecBattleStartAnim() {
		// 有効になっていないなら処理しない
		if ( battleStartAnim.gameObject.activeSelf == false )
		{
			// Inactive means no start effect is running, so there is nothing to watch for.
			return;
		}

		// 再生の終了を検知したなら、表示を終了する
		if ( battleStartAnim.isPlaying == false )
		{
			battleStartAnim.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// 残り時間 整形文字列を返す.
	/// </summary>
	/// <returns>整形文字(s)列.</returns>
	/// <param name="timer">Timer.</param>
	/// <param name="format">Format.</param>
	public static string FormatToTimeLeftText( float timer, string format ) {
		TimeSpan time = TimeSpan.FromSeconds( timer );
		return FormatToTimeLeftText( time, format );
	}

	/// <summary>
	/// The format takes {0} as minutes and {1} as padded seconds; hours are dropped, so 3700
	/// seconds formats as 1 minute 40.
	/// </summary>
	public static string FormatToTimeLeftText( TimeSpan time, string format ) {
		// Seconds are zero-padded to two digits; minutes are passed unpadded, so 65 seconds gives
		// minutes 1 and seconds "05" to the format.
		string seconds = ( time.Seconds < 10 ) ? "0" + time.Seconds.ToString() : time.Seconds.ToString();
		string s = string.Format( format, time.Minutes, seconds );
		return s;
	}
}
