/*
 * Hosts the guild screen and swaps one content panel at a time in response to the tab buttons. A
 * tab click starts the _CreateContent coroutine, which closes and waits out the old panel before
 * building the new one. It then waits for the character portrait and background that the new panel
 * asks for through SetCharaTex and SetBG. m_is_changing, the loading flags and the tweens form the
 * shared state that these coroutines poll frame by frame. Update drives m_proc, which, after the
 * back button, waits for the current panel to be destroyed before leaving the scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GuildUI : MonoBehaviour
{
  /// <summary>
  /// Static handle to the first GuildUI awakened; GuildUIContentBase reaches this object through
  /// Instance.
  /// </summary>
  private static GuildUI instance;

  public UITexture m_guild_bg;
  [SerializeField]
  private GuildUIButtonList m_button_list;

  [SerializeField]
  private UITexture m_chara_tex;
  [SerializeField]
  private TweenPosition m_chara_tween;

  [SerializeField]
  private GameObject m_select_sub_menu;
  [SerializeField]
  private GuildSubMenuList m_sub_menu_list_button;
 
  [SerializeField]
  private UITexture m_bg_2;
  [SerializeField]
  private TweenPosition m_bg_tween;
  [SerializeField]
  private TweenAlpha m_bg_alpha;

  [SerializeField]
  private UIEventListener[] m_chat_events;
  [SerializeField]
  private ChatOneLineMessage m_chat_one_line_message;

  private FullWindow bar_top;

  /// <summary>
  /// The open panel; it becomes Unity-null once that panel's own close sequence destroys its
  /// GameObject, which _CreateContent and WaitClose wait for.
  /// </summary>
  private GuildUIContentBase m_current;
  /// <summary>
  /// True from the start of a panel switch until the new panel and its textures have finished
  /// animating in; tab clicks are ignored meanwhile.
  /// </summary>
  private bool m_is_changing;
  public GuildContentType m_current_content_type;

  private bool m_loading_chara_tex;
  private bool m_loading_bg_tex;

  private string m_tex_path = string.Empty;
  private string m_bg_path = string.Empty;

  /// <summary>
  /// Per-frame step function run from Update; Func is null when idle.
  /// </summary>
  private Procedure m_proc = new Procedure();

  /// <summary>
  /// Latches after the first back press so repeated presses do nothing.
  /// </summary>
  private bool m_is_back;

  public static GuildUI Instance
  {
    get { return instance; }
  }

  public GuildUIButtonList TabList
  {
    get { return m_button_list; }
  }

  /// <summary>
  /// Only the first instance becomes the singleton; a later one destroys its own GameObject.
  /// </summary>
  private void Awake()
  {
    if (instance == null)
    {
      instance = this;
    }
    else
    {
      Destroy(gameObject);
    }
    StaticManager.Push(gameObject);
  }

  private void Update()
  {
    m_proc.Execute();
  }

  /// <summary>
  /// Releases the bundles still held for the current portrait and background, then runs the
  /// manager's unload pass.
  /// </summary>
  private void OnDestroy()
  {
    if (!string.IsNullOrEmpty(m_tex_path))
    {
      AssetBundleManager.UnloadFile(m_tex_path);
    }
    if (!string.IsNullOrEmpty(m_bg_path))
    {
      AssetBundleManager.UnloadFile(m_bg_path);
    }
    AssetBundleManager.UnloadExec();
    StaticManager.Pop(gameObject);
  }

  /// <summary>
  /// Builds the top bar, wires its close button to the back handler and hooks the chat buttons. It
  /// then sets up the tabs last, because that call switches the first toggle on and so opens the
  /// first panel through OnClickButton.
  /// </summary>
  public void Setup()
  {
    var bar_go = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Common/common_full_window.prefab", transform, "bar_top");
    bar_top = bar_go.GetComponent<FullWindow>();
    bar_top.BgVisible = false;
    bar_top.CloseButtonDelegate = OnClicked_BackScene;
    bar_top.SetGuildPoint();
    bar_top.m_hint_button.SetPlaceID(HintPlacementDef.GUILD_TOP_ENTRY);

    SingletonBase<ChatViewController>.Instance.SetOneLineMessage(m_chat_one_line_message);
    foreach (var btn in m_chat_events)
    {
      btn.onClick = OnClicked_ChatButton;
    }

    m_button_list.Setup(OnClickButton);
  }

  private void OnClickButton(GuildContentType type)
  {
    if (m_is_changing)
    {
      return;
    }
    CreateContent(type);
  }

  private void CreateContent(GuildContentType type)
  {
    m_current_content_type = type;
    StartCoroutine(_CreateContent(type));
  }
  
  /// <summary>
  /// Runs one switch in order: close old, wait, build new, wait for textures. Every wait is a poll
  /// that yields one frame per loop.
  /// </summary>
  private IEnumerator _CreateContent(GuildContentType type)
  {
    m_is_changing = true;
    if (m_current != null)
    {
      m_current.Close();
      m_sub_menu_list_button.CloseMenuList();
      m_chara_tween.PlayReverse();
      // Turns off colliders so the closing panel cannot be tapped while it animates out.
      var cols = m_current.gameObject.GetComponentsInChildren<BoxCollider>();
      foreach (var c in cols)
      {
        if (c != null)
        {
          c.enabled = false;
        }
      }
      // Returning to Top reloads guild data, and the loop below holds the new panel until the
      // reload finishes.
      if (type == GuildContentType.Top)
      {
        Guild.RefreshGuildData();
      }
      while (m_current.IsTweenPlaying)
      {
        yield return null;
      }
      // Waits for GuildUIContentBase.WaitClose to destroy the panel after its reverse tweens end.
      while (m_current != null)
      {
        yield return null;
      }
      while (m_chara_tween.enabled)
      {
        yield return null;
      }
      while (Guild.IsRefreshing)
      {
        yield return null;
      }
      CheckRemainDialog();
    }
    var content = GetContent(type);
    m_current = content;
    m_current.gameObject.transform.parent = transform;
    m_current.gameObject.transform.localScale = Vector3.one;
    m_current.gameObject.transform.localPosition = Vector3.zero;
    m_current.Open();
    while (m_current.IsTweenPlaying)
    {
      yield return null;
    }
    while (m_loading_chara_tex)
    {
      yield return null;
    }
    while (m_chara_tween.enabled)
    {
      yield return null;
    }
    while (m_loading_bg_tex)
    {
      yield return null;
    }
    while (m_bg_tween.enabled || m_bg_alpha.enabled)
    {
      yield return null;
    }

    // Clicks made during the switch were ignored, so the toggle that is on now can differ from the
    // panel just built. For example, if Shop was opening and the user tapped Info, the switch
    // restarts for Info and m_is_changing stays true.
    foreach (var b in m_button_list.Buttons)
    {
      if (b.m_toggle.value == true)
      {
        if (b.ContentType != m_current_content_type)
        {
          CreateContent(b.ContentType);
          yield break;
        }
        break;
      }
    }
    m_is_changing = false;
  }

  /// <summary>
  /// Closes every dialog still open on the dialog layer and starts a coroutine that destroys each
  /// one once its window has finished closing.
  /// </summary>
  private void CheckRemainDialog()
  {
    UnityEngine.Transform dialog_layer = UIManager.GetLayerTransform(PANEL_TYPE.UI_DIALOG);
    WindowContentBase[] dialogs = dialog_layer.GetComponentsInChildren<WindowContentBase>();
    if (dialogs != null)
    {
      for (int i = 0; i < dialogs.Length; ++i)
      {
        dialogs[i].Close();
        StartCoroutine(CloseRemainDialog(dialogs[i]));
      }
    }
  }

  private IEnumerator CloseRemainDialog(WindowContentBase dialog)
  {
    while (dialog.m_window.IsClosing)
    {
      yield return null;
    }

    // One extra frame after the close animation, before destroying, in case the dialog was already
    // destroyed meanwhile.
    yield return null;

    if (dialog != null)
    {
      dialog.DestroyWindow();
    }
  }

  /// <summary>
  /// コンテンツの取得
  /// </summary>
  private GuildUIContentBase GetContent(GuildContentType type)
  {
    GuildUIContentBase content = null;

    // サブメニューの初期化
    SetSubMenuList(null);

    m_chara_tex.mainTexture = null;

    switch (type)
    {
      case GuildContentType.Top:
        content = GuildUI_Top.Create();
        break;
      case GuildContentType.Info:
        content = GuildUI_Info.Create();
        break;
      case GuildContentType.Shop:
        content = GuildUI_ItemShop.Create();
        break;
      case GuildContentType.Command:
        content = GuildUI_CommandShop.Create();
        break;

      // Any type without a dedicated panel gets the placeholder panel.
      default:
        content = GuildUI_Kari.Create();
        break;
    }
    return content;
  }

  public void SetCharaTex(string path)
  {
    StartCoroutine(LoadAndSetTexture(m_chara_tex, path));
  }

  /// <summary>
  /// Does nothing when the path equals the current one. The old texture is unloaded only after the
  /// new one is loaded. An empty path, as from GuildUI_Info, just unloads the old texture and
  /// leaves the portrait empty. The portrait slides in only when a texture was actually returned.
  /// </summary>
  private IEnumerator LoadAndSetTexture(UIWidget widet, string asset_path)
  {
    if (m_tex_path != asset_path)
    {
      m_loading_chara_tex = true;
      var before_path = m_tex_path;
      m_tex_path = asset_path;
      if (!string.IsNullOrEmpty(asset_path))
      {
        var itr = AssetBundleManager.LoadAsset<Texture2D>(asset_path, true);
        while (itr.MoveNext()) { yield return null; }

        if (itr.Current != null)
        {
          widet.mainTexture = itr.Current;
          m_chara_tween.PlayForward();
        }
      }

      if (!string.IsNullOrEmpty(before_path))
      {
        AssetBundleData.Unload(before_path, true);
      }
      m_loading_chara_tex = false;
    }
  }

  /// <summary>
  /// A null or empty array hides the sub-menu; otherwise the list is shown with default_count as
  /// the initial selection.
  /// </summary>
  public void SetSubMenuList(string[] values, Action<int> on_change = null, int default_count = 0)
  {
    if (values != null && 0 < values.Length)
    {
      m_select_sub_menu.SetActive(true);
      m_sub_menu_list_button.SetMenuList(on_change, values, default_count);
    }
    else
    {
      m_select_sub_menu.SetActive(false);
    }
  }


  public void SetBG(string bg_name, bool animation = true)
  {
    StartCoroutine(LoadAndSetBG(bg_name, animation));
  }

  /// <summary>
  /// bg_name is appended to the drama background folder. With animation, the new image first fades
  /// and slides in on the overlay m_bg_2. It is then copied to m_guild_bg, and the overlay is
  /// cleared and its tweens reversed. Without animation the main background is swapped directly.
  /// </summary>
  private IEnumerator LoadAndSetBG(string bg_name, bool animation)
  {
    var bg_path = "Assets/Download/Textures/Drama/Bg/" + bg_name;
    if (bg_path != m_bg_path)
    {
      m_loading_bg_tex = true;
      var before_path = m_bg_path;
      m_bg_path = bg_path;

      IEnumerator itr = AssetBundleManager.WaitForLoad(m_bg_path, false);
      while (itr.MoveNext())
      {
        yield return null;
      }      
      while (DataTableManager.IsLoading())
      {
        yield return null;
      }      
      
      Texture2D tex = ResourceLoader.Load(m_bg_path) as Texture2D;
      
      if (animation)
      {
        // temporary 
        m_bg_2.mainTexture = tex;
        yield return null;
        // 新しい背景を作る
        m_bg_tween.PlayForward();
        m_bg_alpha.PlayForward();
        while (m_bg_tween.enabled)
        {
          yield return null;
        }
        while (m_bg_alpha.enabled)
        {
          yield return null;
        }
      }

      // swap data
      m_guild_bg.mainTexture = tex;
      // Lets the main background render the new texture for a frame before the overlay is emptied.
      yield return null;

      // temp data unload
      m_bg_2.mainTexture = null;
      m_bg_tween.PlayReverse();
      m_bg_alpha.PlayReverse();
      
      if (!string.IsNullOrEmpty(before_path))
      {
        AssetBundleData.Unload(before_path, true);
      }
    }
    // Reached whether or not the path changed, so _CreateContent never waits on an unchanged
    // background.
    m_loading_bg_tex = false;
  }

  // events ----------------
  private void OnClicked_BackScene(GameObject btn)
  {
    if (!m_is_back)
    {
      m_is_back = true;
      if (m_proc.Func == null)
      {
        m_current.Close();
        m_proc.Func = WaitClose;
      }
    }
  }

  private void OnClicked_ChatButton(GameObject go)
  {
    SingletonBase<ChatViewController>.Instance.OpenChatLogWindow(ChatCategory.Alliance);
  }

  private void WaitClose()
  {
    if (m_current != null)
    {
      return;
    }
    m_proc.Func = null;
    Guild.BackScene(false);
  }

  /// <summary>
  /// During the tutorial the back action asks to quit the app. Otherwise it steps the guild search
  /// back if possible, and only then falls back to the close button.
  /// </summary>
  private void SendMessageBack()
  {
    if (TutorialManager.IsTutorial)
    {
      ApplicationQuitConfirmDialog.Open();
    }
    else if (!BackSearchResult())
    {
      OnClicked_BackScene(gameObject);
    }
  }

  /// <summary>
  /// Returns true when the back press was used to step the search back one state. In the Input state
  /// it returns false.
  /// </summary>
  private bool BackSearchResult()
  {
    if (m_current_content_type == GuildContentType.Info)
    {
      // The Info type is only ever created as GuildUI_Info by GetContent, so this cast matches.
      var guild_info_tab = (GuildUI_Info)m_current;
      if ((guild_info_tab.SearchMenu != null) && guild_info_tab.SearchMenu.gameObject.activeSelf)
      {
        if (guild_info_tab.SearchMenu.Search.CurrentState == GuildSearch.State.Input)
        {
          return false;
        }
        guild_info_tab.SearchMenu.Search.BackState(false);
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// The order matters: GuildUIButtonList assigns these values by button index.
  /// </summary>
  public enum GuildContentType
  {
    Top,
    Info,
    Shop,
    Command,
  }
}
