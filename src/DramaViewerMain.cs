using UnityEngine;
using Resources;

/// <summary>
/// Empty component.
/// </summary>
public class DramaViewerMain : MonoBehaviour
{
}
