/*
 * Holds the texture and button a banner list cell fills.
 */
using UnityEngine;

/// <summary>
/// バナーリスト一覧のセル
/// </summary>
public class SimBannerListCell : MonoBehaviour 
{
	public UITexture m_texture;
	public UIEventListener m_button;
}
