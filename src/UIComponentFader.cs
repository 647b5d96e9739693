/*
 * Fades a UIRect's alpha in or out over unscaled time with a coroutine, tracking four states and
 * raising eventFadeEnd at the end. Init snaps the starting alpha to fully in or out, and StartFade
 * sets the duration and restarts the coroutine.
 */
using UnityEngine;
using System;
using System.Collections;

[RequireComponent(typeof(UIRect))]
public class UIComponentFader : MonoBehaviour
{
	public enum DIRECTION
	{
		IN,
		OUT,
	}

	public event Action<DIRECTION> eventFadeEnd;

	public enum STATE
	{
		FADING_IN,
		IN,
		FADING_OUT,
		OUT
	}

	[SerializeField]
	private float m_FadeSec = 0.5f;

	private UIRect m_rect = null;

	private STATE m_state = STATE.OUT;
	public bool IsFading
	{
		get
		{
			return CurrentState == STATE.FADING_IN || CurrentState == STATE.FADING_OUT;
		}
	}

	public STATE CurrentState
	{
		get
		{
			return m_state;
		}
	}

	private float m_timer = 0f;
	private float m_elapsed_sec = 0f;

	private void Awake()
	{ 
		m_rect = GetComponent<UIRect>();
		// Adds an empty handler so eventFadeEnd is never null when invoked at the end of Fade.
		eventFadeEnd += (DIRECTION dir) => {return;};

		if ( m_rect == null )
		{
			Destroy( this );
		} 

		Init();
	}

	public void SetAlpha( float alpha )
	{
		m_rect.alpha = alpha;
	}

	public void Init()
	{
		if ( m_rect == null )
		{
			return;
		}

		// Any nonzero alpha is snapped to 1: 0.4 becomes 1 with state IN.
		if ( m_rect.alpha == 0f )
		{
			m_state = STATE.OUT;
		}
		else
		{
			m_rect.alpha = 1f;
			m_state = STATE.IN;
		}
	}

	public void StartFade( DIRECTION dir )
	{
		StartFade( dir, m_FadeSec );
	}

	public void StartFade( DIRECTION dir, float seconds )
	{
		m_timer = seconds; 
		// On an inactive object only the duration is stored; alpha and state stay unchanged.
		if( gameObject.activeSelf ){
			StopAllCoroutines();
			StartCoroutine( Fade( dir ) );
		}
	}

	private IEnumerator Fade( DIRECTION dir )
	{
		m_elapsed_sec = 0f;
		float add_alpha = 0f;
		float start_alpha = m_rect.alpha;
		
		if ( dir == DIRECTION.IN )
		{
			// Rate per second: fading in from 0.25 over 0.5 s gives 1.5 per second, reaching 1 at
			// 0.5 s.
			add_alpha = ( 1f - start_alpha ) / m_timer;
			m_state = STATE.FADING_IN;
		}
		else
		{
			add_alpha = ( 0f - start_alpha ) / m_timer;
			m_state = STATE.FADING_OUT;
		}
		
		while ( m_elapsed_sec < m_timer )
		{
			// Unscaled time keeps fades running while the time scale is zero.
			m_elapsed_sec += Time.unscaledDeltaTime;
			
			float alpha = start_alpha + add_alpha * m_elapsed_sec;
			alpha = Mathf.Clamp( alpha, 0f, 1f );
			m_rect.alpha = alpha;
			
			yield return null;
		}
		
		if ( dir == DIRECTION.IN )
		{
			m_state = STATE.IN;
		}
		else
		{
			m_state = STATE.OUT;
		}
		
		eventFadeEnd(dir);
	}
}
