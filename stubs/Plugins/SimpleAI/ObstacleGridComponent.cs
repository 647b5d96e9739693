// Stand-in for the SimpleAI path-finding asset's ObstacleGridComponent: the obstacle layer's
// component, held by PathFinder; the game sets solid cells on the PathGrid directly.
using UnityEngine;

namespace SimpleAI.Navigation
{
	public class ObstacleGridComponent : MonoBehaviour
	{
	}
}
