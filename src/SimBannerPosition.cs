/*
 * Raises a reposition flag on each enable; SetPos moves the object to the serialized local
 * position and clears the flag.
 */
using UnityEngine;

/// <summary>
/// バナーと背景座標補正.
/// </summary>
public class SimBannerPosition : MonoBehaviour
{
	[SerializeField] Collider m_col;
	[SerializeField] Vector3 m_pos;

	public bool reposition = false;
	private UIPlayerParameter ui_param;
	private BoxCollider m_limit_col;
	
	private void OnEnable()
	{
		reposition = true;
	}

	private void Update()
	{
	}
	
	private void SetPos()
	{
		this.transform.localPosition = m_pos;
		reposition = false;
	}
};
