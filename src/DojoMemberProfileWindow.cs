/*
 * Profile dialog for a dojo member. CreateAndOpen builds it from its prefab on the dialog layer,
 * fills in the name and level, sets up the buttons and opens it. Both confirm buttons only close
 * the window.
 */
using UnityEngine;

public class DojoMemberProfileWindow : WindowContentBase
{
    //ユーザ情報
    [SerializeField]
    private UILabel m_pl_name;
    [SerializeField]
    private UILabel m_pl_level;

    [SerializeField]
    private GameObject m_confirm_button_root;
    [SerializeField]
    private UIEventListener m_confirm_button;

    [SerializeField]
    private GameObject m_friend_button_root;
    [SerializeField]
    private UIEventListener m_friend_confirm_button;
    [SerializeField]
    private UIEventListener m_friend_request_button;

    public static DojoMemberProfileWindow CreateAndOpen(SvDojoMember member, System.Action<int> closed)
    {
        var path = "Assets/Resources/Prefabs/Interfaces/Dojo/dojo_player_profile_window.prefab";
        DojoMemberProfileWindow window = WindowBase.Create<DojoMemberProfileWindow>(path, PANEL_TYPE.UI_DIALOG);

        // Setup runs before Open, so the labels are filled when the window appears.
        window.Setup(member, closed);

        window.Open();
        return window;
    }

    public void Setup(SvDojoMember member, System.Action<int> closed)
    {
        m_pl_name.text = member.user_name;
        m_pl_level.text = string.Format(Localization.Get("GUILD_PROFILE_LEVEL"), member.user_level);

        SetButton();
    }

    /// <summary>
    /// With the default is_friend false, the plain confirm root is shown and the friend root is
    /// hidden. Both confirm buttons are wired to close the window in either case.
    /// </summary>
    private void SetButton(bool is_friend = false)
    {
        m_confirm_button_root.SetActive(!is_friend);
        m_friend_button_root.SetActive(is_friend);
        m_confirm_button.onClick = OnConfirm;
        m_friend_confirm_button.onClick = OnConfirm;
    }

    private void OnConfirm(GameObject go)
    {
        Close();
    }
}
