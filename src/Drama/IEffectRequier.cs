namespace Drama
{
	/// <summary>
	/// This is a read-only string naming the effect.
	/// </summary>
	public interface IEffectRequier
	{
		string EffectName { get; }
	}
}
