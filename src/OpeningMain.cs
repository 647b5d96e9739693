/*
 * Runs the opening sequence. It first waits for the download scene when needed, then loads the
 * "opening" assets and creates the player, the text overlay and the skip button. After the intro
 * is done, Update goes back a scene when playback ends or skip is pressed.
 */
using UnityEngine;

public class OpeningMain : SceneObject
{
	private bool m_force_quit;
	private OpeningPlayer m_player;
	private OpeningText m_text;
	private GameObject m_skip_button;
	private bool m_can_skip;

	public bool IsPlaying
	{
		get
		{
			if (m_force_quit)
			{
				return false;
			}

			// Before CallbackLoad has created the player, the opening counts as still playing, so
			// Update does not leave early.
			if (m_player == null)
			{
				return true;
			}

			return m_player.IsPlaying;
		}
	}

	protected override void OnSingletonDestroy()
	{
		var download = SceneManager.GetSceneObject("download");
		if (download != null)
		{
			// Clears the download scene's start callback so that it no longer points at this
			// destroyed object.
			download.GetComponent<DownloadMain>().m_start_delegate = null;
		}
		base.OnSingletonDestroy();
	}

	void Start () 
	{
		m_force_quit = false;
		m_can_skip = false;

		// When there is no download scene and the intro is not done, the download scene is loaded
		// first and WaitDownloadStart waits for its start callback.
		if (!SceneManager.IsExistScene("download")
			&& !TutorialManager.IsIntroDone)
		{
			var download = SceneManager.LoadAdditive("download");
			var main = download.GetComponent<DownloadMain>();
			main.m_start_delegate = WaitDownloadStart;
		}
		else
		{
			WaitDownloadStart();
		}
	}

	void SetSkipButton()
	{
		if (m_can_skip == false &&
			m_skip_button != null && 
			m_text != null)
		{
			// Skip is allowed once no download instance exists or its download is done; m_can_skip
			// makes this switch happen at most once.
			if (SingletonBase<DownloadMain>.Instance == null || 
				SingletonBase<DownloadMain>.Instance.isDone)
			{
				m_skip_button.SetActive(true);
				m_text.m_downloading.SetActive(false);
				m_can_skip = true;
			}
		}
	}

	void Update () 
	{
		SetSkipButton();

		if (!TutorialManager.IsIntroDone)
		{
			return;
		}

		if (!IsPlaying)
		{
			SceneManager.BackScene();
		}
	}

	void WaitDownloadStart()
	{
		AssetBundleManager.LoadStorageOrDownloadCategory("opening", false);
		// When the load does not start, CallbackLoad is called directly with true; otherwise the
		// loader calls it when it finishes.
		if (!AssetBundleManager.LoadStorageOrDownloadStart(null, CallbackLoad, false))
		{
			CallbackLoad(true);
		}
	}

	void CallbackLoad( bool b )
	{
		AssetBundleManager.Complete();

		var data = ResourceLoader.Load("Assets/Download/Prefabs/Models/Opening/_op_data_.prefab");

		var obj = (GameObject)SceneManager.Instantiate(data);
		m_player = obj.GetComponent<OpeningPlayer>();

		UIManager.BeginGroup("opening");
		m_text = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Tutorial/op_text.prefab", PANEL_TYPE.UI_MAIN, UIAnchor.Side.Bottom).GetComponent<OpeningText>();
		m_skip_button = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Tutorial/op_skip.prefab", PANEL_TYPE.UI_MAIN, UIAnchor.Side.TopRight);
		UIManager.EndGroup();

		m_skip_button.GetComponentInChildren<UIEventListener>().onClick = (g) =>{ m_force_quit = true; };
		m_skip_button.SetActive(false);

		m_text.m_downloading.SetActive(true);

		SetSkipButton();

		BgmManager.StartBGM("DRM_03");
	}

	void SendMessageBack()
	{
		if (!m_can_skip)
		{
			return;
		}

		ApplicationQuitConfirmDialog.Open();
	}
}
