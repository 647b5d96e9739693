/*
 * Shows or hides a set of plate widgets, fades an added UIWidget's alpha, and shrinks the object
 * when the screen is narrower than the target ratio.
 */
using UnityEngine;
using System.Collections;

public class UILetterBox : MonoBehaviour {

	void Awake()
	{
		m_fader = gameObject.AddComponent<UIWidget>();

		Scaling = 1;

		m_aspect = m_size_ratio.x / m_size_ratio.y;
		m_aspect_screen = (float)Screen.width / (float)Screen.height;

		SetVisible(m_visible_on_awake);
	}

	void Start()
	{
		m_root = NGUITools.FindInParents<UIRoot>(gameObject);
		
		Vector2 vec = new Vector2(Screen.width, Screen.height);
		vec.Normalize();

		// Width of the screen in UIRoot units; original_size is the target width, e.g. 640 / 9 *
		// 16 ≈ 1137.8. On a 4:3 screen with manualHeight 640, size ≈ 853.3 and Scaling ≈ 0.75.
		float size = (m_root.manualHeight / vec.y) * vec.x;
		float original_size = (m_target_manual_height / m_size_ratio.y) * m_size_ratio.x;

		if(m_aspect_screen < m_aspect)
		{
			Scaling = (float)size / original_size;
			transform.localScale = Vector3.one * Scaling;
		}
	}

	public void SetVisible(bool sw)
	{
		foreach(var wp in black_plate)
		{
			wp.gameObject.SetActive(sw);
		}
	}

	public float Scaling
	{
		get; private set;
	}

	public void FadeIn(float sec)
	{
		m_fader.alpha = 0;
		float original = 1 - m_fader.alpha;
		// The step is based on this frame's deltaTime, e.g. 0.5 s at 0.02 s per frame gives 25
		// frames with a step of 0.04.
		float frame = sec / Time.deltaTime;
		float add = original / frame;

		SetVisible(true);
		StartCoroutine(Fading(add));
	}

	public void FadeOut(float sec)
	{
		float original = 0 - m_fader.alpha;
		float frame = sec / Time.deltaTime;
		float add = original / frame;

		if(gameObject.activeSelf)
		{
			StartCoroutine(Fading(add));
		}
	}

	IEnumerator Fading(float add_alpha)
	{
		// Steps until alpha leaves 0–1, then clamps; the plates are hidden only when the fade ends
		// at 0.
		while(0 <= m_fader.alpha && m_fader.alpha <= 1)
		{
			m_fader.alpha += add_alpha;
			yield return null;
		}

		m_fader.alpha = Mathf.Clamp(m_fader.alpha, 0, 1);
		if (m_fader.alpha == 0)
		{
			SetVisible(false);
			yield break;
		}
	}


	[SerializeField] bool m_visible_on_awake = false;
	[SerializeField] UIWidget[] black_plate = null;
	UIWidget m_fader = null;

	UIRoot m_root;

	float m_aspect;
	float m_aspect_screen;

	[SerializeField] int m_target_manual_height = 640;
	[SerializeField] Vector2 m_size_ratio = new Vector2(16, 9);
}
