using UnityEngine;
using Drama;

/// <summary>
/// ナレーション（画面中央の地の文）
/// </summary>
public class TalkerNarration : MonoBehaviour, IDramaTalker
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
		m_box.SetText( text.texts[ ( (NarrationCommand)cmd ).id_text ], DramaPlayer.s_do_typing );
		m_is_talking = true;
	}

	public void EndTalk()
	{
		m_box.SetText( string.Empty, false );
		m_box.gameObject.SetActive( false );
		m_is_talking = false;
	}
}
