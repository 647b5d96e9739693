/// <summary>
/// Five values, numbered in declaration order from Encounter at 0 to HomeportLevel at 4.
/// </summary>
public enum UnitCommunicationType
{
	Encounter,
	Awakening,
	HeroLevel,
	CrewTotalLevel,
	HomeportLevel
}
