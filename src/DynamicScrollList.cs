/*
 * Recycles a small pool of cell objects to show a long vertical list inside an NGUI panel. Create
 * clamps the pool size and start index, instantiates the cells under m_root and calls
 * m_event_scroll_in for each so the owner can fill it. Each Update detects movement through
 * Transform.hasChanged. When a hidden cell lies past the panel on the scrolling side, Update moves
 * it to the opposite end and fires m_event_scroll_out and m_event_scroll_in with the old and new
 * list index. Recycled cells sit at y = -m_height * index, and the scroll bar mirrors the panel
 * offset.
 */
using UnityEngine;
using System;

public class DynamicScrollList : MonoBehaviour {
	// inspectorから設定
	public UIPanel m_panel;
	/// <summary>
	/// The callbacks receive the list index and the cell object: scroll_in runs when a cell takes
	/// an index, and scroll_out runs just before a recycled cell gives up its old one.
	/// </summary>
	public Action<int, GameObject> m_event_scroll_in;
	public Action<int, GameObject> m_event_scroll_out;
	public GameObject m_cell = null;
	public Transform m_root = null;
	public int m_object_num;
	public int m_max_list;
        public UIProgressBar m_scroll_bar = null;
	public float m_width;
	public float m_height;
	public int m_init_position;
	public int m_max_par_line;

        public Vector3 old_panel_pos;
	private Transform[] m_objects = null;
        private UIWidget[][] m_widgets = null;
        private bool[] m_visible = null;
        /// <summary>
        /// m_index[i] holds the list index currently shown by pool cell i.
        /// </summary>
        private int[] m_index = null;
        public UIScrollView m_scroll_view;

        private Vector3 m_root_pos_old = Vector3.zero;
        /// <summary>
        /// Panel local position at Create time; it is the zero point for the scroll bar value.
        /// </summary>
        private Vector3 m_scroll_root_org;
        private float m_panel_height;

    public void Create() {

	    // The bar is hidden when all rows fit, for example 4 rows of height 100 in a 500-high
	    // panel.
	    if( m_max_list * m_height < m_panel.height ) {
                m_scroll_bar.alpha = 0;
            }else {
                m_scroll_bar.alpha = 1;
            }

            // インスタンス化する数は、最大でリストの数
            if (m_max_list < m_object_num) {
			// For example, 8 pooled cells for a 5-entry list become 5.
			m_object_num = m_max_list;
		}

		// 開始地点は、最大でリストー表示数
		if (m_init_position + m_object_num > m_max_list) {
			// For example, with 20 entries, a pool of 8 and a start of 15, the start is pulled
			// back to 12 so the last page is full.
			m_init_position = m_max_list - m_object_num;
		}

		m_objects = new Transform[m_object_num];
        m_widgets = new UIWidget[m_object_num][];
        m_visible = new bool[m_object_num];
        m_index = new int[m_object_num];

        for (int i = 0; i < m_object_num; i++) {
			m_objects[i] = (SceneManager.Instantiate (m_cell) as GameObject).transform;
			m_objects[i].parent = m_root;
			m_objects[i].localPosition = Vector3.zero;
			m_objects[i].localRotation = Quaternion.identity;
			m_objects[i].localScale = Vector3.one;
			// hasChanged is cleared so that building the cell does not count as scrolling.
			m_objects[i].hasChanged = false;

            m_widgets[i] = m_objects[i].GetComponentsInChildren<UIWidget>();

            m_visible[i] = false;
            m_index[i] = i;

            if (m_event_scroll_in != null) {
                m_event_scroll_in(i, m_objects[i].gameObject);
			}
        }

        // The root position is snapshotted so Update can tell the scroll direction from the next
        // movement.
        m_root.hasChanged = false;
        m_root_pos_old = m_root.position;

        // 今は、横がない縦移動のみの仕様
        m_scroll_bar.onChange = null;
        m_scroll_bar.onDragFinished = null;

        m_scroll_root_org = m_panel.transform.localPosition;

        m_scroll_view = m_panel.GetComponent<UIScrollView>();
	
	    old_panel_pos = m_panel.transform.localPosition;
	}


    // セルが見えているかどうかを判定
    private bool IsVisible(UIWidget[] widgets)
    {

        foreach (var widget in widgets)
        {
            // A cell counts as visible if any of its widgets is visible in the panel according to
            // UIPanel.IsVisible.
            var is_visible = m_panel.IsVisible(widget);
            if (is_visible)
            {
                return true;
            }
        }
        return false;
    }

    private int Max(params int[] v)
    {
        // Starting from int.MinValue lets any entry replace it; an empty array would return
        // int.MinValue.
        int max = int.MinValue;
        foreach (var t in v)
        {
            if (t > max)
            {
                max = t;
            }
        }
        return max;
    }

    private int Min(params int[] v)
    {
        int min = int.MaxValue;
        foreach (var t in v)
        {
            if (t < min)
            {
                min = t;
            }
        }
        return min;
    }

   private void OnDisable() {
		m_scroll_bar.gameObject.SetActive(false);
	}

	private void OnEnable() {
		m_scroll_bar.gameObject.SetActive(true);
	}

	// Update is called once per frame
	private void Update () {
        // リストが生成される前はアップデートをしない
        if (m_objects == null)
        {
            // Update does nothing before Create has built the pool or after DestroyList.
            return;
        }

		// イニシャル位置を反映させる、初回のみ
		if (m_init_position != 0) {
			// The start row becomes a vertical drag amount: rows above it divided by the
			// scrollable length. For example, height 100, 20 rows, a 500 panel and start 3 give
			// 300 / 1500 = 0.2. The start is then zeroed so this runs once.
			m_scroll_view.SetDragAmount (0f, (m_init_position*m_height) / ((m_height*m_max_list) - m_panel.height), false);
			m_init_position = 0;
		}


		// 何か動いているかどうか
        bool is_changed = false;

        // Scrolling moves every cell and sets hasChanged; the flags are cleared here so that only
        // the next movement counts.
        foreach (var obj in m_objects)
        {
            if (obj.hasChanged)
            {
                is_changed = true;
                obj.hasChanged = false;
            }
        }

        // 変更がなかったら、ただ抜ける
        if(!is_changed)
        {
            return;
        }
        
        // 最大、最小のインデックスを抽出
        var max_index = Max(m_index);
        var min_index = Min(m_index);

  
       // 子の移動の内積でスクロールしているか
        var move_z = m_root.position - m_root_pos_old;
        // The root's world movement since the last change gives the direction: positive y means
        // the content moved up, negative y means down.
        m_root_pos_old = m_root.position;

        var bottom_count1 = 0;
        var bottom_count2 = 0;
        // Hidden cells within one of the smallest index and above the panel's top side (GetSides
        // index 1, world space) count toward top recycling. Hidden cells within one of the largest
        // index and below that same side count toward bottom recycling.
        for (var i = 0; i < m_objects.Length; i++)
        {
            // 見えているかどうか判定
            var is_visible = IsVisible(m_widgets[i]);

            // 見えていないオブジェクトのみを、抽出
            if (!is_visible)
            {
                // 最低値＋1(配分以内にあるかどうか)
                if(m_index[i] <= min_index + 1)
                {
                    //最上層より上にあるか
                    if(m_panel.GetSides(null)[1].y < m_objects[i].position.y)
                    {
                        bottom_count1++;    //最小値のものが最上辺より上にある
                    }
                }

                if (m_index[i] >= max_index - 1)
                {
                    if (m_panel.GetSides(null)[1].y > m_objects[i].position.y)
                    {
                        bottom_count2++;    //最大値のものが最下層より上にある
                    }
                }
            }
        }

        // On upward movement, the cell holding the smallest index moves to the end: with indexes 0
        // to 7 and height 100, index 0 becomes 8 at y = -800. Past the last entry it stays put,
        // and only one cell moves per frame because of the break.
        if(bottom_count1 >= 1 && move_z.y > 0)
        {

            //最上層を最下層にする
            for (var i = 0; i < m_objects.Length; i++)
            {
                if (m_index[i] == min_index)
                {
                    max_index++;

                    // 最終値を超える時は何もしない
                    if (max_index < m_max_list)
                    {
                        if (m_event_scroll_out != null)
                        {
                            m_event_scroll_out(m_index[i], m_objects[i].gameObject);
                        }

                        m_index[i] = max_index;

                        if (m_event_scroll_in != null)
                        {
                            m_event_scroll_in(m_index[i], m_objects[i].gameObject);
                        }

                        // index値に表示位置を合わしているため移動させる
                        m_objects[i].localPosition = new Vector3(
                            m_objects[i].localPosition.x,
                            -m_height * m_index[i],
                            m_objects[i].localPosition.z);


                        // 最低値の通知が届くので、それを打ち消す
                        m_objects[i].hasChanged = false;
                    }

                    break;
                }
            }
        }

        // 最下層が上がってきた時、最下層を最上層にする

        if (bottom_count2 >= 1 && move_z.y < 0)
        {
            //最下層を最上層にする
            for (var i = 0; i < m_objects.Length; i++)
            {
                if (m_index[i] == max_index)
                {
                    // This mirrors the upward case for downward movement. With indexes 5 to 12,
                    // the cell on 12 becomes 4 at y = -400; nothing moves once the smallest index
                    // would drop below zero.
                    min_index--;
                    if (min_index >= 0)
                    {
                        if (m_event_scroll_out != null)
                        {
                            m_event_scroll_out(m_index[i], m_objects[i].gameObject);
                        }
                        
                        m_index[i] = min_index;
                        
                        if (m_event_scroll_in != null)
                        {
                            m_event_scroll_in(m_index[i], m_objects[i].gameObject);
                        }
                        
                        // index値に表示位置を合わしているために移動
                        m_objects[i].localPosition = new Vector3(
                            m_objects[i].localPosition.x,
                            -m_height * m_index[i],
                            m_objects[i].localPosition.z);

                        // 最高値の通知が届くので、それを打ち消す
                        m_objects[i].hasChanged = false;
                    }

                    break;
                }

            }

        }

        //	ホバーしているスクロールバーの値も動かす
			var scroll_bar = m_scroll_bar as UIScrollBar;

			
            // The value is the panel offset over the scrollable length, for example 300 / 1500 =
            // 0.2. The bar size is the visible fraction, for example a 500 panel over 2000 of
            // content gives 0.25.
            scroll_bar.value = (m_panel.transform.localPosition - m_scroll_root_org).y /((m_height*m_max_list) - m_panel.height);
            scroll_bar.barSize = m_panel.height / (m_height*m_max_list);
        

    }

    public void DestroyList() {

		// This expects Create to have run, since it walks m_objects; afterwards Update idles until
		// Create is called again.
		for (int i = 0; i < m_objects.Length; i++) {
			if (m_objects[i] != null) {
				GameObject.Destroy(m_objects[i].gameObject);
			}
		}

        m_objects = null;
        m_widgets = null;
        m_visible = null;
        m_index = null;

        m_scroll_bar.alpha = 0;

    }

	public void ResetPosition() {
		// Restores the panel position captured at the end of Create; the cell indexes are left as
		// they are.
		m_panel.transform.localPosition = old_panel_pos;
	}
}
