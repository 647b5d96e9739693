/*
 * Map screen tab whose LoadItemBoxButton is empty, so no item box button loads.
 */
using UnityEngine;

public class MapUITab : SimMainUITab
{
	protected	override void	LoadItemBoxButton()
	{
	}
};
