/// <summary>
/// ドラマエピソードのキャラクター置換ヘルパー
/// </summary>
public class CharacterReplacer
{
	/// <summary>
	/// 置換元ヒーローID
	/// </summary>
	public int hero_id;

	/// <summary>
	/// 0 means no source character has been chosen yet. The first Replace call whose character maps
	/// to one of this hero's personal heroes sets it, and from then on only that character id is
	/// swapped.
	/// </summary>
	private int replace_from_character_id;
	private int replace_to_character_id;
	private HeroPersonalData personal_data;

	public CharacterReplacer( int hero_id )
	{
		this.hero_id = hero_id;
		var hero = BaseDataManager.GetBaseData().heroList[ hero_id ];
		replace_to_character_id = hero.chara_id;
		replace_from_character_id = 0;
		personal_data = BaseDataManager.GetHeroPersonalData( hero.personal_id );
	}

	/// <summary>
	/// 置換します
	/// </summary>
	/// <param name="chara_id"></param>
	/// <returns></returns>
	public int Replace( int chara_id )
	{
		// The first match is kept for good, so later characters of the same personal group are
		// returned unchanged.
		if( replace_from_character_id == 0 )
		{
			var hero_id = SingletonBase<DramaDataManager>.Instance.GetHeroIdNotMob( chara_id );
			foreach( var hero in personal_data.m_heroes )
			{
				if( hero.id == hero_id )
				{
					replace_from_character_id = chara_id;
					return replace_to_character_id;
				}
			}
		}
		else if( replace_from_character_id == chara_id )
		{
			return replace_to_character_id;
		}

		return chara_id;
	}

	/// <summary>
	/// 置換が発生したかを調べます
	/// </summary>
	/// <param name="chara_id"></param>
	/// <returns></returns>
	public bool IsReplaced( int chara_id )
	{
		// This is true for any id equal to the hero's own character id, whether or not Replace
		// ever swapped it.
		return ( chara_id == replace_to_character_id );
	}
}
