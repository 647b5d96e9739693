/*
 * Drives one talk box for system text. ReadyForTalk shows and enables the box, and BeginTalk sets
 * the text picked by the command's id and marks talking. EndTalk clears the text, hides the box
 * and unmarks talking, and Init just calls EndTalk.
 */
using UnityEngine;
using Drama;

/// <summary>
/// システムテキストの枠（TALK_SYS）。置く位置はハンドラが決める
/// </summary>
public class TalkerTextBox : MonoBehaviour, IDramaTalker
{
	[SerializeField] private TalkBox m_box;

	private bool m_is_talking;

	public int CharacterID { get { return DramaDef.INVALID_CHARA_ID; } }
	public bool IsActive { get { return m_box.gameObject.activeSelf; } }
	public bool IsTalking { get { return m_is_talking; } }
	public bool IsReadyToTalk { get { return true; } }
	public TalkBox TalkingBox { get { return m_box; } }

	public void Init()
	{
		EndTalk();
	}

	public void ReadyForTalk( ICommand cmd )
	{
		m_box.gameObject.SetActive( true );
		m_box.SetEnable( true );
	}

	public void BeginTalk( ICommand cmd, DramaTextData text )
	{
		// TextId casts cmd, so cmd must be the command type the class expects; whether the text is
		// typed out follows DramaPlayer.s_do_typing.
		m_box.SetText( text.texts[ TextId( cmd ) ], DramaPlayer.s_do_typing );
		m_is_talking = true;
	}

	/// <summary>表示するテキストのID</summary>
	protected virtual int TextId( ICommand cmd )
	{
		return ( (TalkSystemCommand)cmd ).id_text;
	}

	public void EndTalk()
	{
		m_box.SetText( string.Empty, false );
		m_box.gameObject.SetActive( false );
		m_is_talking = false;
	}
}
