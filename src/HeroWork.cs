/// <summary>
/// Builds a snapshot of one hero from a user hero id, a user record, or raw stats with a master
/// hero id. Every constructor funnels into the six-argument Set. That Set loads master, unlock and
/// personality data and the name only while sv_data is still null, then overwrites level, attack,
/// HP, rarity, job level and nickname. Refresh re-reads the user record by its id and runs the same
/// chain again.
/// </summary>
public class HeroWork
{
    private SvUserHeroData user_data;       // ユーザーマスターデータ
    private SvHeroData sv_data;             // サーバーマスターデータ
    private SvUnlockData unlock_data;       // ステップアップデータ
    private SvHeroPersonalData personal_data; // 性格データ

    private string name;                    // 名前
    private string nickname;                // 愛称

    private bool is_awoken;                 // 限界突破しているか

    private int level;                      // レベル
    private int atk;                        // 攻撃力
    private int hp;                         // HP
    private bool is_leader;                 // リーダーフラグ
    private int rarity;						// レアリティ
    private int job_level;					// JCLevel
    private bool is_rental;					// レンタルヒーローフラグ

    public HeroWork( long user_hero_id )
    {
        Set( user_hero_id );
    }

    public HeroWork( SvUserHeroData user_data )
    {
        Set( user_data );
    }

    public HeroWork( int hero_id, int rarity, int level, int atk, int hp, int job_level )
    {
        Set( hero_id, rarity, level, atk, hp, job_level );
    }

	#region プロパティ（変数の参照などの定義）
	// ユーザーヒーローID
    public long UserHeroId { get { return ( user_data != null ) ? user_data.user_hero_id : 0; } }
    // ヒーローID（マスター）
    public int HeroId { get { return sv_data.id; } }
    // キャラID
    public int CharaId { get { return sv_data.chara_id; } }
    // レベル
    public int Level { get { return level; } }
    // 攻撃力↑+砲撃力↑
    public int TotalAtk { get { return atk; } }
    // HP↑
    public int TotalHp { get { return hp; } }

    // 名前
    public string Name { get { return name; } }
    // 愛称
    public string Nickname { get { return nickname; } }

    // 限界突破したか
    public bool IsAwoken { get { return is_awoken; } }

    // 性格ID
    public int PersonalId { get { return personal_data.id; } }

    // ユニット種別
    public int UnitType { get { return sv_data.unit_type; } }

    // リーダーか
    public bool IsLeader { get { return is_leader; } }

    // レアリティ
    public int Rarity { get { return rarity; } }

    // JCレベル
    public int JobLevel { get { return job_level; } }

    // レンタルヒーローフラグ
    public bool IsRental { get { return is_rental; } }

	#endregion

    /// <summary>
    /// 開発用ログメッセージ
    /// </summary>
    public string LogMessage()
    {
        return string.Format( "UserId:{0} HeroId:{1} Name:{2}", UserHeroId, HeroId, Name );
    }

	#region 変数へのセット定義
    public void Set( long user_hero_id )
    {
        SvUserHeroData user_data = UserDataManager.Heroes[user_hero_id];
        Set( user_data );
    }

	// ユーザーデータのセット
    public void Set( SvUserHeroData user_data )
    {
        this.user_data = user_data;
        is_leader = (user_data.is_leader == 1);
		// Leader and rental flags are only set on this path; the stats-only Set leaves them at
		// their earlier values, which are false on a fresh object.
		is_rental = HeroUtil.IsRental(user_data);

		Set( user_data.hero_id, user_data.rarity, user_data.level, user_data.atk, user_data.hp, user_data.job_level );
    }

	// サーバーヒロインデータのセット
    public void Set( int hero_id, int rarity, int level, int atk, int hp, int job_level )
    {
        // Master data is loaded once per object. A later call with another hero_id keeps the first
        // hero's master, unlock and personality data and name; only the stats below and the
        // nickname change.
        if( !HasData() )
        {
            sv_data = BaseDataManager.GetBaseData().heroList[hero_id];
            unlock_data = UserDataManager.GetUnlockData( ItemDef.HERO, hero_id );
            personal_data = BaseDataManager.GetBaseData().heroPersonalList[sv_data.personal_id];

			name = HeroUtil.GetName(sv_data.id);
        }

        // アンロックデータが限界突破かどうか
        if( unlock_data != null )
        {
			// int.Parse throws if param_0 is not a whole number. When there is no unlock data,
			// is_awoken is left as it was.
			int param = int.Parse( unlock_data.param_0 );
            is_awoken = (param == (int)HeroAwakeningTypeDef.Awakening); // 完全体=限界突破
		}

		this.atk = atk;
		this.hp = hp;
		this.level = level;
		this.rarity = rarity;
        this.job_level = job_level;

		nickname = HeroUtil.GetNickname(HeroId);
    }
	#endregion

    /// <summary>
    /// データリフレッシュ
    /// </summary>
    public void Refresh()
    {
        // Only objects created from user data can refresh; the stats-only form returns without
        // change.
        if( user_data == null )
        {
            return;
        }

        // Goes back through UserDataManager.Heroes so stats changed there are picked up, while
        // master data stays cached because HasData is already true.
        Set( user_data.user_hero_id );
    }

    private bool HasData()
    {
        return sv_data != null;
    }

    private void ForTest()
    {
        // Filling sv_data makes HasData true, so a following Set skips every master table lookup.
        sv_data = new SvHeroData();
    }


	// パスを取得する
	public string GetTexturePath( CharacterData.CHARA_TEX_SIZE size )
	{
		return HeroUtil.GetTexturePath( HeroId, size );
	}
}
