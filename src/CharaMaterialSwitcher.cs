/*
 * Picks and applies character materials to the skinned meshes under a model. The static
 * GetMaterialPathAll overloads build an ordered list of .mat paths from the model name and
 * awakening flag. For heroes, they walk the skill, attack and status-change tables to decide
 * whether status-change variants are added. The Load overloads load entries of that list by index
 * into m_mat and m_st_mat, and SetMaterial then assigns one of those cached materials.
 */
using UnityEngine;
using System.Collections.Generic;

/*-----------------------------------------------------------------------------------------------*/
/*-----------------------------------------------------------------------------------------------*/
/*-----------------------------------------------------------------------------------------------*/
public class CharaMaterialSwitcher : MonoBehaviour
{
	public static readonly string MATERIAL_PATH = "Assets/Download/Models/Chara/Hero/Materials/";
	/// <summary>
	/// Suffix index 0 is the base look; index 1 is the awakened look, added only when aw_model_flag
	/// is 1.
	/// </summary>
	public static readonly string[] MATERIAL_NUM = { "01_", "02_" };

	/// <summary>
	/// Values match list indices only when aw_model_flag is 1 and status-change paths exist: [01_,
	/// 02_, 01_st_, 02_st_]. With flag 0 the list is [01_, 01_st_], so index 1 is the status-change
	/// path.
	/// </summary>
	public enum CHARA_MATERIAL_TYPE
	{
		NORMAL,
		AWAKEN,
		NORMAL_ST,
		AWAKEN_ST
	};

	[SerializeField]
	private Material	m_mat = null;
	[SerializeField]
	private Material	m_st_mat = null;
	/// <summary>
	/// Used only by SetMaterial's error log; the crew Load overload never sets it.
	/// </summary>
	private SvHeroData	m_hero_data = default(SvHeroData);

	/*-------------------------------------------------------------------------------------------*/
	public void Load(SvHeroData hero_data, bool awaken)
	{
		List<string> mat_path_list = GetMaterialPathAll(hero_data);
		m_hero_data = hero_data;

		// 覚醒していない時 索引0が通常、 覚醒しているときは索引1が通常なので
		if (!awaken || hero_data.aw_model_flag == 0)
		{
			m_mat = ResourceLoader.Load(mat_path_list[(int)CHARA_MATERIAL_TYPE.NORMAL]) as Material;
		}
		else
		{
			m_mat = ResourceLoader.Load(mat_path_list[(int)CHARA_MATERIAL_TYPE.AWAKEN]) as Material;
		}

		// リストに０か１以外の素材があったら状態変化用マテリアルを読み込む
		int base_count = (hero_data.aw_model_flag == 1) ? 2 : 1;
		// base_count is how many base paths precede the status-change ones, so a longer list means
		// they exist. E.g. flag 1 with st paths gives count 4 > 2, while flag 0 without them gives
		// 1, and m_st_mat then keeps any earlier value.
		if (mat_path_list.Count > base_count)
		{
			if (!awaken || hero_data.aw_model_flag == 0)
			{
				// "01_st_" follows the base paths: slot 2 with aw_model_flag 1, slot 1 otherwise.
				m_st_mat = ResourceLoader.Load(mat_path_list[base_count]) as Material;
			}
			else
			{
				// Awakened with flag 1, index 3 is the 02_st_ path.
				m_st_mat = ResourceLoader.Load(mat_path_list[(int)CHARA_MATERIAL_TYPE.AWAKEN_ST]) as Material;
			}
		}
	}

	/*-------------------------------------------------------------------------------------------*/
	public void Load(ClCrewData crew_data)
	{
		List<string> mat_path_list = GetMaterialPathAll(crew_data);

		// Crew lists hold one path, so m_st_mat and m_hero_data keep earlier values.
		m_mat = ResourceLoader.Load(mat_path_list[(int)CHARA_MATERIAL_TYPE.NORMAL]) as Material;
	}

	/*-------------------------------------------------------------------------------------------*/
	public void SetMaterial(Transform node, bool is_normal = true)
	{
		// is_normal false picks m_st_mat, which only a hero Load with status-change paths sets.
		Material set_mat = is_normal ? m_mat : m_st_mat;
		if (set_mat == null)
		{
			Debug.LogError("エラー:マテリアルがありません。hero_id = " + m_hero_data.id);
			return;
		}

		if (node != null)
		{
			// ノード以下からスキン付きメッシュを探す
			SkinnedMeshRenderer[] sm_rend =	node.GetComponentsInChildren<SkinnedMeshRenderer>(true);
			// GetComponentsInChildren was passed true, so renderers on inactive children are
			// changed too.
			foreach (var item in sm_rend)
			{
				if (item != null)
				{
					item.material = set_mat;
				}
				else
				{
					Debug.LogError("エラー:マテリアルがありません。hero_id = " + m_hero_data.id);
				}
			}
		}
	}

	/*-------------------------------------------------------------------------------------------*/
	/**
	 * 英雄に登録された素材名から読み込むマテリアルパスの一覧を取得する
	 * @param hero_data		英雄データ
	 * @rteurn				パスの一覧
	 */
	public static List<string> GetMaterialPathAll(SvHeroData hero_data)
	{
		// Order matters to Load: base paths first, then status-change paths in the same suffix
		// order.
		List<string> path_list = new List<string>();

		// とりあえず通常と覚醒
		string path_base = MATERIAL_PATH;
		string hero_name = hero_data.model_name;
		for (int i = 0; i < MATERIAL_NUM.Length; i++)
		{
			if (i == 0 || hero_data.aw_model_flag == 1)
			{
				string material_path = path_base + hero_name + MATERIAL_NUM[i] + ".mat";

				path_list.Add(material_path);
			}
		}

		// 状態変化の素材があるか判定する
		bool exist_st = false;

		// One skill reaching a material-changing status change is enough, so the scan stops at the
		// first match.
		for (int i = 0; i < hero_data.skill_data.Length; i++)
		{
			if (HasStatusChangeMaterial(hero_data.skill_data[i]))
			{
				exist_st = true;
				break;
			}
		}

		// 状態変化用素材が存在したらマテリアルパスに追加する
		if (exist_st)
		{
			for (int i = 0; i < MATERIAL_NUM.Length; i++)
			{
				if (i == 0 || hero_data.aw_model_flag == 1)
				{
					// E.g. flag 0 with a match yields [MATERIAL_PATH + "X01_.mat", MATERIAL_PATH +
					// "X01_st_.mat"] for model X.
					string material_path = path_base + hero_name + MATERIAL_NUM[i] + "st_.mat";
					path_list.Add(material_path);
				}
			}
		}

		return path_list;
	}

	/*-------------------------------------------------------------------------------------------*/
	/**
	 * 状態変化で素材の変更を使っているか
	 * @param skill		スキルデータ
	 * @return			素材の変更を使っていたらtrue
	 */
	private static bool HasStatusChangeMaterial(SkillOneData skill_one)
	{
		if (skill_one == null) { return false; }
		return HasStatusChangeMaterial(skill_one.skill_id);
	}

	/*-------------------------------------------------------------------------------------------*/
	/**
	 * アビリティIDから状態変化で素材の変更を使っているか
	 * @param skill_id		アビリティID
	 * @return				素材の変更を使っていたらtrue
	 */
	private static bool HasStatusChangeMaterial(int skill_id)
	{
		// Id 0 means no skill, which also ends the sub_skill_id chain below.
		if (skill_id != 0)
		{
			ClHeroSkillData skill_data = DataTableManager.GetData<ClHeroSkillData>(skill_id);	// アビリティのデータ(パッシブか判定するため)
			if (skill_data == null) { return false; }

			// パッシブ
			for (int i = 0; i < skill_data.passive_data.Length; i++)
			{
				// A skill matches if a passive, its attack, its condition attack or its follow-up
				// skill leads to a CHANGE_MATERIAL status change.
				if (HasStatusChangeMaterial_St(skill_data.passive_data[i].passive_status_change))
				{
					return true;
				}
			}

			// 通常攻撃・キャラ掛け合いアビリティ攻撃
			if (HasStatusChangeMaterial_Atk(skill_data.attack_id)) { return true; }

			// 条件攻撃
			if (HasStatusChangeMaterial_Atk(skill_data.condition_attack)) { return true; }

			// 後続アビリティ
			if (HasStatusChangeMaterial(skill_data.sub_skill_id)) { return true; }

			return false;
		}

		return false;
	}

	/*-------------------------------------------------------------------------------------------*/
	/**
	 * 攻撃IDから状態変化で素材の変更を使っているか
	 * @param atk_id		攻撃ID
	 * @return				素材の変更を使っていたらtrue
	 */
	private static bool HasStatusChangeMaterial_Atk(int atk_id)
	{
		if (atk_id == 0) { return false; }

		AttackData data = DataTableManager.GetData<AttackData>(atk_id);

		// Zero hit ids are empty slots; each other hit's status_change is tested.
		for (int i = 0; i < data.hit.Length; i++)
		{
			int hit_id = data.hit[i];
			if (hit_id == 0)
			{
				continue;
			}

			AttackHitData hit_data = DataTableManager.GetData<AttackHitData>(hit_id);
			int st_id = hit_data.status_change;
			if (HasStatusChangeMaterial_St(st_id))
			{
				return true;
			}
		}

		return false;
	}

	/*-------------------------------------------------------------------------------------------*/
	/**
	 * 状態変化IDから素材の変更を使っているか
	 * @param st_id			状態変化ID
	 * @return				素材の変更を使っていたらtrue
	 */
	private static bool HasStatusChangeMaterial_St(int st_id)
	{
		if (st_id == 0) { return false;}

		StatusChangeData data = DataTableManager.GetData<StatusChangeData>(st_id);
		return data.st_type == STATUS_CHANGE_TYPE.CHANGE_MATERIAL;
	}

	/*-------------------------------------------------------------------------------------------*/
	/**
	 * 艦隊シミュのクルーから素材のパスを取得する
	 */
	public static List<string> GetMaterialPathAll(ClCrewData crew_data)
	{
		List<string> path_list = new List<string>();

		// とりあえず通常
		string path_base = MATERIAL_PATH;
		string hero_name = crew_data.at_mdl_id;
		// Crew paths use at_mdl_id as the model name, with only the 01_ suffix and no variants.
		string material_path = path_base + hero_name + MATERIAL_NUM[0] + ".mat";
		path_list.Add(material_path);

		return path_list;
	}
}
