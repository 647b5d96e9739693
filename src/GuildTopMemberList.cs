/*
 * Shows the guild's member list in a dynamic scroll view, together with totals and a sort
 * drop-down. SetMemberList wraps each member of Guild.GuildData in a MemberListCell and fills the
 * totals. It then starts a coroutine that sizes the scroll view and, one frame later, builds the
 * sort buttons from the enum names. Rows scrolling in are bound to their member with a rank for
 * the current sort condition and get the presented and edit-closed delegates. Sorting reorders
 * m_members and resets the scroll view. UpdateCellInfo refreshes one member's row, or rebuilds
 * everything if that member has left.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using League;

public class GuildTopMemberList : MonoBehaviour
{
    /// <summary>
    /// Pairs a member's data with the row currently showing it; cell is null while the member is
    /// off screen.
    /// </summary>
    public class MemberListCell
    {
        public Action<MemberListCell> eventClicked = null;
        public SvGuildMember MemberData = null;
        public GuildMemberListCell cell = null;
    }

    [SerializeField]
    private UIDynamicContent m_dynamic_scroll;
    [SerializeField]
    private GuildMemberSortButton m_sort_button;
    [SerializeField]
    private UICustomLabel m_total_contribution;
    [SerializeField]
    private UICustomLabel m_member_count;
    [SerializeField]
    private UICustomLabel m_total_power;
    [SerializeField]
    private UICustomLabel m_total_guild_chain_point;

    public List<MemberListCell> m_members;
    /// <summary>
    /// -1 means no sort chosen yet; GetRanking then returns 1 for everyone.
    /// </summary>
    public int m_sort_condition = -1;
    public SortListGuildMember m_sort_list = null;
    /// <summary>
    /// Called with the user id passed back when a row's edit closes.
    /// </summary>
    public Action<int> m_EditClosed = null;

    public GuildMemberSortButton MemberSortButton
    {
        get
        {
            return m_sort_button;
        }
    }

    //
    // 初期化
    //
    public void SetMemberList()
    {
        // メンバーリスト作成　
        m_members = new List<MemberListCell>();
        // The list is rebuilt on every call, so earlier cell bindings are discarded.
        foreach (SvGuildMember member in Guild.GuildData.guild_member)
        {
            MemberListCell cell = new MemberListCell();
            cell.MemberData = member;
            m_members.Add(cell);
        }
        SetInfo();

        // ソートリスト
        m_sort_list = new SortListGuildMember();

        // ボタンを動的にセット
        base.StartCoroutine(SetList());
    }

    private IEnumerator SetList()
    {
        // デフォルト値
        m_sort_condition = -1;

        // スクロールの中心アイテムを設定
        m_dynamic_scroll.Initialize(m_members.Count, ScrollInEvent, ScrollOutEvent);

        // The sort buttons are created on the frame after the scroll view is initialized.
        yield return null;

        // ボタンのセット
        m_sort_button.CreateSortList(onSortChange,
            Enum.GetNames(typeof(SortListGuildMember.GuildMemberSortCondition)));
    }

    //
    // ギルド情報のセット(貢献度、人数、戦力)
    //
    private void SetInfo()
    {
        SetContribution();
        SetMember();
        SetPower();
        SetGuildChainPoint();
    }

    /// <summary>
    /// 貢献度
    /// </summary>
    private void SetContribution()
    {
        // Summed as a long across all members.
        long point = 0;
        foreach (SvGuildMember member in Guild.GuildData.guild_member)
        {
            point += member.term_guild_point;
        }

        string text = string.Format(Localization.Get("GUILD_WINDOW_TOP_TOTAL_CONTRIBUTION"), SimFunc.GetResourcesStr(point));
        m_total_contribution.SetTagText(text);
    }

    /// <summary>
    /// メンバー人数
    /// </summary>
    private void SetMember()
    {
        // The count comes from the guild header, not from the length of the member list.
        string text = string.Format(Localization.Get("GUILD_WINDOW_TOP_MEMBER_COUNT"), Guild.GuildData.guild_header.member_num, Guild.GuildData.guild_header.max_member_num);
        m_member_count.SetTagText(text);
    }

    /// <summary>
    /// 戦力
    /// </summary>
    private void SetPower()
    {
        int point = GuildUtil.GetGuildPower(Guild.GuildData.guild_member);
        string text = string.Empty;
        // A power of 0 or less leaves the label empty.
        if (point > 0)
        {
            text = string.Format(Localization.Get("GUILD_WINDOW_TOP_TOTAL_POWER"), SimFunc.GetResourcesStr(point));
        }
        m_total_power.SetTagText(text);
    }

    /// <summary>
    /// ギルドチェインポイント
    /// </summary>
    private void SetGuildChainPoint()
    {
        var text = string.Empty;
        SvCampaignData campaign_data;
        // The chain point is shown only while a GUILD_CHAIN campaign exists; otherwise the label
        // is emptied.
        if (CampaignUtil.HasCampaign(out campaign_data, CampaignTypeDef.GUILD_CHAIN, 0, 0, 0))
        {
            int point = Guild.GuildData.guild_header.guild_chain_point;
            text = string.Format(Localization.Get("GUILD_WINDOW_TOP_TOTAL_GUILD_CHAIN_POINT"), SimFunc.GetResourcesStr(point));
        }
        m_total_guild_chain_point.SetTagText(text);
    }

    //
    // スクロールイベント
    //
    private void ScrollInEvent(int index, Transform parent)
    {
        // Cleared first so the entry has no binding unless a cell is found below.
        m_members[index].cell = null;

        if (parent.childCount > 0)
        {
            // The cell component is looked up on parent itself, and only when parent has children.
            GuildMemberListCell cell = parent.GetComponent<GuildMemberListCell>();
            if (cell != null)
            {
                // 順位をセットしてからスクロール
                int ranking = GetRanking(m_sort_condition, m_members[index].MemberData);
                cell.Setup(ranking, m_members[index].MemberData);

                m_members[index].cell = cell;
                cell.m_PresentedDelegate = OnPresented;

                cell.m_EditClosedDelegate = OnEditClosed;
            }
        }
    }
    private void OnPresented()
    {
        // Refreshes the present button on every row that is currently bound.
        foreach (MemberListCell member in m_members)
        {
            if (member.cell != null)
            {
                member.cell.SetPresentButton(member.MemberData);
            }
        }
    }
    private void OnEditClosed( int change_user_id )
    {
        if (m_EditClosed != null)
        {
            m_EditClosed(change_user_id);
        }
    }

    private void ScrollOutEvent(int index, Transform parent)
    {
        m_members[index].cell = null;
    }

    //
    // ソート関数
    //
    public int GetRanking(int sort_condition, SvGuildMember member)
    {
        // Competition ranking: 1 plus the number of members strictly ahead, so ties share a rank,
        // e.g. points 50, 30, 30, 10 rank 1, 2, 2, 4.
        int ranking = 1;

        if (member != null)
        {
            switch (sort_condition)
            {
                case (int)SortListGuildMember.GuildMemberSortCondition.GUILD_MEMBER_SORT_CONTRIBUTION:
                    foreach (SvGuildMember data in Guild.GuildData.guild_member)
                    {
                        if (data.term_guild_point > member.term_guild_point) ranking++;
                    }
                    break;

                case (int)SortListGuildMember.GuildMemberSortCondition.GUILD_MEMBER_SORT_POWER:
                    foreach (SvGuildMember data in Guild.GuildData.guild_member)
                    {
                        // Power is compared as hero_power plus ship_power.
                        if (( data.hero_power + data.ship_power ) > ( member.hero_power + member.ship_power )) ranking++;
                    }
                    break;

                case (int)SortListGuildMember.GuildMemberSortCondition.GUILD_MEMBER_SORT_LEVEL:
                    foreach (SvGuildMember data in Guild.GuildData.guild_member)
                    {
                        if (data.user_level > member.user_level) ranking++;
                    }
                    break;

				case (int)SortListGuildMember.GuildMemberSortCondition.GUILD_MEMBER_SORT_CHAIN:
					foreach(SvGuildMember data in Guild.GuildData.guild_member)
					{
						if(data.guild_chain_point > member.guild_chain_point)ranking++;
					}
					break;

				case (int)SortListGuildMember.GuildMemberSortCondition.GUILD_MEMBER_SORT_LEAGUE_RANK_PVP:
                	foreach (SvGuildMember data in Guild.GuildData.guild_member)
                	{
                    	// League ranks are compared with HigherRankThan on each member's pvp
                    	// record.
                    	if (data.pvp.HigherRankThan(member.pvp)) ranking++;
                	}
                	break;

				case (int)SortListGuildMember.GuildMemberSortCondition.GUILD_MEMBER_SORT_LEAGUE_RANK_GA:
					foreach(SvGuildMember data in Guild.GuildData.guild_member)
					{
						if(data.ga.HigherRankThan(member.ga))ranking++;
					}
					break;

				// Unknown conditions, including -1, leave every rank at 1.
				default :
					break;
                        
            }
        }

        return ranking;
    }

    private void onSortChange(int i)
    {
        // Choosing the current condition again does not sort a second time.
        if (i != m_sort_condition)
        {
            Sort(i);
        }
    }

    public void Sort(int sort_value)
    {
        m_sort_condition = sort_value;
        m_sort_list.Sort(sort_value);

        // Orders the wrappers with the comparer that m_sort_list prepared for the chosen
        // condition.
        m_members.Sort(delegate(MemberListCell s, MemberListCell d)
        {
            return m_sort_list.CompareFunc(s.MemberData, d.MemberData);
        });

        // Resets the scroll view to the member count after reordering.
        m_dynamic_scroll.Reset(m_members.Count);
    }

    /// <summary>
    /// Cellの情報更新
    /// </summary>
    public void UpdateCellInfo(int update_user_id)
    {
        // Checks whether the user is still in the guild data.
        bool hit_flag = false;
        foreach (SvGuildMember data in Guild.GuildData.guild_member)
        {
            if (data.user_id == update_user_id)
            {
                hit_flag = true;
                break;
            }
        }

        if (hit_flag)
        {
            foreach (var cell in m_members)
            {
                if (cell.MemberData.user_id == update_user_id && cell.cell != null)
                {
                    int ranking = GetRanking(m_sort_condition, cell.MemberData);
                    cell.cell.Setup(ranking, cell.MemberData);
                }
            }
            SetInfo();
        }
        else
        {
            // 脱退確認
            Guild.GuildData.guild_header.member_num--;
            SetMemberList();
        }
    }
}
