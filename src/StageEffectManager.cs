/*
 * Loads the battle's stage effects once and runs them every frame. Load reads one shared prefab.
 * For quest battles it then adds the last quest's base effect, and for conquest battles it adds
 * the site effect plus one effect for each stage-effect skill used. Each effect gets its own
 * prefab instance with a StageEffectOne component, preloads the fly objects its attacks need, and
 * may chain to a follow-up effect through next_stage_effect. Init and Exec pass through to every
 * loaded effect. IsStatusChangeTypeInStageEffect searches their attacks, including attacks nested
 * in status changes, for a given status change type.
 */
using UnityEngine;
using System.Collections.Generic;


public class StageEffectManager : MonoBehaviour
{
	/// <summary>
	/// This caps the size of the whole effect list, not only the chained effects.
	/// </summary>
	private const int SUB_STAGE_EFF_COUNT = 5;

	//ベースとなるステージ効果のID
	private int m_base_stage_effect_id;

	// スペシャルイベント
	private List<StageEffectOne> m_stage_effect;

	private GameObject m_prefab_stage_effect;

	//最初にひとつだけ読み込む
	public void Load() {
		// 読み込み
		string path = "Prefabs/StageEffect";
		m_prefab_stage_effect = Resources.Load(path) as GameObject;

		m_stage_effect = new List<StageEffectOne>();

		LoadMain();
		LoadConquest();
	}

	void LoadMain()
	{
		//マイセットで取得（基本はなにもしない)
		if (BtlMain.GetBtlMain().IsQuestBattle())
		{
			SvQuestData quest_sv = QuestUtil.GetLastBaseQuest();
			if (quest_sv == null)
			{
				return;
			}

			// An effect_type of 0 means there is no base effect, so nothing is loaded.
			if(quest_sv.effect_type != 0) {
				m_base_stage_effect_id = quest_sv.effect_type;
			} else {
				return;
			}
		}
		else
		{
			return;
		}

		LoadOne(DataTableManager.GetData<StageEffectData>(m_base_stage_effect_id));
	}

	void LoadConquest()
	{
		//マイセットで取得（基本はなにもしない)
		if (BtlMain.GetBtlMain().IsConquestBattle())
		{
			//拠点ステージ効果
			ConquestBattleSiteEffectData site_effect = BtlMain.GetBtlMain().GetConquestBattleSiteEffectData();

			if (site_effect != null)
			{
				if (site_effect.stage_effect_id != 0)
				{
					LoadOne(DataTableManager.GetData<StageEffectData>(site_effect.stage_effect_id));
				}
			}

			//ステージ効果発動スキル使用
			List<BtlConquestSkillData> skill = BtlMain.GetBtlMain().m_start_data.conquest_rts_use_skill_list;
			// Only skills of type STAGE_EFFECT count, and their skill_value is used as the effect
			// ID.
			for (int i = 0; i < skill.Count; ++i)
			{
				CONQUEST_RAIDER_SKILL_TYPE skill_type = skill[i].skill_type;

				if (skill_type != CONQUEST_RAIDER_SKILL_TYPE.STAGE_EFFECT)
				{
					continue;
				}

				LoadOne(DataTableManager.GetData<StageEffectData>((int)skill[i].skill_value));

			}

		}
	}

	void LoadOne(StageEffectData stage_effect_data)
	{
		if (stage_effect_data == null)
		{
			BtlFunc.DEBUG_WARNING("ステージ効果のデータがセットされていません。IDが間違っていないか確認してください。");
			return;
		}

		// ステージ効果の親
		GameObject go = SceneManager.Instantiate(m_prefab_stage_effect) as GameObject;
		go.transform.parent = transform;
		
		// イベントごとのマネージャ
		StageEffectOne stage_one = go.AddComponent<StageEffectOne>();
		stage_one.Load();
		// The data is assigned only after Load has returned.
		stage_one.m_stage_effect_data = stage_effect_data;

		m_stage_effect.Add(stage_one);

		//ここでステージ効果で使用する攻撃を読み込んでおく。（これで攻撃が2つあるステージ効果の場合は1個しか呼び出されないが特に何もおきない）
		SetLoadFly(stage_effect_data);

		//サブステージ効果
		if (stage_effect_data.next_stage_effect != 0)
		{
			//サブステージ効果数が最大を超えていたらサブステージ効果を追加しない。
			if (m_stage_effect.Count < SUB_STAGE_EFF_COUNT)
			{
				//これにm_stage_effectが入ります
				LoadOne(DataTableManager.GetData<StageEffectData>(stage_effect_data.next_stage_effect));
			}
			else
			{
				BtlFunc.DEBUG_WARNING("サブステージ効果の数が最大を超えています。");
				return;
			}
			
		}
	}

	void SetLoadFly(StageEffectData stage_effect_data)
	{
		//ステージ効果で攻撃を使用しているならロードしておく
		for (int i = 0; i < stage_effect_data.attack_id.Length; ++i)
		{
			// Zero IDs are skipped. Each nonzero attack's fly object is requested with a count of
			// 1.
			if (stage_effect_data.attack_id[i] != 0)
			{

				AttackData attack_data = DataTableManager.GetData<AttackData>(stage_effect_data.attack_id[i]);
				BtlMain.GetBtlMain().m_fly_manager.SetLoadFlyAttackID(attack_data , 1);
			}
		}
	}

	// 初期化
	public void Init() {
		if (m_stage_effect == null) {
			return;
		}

		// Null entries are skipped here and in Exec.
		for (int i = 0; i < m_stage_effect.Count; ++i) {
			if (m_stage_effect[i] != null) {
				m_stage_effect[i].Init();
			}
		}
	}
	
	// 実処理
	public void Exec() {
		if (m_stage_effect == null) {
			return;
		}

		for (int i = 0; i < m_stage_effect.Count; ++i) {
			if (m_stage_effect[i] != null) {
				m_stage_effect[i].Exec();
			}
		}
	}

	/// <summary>
	///ステージギミックがなかでattack_idを通して使用している攻撃の中に指定したステータスチェンジが一つも含まれていなかったらfalse含まれていたらtrue
	/// </summary>
	/// <returns><c>true</c>, if status change type in stage effect was ised, <c>false</c> otherwise.</returns>
	public bool IsStatusChangeTypeInStageEffect(STATUS_CHANGE_TYPE st_type){
		if (m_stage_effect == null) {
			return false;
		}
		
		//ステージ効果のリスト
		for (int one = 0; one < m_stage_effect.Count; ++one) {

			if(m_stage_effect[one] != null){
				//ステージ効果で使用する攻撃のリスト
				for(int attac_ele = 0; attac_ele < m_stage_effect[one].m_stage_effect_data.attack_id.Length ; ++attac_ele){

					//攻撃リストから
					if(IsStatusChangeTypeInStageEffectAttack(st_type , m_stage_effect[one].m_stage_effect_data.attack_id[attac_ele])){
						return true;
					}
				}
			}
		}
		return false;
	}

	//該当する攻撃の中に指定したステータスチェンジがあるかどうか調べる(再帰有り)

	private bool IsStatusChangeTypeInStageEffectAttack(STATUS_CHANGE_TYPE st_type , int attack_id ){
		if(attack_id == 0){
			return false;
		}
		//外部参照
		AttackData attack_data = DataTableManager.GetData<AttackData>(attack_id);
		for (int i = 0; i < BtlDef.ATTACK_HIT_ONE_MAX; ++i) {
			
			// Empty hit slots are skipped. A matching status change returns true at once.
			// Otherwise the attack named by at_id is searched the same way.
			if (attack_data.hit[i] == 0) {
				continue;
			}
			
			AttackHitData attack_hit_data = DataTableManager.GetData<AttackHitData>(attack_data.hit[i]);
			if (attack_hit_data.status_change != 0) {
				StatusChangeData sc_data = DataTableManager.GetData<StatusChangeData>(attack_hit_data.status_change);
				//基本ステージ効果
				if(sc_data.st_type == st_type){
					return true;
				}
				if (sc_data.at_id != 0 ){
					//下で再帰的に今居る攻撃が目的のタイプかどうかしらべる。
					if (IsStatusChangeTypeInStageEffectAttack(st_type , sc_data.at_id)) {
						return true;
					}
				}
			}
		}
		return false;
	}
}
