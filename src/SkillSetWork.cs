/// <summary>
/// Works out which skills a hero has from its master hero row, its level and its job change count.
/// The three constructors only fill these three fields, taking them from a user hero id, a user
/// hero record or given values. The properties then build or return skill data from those fields on
/// each read.
/// </summary>
public class SkillSetWork
{
    private SvHeroData m_sv_hero_data;
    private int m_hero_level;
    private int m_job_level;

    // データを取得するのにIDじゃなくUserIDを使用している場合
    public SkillSetWork( long user_hero_id )
    {
        // ユーザーデータ
        SvUserHeroData user_hero_data = UserDataManager.Heroes[user_hero_id];
       
        // マスターデータの取得
        m_sv_hero_data = BaseDataManager.GetBaseData().heroList[user_hero_data.hero_id];
        m_hero_level = user_hero_data.level;
        m_job_level = user_hero_data.job_level;
    }


    // ヒーローのユーザーデータを使用する場合
    public SkillSetWork( SvUserHeroData user_hero_data )
    {
        // マスターデータの取得
        m_sv_hero_data = BaseDataManager.GetBaseData().heroList[user_hero_data.hero_id];
        m_hero_level = user_hero_data.level;
        m_job_level = user_hero_data.job_level;
    }


    // ヒーローID、デフォルトでレベルは1しか計算しない
    public SkillSetWork( int hero_id, int hero_level = 1, int job_level = 0 )
    {
        // マスターデータの取得
        m_sv_hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
        m_hero_level = hero_level;
        m_job_level = job_level;
    }


	// 特性1-4を取得
    public SkillOneData Tokusei
    {
        get
        {
            // job_level 1 uses job_change_skills[0], and any value of 2 or more uses [1]; for
            // example, job_level 3 takes the second branch. A 0 id there, or a job_level of 0 or
            // less, falls back to tokusei_data.
            if( m_job_level > 0 )
            {
                if( m_job_level == 1 ) // 転職１回目
                {
                    int skill_id = m_sv_hero_data.job_change_skills[0];
                    if( skill_id != 0 )
                    {
                        // A new object is built on each read, at level 1 with awaken 0.
                        SkillOneData one_data = new SkillOneData();
                        one_data.skill_id = skill_id;
                        one_data.level = 1;
                        one_data.awaken = 0;
                        return one_data;
                    }
                }
                else // 転職２回目
                {
                    int skill_id = m_sv_hero_data.job_change_skills[1];
                    if( skill_id != 0 )
                    {
                        SkillOneData one_data = new SkillOneData();
                        one_data.skill_id = skill_id;
                        one_data.level = 1;
                        one_data.awaken = 0;
                        return one_data;
                    }
                }
            }

            // デフォルト
            return m_sv_hero_data.tokusei_data;
        }
    }

    // スキル1-3を取得
    public SkillOneData[] SkillData { get { return m_sv_hero_data.skill_data; } }

    // JCスキルを取得
	public SkillOneData JCSkill
    {
        get
        {
            SkillOneData one_data = new SkillOneData();
            // Always uses slot 2 with level 1 and awaken 1, even when the job level or the id is
            // 0, and builds a new object on each read.
            one_data.skill_id = m_sv_hero_data.job_change_skills[2];
            one_data.level = 1;
            one_data.awaken = 1;
            return one_data;
        }
    }
}
