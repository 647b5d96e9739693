using UnityEngine;

/// <summary>
/// The panels of one UI object managed by UIManager, moved as a group to a basis depth so the
/// object draws above the objects managed before it in the same layer.
/// </summary>
public class UIPanelBundle : MonoBehaviour
{
	private int m_basis_depth;

	private int m_thickness;

	/// <summary>
	/// Depth of the lowest panel of the object.
	/// </summary>
	public int BasisDepth { get { return m_basis_depth; } }

	/// <summary>
	/// Number of depths the object's panels span (highest - lowest + 1).
	/// </summary>
	public int Thickness { get { return m_thickness; } }

	/// <summary>
	/// Shifts every panel of the object, keeping their order and spacing, so the lowest one sits at
	/// basis.
	/// </summary>
	public void Calculate(int basis)
	{
		UIPanel[] panels = GetComponentsInChildren<UIPanel>(true);
		int min = int.MaxValue;
		int max = int.MinValue;
		foreach (UIPanel panel in panels)
		{
			min = Mathf.Min(min, panel.depth);
			max = Mathf.Max(max, panel.depth);
		}
		foreach (UIPanel panel in panels)
		{
			panel.depth = basis + (panel.depth - min);
		}
		m_basis_depth = basis;
		m_thickness = max - min + 1;
	}
}
