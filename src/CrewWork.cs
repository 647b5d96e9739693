/// <summary>
/// Wraps one owned crew, keeping the user record and the matching master record side by side and
/// exposing their fields as properties. Set either resolves a user crew id through
/// UserDataManager.Crews or takes the record directly. It then refreshes the shared CrewVisual, the
/// master row from crewList and the skills array, so every getter reflects the last Set.
/// </summary>
public class CrewWork
{
    private SvUserCrewData user_data;       // ユーザーマスターデータ
    private SvCrewData sv_data;             // サーバーマスターデータ
    private int[] skills;
    /// <summary>
    /// Created once and refilled by each Set, so the same CrewVisual instance is returned across
    /// calls.
    /// </summary>
    private CrewVisual visual = new CrewVisual();


    public CrewWork( long user_crew_id )
    {
        Set( user_crew_id );
    }

    public CrewWork( SvUserCrewData user_data )
    {
        Set( user_data );
    }

	// ユーザークルーID
    public long UserCrewId { get { return user_data.user_crew_id; } }

    // 紐づいているヒーローのユーザーID
    public long UserHeroId { get { return user_data.user_hero_id; } }

    // クルーID
    public int CrewId { get { return user_data.crew_id; } }

    // クルー種別
    public int CrewType { get { return sv_data.crew_type_id; } }

    // ユニット種別
    public int UnitType { get { return sv_data.unit_type_id; } }

    // レベル
    public int Level { get { return user_data.level; } }

    // 攻撃力↑+砲撃力↑
    public int Atk { get { return user_data.atk; } }

    // HP↑
    public int Hp { get { return user_data.hp; } }

    // 砲撃力
    public int CannonAtk { get { return user_data.cannon_skill; } }

    // 砲撃間隔
    public int CannonAtkSpd { get { return user_data.cannon_interval; } }

    // 名前
    public string Name {get { return user_data.name; } }

    // ビジュアル
    public CrewVisual Visual { get  { return visual; } }

    // 成長タイプ
    public int GrowthType { get { return sv_data.growth_type; } }

    // レアリティ
    public int Rarity { get { return user_data.rarity; } }

    // スキル
    public int[] Skills { get { return skills; } }

    // ユニーククルーか
    public bool IsUnique { get { return sv_data.unique_flag == 1; } }

	// 限界突破しているか
	public bool IsLimitBreak { get { return user_data.skillex_id != 0; } }

    public void Set( long user_crew_id )
    {
        if( UserDataManager.Crews.ContainsKey( user_crew_id ) )
        {
            SvUserCrewData user_data = UserDataManager.Crews[user_crew_id];
            Set( user_data );
        }
        else
        {
            // An id missing from Crews still yields an object, built from a new SvUserCrewData
            // instead of a stored record.
            Set( new SvUserCrewData() );
        }
    }

    public void Set( SvUserCrewData user_data )
    {
        this.user_data = user_data;
        visual.Set( user_data );
        sv_data = BaseDataManager.GetBaseData().crewList[user_data.crew_id];

        // The order is the three normal skills, then skillex_id, so Skills[3] holds the same value
        // that IsLimitBreak tests against 0.
        skills = new int[] { user_data.skill1_id, user_data.skill2_id, user_data.skill3_id, user_data.skillex_id };
    }

    private void ForTest()
    {
    }
}
