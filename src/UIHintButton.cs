/*
 * Shows a hint button only when the hint data for its placement has a non-empty URL, and opens
 * that URL in an info window when clicked.
 */
using UnityEngine;

public class UIHintButton : MonoBehaviour
{
	[SerializeField]
	private HintPlacementDef	m_place_id;
	[SerializeField]
	private UIButton			m_button	= null;

	// -------------------------------------------------
	// prop

	private SvHintData			m_hint_data	= null;

	// -------------------------------------------------
	// unity event

	private void Awake()
	{
		m_button.gameObject.SetActive( false );
		// Clearing first leaves OnClicked as the only click handler.
		m_button.onClick.Clear();
		EventDelegate.Add( m_button.onClick, new EventDelegate.Callback( OnClicked ) );

		SetPlaceID( m_place_id );
	}

	// -------------------------------------------------
	// public functions

	public void SetPlaceID( HintPlacementDef place_id )
	{
		m_place_id	= place_id;															// 紐づくID

		// Placement ids of 0 or below keep the button hidden, as set in Awake, and leave the hint
		// data unchanged.
		if( ( int )m_place_id > 0 )
		{
			m_hint_data	= BaseDataManager.GetHintData( ( int )m_place_id );				// ボタン押された時に参照する

			m_button.gameObject.SetActive
			(	m_hint_data != null &&													// 制作者がNULLは許可しているので
				string.IsNullOrEmpty( m_hint_data.url ) == false						// URLが設定されているなら、きっと押されると思うので有効にする。
			);
		}
	}

	// -------------------------------------------------
	// delegates

	void OnClicked()
	{
		InfoWindow.Open( null, m_hint_data.url, false, false );
	}
}
