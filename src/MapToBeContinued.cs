/*
 * Clears the "tobe_continue" UI group on click, but ignores clicks while this object's animation
 * is playing.
 */
using UnityEngine;

public class MapToBeContinued : MonoBehaviour
{
	public UIEventListener m_listener;

	void Start()
	{
		m_listener.onClick = OnClick;
	}

	// 演出再生中でなければ閉じる
	void OnClick(GameObject go)
	{
		if (!GetComponent<Animation>().isPlaying)
		{
			UIManager.ClearGroup("tobe_continue");
		}
	}
}
