/// <summary>
/// Declares no members of its own, so it exposes only what SingletonBase&lt;BundleVersion&gt;
/// provides.
/// </summary>
public class BundleVersion : SingletonBase<BundleVersion>
{
}
