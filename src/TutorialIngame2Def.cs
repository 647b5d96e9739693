/// <summary>
/// None is 0, the four named entries take 1 to 4, and MAX is 5.
/// </summary>
public enum TutorialIngame2Def
{
	None,
	SIM_GloryLine,
	SIM_Raid,
	SIM_Dojo,
	CONQUEST,
	MAX
}
