/*
 * Runs the compose screen. Start waits for the data tables, builds the header bar in the "compose"
 * UI group, hands itself to the top and select panels, and pushes this object to StaticManager;
 * OnSingletonDestroy pops it again. m_seq records the current sequence. ChangeSeq plays the top
 * animation for TOP; for the other sequences it reverses that animation and opens the select panel
 * in the matching mode. The close button and SendMessageBack both step back one level.
 */
using UnityEngine;
using System.Collections;
using Compose;

/// <summary>
/// 合成画面 (修行所・加護・神職). トップと選択画面をシーケンスで切り替える.
/// </summary>
public class ComposeMain : SceneObject, IComposeSequenceManager
{
	[SerializeField]
	private ComposeTop		m_top = null;
	[SerializeField]
	private ComposeSelect	m_select = null;

	private FullWindow		m_top_bar;
	private ComposeSeqence	m_seq = ComposeSeqence.TOP;

	public ComposeTop Top { get { return m_top; } }
	public ComposeSelect Select { get { return m_select; } }
	public FullWindow TopBar { get { return m_top_bar; } }

	private IEnumerator Start()
	{
		// Polls each frame, so the panels' OnBeginScene runs only after table loading has ended.
		while( DataTableManager.IsLoading() == true )
		{
			yield return null;
		}

		// ヘッダバー
		UIManager.BeginGroup( "compose" );
		GameObject go = UIManager.Create( "Assets/Resources/Prefabs/Interfaces/Common/common_full_window.prefab", null, "bar_top" );
		m_top_bar = go.GetComponent<FullWindow>();
		m_top_bar.CloseButtonDelegate = OnClicked_Close;
		UIManager.EndGroup();

		m_top.OnBeginScene( this );
		m_select.OnBeginScene( this );

		// 静的クリアは各SceneObjectにて行う
		StaticManager.Push( this.gameObject );
	}

	protected override void OnSingletonDestroy()
	{
		base.OnSingletonDestroy();
		StaticManager.Pop( this.gameObject );
	}

	/// <summary>
	/// シーケンス変更.
	/// </summary>
	public void ChangeSeq( ComposeSeqence seq )
	{
		m_seq = seq;
		switch( seq )
		{
			case ComposeSeqence.TOP:
				m_top.PlayAnim( true );
				break;
			case ComposeSeqence.TRAINING:
				m_top.PlayAnim( false );
				m_select.Open( ComposeSelectType.Training, this );
				break;
			case ComposeSeqence.EVOLVE:
				m_top.PlayAnim( false );
				m_select.Open( ComposeSelectType.Evolve, this );
				break;
			case ComposeSeqence.JOBCHANGE:
				m_top.PlayAnim( false );
				m_select.Open( ComposeSelectType.JobChange, this );
				break;
		}
	}

	// 閉じる: 選択画面ならトップへ, トップなら前のシーンへ.
	private void OnClicked_Close( GameObject btn )
	{
		if( m_seq == ComposeSeqence.TOP )
		{
			SceneManager.BackScene();
		}
		else if( m_select.Close() )
		{
			ChangeSeq( ComposeSeqence.TOP );
		}
	}

	private void SendMessageBack()
	{
		// During the tutorial, back opens the quit confirmation instead of closing anything.
		if( TutorialManager.IsTutorial )
		{
			ApplicationQuitConfirmDialog.Open();
		}
		else
		{
			OnClicked_Close( this.gameObject );
		}
	}
}
