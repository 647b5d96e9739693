/// <summary>
/// Four stop modes, numbered 0 to 3 in declaration order.
/// </summary>
public enum STOP_MODE
{
	NO_STOP,
	STOP_SKILL_MOTION,
	STOP,
	BAYONET_GUN
}
