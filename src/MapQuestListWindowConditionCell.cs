/*
 * One titled text block of the condition panel: it hides itself for empty text and otherwise plays
 * its enter animation.
 */
using UnityEngine;

public class MapQuestListWindowConditionCell : MonoBehaviour {
	[SerializeField] UILabel m_title;
	[SerializeField] UICustomLabel m_context;
	[SerializeField] Animation m_animation;

	const string OPEN_ANIM = "MapQuestSubInfoEnter";
	const string CLOSE_ANIM = "MapQuestSubInfoExit";

	public bool IsAnimation {
		get {
			// An inactive cell reports false, so callers polling it stop waiting at once.
			if(gameObject.activeSelf) {
				return m_animation.isPlaying;
			} else {
				return false;
			}
		}
	}

	public void Setup(string title, string text) {
		m_title.text = title;

		if (string.IsNullOrEmpty(text)) {
			m_context.SetTagText(string.Empty);
			gameObject.SetActive(false);
		} else {
			m_context.SetTagText(text);
			Open();
		}
	}

	private void Open() {
			m_animation.Play(OPEN_ANIM);
	}

	public void Close() {
		m_animation.Play(CLOSE_ANIM);
	}
}
