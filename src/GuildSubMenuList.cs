/*
 * Drop-down sub menu built on SortButton. SetMenuList clears any earlier option buttons and
 * creates new ones from the given strings. The title shows a fixed heading plus the chosen
 * option's name, and CloseMenuList closes the menu through its close button.
 */
using UnityEngine;
using System;

public class GuildSubMenuList : SortButton
{
    [SerializeField]
    private UILabel m_sub_menu_title;
    [SerializeField]
    private UILabel m_select_menu_title;

    // 初期化
    public void SetMenuList(Action<int> on_change, string[] values, int default_count)
    {
        // Old option buttons are destroyed and the list nulled before CreateSortList builds the
        // new ones.
        if (m_filter_button_list != null)
        {
            foreach (var filter in m_filter_button_list)
            {
                Destroy(filter.gameObject);
            }
            m_filter_button_list = null;
        }

        CreateSortList(on_change, values, default_count);

        // Asks the grid to lay out the new buttons.
        m_sort_grid.repositionNow = true;
    }

    protected override void SetTitle(int sort_count)
    {
        m_sort_title.text = Localization.Get("GUILD_WINDOW_TOP_SUB_MENU_SELECT");
        // sort_count indexes the created buttons, so it must be within the range of the values
        // passed to SetMenuList.
        m_select_menu_title.text = m_filter_button_list[sort_count].m_name.text;
    }

    // 並び替えウィンドウを閉じる
    public void CloseMenuList()
    {
        // The close handler is invoked only while the close button's collider is enabled.
        if (m_sort_close_button.GetComponent<Collider>().enabled)
        {
            m_sort_close_button.onClick(m_sort_close_button.gameObject);
        }
    }
}
