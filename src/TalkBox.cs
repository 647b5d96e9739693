using UnityEngine;

/// <summary>
/// 会話テキストの表示枠
/// Shows a text in its label, either at once or typed out one character every m_type_interval
/// seconds. Tags of StringTagProcessor are translated first, and NGUI
/// markup ("[FF6600]", "[-]") is shown whole, never cut while typing.
/// </summary>
public class TalkBox : MonoBehaviour
{
	public UILabel m_label;

	/// <summary>
	/// 1文字あたりの表示時間 [sec]
	/// </summary>
	public float m_type_interval = 0.03f;

	private string m_text = string.Empty;
	private float m_typing_time;

	public bool IsTyping { get; private set; }

	protected virtual void Awake()
	{
	}

	protected virtual void Update()
	{
		if( !IsTyping )
		{
			return;
		}

		m_typing_time += Time.deltaTime;
		int count = ( m_type_interval > 0.0f ) ? (int)( m_typing_time / m_type_interval ) : int.MaxValue;
		string shown = GetTypedText( m_text, count );
		m_label.text = shown;
		if( shown.Length == m_text.Length )
		{
			IsTyping = false;
		}
	}

	public void SetText( string text, bool typing )
	{
		m_text = ( text.Length > 0 ) ? StringTagProcessor.Translate( text ) : text;
		m_typing_time = 0.0f;
		IsTyping = typing && m_text.Length > 0;
		m_label.text = IsTyping ? string.Empty : m_text;
	}

	/// <summary>
	/// 文字送り中なら全文を表示する
	/// </summary>
	public void FinishTyping()
	{
		if( IsTyping )
		{
			IsTyping = false;
			m_label.text = m_text;
		}
	}

	public void SetEnable( bool enable )
	{
		m_label.enabled = enable;
	}

	// 先頭から count 文字（マークアップは数えない）
	private static string GetTypedText( string text, int count )
	{
		int i = 0;
		while( i < text.Length )
		{
			if( text[ i ] == '[' )
			{
				int close = text.IndexOf( ']', i );
				if( close > i )
				{
					i = close + 1;
					continue;
				}
			}
			if( count <= 0 )
			{
				break;
			}
			count--;
			i++;
		}
		return text.Substring( 0, i );
	}
}
