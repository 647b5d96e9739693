/*
 * Season result dialog. It counts the terms the player's guild won on points, plays a win or lose
 * jingle, styles the title, and lists one cell per term. The OK button becomes clickable only
 * after the open clip finishes. Clicking it plays the close clip and destroys the dialog, which is
 * what GvGSeasonResultInfo waits for.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// シーズンリザルト画面.
/// </summary>
public class GvGSeasonResultProduct : MonoBehaviour
{
    private const string Anim_Open = "GvgTotalResult";
    private const string Anim_Close = "GvgTotalResultClose";

    [SerializeField]
    private Animation m_animation;
    [SerializeField]
    private UILabel m_title;
    [SerializeField]
    private Color m_win_color;
    [SerializeField]
    private Color m_lose_color;
    [SerializeField]
    private GameObject m_title_frame;
    [SerializeField]
    private UILabel m_result_detail;
    [SerializeField]
    private UIGrid m_grid;
    [SerializeField]
    private GameObject m_prefab;
    [SerializeField]
    private GameObject m_flase_set;
    [SerializeField]
    private GameObject m_ok_button;
    [SerializeField]
    private UILabel m_ok_label;

    private SvGvGSeasonResult m_result_data;

    /// <summary>
    /// Create.
    /// </summary>
    public static GvGSeasonResultProduct Create(SvGvGSeasonResult result_data)
    {
        // Loads the dialog prefab through UIManager as a centred dialog panel and runs Setup
        // immediately, so the returned component is already opening.
        GameObject ui_go = UIManager.Create(
            "Assets/Resources/Prefabs/Interfaces/GvG/gvg_total_result.prefab",
            PANEL_TYPE.UI_DIALOG,
            UIAnchor.Side.Center,
            null);

        var product = ui_go.GetComponent<GvGSeasonResultProduct>();
        product.Setup(result_data);
        return product;
    }

    private void Awake()
    {
        // Clears the labels so that no unlocalized text shows before Setup fills them.
        m_title.text = string.Empty;
        m_result_detail.text = string.Empty;
        m_ok_label.text = string.Empty;
    }

    public void Setup(SvGvGSeasonResult result_data)
    {
        m_result_data = result_data;
        SetTitle();
        SetList();

        m_ok_label.text = Localization.Get("GVG_SEASON_RESULT_OK_BUTTON");
        // The handler is cleared here and set only in Open after the clip ends, so early taps do
        // nothing.
        UIEventListener.Get(m_ok_button).onClick = null;
        StartCoroutine(Open());
    }

    private IEnumerator Open()
    {
        m_animation.Play(Anim_Open);
        while (m_animation.isPlaying) { yield return null; }
        UIEventListener.Get(m_ok_button).onClick = OnClickButton;
    }

    private void SetTitle()
    {
        // Only terms with strictly more points than the enemy count as wins; ties do not.
        int win_count = 0;
        foreach(var data in m_result_data.battle_result)
        {
            if (data.my_point > data.en_point) { ++win_count; }
        }

        // A season win needs strictly more than half the terms. For example, 2 wins of 3 gives 4 >
        // 3, a win, while 2 of 4 gives 4 > 4, a loss.
        int count = m_result_data.battle_result.Length;

        // 半数以上取っていたら勝ち.
        bool is_win = (win_count * 2) > count;

        // 演出.
        PlayJingle(is_win);

        // 演出 SEも.
        m_title_frame.SetActive(is_win);
        // The title frame and this extra set are shown only on a win.
        m_flase_set.SetActive(is_win);
        // The format receives the total term count first and the win count second.
        m_title.text = string.Format(Localization.Get("GVG_SEASON_RESULT_WIN_COUNT"), count, win_count);
        m_title.gradientBottom = is_win ? m_win_color : m_lose_color;
    }

    void PlayJingle(bool win)
    {
        if (win)
        {
            SeManager.PlayJingle("ME_05", false);
        }
        else
        {
            SeManager.PlayJingle("ME_04", false);
        }
    }

    private void SetList()
    {
        m_result_detail.text = Localization.Get("GVG_SEASON_RESULT_DETAIL");

        foreach(var data in m_result_data.battle_result)
        {
            CreateCell(data);
        }

        m_grid.repositionNow = true;
    }

    private void CreateCell(SvGvGTermResult term_result)
    {
        // Each cell is parented under the grid with unit scale and zero offset. It is set up with
        // the default play_production false, so it shows final values at once.
        GameObject obj = Instantiate(m_prefab);

        obj.transform.parent = m_grid.transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;

        var cell = obj.GetComponent<GvGSeasonResultProductCell>();
        cell.Setup(term_result);
    }

    void OnClickButton(GameObject go)
    {
        // Drops the result data reference and closes; no further callback is invoked.
        m_result_data = null;
        StartCoroutine(Close());
    }

    IEnumerator Close()
    {
        m_animation.Play(Anim_Close);
        while (m_animation.isPlaying) { yield return null; }
        UIManager.DestroyUIObject(this.gameObject);
    }
}
