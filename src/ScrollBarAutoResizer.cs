/*
 * Keeps a scroll bar's foreground and background sprites sized to the scroll panel's clip length
 * along the scroll direction. Awake wires up the scroll view on the same object. The public
 * overloads pick horizontal or vertical sizing from the view's movement. Each one registers a
 * callback on the bar's onChange list and also runs it at once, so sizes are set immediately and
 * recomputed whenever the bar changes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// スクロールビューのサイズ変更に合わせて、スクロールバーの大きさを調節する
/// </summary>
[RequireComponent(typeof(UIScrollView))]
public class ScrollBarAutoResizer : MonoBehaviour
{
    #region SerializeField

    /// <summary>
    /// Pixels taken off the clip length before either sprite's own margin.
    /// </summary>
    [SerializeField]
    private int m_space_pixel_size;

    /// <summary>
    /// Further pixels removed for the foreground sprite only.
    /// </summary>
    [SerializeField]
    private int m_foreground_space_pixel_size;

    /// <summary>
    /// Further pixels removed for the background sprite only.
    /// </summary>
    [SerializeField]
    private int m_background_space_pixel_size;

    #endregion

    // Use this for initialization
    private void Awake() 
    {
        var scroll_view = GetComponent<UIScrollView>();
        SetResizeEvent(scroll_view);
    }


    /// <summary>
    /// 長さ分のスプライト幅を再設定するイベント
    /// </summary>
    /// <param name="scroll_view">スクロールビュー</param>
    public void SetResizeEvent(UIScrollView scroll_view)
    {
        // A null scroll view is ignored.
        if (scroll_view)
        {
            switch (scroll_view.movement)
            {
                // Any movement other than Horizontal or Vertical only logs a warning and leaves
                // the bar unsized.
                default:
                    Debug.LogWarning("UIScrollView.movement が Horizontal と Vertical 以外対応していません.");
                    break;
                case UIScrollView.Movement.Horizontal:
                    // Uses the scroll view's own horizontal bar; the two-argument overload lets
                    // the caller supply the bar instead.
                    SetResizeEvent_Horizontal(scroll_view.panel, scroll_view.horizontalScrollBar);
                    break;
                case UIScrollView.Movement.Vertical:
                    SetResizeEvent_Vertical(scroll_view.panel, scroll_view.verticalScrollBar);
                    break;
            }
        }
    }

    /// <summary>
    /// 長さ分のスプライト幅を再設定するイベント
    /// </summary>
    /// <param name="scroll_view">スクロールビュー</param>
    /// <param name="scroll_bar">スクロールバー</param>
    public void SetResizeEvent(UIScrollView scroll_view, UIProgressBar scroll_bar)
    {
        if (scroll_view)
        {
            switch (scroll_view.movement)
            {
                default:
                    Debug.LogWarning("UIScrollView.movement が Horizontal と Vertical 以外対応していません.");
                    break;
                case UIScrollView.Movement.Horizontal:
                    SetResizeEvent_Horizontal(scroll_view.panel, scroll_bar);
                    break;
                case UIScrollView.Movement.Vertical:
                    SetResizeEvent_Vertical(scroll_view.panel, scroll_bar);
                    break;
            }
        }
    }

    /// <summary>
    /// 水平方向のスクロールバーのリサイズイベント設定
    /// </summary>
    /// <param name="panel">スクロールビューパネル.</param>
    /// <param name="scroll_bar">スクロールバー.</param>
    public void SetResizeEvent_Horizontal(UIPanel panel, UIProgressBar scroll_bar)
    {
        if (scroll_bar != null)
        {
            EventDelegate.Callback action = () =>
            {
                // Clip width is read each time the callback runs. Example: width 600.7, space 20
                // and margins 10 and 4 give fix_size 580, foreground 570 and background 576.
                int fix_size = Mathf.FloorToInt (panel.baseClipRegion.z) - m_space_pixel_size;
                scroll_bar.foregroundWidget.width = fix_size - m_foreground_space_pixel_size;
                scroll_bar.backgroundWidget.width = fix_size - m_background_space_pixel_size;
			};
            // EventDelegate.Add needs an existing list.
            if (scroll_bar.onChange == null) { scroll_bar.onChange = new List<EventDelegate>(); }
            EventDelegate.Add(scroll_bar.onChange, action);
            // The first sizing happens here without waiting for a change.
            action.Invoke();
        }
    }

    /// <summary>
    /// 垂直方向のスクロールバーのリサイズイベント設定
    /// </summary>
    /// <param name="panel">スクロールビューパネル.</param>
    /// <param name="scroll_bar">スクロールバー.</param>
    public void SetResizeEvent_Vertical(UIPanel panel, UIProgressBar scroll_bar)
    {
        if (scroll_bar != null)
        {
            EventDelegate.Callback action = () =>
            {
                // Same as the horizontal case, but using the clip height (w) and the sprite
                // heights.
                int fix_size = Mathf.FloorToInt (panel.baseClipRegion.w) - m_space_pixel_size;
                scroll_bar.foregroundWidget.height = fix_size - m_foreground_space_pixel_size;
                scroll_bar.backgroundWidget.height = fix_size - m_background_space_pixel_size;
			};
            if (scroll_bar.onChange == null) { scroll_bar.onChange = new List<EventDelegate>(); }
            EventDelegate.Add(scroll_bar.onChange, action);
            action.Invoke();
        }
    }
}
