using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ドラマフェード処理クラス
/// </summary>
public class DramaFade : MonoBehaviour
{
	[SerializeField] private UISprite m_Sprite;
	[SerializeField] private BoxCollider m_Collider;
	
	private float m_Timer;
	private float m_FadeTime;
	private bool m_FadeStart;
	private bool m_Pause		 = false;
	
	private System.Action m_DoneDelegate = null;
	
	private bool m_End		= true;
	public bool IsDone
	{
		get
		{
			// Stays false during the delay as well, because m_FadeStart remains true until the
			// coroutine has finished waiting.
			return m_End && !m_FadeStart;
		}
	}
	
	void Update()
	{
		if( m_End )
		{
			return;
		}

		if( m_Pause )
		{
			return;
		}
		
		// Advances a fixed 1/targetFrameRate per frame, not real time. At 30 fps a 1 s fade always
		// takes 30 frames, even when frames drop.
		m_Timer += GetFrameTime();
		
		if( m_Timer >= m_FadeTime )
		{
			// Fadeを終了して対象を変更
			SetColor( m_DestColor );
			m_End    = true;

			if( m_DoneDelegate != null )
			{
				m_DoneDelegate();
			}
		}
		else
		{
			// この呼び方の場合、初期値が常に一定と考える
			SetColor( m_StartColor + m_DeltaColor * m_Timer );
		}
	}
	
	/// <summary>
	/// １フレームの長さを取得します
	/// </summary>
	/// <returns></returns>
	private float GetFrameTime()
	{
		return 1.0f / Application.targetFrameRate;
	}
	
	/// <summary>
	/// フェードの色を設定する
	/// </summary>
	/// <param name="color"></param>
	public void SetColor( Color color )
	{
		m_Sprite.color = color;

		// A nearly transparent sprite is hidden, and its collider is turned off so it no longer
		// blocks taps.
		if( m_Sprite.color.a <= 0.01f )
		{
			m_Sprite.enabled  = false;
			m_Collider.enabled = false;
		}
		else
		{
			m_Sprite.enabled = true;
			m_Collider.enabled = true;
		}
	}
	
	/// <summary>
	/// フェードを開始する
	/// </summary>
	/// <param name="destColor"></param>
	/// <param name="time"></param>
	/// <param name="delay"></param>
    public void Begin(Color destColor, float time = 1f, float delay = 0f)
	{
		// The collider blocks input from the moment Begin is called, through any delay.
		m_Collider.enabled = true;
        _Start(destColor, time, delay);
	}



	
	/// <summary>
	/// 現在の色を取得する（デバッグ用）
	/// </summary>
	/// <returns></returns>
	public Color GetColor()
	{
		return m_Sprite.color;
	}
	
	/// <summary>
	/// 現在のアルファ値を取得する（デバッグ用）
	/// </summary>
	/// <returns></returns>
	public float GetAlpha()
	{
		return m_Sprite.color.a;
	}
	
	/// <summary>
	/// フェードを停止させます
	/// </summary>
	public void Pause()
	{
		m_Pause = true;
	}
	
	/// <summary>
	/// フェードの停止を解除させます
	/// </summary>
	public void Restart()
	{
		m_Pause = false;
	}

	/// <summary>
	/// 終了時コールバックを設定する（既に設定されていた場合は消します）
	/// </summary>
	public void SetDoneDelegate( Action dlgt )
	{
		m_DoneDelegate = dlgt;
	}
	
	/// <summary>
	/// 終了時コールバックを追加する
	/// </summary>
	/// <param name="dlgt"></param>
	public void AddDoneDelegate( Action dlgt )
	{
		m_DoneDelegate += dlgt;
	}
	
	/// <summary>
	/// 終了時コールバックを削除する
	/// </summary>
	/// <param name="dlgt"></param>
	public void RemoveDoneDelegate( Action dlgt )
	{
		m_DoneDelegate -= dlgt;
	}
	
	
	/// <summary>
	/// These colors belong to each DramaFade instance.
	/// </summary>
	private Color m_StartColor	= Color.clear;
	private Color m_DestColor	= Color.clear;
	
	private Color m_DeltaColor	= Color.clear;
	/// <summary>
	/// Fade開始処理
	/// </summary>
	/// <param name="destColor"></param>
	/// <param name="time"></param>
	/// <param name="delay"></param>
	private void _Start( Color destColor, float time, float delay )
	{
		m_FadeStart = true;
		m_Pause = false;
		StartCoroutine( __Start( destColor, time, delay ) );
	}
	
    private IEnumerator __Start(Color destColor, float time, float delay)
    {
		yield return new WaitForSeconds( delay );

		m_DestColor = destColor;
		// A zero or negative time applies the color at once. The done delegate is not called in
		// that case.
		if( time <= 0.0f )
		{
			SetColor( destColor );
			m_End = true;
		}
		else
		{
			// 色のデルタ値を求める
			m_StartColor = m_Sprite.color;
			m_DestColor  = destColor;
			
			m_DeltaColor = ( m_DestColor - m_StartColor ) / time;
			
			// 時間の初期化と終了時間を記録
			m_Timer      = 0.0f;
			m_FadeTime   = time;

			m_End        = false;
		}
		
		m_FadeStart     = false;
    }
}
