/*
 * Shows rotating hint text. A coroutine loads a title table and a text table, builds a dictionary
 * from each, then loops forever, showing the next hint every TIPS_TIMEOUT seconds or when the hint
 * is clicked. The position in the list is saved in PlayerPrefs, so it carries over between
 * sessions. Both tables are read with the same offset from their own start ID.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 背景上のTips.
/// </summary>
public class Tips : MonoBehaviour
{
	/// <summary>
	/// 更新タイムアウト時間(秒).
	/// </summary>
	private const float TIPS_TIMEOUT = 5.0f;

	/// <summary>
	/// タイトル.
	/// </summary>
	public UILabel m_title;

	/// <summary>
	/// 説明.
	/// </summary>
	public UICustomLabel m_tips;

	/// <summary>
	/// クリック検出.
	/// </summary>
	public UIEventListener m_listener;

	/// <summary>
	/// タイマー.
	/// </summary>
	private float m_timer;

	/// <summary>
	/// 最後のインデックス.
	/// </summary>
	private int m_last_index;

    
	/// <summary>
	/// Tipsリスト DataTextテーブルキー:ID.
	/// </summary>
	private Dictionary<IPrimaryKey, object> m_title_dictionary;

	/// <summary>
	/// Tipsリスト DataTextテーブルキー:ID.
	/// </summary>
	private Dictionary<IPrimaryKey, object> m_text_dictionary;

	/// <summary>
	/// tips開始ID.
	/// </summary>
	private int TIPS_TITLE_START_ID = 90000;

	/// <summary>
	/// tips開始ID.
	/// </summary>
	private int TIPS_TEXT_START_ID = 95000;

	/// <summary>
	/// Tipsデータ定義.
	/// </summary>
	private string TIPS_PATH = "Assets/Download/Data/Tips/JA/";
	private string TIPS_PACK_PATH = "Packs/tips.pack.unity3d";
	private string TIPS_TITLE_FILE = "tips_title_advance_data";
	private string TIPS_TEXT_FILE = "tips_text_advance_data";
	private string TIPS_EXT = ".txt";

	/// <summary>
	/// 開始.
	/// </summary>
	private void Start()
	{
		this.StartCoroutine(TipsProcess());
	}

	// tips処理.
	private IEnumerator TipsProcess()
	{
		TextAsset text = null;
		TextAsset title = null;

		// An unset flag reads as 1, so tutorial hints are shown until something stores another
		// value.
		if (PlayerPrefs.GetInt("IS_TUTORIAL_TIPS", 1) == 1)
		{
			title = ResourceLoader.Load("Assets/Resources/tips_title_tutorial_data.txt") as TextAsset;
			text = ResourceLoader.Load("Assets/Resources/tips_text_tutorial_data.txt") as TextAsset;
		}
		else if (ResourceLoader.NeedDownloadData)
		{
			string path = ABD.GetWWWDataPath() + TIPS_PACK_PATH;
			WWW www = new WWW(path);
			while (!www.isDone)
			{
				yield return null;
			}
			if (null == www.error)
			{
				title = www.assetBundle.LoadAsset<TextAsset>(TIPS_TITLE_FILE);
				text = www.assetBundle.LoadAsset<TextAsset>(TIPS_TEXT_FILE);
				// Passing false unloads only the bundle's file data; the two TextAssets loaded
				// above stay usable.
				www.assetBundle.Unload(false);
				www.Dispose();
				//ランダムData
				TIPS_TITLE_START_ID = 91000;
				TIPS_TEXT_START_ID = 96000;
			}

			else
			{
				title = ResourceLoader.Load("Assets/Resources/tips_title_tutorial_data.txt") as TextAsset;
				text = ResourceLoader.Load("Assets/Resources/tips_text_tutorial_data.txt") as TextAsset;
			}
		}

		m_title_dictionary = DataTextLoader.CreateTextDictionary("tips_title_data", title.text);
		m_text_dictionary = DataTextLoader.CreateTextDictionary("tips_text_data", text.text);

		// 過去のインデックス読み込み.
		m_last_index = PlayerPrefs.GetInt("TIPS_INDEX", 0);

		m_listener.onClick += new UIEventListener.VoidDelegate(OnClickTips);

		// 発動.
		m_timer = TIPS_TIMEOUT;

		// 待機.
		while (true)
		{
			m_timer += Time.deltaTime;
			if (m_timer > TIPS_TIMEOUT)
			{
				this.SetTips();
				m_timer = 0.0f;
			}

			yield return null;
		}
	}

	private void Update()
	{
	}

	private void SetTips()
	{
		// 前からやり直し.
		IdKey key = new IdKey(TIPS_TITLE_START_ID + m_last_index);
		// Running past the last title wraps to the first. With titles at 90000 to 90004 and
		// m_last_index 5, key 90005 is missing, so index 0 is shown and 1 is stored.
		if (!m_title_dictionary.ContainsKey(key))
		{
			m_last_index = 0;
		}

		key = new IdKey(TIPS_TITLE_START_ID + m_last_index);
		// Each text entry must sit at the same offset from TIPS_TEXT_START_ID as its title; the
		// dictionary indexer throws if the key is absent.
		IdKey key2 = new IdKey(TIPS_TEXT_START_ID + m_last_index);
		m_title.text = (string)m_title_dictionary[key];
		//UICustomLabelに変更したため、新しい関数を使用
		m_tips.SetTagText((string)m_text_dictionary[key2]);
		m_last_index++;
		PlayerPrefs.SetInt("TIPS_INDEX", m_last_index);
	}

	/// <summary>
	/// Tipsが押されました.
	/// </summary>
	/// <param name="go"></param>
	private void OnClickTips(GameObject go)
	{
		this.SetTips();
		// A click shows the next hint and restarts the countdown, so the new hint is not replaced
		// moments later.
		m_timer = 0;
	}
}
