/*
 * Opens a dialog listing helper and friend candidates, one SortieHelperCell per entry, and reports
 * back the chosen index. Open creates and sets up the window, stores the callback and publishes
 * the static Instance. Picking a row records its index and closes the window. Close passes that
 * index, or -1 if nothing was picked, to the callback. OnClosed calls DestroyWindow, which clears
 * the callback and Instance.
 */
using System;
using UnityEngine;

public class SortieHelperWindow : WindowContentBase
{
    [SerializeField]
    protected Transform m_list_root;

    public static SortieHelperWindow Instance;

    public event Action<int> eventWindowResponce;           //自身？終了時イベント
    private int m_selected;
    //-- method ------------------------------------------------

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnOpend()
    {
        base.OnOpend();
    }

    protected override void OnClosed()
    {
        base.OnClosed();
        DestroyWindow();
    }

    public override void DestroyWindow()
    {
        base.DestroyWindow();
        eventWindowResponce = null;
        Instance = null;
    }

    public static SortieHelperWindow Open(SvFriendProfileData[] friends, int current, bool is_guild_chain, Action<int> closed)
    {
        SortieHelperWindow window = WindowBase.Create<SortieHelperWindow>(
                    "Assets/Resources/Prefabs/Interfaces/Common/sortie_helper_window.prefab",
                    PANEL_TYPE.UI_DIALOG,
                    UIAnchor.Side.Center,
                    null);

        window.SetupInfo(friends, current, is_guild_chain);

        if (closed != null)
        { window.eventWindowResponce = closed; }

        // Reset after setup and before Open, so a window closed without a pick reports -1.
        window.m_selected = -1;

        window.Open();

        Instance = window;

        return window;
    }

    public override void Close()
    {
        if (eventWindowResponce != null)
        {
            eventWindowResponce(m_selected);
        }
        m_window.Close();
    }

    //初期化
    public void SetupInfo(SvFriendProfileData[] friends, int current, bool is_guild_chain)
    {
        m_window.TitleText = Localization.Get("SORTIE_SELECT_CAPTION_HELPER_SELECT");

        GameObject prefab_cell = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Common/sortie_helper_button_cell.prefab") as GameObject;

        UIPanel parentPanel = NGUITools.FindInParents<UIPanel>(m_window.gameObject);
        // Touch info frames of the icons get a panel depth one above the window's panel.
        IconExtend_TouchInfoFrame.SetPanelDepth(parentPanel.depth + 1);

        int cnt = 0;
        foreach (SvFriendProfileData friend in friends)
        {
            GameObject cell_object = SceneManager.Instantiate(prefab_cell) as GameObject;
            SortieHelperCell cell = cell_object.GetComponent<SortieHelperCell>();
            // cnt gives each cell its position in friends, which becomes the reported selection;
            // the point display is shown only when is_guild_chain is false.
            cell.SetData(friend, cnt, false, is_guild_chain == false, OnClickFriend);

            Transform transform = cell_object.transform;
            transform.parent = m_list_root;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;

            ++cnt;
        }

        UIGrid _grid = m_list_root.GetComponent<UIGrid>();
        // Asks the UIGrid to lay out the newly added cells.
        _grid.repositionNow = true;
    }

    private void OnClickFriend(GameObject go)
    {
        SortieHelperCell cell = go.GetComponent<SortieHelperCell>();

        // The index must be stored before Close, which hands m_selected to the callback.
        m_selected = cell.m_index;

        SeManager.PlaySelect();

        Close();
    }
}
