// Stands in for the NGUI toolkit: UIEventTrigger, only held in a field by the project.
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
}
