/// <summary>
/// HERO_LEVEL starts at 1, so the values that follow run up to RENTAL at 11.
/// </summary>
public enum UNIT_COMMU_TYPE
{
	HERO_LEVEL = 1,
	HERO_HP,
	HERO_ATK,
	CREW_TOTAL_LEVEL,
	AGITO_LEVEL,
	PLAYER_LEVEL,
	QUEST,
	RTS_RANDOM,
	AWAKENING,
	ENCOUNTER,
	RENTAL
}
