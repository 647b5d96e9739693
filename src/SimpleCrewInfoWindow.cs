/*
 * Dialog window that shows one crew entry's icon and name, plus a colored text block of its
 * nonzero stats and skill descriptions inside a scroll view. Awake builds the icon once. SetCrew
 * fills the icon, name and text, then resets the scroll. Create makes the window on the dialog
 * layer, optionally opens it, and fills it.
 */
using UnityEngine;

/// <summary>
/// 簡易的な艦船情報ウィンドウ。
/// </summary>
public class SimpleCrewInfoWindow : DataContainerWindowBase
{
    #region SerializedField

    [SerializeField, Tooltip("艦船アイコン表示ノード")]
    private Transform m_icon_node = null;

    [SerializeField, Tooltip("艦船名")]
    private UILabel m_crew_name = null;

    [SerializeField, Tooltip("艦船インフォテキスト")]
    private UILabel m_text_param = null;

    [SerializeField, Tooltip("スクロールビュー")]
    private UIScrollView m_scroll = null;

    #endregion

    #region PrivateVariables

    private CrewIcon m_icon;

    /// <summary>
    /// NGUI color tag placed before the stat lines and closed with "[-]".
    /// </summary>
    private string NORMAL_COLOR_CODE = "[282828]"; //ノーマル文字

    #endregion

    #region Mono Functions

    protected override void Awake()
    {
        // Outside play mode nothing runs, including base.Awake and icon creation.
        if (!Application.isPlaying) { return; }

        base.Awake();
        // The icon is created once per window and reused by every SetCrew call.
        m_icon = CrewIcon.Create();
        m_icon.transform.parent = m_icon_node;
        m_icon.transform.localPosition = Vector3.zero;
        m_icon.transform.localScale = Vector3.one;
        m_open_default = false;
    }

    #endregion

    /// <summary>
    /// 艦船を設定。
    /// </summary>
    /// <param name="data">艦船ユーザーデータ。</param>
    public void SetCrew(SvUserCrewData data)
    {
        m_crew_name.text = data.name;
        m_icon.SetCrew(data, false);

        string status = string.Empty;

        // HP.
        if (data.hp != 0)
        {
            // A stat whose value is 0 is left out, and each included line ends with a line break.
            status += CrewUtil.GetHpString(data.hp);
            status += System.Environment.NewLine;
        }

        // 攻撃.
        if (data.atk != 0)
        {
            status += CrewUtil.GetAtkString(data.atk);
            status += System.Environment.NewLine;
        }

        // 砲スキル.
        if (data.cannon_skill != 0)
        {
            status += CrewUtil.GetCannonSkillPlusString(data.cannon_skill);
            status += System.Environment.NewLine;
        }

        // 砲装填.
        if (data.cannon_interval != 0)
        {
            status += CrewUtil.GetCannonIntervalPlusString(data.cannon_interval);
            status += System.Environment.NewLine;
        }
        // Removes trailing '\n' characters; if every stat is 0, the status holds only the color
        // tags.
        status = status.TrimEnd('\n');
        status = NORMAL_COLOR_CODE + status + "[-]";

        // スキル説明。
        var skill = string.Empty;

        if(data.skill1_id != 0)
        {
            // Each skill starts on a new line, which also separates it from the stat block.
            skill += System.Environment.NewLine;
            skill += CrewUtil.GetCrewSkillAndExplainText(data.skill1_id, false, 0, false);
        }

        if(data.skill2_id != 0)
        {
            skill += System.Environment.NewLine;
            skill += CrewUtil.GetCrewSkillAndExplainText(data.skill2_id, false, 0, false);
        }

        if(data.skill3_id != 0)
        {
            skill += System.Environment.NewLine;
            skill += CrewUtil.GetCrewSkillAndExplainText(data.skill3_id, false, 0, false);
        }

        if(string.IsNullOrEmpty(skill) == false)
        {
            // The three regular skills are colored together with false, while the extra skill is
            // colored on its own with true and appended after them.
            CrewUtil.ColoringSkillName(ref skill, false);
        }

        if(data.skillex_id != 0)
        {
            var eskill = string.Empty;
            eskill += System.Environment.NewLine;
            eskill += CrewUtil.GetCrewSkillAndExplainText(data.skillex_id, false, 0, false);
            CrewUtil.ColoringSkillName(ref eskill, true);
            skill += eskill;
        }

        m_text_param.text = status + skill;

        // スクロールビューのポジションをリセットして表示領域を更新
        if (m_scroll != null)
        {
            // Returns the scroll to its start and refreshes the scrollbars for the new text
            // length.
            m_scroll.ResetPosition();
            m_scroll.UpdateScrollbars();
        }
    }

    /// <summary>
    /// 簡易的な艦船情報ウィンドウを生成。
    /// </summary>
    /// <param name="data">艦船ユーザーデータ</param>
    /// <param name="open_default">開くかどうか。</param>
    /// <returns>生成した簡易的な艦船情報ウィンドウ。</returns>
    public static SimpleCrewInfoWindow Create(SvUserCrewData data = null, bool open_default = false)
    {
        var window = WindowBase.Create<SimpleCrewInfoWindow>
            ("Assets/Resources/Prefabs/Interfaces/Common/simple_crew_info.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);

        // Opening happens before filling, so a window created without data opens empty.
        if (open_default == true)
        {
            window.Open();
        }

        if (data != null) { window.SetCrew(data); }

        return window;
    }
}
