/*
 * Formation-mode controller with no behaviour of its own; Init and Exec only call the base class.
 */
using UnityEngine;

public class FleetSet_Replace : FleetSetControllerBase
{
	public override void Init(FleetSetManager mng)
	{
		base.Init(mng);
	}
	
	public override void Exec()
	{
		base.Exec();
	}
}
