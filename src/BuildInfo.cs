/// <summary>
/// Declares no members of its own, so it exposes only what SingletonBase&lt;BuildInfo&gt; provides.
/// </summary>
public class BuildInfo : SingletonBase<BuildInfo>
{
}
