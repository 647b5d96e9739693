/// <summary>
/// Hero is 1, Crew through CrewUniq follow at 2 to 6, and StayHero jumps to 101.
/// </summary>
public enum ScoutCategoryDef
{
	Hero = 1,
	Crew,
	Item,
	Ship,
	DesignDrawing,
	CrewUniq,
	StayHero = 101
}
