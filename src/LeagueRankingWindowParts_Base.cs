/*
 * Base for the window's parts: hides its root on Awake, keeps the LeagueCommonData passed to Init,
 * and lets subclasses refresh through UpdateParts.
 */
using UnityEngine;

public class LeagueRankingWindowParts_Base : MonoBehaviour
{
	[SerializeField]
	private GameObject m_root;

	protected LeagueCommonData m_comm;

	protected virtual void Awake()
	{
		SetActive(false);
	}

	public virtual void Init(LeagueCommonData comm)
	{
		m_comm = comm;
	}

	public virtual void UpdateParts(){ }

	public void SetActive(bool active)
	{
		m_root.gameObject.SetActive(active);
	}
}
