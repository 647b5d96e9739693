/*
 * A slide-out tab panel that lists the player's guild members during GvG. Clicking the tab toggles
 * the panel, and a horizontal drag of more than 10 units opens or closes it; both are ignored
 * while an animation plays. A full-screen collider, enabled only while the panel is open, closes
 * it on any tap outside. Opening reads the members from GvGMain.GvgData, drops rookies, sorts the
 * rest and fills reusable cells, then plays the open clip together with alpha fades on the
 * configured objects. Closing reverses the fades and deactivates those objects again through a
 * one-shot finish callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ギルド情報一覧.
/// </summary>
public class GvGMemberList : MonoBehaviour
{
    private const string GVG_TAB_OPEN = "GvgTabOpen";
    private const string GVG_TAB_CLOSE = "GvgTabClose";

    [SerializeField]
    private GameObject m_tab_button;
    [SerializeField]
    private Animation m_animation;
    [SerializeField]
    private UIGrid m_grid;
    [SerializeField]
    private GameObject m_prefab;
    [SerializeField]
    private UILabel m_title;

    [SerializeField]
    private BoxCollider screenCol;
    [SerializeField]
    private UIEventListener screenEventListner;
    [SerializeField]
    private UIScrollView m_scroll;

    List<GvGMemberListCell> m_cell_list;

    /// <summary>
    /// Set true at the start of the open coroutine and false only after the close clip ends, so it
    /// stays true while the panel is closing.
    /// </summary>
    public bool m_is_open;
    [SerializeField]
    private GameObject[] m_tween_alpha;
    [SerializeField]
    private int m_tween_alpha_group;
    [SerializeField]
    private float m_tween_alpha_duration = 0.3f;

    private void Awake()
    {
        // Both handlers are attached through the same UIEventListener on the tab button.
        UIEventListener.Get(m_tab_button).onClick = OnClickTabButton;
        UIEventListener.Get(m_tab_button).onDrag = OnDragTabButton;

        m_title.text = Localization.Get("GVG_MEMBER_LIST_TITLE");

        // The screen collider starts disabled, so taps pass through until the panel opens.
        screenCol.enabled = false;
        screenEventListner.onClick = (go) =>
        {
            Close();
        };
    }

    void OnClickTabButton(GameObject go)
    {
        // Clicks during either clip are dropped, not queued.
        if (m_animation.isPlaying) { return; }
        if (m_is_open == false)
        {
            Open();
        }
        else
        {
            Close();
        }
    }

    void OnDragTabButton(GameObject go, Vector2 delta)
    {
        if (m_animation.isPlaying) { return; }
        // Only the x delta counts: more than 10 to the right opens, more than 10 to the left
        // closes, and anything in between does nothing.
        if (delta.x > 10.0f)
        {
            if (m_is_open == false)
            {
                Open();
            }
        }
        else if (delta.x < -10.0f)
        {
            if (m_is_open == true)
            {
                Close();
            }
        }
    }

    private void Open()
    {
        // The collider is enabled only when data exists and the panel opens.
        if (GvGMain.GvgData != null
            && GvGMain.GvgData.MySide != null)
        {
            // When there is no GvG data or no own-side entry, nothing happens, not even the
            // collider.
            screenCol.enabled = true;
            Setup(GvGMain.GvgData.MySide.members);

            StartCoroutine(_Open());
        }
    }

    /// <summary>
    /// Fades in first, waits one frame, then plays the open clip. It waits for the clip to end
    /// before repositioning the grid and refreshing the scrollbars, so the layout matches the final
    /// panel size.
    /// </summary>
    IEnumerator _Open()
    {
        PlayAlphaTween(true);
        m_is_open = true;
        yield return null;
        m_animation.Play(GVG_TAB_OPEN);
        while (m_animation.isPlaying) { yield return null; }
        m_grid.repositionNow = true;
        m_scroll.UpdateScrollbars();
    }

    /// <summary>
    /// Returns at once if the panel is already closed. The collider is turned off before the clip
    /// plays, so a second outside tap cannot start another close.
    /// </summary>
    public void Close()
    {
        if (m_is_open == false)
        {
            return;
        }
        screenCol.enabled = false;
        StartCoroutine(_Close());
    }

    IEnumerator _Close()
    {
        PlayAlphaTween(false);
        m_animation.Play(GVG_TAB_CLOSE);
        while (m_animation.isPlaying) { yield return null; }
        m_grid.repositionNow = true;
        m_is_open = false;
    }

    /// <summary>
    /// Keeps only members whose is_gvg_rookie is 0, sorts them and fills the cells, then attaches
    /// new fade tweens to the configured objects.
    /// </summary>
    private void Setup(SvGvgMember[] member)
    {
        List<SvGvgMember> list = new List<SvGvgMember>();
        list = new List<SvGvgMember>();

        foreach (var item in member)
        {
            if (item.is_gvg_rookie == 0)
            {
                list.Add(item);
            }
        }

        list.Sort(SortList);

        LineUp(list);
        SetupTweenAlpha();
    }

    /// <summary>
    /// Orders by crush_count descending, then intercept_count descending, then roll_status
    /// ascending, and returns 0 when all three are equal. For example, crush counts 5 and 3 give 3
    /// - 5 = -2, so the member with 5 comes first.
    /// </summary>
    private int SortList(SvGvgMember a, SvGvgMember b)
    {
        if (a.crush_count != b.crush_count)
        {
            return b.crush_count - a.crush_count;
        }

        if (a.intercept_count != b.intercept_count)
        {
            return b.intercept_count - a.intercept_count;
        }

        if (a.roll_status != b.roll_status)
        {
            return a.roll_status - b.roll_status;
        }

        return 0;
    }

    /// <summary>
    /// The first call makes one cell per member. Later calls reuse existing cells by index and
    /// instantiate new cells only past the current count. Cells beyond the new list length are left
    /// as they are.
    /// </summary>
    private void LineUp(List<SvGvgMember> list)
    {
        if (m_cell_list == null)
        {
            m_cell_list = new List<GvGMemberListCell>();

            foreach (var item in list)
            {
                // Each new cell is parented under the grid with zero offset and unit scale so the
                // grid can place it.
                GameObject obj = GameObject.Instantiate(m_prefab);
                GvGMemberListCell cell = obj.GetComponent<GvGMemberListCell>();

                obj.transform.parent = m_grid.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;

                cell.Setup(item);
                m_cell_list.Add(cell);
            }
        }
        else
        {
            for (int i = 0; i < list.Count; ++i)
            {
                if (i < m_cell_list.Count)
                {
                    m_cell_list[i].Setup(list[i]);
                }
                else
                {
                    GameObject obj = GameObject.Instantiate(m_prefab);
                    GvGMemberListCell cell = obj.GetComponent<GvGMemberListCell>();

                    obj.transform.parent = m_grid.transform;
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localScale = Vector3.one;

                    cell.Setup(list[i]);
                    m_cell_list.Add(cell);
                }
            }
        }

        m_grid.repositionNow = true;
    }

    /// <summary>
    /// For each configured root, adds a TweenAlpha from 0 to 1, with the shared duration and group,
    /// to every UISprite and UILabel under it, then deactivates the root; PlayAlphaTween turns the
    /// root back on. This runs on every open.
    /// </summary>
    void SetupTweenAlpha()
    {
        for (int i = 0; i < m_tween_alpha.Length; ++i)
        {
            TweenAlpha tween = null;

            UISprite[] sprites = m_tween_alpha[i].GetComponentsInChildren<UISprite>();
            for (int j = 0; j < sprites.Length; ++j)
            {
                tween = sprites[j].gameObject.AddComponent<TweenAlpha>();
                tween.duration = m_tween_alpha_duration;
                tween.from = 0.0f;
                tween.to = 1.0f;
                tween.tweenGroup = m_tween_alpha_group;
            }

            UILabel[] labels = m_tween_alpha[i].GetComponentsInChildren<UILabel>();
            for (int j = 0; j < labels.Length; ++j)
            {
                tween = labels[j].gameObject.AddComponent<TweenAlpha>();
                tween.duration = m_tween_alpha_duration;
                tween.from = 0.0f;
                tween.to = 1.0f;
                tween.tweenGroup = m_tween_alpha_group;
            }

            // 現状 一度 ACTIVEにしないとFROMの設定が上手くいかない
            m_tween_alpha[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Going forward, each root is activated first, because SetupTweenAlpha leaves it inactive, and
    /// every tween in the configured group is played; the search includes inactive children. Going
    /// in reverse, only the first matching tween gets a one-shot callback to OnAlphaTweenFinished,
    /// so the roots are hidden once, when that tween finishes.
    /// </summary>
    void PlayAlphaTween(bool forward)
    {
        var setFinishCallback = false;
        for (int i = 0; i < m_tween_alpha.Length; ++i)
        {
            if (forward)
            {
                m_tween_alpha[i].SetActive(true);
            }
            
            var tweens = m_tween_alpha[i].GetComponentsInChildren<TweenAlpha>(true);
            for (int j = 0; j < tweens.Length; ++j)
            {
                if (tweens[j].tweenGroup == m_tween_alpha_group)
                {
                	if (forward == false
                        && setFinishCallback == false)
                    {
	                    setFinishCallback = true;
	                    var onFinish = new EventDelegate();
	                    onFinish.oneShot = true;
	                    onFinish.Set(this, "OnAlphaTweenFinished");
	                    tweens[j].SetOnFinished(onFinish);
	                }
                    
                    tweens[j].Play(forward);
                }
            }
        }
    }
    
    /// <summary>
    /// Called by name through the EventDelegate set in PlayAlphaTween, so renaming it breaks the
    /// callback.
    /// </summary>
    public void OnAlphaTweenFinished()
    {
        for (int i = 0; i < m_tween_alpha.Length; ++i)
        {
            m_tween_alpha[i].gameObject.SetActive(false);
        }
    }
}
