/*
 * Guild info panel with three sub-menus: profile, pending join requests and guild search. Each
 * sub-menu is built the first time it is chosen and only shown or hidden afterwards. Its closing
 * check differs from the base class, so Close hides the sub-menus before closing.
 */
using UnityEngine;

public class GuildUI_Info : GuildUIContentBase
{
  /// <summary>
  /// Sub-menu indices match the order of the labels passed to SetSubMenuList in Open.
  /// </summary>
  private const int SUB_MENU_PROFILE = 0;
  private const int SUB_MENU_PENDING_MEMBER = 1;
  private const int SUB_MENU_SEARCH = 2;

  private GuildProfileMenu m_prof_menu;
  private GuildPendingMemberList m_pending_list;
  private GuildSearchMenu m_search_menu;
  public GuildSearchMenu SearchMenu { get { return m_search_menu; } }

  protected override string BGName
  {
    get { return "bg_64.png"; }
  }
  /// <summary>
  /// An empty portrait path makes GuildUI clear the portrait for this panel.
  /// </summary>
  protected override string CharaTexName
  {
    get { return string.Empty; }
  }

  public static GuildUIContentBase Create()
  {
    GameObject src = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Guild/guild_info_tab.prefab") as GameObject;
    GameObject go = GameObject.Instantiate(src);
    var content = go.GetComponent<GuildUIContentBase>();

    return content;
  }

  public override void Open()
  {
    base.Open();
    string[] menu = new[] { 
      Localization.Get("GUILD_WINDOW_SUB_MENU_PROFILE"),
      Localization.Get("GUILD_WINDOW_SUB_MENU_JOIN_REQUEST"),
      Localization.Get("GUILD_WINDOW_SUB_MENU_SERCH")
    };
    m_ui.SetSubMenuList(menu, ChangeMenu);

    TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.GUILD_Info);
  }

  public override void Close()
  {
    // Hidden first, because IsTweenPlaying stays true while the pending list or search menu is
    // active, which would hold back the destroy.
    HideMenuAll();
    base.Close();
  }

  /// <summary>
  /// With the profile shown, the panel counts as animating while any of its out tweens run;
  /// otherwise, while the pending list or search menu is active.
  /// </summary>
  public override bool IsTweenPlaying
  {
    get
    {
      if (m_prof_menu != null && m_prof_menu.gameObject.activeSelf)
      {
        foreach (var tw in m_prof_menu.m_current.TweensOut)
        {
          if (tw.enabled)
          {
            return true;
          }
        }
      }
      else
      {
        if (m_pending_list != null && m_pending_list.gameObject.activeSelf)
        {
          return true;
        }
        if (m_search_menu != null && m_search_menu.gameObject.activeSelf)
        {
          return true;
        }
      }
      return false;
    }
  }

  /// <summary>
  /// Hides all sub-menus, then shows the chosen one, creating it on first use.
  /// </summary>
  private void ChangeMenu(int i)
  {
    HideMenuAll();
    switch (i)
    {
      case 0:
        if (m_prof_menu == null)
        {
          m_prof_menu = GuildProfileMenu.Create(Guild.MyGuildMemberData.roll_status);
          m_prof_menu.gameObject.transform.parent = transform;
          m_prof_menu.gameObject.transform.localPosition = Vector3.zero;
          m_prof_menu.gameObject.transform.localScale = Vector3.one;
        }
        m_prof_menu.SetActive( true);
        break;

      case 1:
        if (m_pending_list == null)
        {
          GameObject src = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Guild/guild_user_list.prefab") as GameObject;
          GameObject go = GameObject.Instantiate(src);
          m_pending_list = go.GetComponent<GuildPendingMemberList>();
          m_pending_list.gameObject.transform.parent = transform;
          m_pending_list.gameObject.transform.position = Vector3.zero;
          m_pending_list.gameObject.transform.localScale = Vector3.one;

          // The pending members are requested only when the list is first created.
          m_pending_list.GetPendingMemberList();
        }
        m_pending_list.SetActive(true);
        break;

      case 2:
        if (m_search_menu == null)
        {
          m_search_menu = GuildSearchMenu.Create(transform);
        }
        m_search_menu.SetActive(true);
        break;
    }
  }

  private void HideMenuAll()
  {
    if (m_prof_menu != null && m_prof_menu.gameObject.activeSelf)
    {
      m_prof_menu.SetActive(false);
    }
    if (m_pending_list != null)
    {
      m_pending_list.SetActive(false);
    }
    if (m_search_menu != null)
    {
      m_search_menu.SetActive(false);
    }
  }
}
