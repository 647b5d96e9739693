/*
 * A single tab button that shows a localized label for its content type and reports that type to
 * its callback when its toggle switches on.
 */
using UnityEngine;
using System;

public class GuildUIButtonCell : MonoBehaviour
{
  [SerializeField]
  public UIToggle m_toggle;
  [SerializeField]
  private UILabel m_text;

  [SerializeField]
  private GameObject m_badge_icon;
  [SerializeField]
  private UILabel m_badge_text;

  private GuildUI.GuildContentType m_type;

  private Action<GuildUI.GuildContentType> OnChangeDelegate;

  public GuildUI.GuildContentType ContentType
  {
    get { return m_type; }
  }

  /// <summary>
  /// Registers OnChange on the toggle; the badge starts hidden, and the enum name set first is
  /// replaced by the localized label.
  /// </summary>
  public void Setup(GuildUI.GuildContentType type, Action<GuildUI.GuildContentType> callback)
  {
    m_type = type;
    OnChangeDelegate = callback;
    m_text.text = m_type.ToString();
    EventDelegate.Add(m_toggle.onChange, OnChange);

    SetBadge();
    SetText();
  }

  private void SetBadge()
  {
    m_badge_icon.SetActive(false);
  }

  /// <summary>
  /// Any other type ends up with an empty label.
  /// </summary>
  private void SetText()
  {
    string text = string.Empty;
    switch (m_type)
    {
      case GuildUI.GuildContentType.Top:
        text = Localization.Get("GUILD_WINDOW_TAB_TOP");
        break;
      case GuildUI.GuildContentType.Info:
        text = Localization.Get("GUILD_WINDOW_TAB_INFO");
        break;
      case GuildUI.GuildContentType.Shop:
        text = Localization.Get("GUILD_WINDOW_TAB_SHOP");
        break;
      case GuildUI.GuildContentType.Command:
        text = Localization.Get("GUILD_WINDOW_TAB_COMMAND");
        break;

      default:
        break;
    }
    m_text.text = text;
  }

  /// <summary>
  /// Acts only when the toggle turns on, so the partner toggle that switches off in the same change
  /// raises no second callback.
  /// </summary>
  private void OnChange()
  {
    if (m_toggle.value)
    {
      SeManager.PlaySelect();
      OnChangeDelegate(m_type);
    }
  }
}
