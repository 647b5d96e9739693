/*
 * Moves the clip time of a set of registered Animation components to a frame read from
 * AnimationEventContainer components on the same object. Awake registers this object's own
 * Animation. Start picks the containers by their functionName. A skip request comes from
 * FrameSkipFrom or from Update's end-of-clip check, and PlayFrom only stores it as a pending time.
 * LateUpdate then writes that time into every registered state once and clears the request, so all
 * registered animations jump together.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationFrameSkipper : MonoBehaviour {
	public const string SKIPTO_FROMEND = "FrameSkipTo_FromEnd";
	private AnimationEventContainer m_event_frameSkipFrom;
	private AnimationEventContainer m_event_frameSkipTo;
	private AnimationEventContainer m_event_frameSkipTo_FromEnd;
	private Animation m_main_anim;
	private AnimationState m_main_anim_state;
	private List<AnimationState>	m_state = new List<AnimationState>();
	private List<Animation>	m_animation = new List<Animation>();
	private bool m_is_update;
	private float m_frame_time;

	void Awake() {
		if( GetComponent<Animation>() != null && GetComponent<Animation>().clip != null ) {
			m_main_anim = GetComponent<Animation>();
			m_main_anim_state = m_main_anim[GetComponent<Animation>().clip.name];
		}
		AddAnimation( GetComponent<Animation>() );
	}

	public void ClearAnimation() {
		m_state.Clear();
		m_animation.Clear();
	}


	/// <summary>
	/// Skips animations already registered, but unlike the single overload it does not reset speed,
	/// time or culling; each element and its clip must be non-null.
	/// </summary>
	public void AddAnimation( Animation[] animations ) {
		foreach( Animation anim in animations ) {
			if( m_animation.Contains( anim ) ) {
				continue;
			}
			m_state.Add( anim[anim.clip.name] );
			m_animation.Add( anim );
		}
	}

	/// <summary>
	/// Has no duplicate check, so adding the same Animation twice registers its state twice.
	/// </summary>
	public void AddAnimation( Animation anim ) {
		if (anim == null) {
			return;
		}

		if (anim.clip == null) {
			return;
		}

		AnimationState as_anim = anim[anim.clip.name];
		as_anim.speed = 1.0f;
		as_anim.time = 0.0f;
		m_state.Add( as_anim );
		// AlwaysAnimate keeps the clip advancing while off-screen, so the skip timing does not
		// depend on visibility.
		anim.cullingType = AnimationCullingType.AlwaysAnimate;
		m_animation.Add( anim );
	}
	public void Play() {
		foreach( Animation anim in m_animation ) {

			anim.Play();
		}
	}

	// Use this for initialization
	void Start () {
		AnimationEventContainer[] events = GetComponents<AnimationEventContainer>();
		foreach( AnimationEventContainer ev in events ) {
			if( ev.functionName == "FrameSkipFrom" ) {
				m_event_frameSkipFrom = ev;
				m_is_update = false;
			}
			else if( ev.functionName == "FrameSkipTo" ) {
				m_event_frameSkipTo = ev;
			}
			else if( ev.functionName == SKIPTO_FROMEND ) {
				// Only the first FromEnd container is kept; ClampForever makes the main clip stop
				// at its length instead of wrapping, which the length <= time check in Update
				// relies on.
				if( m_event_frameSkipTo_FromEnd != null ) {
					continue;
				}
				m_event_frameSkipTo_FromEnd = ev;
				if( m_main_anim != null ) {
					m_main_anim.wrapMode = WrapMode.ClampForever;
				}
			}
		}
	}

	public void FrameSkipFrom( int tag ) {
		// Both containers are needed because the target frame is read from the FrameSkipTo
		// container.
		if( m_event_frameSkipFrom == null || m_event_frameSkipTo == null ) {
			return;
		}
		if( m_state == null ) {
			return;
		}
		PlayFrom( tag );
	}

	public void FrameSkipTo( int tag ) {}

	public void FrameSkipTo_FromEnd( int hoge ) {}

	public void PlayFrom( int tag ) {
		// The tag selects which frame of the FrameSkipTo container becomes the target time.
		float time = m_event_frameSkipTo.GetEventFrame_Int( tag );
		PlayFrom( time );
	}

	public void PlayFrom( float time ) {
		// Zero or negative targets are ignored, so a jump to the very start cannot be requested
		// here.
		if( time <= 0.0f ) {
			return;
		}

		m_is_update = true;
		m_frame_time = time;
	}

	void Update() {
		if( m_event_frameSkipTo_FromEnd != null ) {
			if( m_main_anim_state != null ) {
				// When the clamped main clip reaches its end it is sent back to tag 0 of the
				// FromEnd container, e.g. length 2.0 and target 0.5 give a loop between 0.5 and
				// 2.0.
				if( m_main_anim_state.length <= m_main_anim_state.time ) {
					PlayFrom( m_event_frameSkipTo_FromEnd.GetEventFrame_Int( 0 ) );
				}
			}
		}
	}

	void LateUpdate() {
		if( m_is_update ) {
			foreach( AnimationState state in m_state ) {
				state.time = m_frame_time;
			}
			// Cleared so each request moves the states only once.
			m_is_update = false;
		}
	}
}
