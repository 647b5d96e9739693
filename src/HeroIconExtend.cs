/// <summary>
/// Abstract base for hero icon extensions; adds nothing to IconExtend.
/// </summary>
public abstract class HeroIconExtend : IconExtend
{
}
