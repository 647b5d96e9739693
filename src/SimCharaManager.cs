/*
 * Places one character per team hero. Captains of placed ships stand on their ship's hero node;
 * other heroes appear at a random island point and walk its patrol course. AddHero finds captains
 * through FleetSetManager.SimShipList, so ships must exist before Load. Exec moves the walkers and
 * must be called every frame. Static asset path lists are built before loading and disposed
 * afterwards, separately for own and friend heroes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// シムのキャラクター管理. 配置した船の艦長は船の上に, 他の編成中ヒーローは島に出す.
/// </summary>
public class SimCharaManager : MonoBehaviour
{
	// 島の配置場所
	[SerializeField]
	private SimUnitSpawnPointManager m_spawn_point_manager = null;

	// 動的に読み込むPrefab
	static List<string> m_asset_list;
	/// <summary>
	/// Built from the same Soldiers data as m_asset_list; only its lifetime differs.
	/// </summary>
	static List<string> m_friend_asset_list;

	// ヒーローごとのキャラクター
	Dictionary<long, Party> m_party_list = new Dictionary<long, Party>();

	//---------------------------------------------------------.

	/// <summary>
	/// キャラクター一人分. 島では巡回コースを歩く.
	/// </summary>
	public class Party
	{
		// 歩く速さ (1秒あたり)
		const float WALK_SPEED = 2.0f;

		public SimChara m_chara;

		/// <summary>
		/// Null for characters on ships, and Exec then does nothing.
		/// </summary>
		SimUnitSpawnPointManager.Cource m_cource;
		/// <summary>
		/// The current waypoint. Null means the next Exec takes a new one from the course and
		/// starts the walk motion.
		/// </summary>
		Transform m_dest;

		public Party(SimChara chara)
		{
			m_chara = chara;
		}

		// 巡回コースを登録
		public void SetCource(SimUnitSpawnPointManager.Cource cource)
		{
			m_cource = cource;
		}

		/// <summary>
		/// ノードに置く. on_ship なら船のノードの子になり, 巡回をやめる.
		/// </summary>
		public void PutToNode(Transform node, bool on_ship)
		{
			Transform tf = m_chara.transform;
			if (on_ship)
			{
				m_cource = null;
				tf.parent = node;
				// Zero local position and identity rotation make the character ride with the ship
				// node.
				tf.localPosition = Vector3.zero;
				tf.localRotation = Quaternion.identity;
			}
			else
			{
				// On the island only the position is set; the parent and the course stay as they
				// are.
				tf.position = node.position;
			}
			// Clearing the destination makes a walker head for a fresh waypoint from its new spot.
			m_dest = null;
			m_chara.PlayIdleMotion();
		}

		// 巡回
		public void Exec()
		{
			if (m_cource == null)
			{
				return;
			}
			if (m_dest == null)
			{
				m_dest = m_cource.GetNextDest();
				m_chara.PlayMotion(BTL_MOTION.WALK);
			}

			Transform tf = m_chara.transform;
			Vector3 dir = m_dest.position - tf.position;
			// Flattening y keeps the character upright when the waypoint is at another height. The
			// small-length check avoids calling LookRotation with a zero vector.
			dir.y = 0.0f;
			if (dir.sqrMagnitude > 0.0001f)
			{
				tf.rotation = Quaternion.LookRotation(dir);
			}
			// 着いたら次のノードへ
			Vector3 to_dest = m_dest.position - tf.position;
			float step = WALK_SPEED * Time.deltaTime;
			// Snaps to the waypoint when the remaining distance fits in this frame's step, so the
			// character never overshoots. At 2 units per second and 0.05 s per frame, the step is
			// 0.1, so a waypoint 0.08 away is reached this frame.
			if (to_dest.magnitude <= step)
			{
				tf.position = m_dest.position;
				m_dest = null;
			}
			else
			{
				tf.position += to_dest.normalized * step;
			}
		}
	}

	//---------------------------------------------------------.

	/// <summary>
	/// 出すヒーローのモデル・モーション・マテリアル・武器のパス.
	/// </summary>
	static List<string> MakeHeroAssetPaths()
	{
		List<string> list = new List<string>();
		foreach (SvSoldierTeamObj team in UserDataManager.Soldiers.Values)
		{
			if (team.hero == null)
			{
				continue;
			}
			// Paths are deduplicated across heroes, so shared assets appear once in the list.
			foreach (string path in HeroModel.GetAssetList(team.hero.hero_id, team.hero.job_level))
			{
				if (!list.Contains(path))
				{
					list.Add(path);
				}
			}
		}
		list.TrimExcess();
		return list;
	}

	static string GetMdlPath(SvUserHeroData hero)
	{
		// AddHero uses this prefab path to check that the model can be loaded before instantiating
		// it.
		return BtlDef.CHARA_MDL_PATH + BaseDataManager.GetBaseData().heroList[hero.hero_id].model_name + ".prefab";
	}

	public static void MakeAssetBundleLoadTargetPaths()
	{
		m_asset_list = MakeHeroAssetPaths();
	}

	public static List<string> GetAssetBundleLoadTargetPaths()
	{
		return m_asset_list;
	}

	public static void DisposeAssetBundleLoadTargetPaths()
	{
		m_asset_list.Clear();
		m_asset_list = null;
	}

	public static void MakeAssetBundleLoadTargetPaths_Friend()
	{
		m_friend_asset_list = MakeHeroAssetPaths();
	}

	public static List<string> GetAssetBundleLoadTargetPaths_Friend()
	{
		return m_friend_asset_list;
	}

	public static void DisposeAssetBundleLoadTargetPaths_Friend()
	{
		m_friend_asset_list.Clear();
		m_friend_asset_list = null;
	}

	//---------------------------------------------------------.

	/// <summary>
	/// ロード. 艦隊のロード後に呼ぶ.
	/// </summary>
	public void Load()
	{
		if (m_spawn_point_manager != null)
		{
			m_spawn_point_manager.Initialize();
		}

		// Iterates a copy of the keys. Parties that already exist count toward SIM_CHARA_MAX, and
		// team members after the limit are not shown.
		foreach (long user_hero_id in new List<long>(UserDataManager.Soldiers.Keys))
		{
			if (m_party_list.Count >= SimDef.SIM_CHARA_MAX)
			{
				break;
			}
			AddHero(user_hero_id);
		}
	}

	/// <summary>
	/// 更新.
	/// </summary>
	public void Exec()
	{
		foreach (Party party in m_party_list.Values)
		{
			party.Exec();
		}
	}

	/// <summary>
	/// パーティを取得. いなければnull.
	/// </summary>
	public Party GetParty(long user_hero_id)
	{
		Party party;
		m_party_list.TryGetValue(user_hero_id, out party);
		return party;
	}

	/// <summary>
	/// ヒーローを入れ替える. 0は無し.
	/// </summary>
	public void ReloadHero(long remove_user_hero_id, long add_user_hero_id)
	{
		if (remove_user_hero_id != 0)
		{
			RemoveHero(remove_user_hero_id);
		}
		if (add_user_hero_id != 0)
		{
			// Removing first means re-adding a hero who is already shown replaces the character
			// instead of leaving the old object.
			RemoveHero(add_user_hero_id);
			AddHero(add_user_hero_id);
		}
	}

	/// <summary>
	/// 全員出しなおす.
	/// </summary>
	public void AllReloadHero()
	{
		// Copies the keys because RemoveHero changes the dictionary.
		foreach (long user_hero_id in new List<long>(m_party_list.Keys))
		{
			RemoveHero(user_hero_id);
		}
		Load();
	}

	void RemoveHero(long user_hero_id)
	{
		Party party = GetParty(user_hero_id);
		if (party == null)
		{
			return;
		}
		m_party_list.Remove(user_hero_id);
		Destroy(party.m_chara.gameObject);
	}

	void AddHero(long user_hero_id)
	{
		// Soldier ids with no hero record are skipped.
		if (!UserDataManager.Heroes.ContainsKey(user_hero_id))
		{
			return;
		}
		SvUserHeroData hero = UserDataManager.Heroes[user_hero_id];

		// 艦長の船
		Transform ship_node = null;
		List<SimShip> ship_list = FleetSetManager.SimShipList;
		if (ship_list != null)
		{
			foreach (SimShip ship in ship_list)
			{
				// The first ship whose captain is this hero gives the node.
				SvUserHeroData captain = SimFunc.GetShipHeroData(ship.m_user_ship_id);
				if (captain != null && captain.user_hero_id == user_hero_id)
				{
					ship_node = ship.m_hero_set_pos;
					break;
				}
			}
		}
		// 船に乗らないキャラは島の配置場所がなければ出さない
		if (ship_node == null && m_spawn_point_manager == null)
		{
			return;
		}

		GameObject go = new GameObject("chara_" + user_hero_id);
		go.transform.parent = transform;
		HeroModel model = new HeroModel(go.transform, hero.hero_id, HeroUtil.IsAwoken(hero.hero_id), true, hero.job_level);
		// モデルが読み込めるときだけ作る
		if (ResourceLoader.Load(GetMdlPath(hero)) != null)
		{
			// When the load fails, the HeroModel is kept without Instantiate. SimChara.PlayMotion
			// checks the model's m_mdl before playing.
			model.Instantiate();
		}

		SimChara chara = go.AddComponent<SimChara>();
		chara.m_user_hero_data = hero;
		chara.m_model = model;
		Party party = new Party(chara);

		Transform node = ship_node;
		if (node == null)
		{
			// If no point is returned, the object is destroyed and the hero is not added.
			node = m_spawn_point_manager.SpawnCharaRandomPoint(party);
			if (node == null)
			{
				Destroy(go);
				return;
			}
		}
		// on_ship is true only when a captain's ship node was found.
		party.PutToNode(node, ship_node != null);
		m_party_list[user_hero_id] = party;
	}
}
