/*
 * Shows the badges of an event button: all are hidden in Awake, and in Start the FriendShare and
 * Unlock badges follow two quest checks. When both apply, a coroutine cycles through the badges
 * every m_switch_interval seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapEventButtonBadge : MonoBehaviour {

	enum Type {
		FriendShare,// フレンド共有
		Unlock,	// 新グランドクエスト解放
		Max,
	}

	[SerializeField]
	private GameObject[] m_badges;			// バインド済み

	[SerializeField]
	private float m_switch_interval = 5.0f;	// バッジ切り替え間隔.

	void Awake () {
		for (int i = 0; i < m_badges.Length; i++)
		{
			m_badges[i].SetActive(false);
		}
	}	

	void Start () {

		bool fHasFriendShare = QuestUtil.HasFriendShare(0);
		// The Type values index m_badges directly, so the array needs at least two entries in
		// FriendShare, Unlock order.
		m_badges[(int)Type.FriendShare].SetActive(fHasFriendShare);

		bool fHasUnlock = QuestUtil.HasUnlockQuest(0);
		m_badges[(int)Type.Unlock].SetActive(fHasUnlock);

		// 両方ある場合は切り替え表示
		if (fHasFriendShare && fHasUnlock)
		{
			StartCoroutine(SwitchBadge());
		}
	}

	void OnDestroy(){
		StopAllCoroutines();
	}

	/// <summary>
	/// Cycles through every entry in m_badges, not only the two Type ones. Exactly one badge is
	/// active at a time, and the index wraps to 0 after the last.
	/// </summary>
	IEnumerator SwitchBadge()
	{
		int m_badge_idx = 0;
		WaitForSeconds m_wait = new WaitForSeconds(m_switch_interval);
		while (true)
		{
			// 指定のインデックスだけ有効化
			for (int i = 0; i < m_badges.Length; i++)
			{
				m_badges[i].SetActive(i == m_badge_idx);
			}
			
			// インデックス更新
			m_badge_idx++;
			if (m_badge_idx >= m_badges.Length)
			{
				m_badge_idx = 0;
			}
			
			yield return m_wait;
		}
	}
}
