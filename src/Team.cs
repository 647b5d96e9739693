/*
 * Converts server team data into battle unit data and hands the members out one at a time. Setup
 * puts the hero at index 0 of Member, followed by each crew entry in list order. NextSoldier then
 * returns members in order, and IsSpawnEnd reports when all have been handed out or no members
 * exist.
 */
using UnityEngine;

// チームデータ
public class Team
{
	// プロパティ
	public int Index{get;private set;}
	public int ShipIndex{get;private set;}
	public int ObjIndex{get;private set;}

	public BtlUnitOneData Hero { get { return Member[0]; } }		// ヒーロー
	public BtlUnitOneData[] Member { get; private set; }			// 兵士達

	// 未使用メンバー有無
	public bool IsSpawnEnd { get { return Member == null || (m_spawn_count >= Member.Length); } }

	// カードマークを落とすか、に使われる
	public bool IsItemDrop { get; private set; }
	public long UserHeroId { get; private set; }

	// 変数
	int m_spawn_count;

	// データ設定
	public void Setup(int index, int ship_idx, SvSoldierTeamObj soldier_team_obj)
	{
		Index = index;
		ShipIndex = ship_idx;

		ConvertToBtlUnitOneData(soldier_team_obj);
	}

	// 次のソルジャー
	public BtlUnitOneData NextSoldier()
	{
		// The post-increment returns the current member and then advances the count, so the hero
		// comes out first; callers check IsSpawnEnd before calling.
		return Member[m_spawn_count++];
	}

	//====================================================================
	// プライベート
	//====================================================================

	// サーバーデータをバトルに必要な情報に変換する
	private void ConvertToBtlUnitOneData(SvSoldierTeamObj soldier_team_obj)
	{
		//ヒーロー情報を設定
		//ユーザーデータ
		SvUserHeroData UserHero = soldier_team_obj.hero;

		// Has one slot more than the crew list, for the hero: with three crew, Member has four
		// entries and crew i goes to slot i + 1.
		Member = new BtlUnitOneData[soldier_team_obj.crew_list.Length + 1];

		Member[0] = new BtlUnitOneData( UserHero.hero_id, UserHero.level, UserHero.job_level, UserHero.ai_type, UserHero.rarity, UserHero.hp, UserHero.atk, (float)UserHero.cannon_skill, (float)UserHero.cannon_interval, UserHero);
		// An is_drop value of exactly 1 enables drops; any other value disables them.
		IsItemDrop = UserHero.is_drop == 1;
		UserHeroId = UserHero.user_hero_id;

		//クルー情報
		for( int loop = 1; loop < Member.Length; ++loop )
		{
			// Crew entries get fixed arguments in the positions where the hero passes job level,
			// AI type, cannon skill and cannon interval, plus null user data.
			SvUserCrewData SettingCrew = soldier_team_obj.crew_list[loop-1];
			//User Crew
			Member[loop] = new BtlUnitOneData(SettingCrew.crew_id, SettingCrew.level, 100, 0, SettingCrew.rarity, SettingCrew.hp, SettingCrew.atk, 1.0f, 1.0f, null);
		}
	}
}
