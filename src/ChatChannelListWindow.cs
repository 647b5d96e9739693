/*
 * Shows the background object while this component is enabled, and hides it when disabled.
 */
using UnityEngine;

/// <summary>
/// チャンネルリスト欄の大まかな制御オブジェクト
/// </summary>
public class ChatChannelListWindow : MonoBehaviour {

	[SerializeField]
	GameObject m_bg;

	void OnEnable() {
		m_bg.SetActive( true );

	}
	
	void OnDisable() {
		m_bg.SetActive( false );
	}
}
