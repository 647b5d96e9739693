/*
 * Drives one channel tab. Setup stores the channel, sets its label and makes it start selected if
 * it is the current channel. eventClicked fires when the toggle becomes selected, and
 * eventCloseChannelSelect fires when the already selected channel is clicked again.
 */
using UnityEngine;

using System;

/// <summary>
/// 個別に存在しているチャンネルトグルタブ、を操作するコンポーネント
/// </summary>
public class ChatChannelToggle : MonoBehaviour {

	[SerializeField]
	UIToggle m_toggle;

	[SerializeField]
	UILabel m_label;

    [SerializeField]
    UIEventListener m_clickButton;
	
	int m_chan;

	/// <summary>
	/// ボタンのクリックを検知するイベント
	/// </summary>
	public event Action<int> eventClicked;

    /// <summary>
    /// ボタンのクリックが完了し、チャンネル選択窓を閉じるイベント
    /// </summary>
    public event Action eventCloseChannelSelect;

	/// <summary>
	/// チャンネル番号設定する
	/// </summary>
	/// <param name="chan"></param>
	public void Setup ( int chan ) {
		m_chan = chan;
		m_label.text = ChatUtil.GetChannelText( m_chan );
		m_toggle.startsActive = ( m_chan == ChatViewController.SelectChannel );
	}

	void Awake () {
		// Listeners are cleared before hooking onChange, so only listeners added after Awake
		// receive clicks.
		eventClicked = null;
		EventDelegate.Add( m_toggle.onChange , () => {
			OnSelected( m_toggle.value );
		} );

        m_clickButton.onClick = onClickButtonForClosingChannelSelect;
	}

	void OnSelected( bool is_selected ) {
		// Deselection raises nothing; only a change to selected reports the channel.
		if( is_selected && eventClicked != null ) {
			eventClicked( m_chan );
		}
	}

    private void onClickButtonForClosingChannelSelect(GameObject go)
    {
        if (m_chan == ChatViewController.SelectChannel &&  eventCloseChannelSelect != null)
        {
            eventCloseChannelSelect();
        }
    }
}
