/*
 * Carries a group name on a UI object so UIManager can find it and destroy it through ClearGroup;
 * it disables itself in Awake because it only holds data.
 */
using UnityEngine;

/// <summary>
/// 同じグループのUIをまとめてアニメーションする場合、必ずアタッチしてください.
/// 子階層をまとめたい場合も、UIManager.BeginGroup,UIManager.EndGroupを使用してください.
/// </summary>
public class UIGroup : MonoBehaviour
{
	string	m_Group = null;
		
	public string Group
	{
		get { return m_Group; }
		set { m_Group = value; }
	}

	void Awake()
	{
		enabled = false;
	}
	
	/// <summary>
	/// グループが等しいか判定.
	/// </summary>
	public bool IsEqualGroup(string group)
	{
		if (string.Compare(group,m_Group) == 0)
		{
			return true;
		}
		
		return false;
	}
}
