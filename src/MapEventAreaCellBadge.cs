/*
 * Toggles two badge objects on an event area cell, indexed by Type and hidden at Awake. Each
 * setter shows its badge only for a positive map id where QuestUtil reports a matching quest.
 * Repositon asks the grid to re-lay out the badges.
 */
using UnityEngine;

public class MapEventAreaCellBadge : MonoBehaviour
{
	enum Type
	{
		FriendShare = 0,
		Unlock,
	}

	[SerializeField] private GameObject[]	m_badges;
	[SerializeField] private UIGrid			m_grid;
	
	void Awake()
	{
		for( int i = 0; i < m_badges.Length; i++ ) {
			m_badges[i].SetActive( false );
		}
	}
	
	public void SetFriendShare( int friend_share_occured_map )
	{
		m_badges[ ( int )Type.FriendShare ].SetActive( friend_share_occured_map > 0 && QuestUtil.HasFriendShare( friend_share_occured_map ) );
	}
	
	public void SetUnlock( int unlock_occured_map )
	{
		m_badges[ ( int )Type.Unlock ].SetActive( unlock_occured_map > 0 && QuestUtil.HasUnlockQuest( unlock_occured_map ) );
	}
	
	public void Repositon()
	{
		m_grid.repositionNow = true;
	}
}
