/*
 * Builds the options screen as a three-tab full window and swaps in one content panel per tab.
 * CreateAndOpen creates the tab-list window and attaches this component to it. Load then sets the
 * tab texts, change handlers and open/close handlers and loads the three content prefabs, and Open
 * activates and shows the window. Selecting a tab clears the window's children, hides the other
 * two panels and shows the chosen one, creating it from its prefab only the first time. Closing
 * aborts a running request, restarts chat if the profile panel reports a changed user name, and
 * destroys the window.
 */
using UnityEngine;

public class OptionWindow : MonoBehaviour
{
	/// <summary>
	///  タブタイプ
	/// </summary>
	struct TabType
	{
		public const int Profile	= 0;
		public const int Setting	= 1;
		public const int Other		= 2;
	};

	ScrollListWithTabWindow		m_window;

	GameObject m_option_01_prefab;
	GameObject m_option_02_prefab;
	GameObject m_option_03_prefab;
	OptionContents01 m_option_contents_01;
	OptionContents02 m_option_contents_02;
	OptionContents03 m_option_contents_03;

	ConnectBase  m_Connector = new ConnectBase();

	public static OptionWindow CreateAndOpen()
	{
		var create_window = (ScrollListWithTabWindow)FullWindowBase.CreateContentAndFullWindow( 
			"Assets/Resources/Prefabs/Interfaces/Common/common_tab_list.prefab", PANEL_TYPE.UI_DIALOG); 

		create_window.SetDelegate(); //これを呼び出さないとトグル制御がおかしくなる

		OptionWindow window = create_window.gameObject.AddComponent<OptionWindow>(); //各コンテンツ挿入
		// Load has to run before SetActive and Open, because both use m_window and only Load
		// assigns it.
		window.Load();
		window.SetActive(true);
		window.Open();
		return window;
	}

	public void Load()
	{
		m_window = this.GetComponent<ScrollListWithTabWindow>();
		m_window.OpenedDelegate += this.OnOpen;
		m_window.ClosedDelegate += this.OnClose;

		m_window.SetDisableDragIfFits(true);
		m_window.SetTabLayout(ScrollListWithTabWindow.TabLayout.Three); //スリータブを設定これ重要
		m_window.SelectToggle(TabType.Profile);

		// テキスト
		m_window.SetToggleText(TabType.Profile, Localization.Get("OPTION_TAB_PROFILE"));
		m_window.SetToggleText(TabType.Setting, Localization.Get("OPTION_TAB_SETTING"));
		m_window.SetToggleText(TabType.Other,	Localization.Get("OPTION_TAB_OTHER"));

		// コールバック
		m_window.SetToggleChangeEvent(TabType.Profile, OnClickProfile);
		m_window.SetToggleChangeEvent(TabType.Setting, OnClickSetting);
		m_window.SetToggleChangeEvent(TabType.Other, OnClickOther);

		// 無し
		m_window.SetToggleMarkNum(TabType.Profile, 0);
		m_window.SetToggleMarkNum(TabType.Setting, 0);
		m_window.SetToggleMarkNum(TabType.Other, 0);

		//各プレハブ読み込み
		m_option_01_prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Option/option_01.prefab") as GameObject;
		m_option_02_prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Option/option_02.prefab") as GameObject;
		m_option_03_prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Option/option_03.prefab") as GameObject;
	}

	public void SetActive(bool is_active)
	{
		m_window.m_full_window.gameObject.SetActive(is_active);
	}

	public void Open()
	{
		SetActive(true);
		m_window.Open();
	}

	private void OnOpen()
	{
	}

	private void OnClose()
	{
		if (m_Connector.IsConnecting)
		{
			m_Connector.Abort();
		}
		// The null check covers a window closed before the profile tab was ever shown. Chat
		// restarts only when OptionContents01 reports a changed user name.
		if (m_option_contents_01 != null && m_option_contents_01.IsChanagedUserName)
		{
			SingletonBase<ChatManager>.Instance.ReStart();
		}
		UIManager.DestroyUIObject(m_window.m_full_window.gameObject);
	}

	//”プロフィールを表示するイベント”
	private void OnClickProfile(bool is_selected)
	{
		// Only the newly selected tab acts here. The previous tab's handler also runs with false,
		// and that call is ignored.
		if (is_selected)
		{
			m_window.RemoveChildAll();
			HideSetting();
			HideOther();
			SetProfile();
		}
	}

	//”サウンド設定を表示するイベント”
	private void OnClickSetting(bool is_selected)
	{
		if (is_selected)
		{
			m_window.RemoveChildAll();
			HideProfile();
			HideOther();
			SetSetting();
		}
	}
	
	//”その他を表示するイベント”
	private void OnClickOther(bool is_selected)
	{
		if (is_selected)
		{
			m_window.RemoveChildAll();
			HideProfile();
			HideSetting();
			SetOther();
		}
	}

	private void SetProfile()
	{
		// The panel is created on first selection and kept afterward, so returning to this tab
		// reuses the same instance and its state.
		if(m_option_contents_01 == null)
		{
			GameObject instance = SceneManager.Instantiate(m_option_01_prefab) as GameObject;
			m_option_contents_01   = instance.GetComponent<OptionContents01>();
			m_window.AddAnchorChild(instance.transform, ScrollListWindow.Anchor.Center);
		}
		// Gives the content's own scroll panel the window's scroll panel depth. SetSetting has no
		// such step because OptionContents02 defines no SetPanelDepth.
		m_option_contents_01.SetPanelDepth(m_window.m_scroll_view.panel.depth);
		m_option_contents_01.gameObject.SetActive(true);
		m_window.ResetPostion();
		m_window.SetRepositionNow();
	}

	private void SetSetting()
	{
		if(m_option_contents_02 == null)
		{
			GameObject instance = SceneManager.Instantiate(m_option_02_prefab) as GameObject;
			m_option_contents_02 = instance.GetComponent<OptionContents02>();
			m_window.AddAnchorChild(instance.transform, ScrollListWindow.Anchor.Center);
		}
		
		m_option_contents_02.gameObject.SetActive(true);
		m_window.ResetPostion();
		m_window.SetRepositionNow();
	}

	private void SetOther()
	{
		if(m_option_contents_03 == null)
		{
			GameObject instance = SceneManager.Instantiate(m_option_03_prefab) as GameObject;
			m_option_contents_03   = instance.GetComponent<OptionContents03>();
			m_window.AddAnchorChild(instance.transform, ScrollListWindow.Anchor.Center);
		}
		m_option_contents_03.SetPanelDepth(m_window.m_scroll_view.panel.depth);
		m_option_contents_03.gameObject.SetActive(true);
		m_window.ResetPostion();
		m_window.SetRepositionNow();
	}

	private void HideProfile()
	{
		// A Unity object tests false both when null and when destroyed, so hiding is skipped if
		// the panel was never created.
		if(m_option_contents_01)
		{
			m_option_contents_01.gameObject.SetActive(false);
		}
	}

	private void HideSetting()
	{
		if(m_option_contents_02)
		{
			m_option_contents_02.gameObject.SetActive(false);
		}
	}

	private void HideOther()
	{
		if(m_option_contents_03)
		{
			m_option_contents_03.gameObject.SetActive(false);
		}
	}
}
