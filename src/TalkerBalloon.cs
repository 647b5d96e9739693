/*
 * Drama talker for speech from off screen. ReadyForTalk takes the speaker id and balloon frame and
 * shows the box, BeginTalk fills in the name and text, and EndTalk clears and hides the box. It
 * reports ready at all times because it has no movement to wait for.
 */
using UnityEngine;
using Drama;

/// <summary>
/// 画面外からの発言の吹き出し（TALK_OUT）。話者なし（CHARACTER.NONE）なら名前を出さず、
/// 分からなければ「???」
/// </summary>
public class TalkerBalloon : MonoBehaviour, IDramaTalker
{
	[SerializeField] private TalkBox m_box;
	[SerializeField] private UILabel m_name;
	[SerializeField] private UISprite m_balloon_frame;
	[SerializeField] private string[] m_balloon_sprites;	// BALLOON_TYPE 順

	/// <summary>
	/// Holds INVALID_CHARA_ID between talks; EndTalk resets it.
	/// </summary>
	private int m_chara_id = DramaDef.INVALID_CHARA_ID;
	private bool m_is_talking;

	public int CharacterID { get { return m_chara_id; } }
	/// <summary>
	/// Follows the box object, which ReadyForTalk shows and EndTalk hides.
	/// </summary>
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
		var talk = (TalkOutsideCommand)cmd;
		m_chara_id = talk.IdCharacter;
		// A balloon type past the end of the sprite list keeps the current frame.
		if( m_balloon_frame != null && (int)talk.balloon < m_balloon_sprites.Length )
		{
			m_balloon_frame.spriteName = m_balloon_sprites[ (int)talk.balloon ];
		}
		m_box.gameObject.SetActive( true );
		m_box.SetEnable( true );
	}

	public void BeginTalk( ICommand cmd, DramaTextData text )
	{
		// The name comes from the id stored by ReadyForTalk, so ReadyForTalk must run first.
		m_name.text = ( m_chara_id != (int)CHARACTER.NONE ) ? ( CharacterData.GetName( m_chara_id ) ?? "???" ) : string.Empty;
		m_box.SetText( text.texts[ ( (TalkOutsideCommand)cmd ).id_text ], DramaPlayer.s_do_typing );
		m_is_talking = true;
	}

	public void EndTalk()
	{
		m_chara_id = DramaDef.INVALID_CHARA_ID;
		m_box.SetText( string.Empty, false );
		m_box.gameObject.SetActive( false );
		m_is_talking = false;
	}
}
