/// <summary>
/// Empty abstract MonoBehaviour base type that declares no members.
/// </summary>
public abstract class IconExtend
    : UnityEngine.MonoBehaviour
{
}
