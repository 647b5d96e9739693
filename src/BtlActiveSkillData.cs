/*
 * Builds a lookup from skill id to battle active-skill data, holding this skill and every skill it
 * can turn into. GetChangeActiveSkillData walks the passive entries of the hero skill data and the
 * hit entries of the skill attack data. It hands each status-change id to
 * CreateBtlActiveSkillData, which returns a new instance only when that status change is an
 * active-skill change. Replacement instances take their level, awaken and crew values from this
 * one and fetch their own skill and attack tables from DataTableManager.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BtlActiveSkillData
{
    public SkillOneData skill_one_data;

    public ClHeroSkillData soldier_skill_data;      // ヒーロースキルデータ.
    public AttackData skill_attack_data;            // スキル攻撃データ.
    public AttackData skill_attack_data_cond;       // スキル戦闘不能時攻撃データ.

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public BtlActiveSkillData()
    {
        this.soldier_skill_data = null;
        this.skill_one_data = null;
        this.skill_attack_data = null;
        this.skill_attack_data_cond = null;
    }

    /// <summary>
    /// アクティブスキル変更効果のデータ取得.
    /// </summary>
    public Dictionary<int, BtlActiveSkillData> GetChangeActiveSkillData()
    {
        // Entries are added with Add, so a replacement skill id equal to this skill's id or to
        // another replacement's id makes it throw; skill_one_data must be set before calling.
        Dictionary<int, BtlActiveSkillData> ret = new Dictionary<int, BtlActiveSkillData>();
        ret.Add(this.skill_one_data.skill_id, this);

        // パッシブスキルのアクティブスキル変更効果.
        if (this.soldier_skill_data != null)
        {
            for (int i = 0; i < this.soldier_skill_data.passive_data.Length; i++)
            {
                BtlActiveSkillData btl_skill = this.CreateBtlActiveSkillData(this.soldier_skill_data.passive_data[i].passive_status_change);
                if (btl_skill != null)
                {
                    ret.Add(btl_skill.skill_one_data.skill_id, btl_skill);
                }
            }
        }

        // 攻撃判定のアクティブスキル変更効果.
        for (int i = 0; i < BtlDef.ATTACK_HIT_ONE_MAX; i++)
        {
            // A hit id of 0 marks an empty slot, and a null attack table skips every slot.
            if (this.skill_attack_data == null || this.skill_attack_data.hit[i] == 0)
            {
                continue;
            }

            AttackHitData hit_data = DataTableManager.GetData<AttackHitData>(this.skill_attack_data.hit[i]);
            if (hit_data == null)
            {
                continue;
            }

            BtlActiveSkillData btl_skill = this.CreateBtlActiveSkillData(hit_data.status_change);
            if (btl_skill != null)
            {
                ret.Add(btl_skill.skill_one_data.skill_id, btl_skill);
            }
        }

        return ret;
    }

    /// <summary>
    /// 依頼したスキルのデータ作成.
    /// </summary>
    /// <param name="status_change">依頼するステータス変化効果id.</param>
    private BtlActiveSkillData CreateBtlActiveSkillData(int status_change)
    {
        // ステータス変化データ不正チェック
        StatusChangeData st_data = DataTableManager.GetData<StatusChangeData>(status_change);
        if (st_data == null || st_data.st_type != STATUS_CHANGE_TYPE.ACTIVE_SKILL_CHANGE)
        {
            return null;
        }

        // For an active-skill change, val2 holds the replacement skill id; 0 means there is no
        // replacement.
        int skill_id = st_data.val2;
        if (skill_id == 0)
        {
            return null;
        }

        BtlActiveSkillData ret = new BtlActiveSkillData();

        SkillOneData skill_data = new SkillOneData();
        skill_data.skill_id = skill_id;
        // The replacement keeps this skill's growth state, so a level 5 skill turns into the new
        // skill at level 5.
        skill_data.awaken = this.skill_one_data.awaken;
        skill_data.level = this.skill_one_data.level;
        skill_data.crew = this.skill_one_data.crew;
        ret.skill_one_data = skill_data;

        ret.soldier_skill_data = DataTableManager.GetData<ClHeroSkillData>(skill_id);
        ret.skill_attack_data = DataTableManager.GetData<AttackData>(ret.soldier_skill_data.attack_id);
        ret.skill_attack_data_cond = DataTableManager.GetData<AttackData>(ret.soldier_skill_data.condition_attack);

        return ret;
    }
}
