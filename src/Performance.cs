using UnityEngine;
using Resources;

/// <summary>
/// Empty singleton.
/// </summary>
public class Performance : SingletonBase<Performance>
{
	public Performance()
	{
	}
}
