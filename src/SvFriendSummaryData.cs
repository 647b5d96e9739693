/*
 * A friend count paired with its maximum.
 */
using System;

[Serializable]
public class SvFriendSummaryData
{
	public int friend_num;
	public int friend_num_max;
}
