// Stand-in for the SimpleAI path-finding asset's PathManagerComponent: the planner limits the game
// sets per battle. Searches run whole in PathGrid.FindPath, so nothing reads them.
using UnityEngine;

namespace SimpleAI.Navigation
{
	public class PathManagerComponent : MonoBehaviour
	{
		public int m_maxNumberOfNodesPerPlanner;
		public int m_maxNumberOfPlanners;
		public int m_maxNumberOfCyclesPerFrame;
		public int m_maxNumberOfCyclesPerPlanner;
	}
}
