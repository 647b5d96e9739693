/*
 * Shows a quest's suggested deck image and description in a dialog. The start button is shown only
 * when an on-start callback is given. The image loads from an asset bundle in a coroutine, and its
 * path is kept so that OnDestroy can unload it.
 */
using UnityEngine;
using System.Collections;

public class RecommendDeckWindow : WindowContentBase 
{
	private const string AssetPath = "Assets/Download/Textures/RecommendDeck/";

	[SerializeField] private UILabel m_title;
	[SerializeField] private UITexture m_texture;
	[SerializeField] private GameObject m_text_root;
	[SerializeField] private UILabel m_text;
	[SerializeField] private GameObject m_start_button;
	[SerializeField] private UILabel m_button_text;

	private string m_tex_path;

	public static RecommendDeckWindow CreateAndOpen(SvQuestData quest_data, System.Action on_start = null)
	{
		var path = "Assets/Resources/Prefabs/Interfaces/Map/recommend_deck_window.prefab";
		var instance = WindowBase.Create<RecommendDeckWindow>(path, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
		instance.Setup(quest_data, on_start);

		instance.Open();
		return instance;
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		this.DestroyWindow();
	}

	private void OnDestroy()
	{
		if (string.IsNullOrEmpty(m_tex_path) == false)
		{
			// m_tex_path is set only after loading finishes, so a window destroyed mid-load
			// unloads nothing by path but still runs UnloadExec.
			AssetBundleManager.UnloadFile(m_tex_path);
		}
		AssetBundleManager.UnloadExec();
	}

	public void Setup(SvQuestData quest_data, System.Action on_start)
	{
		m_title.text = Localization.Get("RECOMMEND_WINDOW_TITLE");
		m_button_text.text = Localization.Get("RECOMMEND_WINDOW_START_BUTTON");

		SetTexture(quest_data.suggest_deck_img);
		SetText(quest_data.suggest_description);

		UIEventListener.Get(m_start_button).onClick = (go) =>
		{
			Close();
			if (on_start != null)
			{
				on_start();
			}
		};
		m_start_button.gameObject.SetActive(on_start != null);
	}

	private void SetTexture(string file_name)
	{
		StartCoroutine(LoadAndSetTexture(file_name));
	}

	private IEnumerator LoadAndSetTexture(string file_name)
	{
		// A file name such as deck01 resolves to
		// Assets/Download/Textures/RecommendDeck/deck01.png.
		var path = AssetPath + file_name + ".png";
		var itr = AssetBundleManager.LoadAsset<Texture2D>(path, true);
		
		// The loader is stepped once per frame until it ends; its Current then holds the texture,
		// which is applied only when it is non-null.
		while (itr.MoveNext())
		{
			yield return null;
		}

		yield return null;

		if (itr.Current != null)
		{
			m_texture.mainTexture = itr.Current;
		}

		m_tex_path = path;
	}

	private void SetText(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			// A null or empty description hides the whole text area.
			m_text_root.SetActive(false);
			return;
		}

		m_text_root.SetActive(true);
		m_text.text = text;
	}
}
