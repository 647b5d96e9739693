/// <summary>
/// Adds a Play overload taking hero data and unlock flag arrays.
/// </summary>
public interface IGachaDirectionPlayer_Premium : IGachaDirectionPlayer
{
	void Play(SvUserHeroData[] heroes, SvUnlockData[] new_flags);
}
