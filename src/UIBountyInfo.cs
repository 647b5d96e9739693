using UnityEngine;

/// <summary>
/// Every override is empty, so this component does nothing.
/// </summary>
public class UIBountyInfo : BtlUIComponent
{
	public override void Init ()
	{
	}
	void OnDestroy()
	{
	}
	public override void Exec ()
	{
	}
}
