/*
 * Owns the tab buttons, numbers them by array index into content types, and can select a tab from
 * code.
 */
using UnityEngine;
using System;

public class GuildUIButtonList : MonoBehaviour
{
  [SerializeField]
  GuildUIButtonCell[] m_buttons;

  Action<GuildUI.GuildContentType> m_callback;

  public GuildUIButtonCell[] Buttons
  {
    get { return m_buttons; }
  }

  public void Setup(Action<GuildUI.GuildContentType> callback)
  {
    m_callback = callback;
    // Index i becomes the content type, so element 0 is Top, 1 Info, 2 Shop and 3 Command.
    for (int i = 0; i < m_buttons.Length; ++i)
    {
      m_buttons[i].Setup((GuildUI.GuildContentType)i, callback);
    }
    m_buttons[0].m_toggle.value = true;
  }

  public void SelectButtonType(GuildUI.GuildContentType type)
  {
    foreach (GuildUIButtonCell button in m_buttons)
    {
      if (button.ContentType == type)
      {
        // Setting an already-on toggle raises no change event, so the callback is called directly
        // to reopen that tab.
        if (!button.m_toggle.value)
        {
          button.m_toggle.value = true;
        }
        else
        {
          m_callback(type);
        }
        break;
      }
    }
  }
}
