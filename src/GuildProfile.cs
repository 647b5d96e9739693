/*
 * Concrete profile view that draws the guild-specific fields the base class leaves as empty hooks.
 * Each override writes its label only when that label is assigned, so a prefab can leave any of
 * them out. Integer fields become text through the GuildDef tables and a localized format string.
 */
using UnityEngine;

public class GuildProfile : GuildProfileBase
{

	[SerializeField]
	private UILabel m_label_guild_name = null;
	[SerializeField]
	private UILabel m_label_attribute = null;
	[SerializeField]
	private UILabel m_label_level_condition = null;
	[SerializeField]
	private UILabel m_label_rookie_condition = null;
	[SerializeField]
	private UILabel m_label_approve_status = null;
	[SerializeField]
	private UILabel m_label_comment = null;
	[SerializeField]
	private UILabel m_label_member_num = null;

	public override void SetMemberNum(int num, int max)
	{
		// The base call keeps MemberNum and MemberMaxNum current even when no label is wired.
		base.SetMemberNum(num, max);

		if(m_label_member_num)
		{
			m_label_member_num.text = string.Format(Localization.Get("GUILD_PROFILE_MEMBER_NUM"), num, max);
		}
	}

	protected override void SetLabel_Comment(string comment)
	{
		if(m_label_comment)
		{
			m_label_comment.text = comment;
		}
	}
	protected override void SetLabel_GuildName(string guild_name)
	{
		if(m_label_guild_name)
		{
			m_label_guild_name.text = guild_name;
		}
	}
	protected override void SetLabel_Attribute(int attribute)
	{
		if(m_label_attribute)
		{
			// The attribute is used directly as an index, so it must lie within
			// GuildDef.ATTRIBUTE. The same holds for the level, rookie and approval values below.
			// The lookup only runs when the label exists.
			var param = GuildDef.ATTRIBUTE[attribute];
			m_label_attribute.text = string.Format(Localization.Get("GUILD_ATTRIBUTE_PARAM"), param);
		}
	}
	protected override void SetLabel_LevelCondition(int level_condition)
	{
		if(m_label_level_condition)
		{
			var param = GuildDef.LEVEL_CONDITION[level_condition];
			m_label_level_condition.text = string.Format(Localization.Get("GUILD_LEVEL_CONDITION_PARAM"), param);
		}
	}
	protected override void SetLabel_RookieCondition(int rookie_condition)
	{
		if(m_label_rookie_condition)
		{
			var param = GuildDef.ROOKIE_CONDITION[rookie_condition];
			m_label_rookie_condition.text = string.Format(Localization.Get("GUILD_ROOKIE_CONDITION_PARAM"), param);
		}
	}
	protected override void SetLabel_ApproveStatus(int approve_status)
	{
		if(m_label_approve_status)
		{
			var param = GuildDef.APPROVAL_STATUS[approve_status];
			m_label_approve_status.text = string.Format(Localization.Get("GUILD_APPROVE_STATUS_PARAM"), param);
		}
	}
}
