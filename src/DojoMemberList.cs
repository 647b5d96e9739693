/*
 * Shows dojo members in a recycling scroll list. SetMemberList wraps each member in a
 * MemberListCell and sizes the scroll to that count, and a frame later the sort button is filled
 * from the sort condition names. Choosing a sort reorders the wrappers and resets the scroll. The
 * scroll in and out callbacks bind or unbind the visible row for each index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DojoMemberList : MonoBehaviour
{
    [SerializeField]
    private UIDynamicContent m_dynamic_scroll;
    [SerializeField]
    private SortButton m_sort_button;

    [SerializeField]
    private UICustomLabel m_member_count;

    public List<MemberListCell> m_members;
    public SortListDojoMember m_sort_list;
    /// <summary>
    /// Starts at -1 so the first selection, index 0, counts as a change and triggers a sort.
    /// </summary>
    public int m_sort_condition = -1;

    public void SetMemberList(SvDojoMember[] members)
    {
        m_members = new List<MemberListCell>();
        foreach(SvDojoMember member in members)
        {
            MemberListCell cell = new MemberListCell();
            cell.member_data = member;
            m_members.Add(cell);
        }
        StartCoroutine(SetList());
    }

    private IEnumerator SetList()
    {
        m_sort_list = new SortListDojoMember();
        m_dynamic_scroll.Initialize(m_members.Count, new System.Action<int, Transform>(this.ScrollInEvent), new System.Action<int, Transform>(this.ScrollOutEvent), 0, null);
        // The sort button is built one frame after the scroll is initialized.
        yield return null;
        this.m_sort_button.CreateSortList(new System.Action<int>(this.OnSortChenge),
            System.Enum.GetNames(typeof(SortListDojoMember.DojoMemberSortCondition)), 0);
    }

    private void OnSortChenge(int i)
    {
        if (i != this.m_sort_condition)
        {
            this.m_sort_condition = i;
            this.m_sort_list.Sort(i);
            // The order comes from m_sort_list, which was just sorted by the chosen condition,
            // comparing members by user_id.
            m_members.Sort((a, b) => { return m_sort_list.CompareFunc(a.member_data.user_id, b.member_data.user_id); });
            m_dynamic_scroll.Reset(m_members.Count, 0, false);
        }
    }

    /// <summary>
    /// Clears the binding for the index first. It then binds only when the row has children and the
    /// DojoMemberListCell component is found on the parent.
    /// </summary>
    private void ScrollInEvent(int index, Transform parent)
    {
        m_members[index].cell = null;
        if (parent.childCount > 0)
        {
            DojoMemberListCell cell = parent.GetComponent<DojoMemberListCell>();
            if (cell != null)
            {
                cell.Setup(m_members[index].member_data);
                m_members[index].cell = cell;
            }
        }
    }

    private void ScrollOutEvent(int index, Transform parent)
    {
        m_members[index].cell = null;
    }

    public class MemberListCell
    {
        public SvDojoMember member_data;
        public DojoMemberListCell cell;
    }
}
