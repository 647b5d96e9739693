/*
 * Empty singleton with only a public parameterless constructor.
 */
using UnityEngine;

public class Performance : SingletonBase<Performance>
{
	public Performance()
	{
	}
}
