/*
 * Shows the compose top screen: a background, a character portrait with a rotating line of
 * dialogue, and three buttons that each play a select sound and ask the sequence manager to switch
 * sequence. Awake requests the background file from AssetBundleManager, and OnBeginScene later
 * loads the same path through ResourceLoader. OnBeginScene stores the sequencer, plays the enter
 * animation, wires the buttons and then sets up the character, so the sequencer is in place before
 * any click can reach it.
 */
using UnityEngine;
using Compose;

public class ComposeTop : MonoBehaviour, IComposeComponent
{
	private const string BG_NAME = "bg_42.png";

	/// <summary>
	/// Index 0 is played on enter and index 1 on exit by PlayAnim; the Animation component must
	/// have clips with these names.
	/// </summary>
	private readonly string[] COMPOSE_TOP_ANIMATION = { "ComposeTopEnter", "ComposeTopExit" };

	[SerializeField]
	public UIEventListener m_training_button;

	[SerializeField]
	private UIEventListener m_initiation_button;

	[SerializeField]
	public UIEventListener m_jobchange_button;

	[SerializeField]
	private UILabel m_chara_serif;

	[SerializeField]
	private GameObject m_chara_serif_root;

	[SerializeField]
	private UITexture m_chara_texture;

	[SerializeField]
	private UITexture m_bg;

	private IComposeSequenceManager m_sequencer;

	private readonly string[] CHARACTER_SERIF_KEY = { "COMPOSE_TOP_SERIF_0", "COMPOSE_TOP_SERIF_1" };
	/// <summary>
	/// Static, so the position in the dialogue cycle carries over between screen openings instead
	/// of restarting at the first key.
	/// </summary>
	private static int s_index_serif = 0;

	private void Awake()
	{
		AssetBundleManager.LoadFile("Assets/Download/Textures/Drama/Bg/" + BG_NAME);
	}

	public void OnBeginScene(IComposeSequenceManager sequencer)
	{
		m_bg.mainTexture = (Texture2D)ResourceLoader.Load("Assets/Download/Textures/Drama/Bg/" + BG_NAME);
		m_sequencer = sequencer;
		PlayAnim(true);
		SetEvent();
		SetCharacter();
	}

	private void SetEvent()
	{
		m_training_button.onClick = OnClickTraining;
		m_initiation_button.onClick = OnClickInitiation;
		m_jobchange_button.onClick = OnClickJobChange;
	}

	private void SetCharacter()
	{
		string path = HeroUtil.GetTexturePath(10100020, CharacterData.CHARA_TEX_SIZE.L_SIZE);
		m_chara_texture.mainTexture = (Texture2D)ResourceLoader.Load(path);

		// Either tutorial hides the dialogue bubble, but the text is still set and the index still
		// advances below.
		if (TutorialManager.IsIngameTutorialPlaying(TutorialIngameDef.SIM_Training))
		{
			m_chara_serif_root.SetActive(false);
		}
		if (TutorialManager.IsIngameTutorialPlaying(TutorialIngameDef.SIM_JobChange))
		{
			m_chara_serif_root.SetActive(false);
		}

		string serif_key = CHARACTER_SERIF_KEY[s_index_serif];
		m_chara_serif.text = Localization.Get(serif_key);
		// With two keys the index goes 0 → 1 → 2, and 2 equals the length, so it wraps back to 0
		// and the lines alternate.
		++s_index_serif;
		if (s_index_serif == CHARACTER_SERIF_KEY.Length)
		{
			s_index_serif = 0;
		}

	}

	private void OnClickTraining(GameObject go)
	{
		// 修行所
		SeManager.PlaySelect();
		m_sequencer.ChangeSeq(ComposeSeqence.TRAINING);
	}

	private void OnClickInitiation(GameObject go)
	{
		// 加護
		SeManager.PlaySelect();
		m_sequencer.ChangeSeq(ComposeSeqence.EVOLVE);
	}

	private void OnClickJobChange(GameObject go)
	{
		// 神職
		SeManager.PlaySelect();
		m_sequencer.ChangeSeq(ComposeSeqence.JOBCHANGE);
	}

	public void PlayAnim(bool is_enter)
	{
		string name = string.Empty;
		if (is_enter)
		{
			name = COMPOSE_TOP_ANIMATION[0];

			// The portrait is hidden during any tutorial and shown otherwise; the exit path leaves
			// its visibility as it was.
			if (TutorialManager.IsTutorial)
			{
				m_chara_texture.gameObject.SetActive(false);
			}
			else
			{
				m_chara_texture.gameObject.SetActive(true);
			}
		}
		else
		{
			name = COMPOSE_TOP_ANIMATION[1];
		}

		GetComponent<Animation>().Play(name);
	}
}
