/// <summary>
/// OFFER_WALL is 0, and the three MOVIE_REWARD_ entries follow as 1 to 3.
/// </summary>
public enum TAPJOY_SETTINGS_TYPE
{
	OFFER_WALL,
	MOVIE_REWARD_STAMINA,
	MOVIE_REWARD_BP,
	MOVIE_REWARD_DP,
	// Result screens of a later version (UIResult); no settings row of this version has them.
	PVP_RESULT,
	GA_RESULT,
}
