/// <summary>
/// UserData.new_badge_flagsのビットのうち, GameDef.BADGE_*にないもの.
/// </summary>
public enum SimuNewBadgeFlags
{
	Collaboration	= 262144,	// コラボ (GameDef.BADGE_HONORの次のビット)
}
