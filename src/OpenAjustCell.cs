/*
 * Expands and collapses one cell of an NGUI scroll list by playing a single animation forward or
 * backward, and nudges the scroll view so the opened cell stays inside the panel's clip area. A
 * click toggles the cell. Opening first closes every sibling under the same parent, so one cell is
 * open at a time. Open and Close set the animation direction and the flags. Update then follows
 * the anchor, corrects the scroll position while opening, fades the extra widgets with playback
 * progress, and applies the final visibility once the animation stops.
 */
using UnityEngine;

/// <summary>
/// アンカーの位置に対して開いた時に画面からハミ出さないように調整する
/// </summary>
public class OpenAjustCell : MonoBehaviour
{
    /// <summary>
    /// Followed in Update, but only on frames where its hasChanged flag is set.
    /// </summary>
    [Tooltip("アンカーのトランスフォーム")]
    public Transform m_anchor;

    [Tooltip("スクロールビュー")]
    public UIDragScrollView m_drag_scroll_view;

    [Tooltip("アニメーション")]
    public Animation m_animation;

    [Tooltip("色を調整するウィジェット")]
    public UIWidget[] m_removable_widgets;

    [Tooltip("表示の表示非表示を調整するウィジェット")]
    public GameObject[] m_removable_objects;

    [Tooltip("サイズ調整基準ウィジェット")]
    public Transform m_next_anchor;

    [Tooltip("コライダサイズ")]
    public BoxCollider m_collider;

    /// <summary>
    /// Key into m_animation read in Awake to fetch m_state, the state that Open, Close and Update
    /// all drive.
    /// </summary>
    [Tooltip("アニメーションクリップ名")]
    public string m_anim_state_name;

    /// <summary>アニメーションステート</summary>
    public AnimationState m_state;

    /// <summary>伸ばしているかどうか</summary>
    protected bool m_is_stretch;

    /// <summary>アニメーション再生中かどうか</summary>
    protected bool m_is_animation_playing;

    /// <summary>
    /// 開く
    /// </summary>
    public virtual void Open()
    {
        Transform transform;
        // Every sibling under the same parent, this one excluded, is expected to carry an
        // OpenAjustCell and is closed; Close ignores siblings that are already collapsed.
        for (int i = 0; i < this.transform.parent.childCount; i++)
        {
            transform = this.transform.parent.GetChild(i);
            if (this.transform != transform)
            {
                transform.gameObject.GetComponent<OpenAjustCell>().Close();
            }
        }

        // Speed 1 from time 0 plays the clip forward from its collapsed start.
        m_state.speed = 1f;
        m_state.time = 0f;
        m_animation.Play();
        m_is_stretch = true;
        m_is_animation_playing = true;

        // Extra objects appear at once, while Update raises their widgets' alpha as the clip
        // advances.
        SetMovableObjects(true);
    }

    /// <summary>
    /// 閉じる
    /// </summary>
    public virtual void Close()
    {
        // Only an open cell reverses, so closing a collapsed sibling does nothing.
        if (m_is_stretch == true)
        {
            // Speed -1 starting at the clip length plays it backward to time 0.
            m_state.speed = -1f;
            m_state.time = m_state.length;
            m_animation.Play();
            m_is_stretch = false;
            m_is_animation_playing = true;
        }
    }

    /// <summary>
    /// アンカーを設定する
    /// </summary>
    /// <param name="t">アンカーのトランスフォーム</param>
    public void SetAnchor(Transform t)
    {
        m_anchor = t;
    }

	/// <summary>
	/// ウィジェットの境界寸法を計算する
	/// </summary>
    /// <param name="panel">パネル</param>
    /// <param name="spr">スプライト</param>
    protected Bounds CalculateBounds(UIPanel panel, UISprite spr)
    {
        // Extreme seeds so that the first transformed corner sets both min and max.
        Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);

        Vector3[] localCorners = spr.worldCorners;
        {
            Vector3 vector;
            for (int index = 0; index < 4; ++index)
            {
                // Corners are converted from world space into the panel's local space before
                // comparing.
                vector = panel.worldToLocal.MultiplyPoint3x4(localCorners[index]);
                max = Vector3.Max(vector, max);
                min = Vector3.Min(vector, min);
            }
        }

        // A zero-size box at min, grown to include max, spans exactly min to max.
        var bounds = new Bounds(min, Vector3.zero);
        bounds.Encapsulate(max);
        return bounds;
    }

    /// <summary>
    /// 位置調整する
    /// </summary>
    protected void AdustPosition() 
    {
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        // Bounds of this cell alone, in the panel's coordinates.
        Bounds panel_bounds = NGUIMath.CalculateRelativeWidgetBounds(panel.transform, transform);

        Vector3 constrain = panel.CalculateConstrainOffset((Vector2)panel_bounds.min, (Vector2)panel_bounds.max);

        // A sqrMagnitude above 1 means the cell lies more than one unit outside the clip; smaller
        // offsets are left alone.
        if (constrain.sqrMagnitude > 1)
        {
            Vector3 vector = m_drag_scroll_view.scrollView.transform.localPosition + constrain;
            vector.x = Mathf.Round(vector.x);
            vector.y = Mathf.Round(vector.y);
            // The target is rounded to whole units and approached by a spring over several frames
            // rather than set directly.
            SpringPanel.Begin(panel.gameObject, vector, 13f);
        }
    }

    /// <summary>
    /// 画面にフィットしていたら位置調整する
    /// </summary>
    protected void AdjustPositionIfFits()
    {
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);

        // Bounds of the whole scroll content rather than of this cell.
        Bounds panel_bounds = NGUIMath.CalculateRelativeWidgetBounds(panel.transform, m_drag_scroll_view.scrollView.transform);

        // Clip region z and w are its width and height. The content is constrained only when it is
        // smaller than the clip on both axes, e.g. 300x500 content in a 400x600 clip.
        if (panel_bounds.size.x < panel.finalClipRegion.z)
        {
            if (panel_bounds.size.y < panel.finalClipRegion.w)
            {
                Vector3 constrain = panel.CalculateConstrainOffset((Vector2)panel_bounds.min, (Vector2)panel_bounds.max);

                if (constrain.sqrMagnitude > 1)
                {
                    Vector3 vector = m_drag_scroll_view.scrollView.transform.localPosition + constrain;
                    vector.x = Mathf.Round(vector.x);
                    vector.y = Mathf.Round(vector.y);
                    SpringPanel.Begin(panel.gameObject, vector, 13f);
                }
            }
        }
    }

    /// <summary>
    /// 色を設定する
    /// </summary>
    /// <param name="alpha">アルファ値</param>
    protected void SetMovableWidgetsColor(float alpha)
    {
        // Null entries are skipped.
        foreach (UIWidget widget in m_removable_widgets)
        {
            if (widget != null)
            {
                widget.alpha = alpha;
            }
        }
    }

    /// <summary>
    /// オブジェクトのアクティブ状態を設定する
    /// </summary>
    /// <param name="flag">flag</param>
    protected void SetMovableObjects(bool flag)
    {
        foreach (GameObject obj in m_removable_objects)
        {
            if (obj != null)
            {
                obj.SetActive(flag);
            }
        }
    }

    public virtual void Awake()
    {
        m_is_stretch = false;

        // Speed 0 at time 0 holds the clip on its first frame, so the cell starts collapsed.
        m_state = m_animation[m_anim_state_name];
        m_state.speed = 0f;
        m_state.time = 0f;
        m_animation.Play();

        // Clicks on this object go to OnClickButton.
        UIEventListener.Get(gameObject).onClick += OnClickButton;

        if (m_anchor != null)
        {
            // Forces the first Update to copy the anchor's position.
            m_anchor.hasChanged = true;
        }
        m_is_animation_playing = false;
    }

    public virtual void Start()
    {
        // Extra widgets start fully transparent and extra objects start hidden until the cell
        // opens.
        SetMovableWidgetsColor(0f);
        SetMovableObjects(false);
    }

    public virtual void OnDestroy()
    {
    }
	
    /// <summary>
    /// クリック
    /// </summary>
    /// <param name="obj"></param>
    private void OnClickButton(GameObject obj)
    {
        // Toggles on m_is_stretch; the open sound plays only when opening.
        if (m_is_stretch == false)
        {
            SeManager.PlayOpenWindow();
            Open();
        }
        else
        {
            Close();
        }
    }

    protected virtual void Update()
    {
        if (m_anchor != null && m_anchor.hasChanged == true)
        {
            transform.position = m_anchor.position;
            // Clearing the flag after the copy means the position is rewritten only when the
            // anchor moves again.
            m_anchor.hasChanged = false;
        }

        if (m_is_animation_playing == true)
        {
            if (m_is_stretch == true)
            {
                // Runs on every frame of the opening animation, so the scroll view keeps up as the
                // cell grows.
                AdustPosition();
            }

            if (m_animation.isPlaying == false)
            {
                // The sign of speed tells which way the finished playback ran.
                if (m_state.speed > 0f)
                {
                    SetMovableWidgetsColor(1f);
                }
                else
                {
                    // After closing, widgets end transparent and objects are hidden again.
                    SetMovableWidgetsColor(0f);
                    SetMovableObjects(false);
                }
                m_is_animation_playing = false;

                // One final check against the whole content once playback ends.
                AdjustPositionIfFits();
            }
            else
            {
                // normalizedTime runs from 0 to 1 while opening and from 1 to 0 while closing, so
                // alpha fades in and out with the clip.
                SetMovableWidgetsColor(m_state.normalizedTime);
            }
        }
    }
}
