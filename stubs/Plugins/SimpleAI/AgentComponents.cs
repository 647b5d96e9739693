// Stand-ins for the SimpleAI path-finding asset's agent components (global namespace, as PathAgent
// names them): path, steering and navigation parts of a path agent, held by PathAgent.
using UnityEngine;

public class PathAgentComponent : MonoBehaviour
{
}

public class SteeringAgentComponent : MonoBehaviour
{
}

public class NavigationAgentComponent : MonoBehaviour
{
}
