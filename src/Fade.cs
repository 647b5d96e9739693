/*
 * Fades a full-screen UISprite from its current colour to a target colour. Start takes the key
 * lock and launches a coroutine that waits out the delay and then sets up a linear colour step.
 * Update advances the timer each frame, and at the end applies the exact target, releases the back
 * key and fires the done delegate. All state is static, and the sprite and collider are set when
 * the singleton wakes.
 */
using UnityEngine;
using System.Collections;

///////////////////////////////////////////////////////////////////////////////
/**
* @brief	フェード
*/
///////////////////////////////////////////////////////////////////////////////
public class Fade : SingletonBase<Fade>
{
	/// <summary>
	/// True only when no fade is animating and no Start is still waiting out its delay.
	/// </summary>
	public static	bool	IsDone { get { return m_End && ( ! m_FadeStart ); } }

	/// <summary>
	/// Set in OnSingletonAwake. Every static method that touches them needs that to have run first.
	/// </summary>
	static UISprite		m_Sprite     = null;
	static BoxCollider	m_Collider   = null;
	static Color		m_StartColor = Color.clear;
	static Color		m_DestColor  = Color.clear;
	/// <summary>
	/// The change in colour per second. Update adds m_DeltaColor times m_Timer to m_StartColor.
	/// </summary>
	static Color		m_DeltaColor = Color.clear;
	static bool			m_End        = true;
	static float		m_Timer      = 0;
	static float		m_FadeTime   = 0;
	static bool			m_FadeStart = false;
	static bool			m_Pause		= false;

	/// <summary>
	/// Never cleared after it fires, so it runs at the end of every later fade until it is replaced
	/// or removed.
	/// </summary>
	static System.Action	m_DoneDelegate = null;

//------------------------------------------------------------------------------
	/**
	* @brief	更新
	* @parm	void
	* @return	void
	*/
//------------------------------------------------------------------------------
	void Update()
	{
		if( m_End ) { return; }
		// While paused the timer does not advance, so the fade resumes from where it stopped.
		if( m_Pause ) { return; }

		m_Timer += Time.deltaTime;

		// At the end the exact target colour is applied instead of the last linear step.
		if( m_Timer >= m_FadeTime )
		{
			SetColor( m_DestColor );
			m_End = true;
			
			StaticManager.UnlockBackKey();
			
			if( m_DoneDelegate != null ) { m_DoneDelegate(); }
		}
		else
		{
			// For example, fading from clear to black over 0.5 s changes alpha by 2.0 per second,
			// so at 0.25 s alpha is 0.5.
			SetColor( m_StartColor + m_DeltaColor * m_Timer );
		}
	}
	
//------------------------------------------------------------------------------
	/**
	* @brief	色変更
	* @parm	color
	* @return	void
	*/
//------------------------------------------------------------------------------
	public static void SetColor( Color color )
	{
		m_Sprite.color = color;
		// At alpha 0.01 or below, the sprite and collider are both switched off. Above that, both
		// are on.
		if( m_Sprite.color.a <= 0.01f )
		{
			m_Sprite.enabled   = false;
			m_Collider.enabled = false;
		}
		else
		{
			m_Sprite.enabled   = true;
			m_Collider.enabled = true;
		}
	}
	
//------------------------------------------------------------------------------
	/**
	* @brief	開始
	* @parm	destColor, time, delay
	* @return	void
	*/
//------------------------------------------------------------------------------
	public static void Start( Color destColor, float time = 1.0f, float delay = 0.0f )
	{
		// Does nothing before the singleton exists. Otherwise the collider turns on at once,
		// before any delay.
		if (SingletonBase<Fade>.Instance == null) { return;}
		m_Collider.enabled = true;
		Instance._Start( destColor, time, delay );
		StaticManager.LockBackKey();
	}

//------------------------------------------------------------------------------
	/**
	* @brief	色取得
	* @parm	void
	* @return	Color
	*/
//------------------------------------------------------------------------------
	public static Color GetColor()
	{
		return m_Sprite.color;
	}

//------------------------------------------------------------------------------
	/**
	* @brief	透明度取得
	* @parm	void
	* @return	float
	*/
//------------------------------------------------------------------------------
	public static float GetAlpha()
	{
		return m_Sprite.color.a;
	}

//------------------------------------------------------------------------------
	/**
	* @brief	中断
	* @parm	void
	* @return	Color
	*/
//------------------------------------------------------------------------------
	public static void Pause()
	{
		m_Pause = true;
	}

//------------------------------------------------------------------------------
	/**
	* @brief	再開
	* @parm	void
	* @return	Color
	*/
//------------------------------------------------------------------------------
	public static void Restart()
	{
		m_Pause = false;
	}

//------------------------------------------------------------------------------
	/**
	* @brief	デリゲート
	* @parm	void
	* @return	Color
	*/
//------------------------------------------------------------------------------
	public static void SetDoneDelegate( System.Action dlgt ) { m_DoneDelegate = dlgt; }
	public static void AddDoneDelegate( System.Action dlgt ) { m_DoneDelegate += dlgt; }
	public static void RemoveDoneDelegate( System.Action dlgt ) { m_DoneDelegate -= dlgt; }
	
//------------------------------------------------------------------------------
	/**
	* @brief	開始
	* @parm	awake
	* @return	void
	*/
//------------------------------------------------------------------------------
	protected override void OnSingletonAwake()
	{
		m_Sprite   = GetComponent<UISprite>();
		m_Collider = GetComponent<BoxCollider>();
	}
	
	protected override void OnSingletonDestroy()
	{
	}
	
	
	
//------------------------------------------------------------------------------
	/**
	* @brief	開始
	* @parm	_Start
	* @return	void
	*/
//------------------------------------------------------------------------------
	private void _Start( Color destColor, float time, float delay )
	{
		// m_FadeStart keeps IsDone false during the delay. A new Start also clears any pause.
		m_FadeStart = true;
		m_Pause		= false;
		StartCoroutine( __Start( destColor, time, delay ) );
	}
	
//------------------------------------------------------------------------------
	/**
	* @brief	本開始
	* @parm	void
	* @return	void
	*/
//------------------------------------------------------------------------------
	static IEnumerator __Start( Color destColor, float time, float delay )
	{
		// The start colour is taken from the sprite when the delay ends, not when Start was
		// called.
		yield return new WaitForSeconds( delay );
		m_DestColor = destColor;
		
		// スタート時は物理バックキー無効設定にしておく
		if (!m_End)
		{
			// If an earlier fade is still running, its Update will no longer reach its unlock, so
			// the lock it took is released here.
			StaticManager.UnlockBackKey();
		}
		
		if( time <= 0 )
		{
			// A zero or negative time jumps straight to the target; the done delegate fires below.
			SetColor( destColor );
			m_End = true;
			StaticManager.UnlockBackKey();
		}
		else
		{
			m_StartColor = m_Sprite.color;
			m_DestColor  = destColor;
			// The per-second step. This branch runs only when time is greater than 0.
			m_DeltaColor = (m_DestColor - m_StartColor)/ time;
			m_Timer      = 0;
			m_FadeTime   = time;
			m_End        = false;
		}
		m_FadeStart = false;
		// Only the immediate case fires the delegate here. Timed fades fire it from Update.
		if( time <= 0 && m_DoneDelegate != null ) m_DoneDelegate();
	}
}
