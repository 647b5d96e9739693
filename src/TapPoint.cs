/*
 * Shows particle effects where the player touches: a one-shot tap effect at each tap and a trail
 * that appears on a long press or drag, follows the drag and stops when the finger lifts or the
 * drag ends. Awake instantiates both prefabs under this transform, stops them, and subscribes the
 * handlers to the first entry of FingerGestureHandler.Events when that singleton exists; OnDestroy
 * removes the same handlers under the same check. Update advances both systems by hand with
 * Simulate, using a fixed step picked from the target frame rate. Screen positions are converted
 * into this object's local space through the UI camera.
 */
using UnityEngine;

/// <summary>
/// タップした座標にエフェクトを表示します.
/// </summary>
public class TapPoint : MonoBehaviour
{
    [SerializeField] GameObject	m_tap_prefab;
	[SerializeField] GameObject m_trail_prefab;
	ParticleSystem	m_tap;
	ParticleSystem	m_trail;

	/// <summary>
	/// Fixed simulation step per frame; 1/60 is about 0.0167 seconds and 1/30 about 0.0333 seconds.
	/// </summary>
	float		m_simulate_time_60fps = 1.0f / 60.0f;
	float		m_simulate_time_30fps = 1.0f / 30.0f;

    void Awake()
    {
		GameObject go;
		go = GameObject.Instantiate(m_tap_prefab);
		UIManager.SetParent(go.transform, transform);

		m_tap	= go.GetComponent<ParticleSystem>();
		m_tap.Stop();

		go = GameObject.Instantiate(m_trail_prefab);
		UIManager.SetParent(go.transform, transform);
		
		m_trail = go.GetComponent<ParticleSystem>();
		m_trail.Stop();

		if (SingletonBase<FingerGestureHandler>.Instance != null)
		{
			FingerGestureHandler.Events[0].OnTap			+= OnTap;
			FingerGestureHandler.Events[0].OnLongPress		+= OnLongPress;
			FingerGestureHandler.Events[0].OnFingerUp		+= OnFingerUp;
			FingerGestureHandler.Events[0].OnDragBegin		+= OnDragBegin;
			FingerGestureHandler.Events[0].OnDragMove		+= OnDragMove;
			FingerGestureHandler.Events[0].OnDragEnd		+= OnDragEnd;
		}
    }

	private void OnDestroy()
	{
		if (SingletonBase<FingerGestureHandler>.Instance != null)
		{
			FingerGestureHandler.Events[0].OnTap			-= OnTap;
			FingerGestureHandler.Events[0].OnLongPress		-= OnLongPress;
			FingerGestureHandler.Events[0].OnFingerUp		-= OnFingerUp;
			FingerGestureHandler.Events[0].OnDragBegin		-= OnDragBegin;
			FingerGestureHandler.Events[0].OnDragMove		-= OnDragMove;
			FingerGestureHandler.Events[0].OnDragEnd		-= OnDragEnd;
		}
	}

	void Update()
    {
		// With restart false, each frame advances the current particles by one fixed step,
		// whatever the real frame time was.
		m_tap.Simulate(GetSimulateTime(), true, false);
		m_trail.Simulate(GetSimulateTime(), true, false);
    }

	public void OnTap(Vector2 fingerPos)
	{
		m_tap.transform.localPosition = FingerToTransformPoint(fingerPos);
		// Restart true rewinds the tap effect to time zero at the new position; Update then steps
		// it forward on later frames.
		m_tap.Simulate(GetSimulateTime(), true, true);
	}

	private void OnLongPress(Vector2 fingerPos)
	{
		PlayTrail(fingerPos);
	}

	private void OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
	{
		StopTrail();
	}

	private void OnDragBegin(Vector2 fingerPos, Vector2 startPos)
	{
		PlayTrail(fingerPos);
	}

	private void OnDragMove(Vector2 fingerPos, Vector2 delta)
	{
		m_trail.transform.localPosition = FingerToTransformPoint(fingerPos);
	}

	private void OnDragEnd(Vector2 fingerPos)
	{
		StopTrail();
	}


	void PlayTrail(Vector2 fingerPos)
	{
		m_trail.transform.localPosition = FingerToTransformPoint(fingerPos);
		m_trail.Simulate(GetSimulateTime(), true, true);
	}

	void StopTrail()
	{
		// Stop halts the trail, but Update keeps calling Simulate on it every frame.
		m_trail.Stop();
	}

	Vector2 FingerToTransformPoint(Vector2 fingerPos)
	{
		// The result is kept as a Vector2 and converted into this object's local space, so the
		// effects line up under their parent.
		Vector2 position = UICamera.mainCamera.ScreenToWorldPoint(fingerPos);
		return transform.InverseTransformPoint(position);
	}

	float GetSimulateTime()
	{
		// Only an exact value of 30 picks the 30 fps step; any other value, such as -1, uses the
		// 60 fps step.
		switch (Application.targetFrameRate )
		{
			case 30:	return m_simulate_time_30fps;
			default:	return m_simulate_time_60fps;
		}
	}
}
