/*
 * Drama talker drawn as a character standing at one side. SetCharacter sets the image,
 * ReadyForTalk starts the command's movement and picks the balloon frame, and BeginTalk fills in
 * the name and text. EndTalk closes only the balloon and leaves the character in place. Movements
 * run on a Linear timer advanced in Update, and Apply turns its ratio into alpha and an offset
 * from the rest position saved in Awake.
 */
using UnityEngine;
using Drama;

/// <summary>
/// ドラマの左右に立つキャラクター
/// Shows one character image with its balloon. A movement (CHARA_MOVEMENT) plays over
/// MOVE_SEC; LEAVE and FALL remove the character at its end. The talk begins once the movement
/// of ReadyForTalk has ended.
/// </summary>
public class TalkerCharacter : MonoBehaviour, IDramaTalker
{
	private const float MOVE_SEC = 0.3f;
	private const float SHAKE_WIDTH = 10.0f;
	private const float JUMP_HEIGHT = 30.0f;
	private const float FALL_DEPTH = 100.0f;

	[SerializeField] private UITexture m_texture;
	[SerializeField] private TalkBox m_balloon;
	[SerializeField] private UILabel m_name;
	[SerializeField] private UISprite m_balloon_frame;
	[SerializeField] private string[] m_balloon_sprites;	// BALLOON_TYPE 順
	[SerializeField] private Vector3 m_balloon_shift;		// 中央にオブジェクトがある時のずれ

	private int m_chara_id = DramaDef.INVALID_CHARA_ID;
	private bool m_is_talking;
	/// <summary>
	/// Rest positions saved in Awake; every offset and every reset is relative to them.
	/// </summary>
	private Vector3 m_texture_pos;
	private Vector3 m_balloon_pos;
	private CHARA_MOVEMENT m_movement = CHARA_MOVEMENT.NONE;
	private Linear m_move = new Linear();

	public int CharacterID { get { return m_chara_id; } }
	/// <summary>
	/// Active while a character is set, whether or not the balloon is shown.
	/// </summary>
	public bool IsActive { get { return m_chara_id != DramaDef.INVALID_CHARA_ID; } }
	public bool IsTalking { get { return m_is_talking; } }
	public bool IsReadyToTalk { get { return !IsMoving; } }
	public bool IsMoving { get { return m_movement != CHARA_MOVEMENT.NONE; } }
	public TalkBox TalkingBox { get { return m_balloon; } }

	private void Awake()
	{
		m_texture_pos = m_texture.transform.localPosition;
		m_balloon_pos = m_balloon.transform.localPosition;
	}

	public void Init()
	{
		ClearCharacterImmediate();
		// Init also removes any balloon shift.
		ChangeBalloonPosition( false );
	}

	public void ReadyForTalk( ICommand cmd )
	{
		var talk = (TalkCommand)cmd;
		Move( talk.tween );
		if( m_balloon_frame != null && (int)talk.balloon < m_balloon_sprites.Length )
		{
			m_balloon_frame.spriteName = m_balloon_sprites[ (int)talk.balloon ];
		}
	}

	public void BeginTalk( ICommand cmd, DramaTextData text )
	{
		var talk = (TalkCommand)cmd;
		m_name.text = CharacterData.GetName( m_chara_id );
		m_balloon.gameObject.SetActive( true );
		m_balloon.SetEnable( true );
		m_balloon.SetText( text.texts[ talk.id_text ], DramaPlayer.s_do_typing );
		m_is_talking = true;
	}

	public void EndTalk()
	{
		CloseBalloon();
	}

	/// <summary>
	/// キャラクターを設定（INVALID_CHARA_IDで消去）
	/// </summary>
	public void SetCharacter( int chara_id, Texture texture = null )
	{
		m_chara_id = chara_id;
		m_texture.mainTexture = texture;
		m_texture.enabled = ( chara_id != DramaDef.INVALID_CHARA_ID );
		// Alpha and position are reset, so a character set in the middle of a fade or shake shows
		// at rest.
		m_texture.alpha = 1.0f;
		m_texture.transform.localPosition = m_texture_pos;
	}

	public void ClearCharacterImmediate()
	{
		// The movement is cleared before SetCharacter, so Update does not go on applying an
		// unfinished movement.
		m_movement = CHARA_MOVEMENT.NONE;
		m_move.End();
		SetCharacter( DramaDef.INVALID_CHARA_ID );
		CloseBalloon();
	}

	public void CloseBalloon()
	{
		m_balloon.SetText( string.Empty, false );
		m_balloon.gameObject.SetActive( false );
		m_is_talking = false;
	}

	/// <summary>
	/// 中央にオブジェクトを置いている間は吹き出しをずらす
	/// </summary>
	public void ChangeBalloonPosition( bool shift )
	{
		m_balloon.transform.localPosition = shift ? m_balloon_pos + m_balloon_shift : m_balloon_pos;
	}

	public void Move( CHARA_MOVEMENT movement )
	{
		m_movement = movement;
		// With NONE the timer is left alone, and Update skips work because IsMoving is false.
		// Otherwise Apply shows the starting pose at once instead of waiting for Update.
		if( movement != CHARA_MOVEMENT.NONE )
		{
			m_move.Start( MOVE_SEC );
			Apply();
		}
	}

	private void Update()
	{
		if( !IsMoving )
		{
			return;
		}

		m_move.Update();
		Apply();
		if( m_move.Ratio >= 1.0f )
		{
			// Copied because m_movement is reset before the check below.
			var movement = m_movement;
			m_movement = CHARA_MOVEMENT.NONE;
			if( movement == CHARA_MOVEMENT.LEAVE || movement == CHARA_MOVEMENT.FALL )
			{
				ClearCharacterImmediate();
			}
			else
			{
				// Other movements end by snapping exactly to the rest position.
				m_texture.transform.localPosition = m_texture_pos;
			}
		}
	}

	private void Apply()
	{
		float r = m_move.Ratio;
		var offset = Vector3.zero;
		switch( m_movement )
		{
		case CHARA_MOVEMENT.APPEAR:
			m_texture.alpha = r;
			break;
		case CHARA_MOVEMENT.LEAVE:
			m_texture.alpha = 1.0f - r;
			break;
		case CHARA_MOVEMENT.SHAKE:
			// Two full swings that fade out with (1 - r). At r 0.125 the offset is 1 × 10 × 0.875
			// = 8.75.
			offset.x = Mathf.Sin( r * Mathf.PI * 4.0f ) * SHAKE_WIDTH * ( 1.0f - r );
			break;
		case CHARA_MOVEMENT.JUMP:
			// A half-sine arc that peaks at 30 when r is 0.5 and returns to 0 at r 1.
			offset.y = Mathf.Sin( r * Mathf.PI ) * JUMP_HEIGHT;
			break;
		case CHARA_MOVEMENT.FALL:
			// Sinks by up to 100 while fading. At r 0.5 the offset is -50 and the alpha is 0.5.
			offset.y = -FALL_DEPTH * r;
			m_texture.alpha = 1.0f - r;
			break;
		}
		// APPEAR and LEAVE keep a zero offset, so only their alpha changes.
		m_texture.transform.localPosition = m_texture_pos + offset;
	}
}
