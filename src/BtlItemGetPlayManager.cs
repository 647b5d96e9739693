/*
 * At battle start, creates one hidden pickup sprite for each enemy ship or hero that will drop an
 * item. Each sprite's Play is hooked onto that unit's death event, and the expected normal and SP
 * drops are counted. When the unit dies, its sprite moves above the unit, faces the camera, adds
 * to the battle's item or SP item tally and becomes visible. Only quest and test battles get these
 * sprites.
 */
using UnityEngine;

public class BtlItemGetPlayManager : MonoBehaviour
{
	[SerializeField] private float m_scale = 5.0f;
	[SerializeField] private float m_ship_offset_pos_y = 15;
	[SerializeField] private float m_hero_offset_pos_y = 15;
	[SerializeField] private GameObject m_prefab;

	public int m_total_item_count;
	public int m_total_sp_item_count;

	// ========================================================== //

	public void Load()
	{
	}
	
	public void Init()
	{
		// These counters hold the drops expected in this battle, separate from the tallies raised
		// in Play as pickups occur.
		m_total_item_count    = 0;
		m_total_sp_item_count = 0;

		BtlMain btl_mn = BtlMain.GetBtlMain();
		
		// ロード段階でアイテムの準備
		BATTLE_ID battle_id = btl_mn.m_start_data.battle_id;
		if(battle_id == BATTLE_ID.QUEST || battle_id == BATTLE_ID.TEST)
		{
			BtlPlayer btlplayer = btl_mn.GetBtlPlayer(PLAYER_TYPE.ENEMY);

			// shipのイベント登録 & 出現アイテムカウント
			foreach (Ship ship in btlplayer.m_ship)
			{
				// BtlDef.TEST_FORCE_ITEMGET makes every ship drop. Each dropping ship counts
				// toward the SP total if it is an SP treasure ship, otherwise toward the normal
				// total.
				if (ship.m_ship_all_data.is_drop == 1 || BtlDef.TEST_FORCE_ITEMGET)
				{
					BtlItemGetPlayer item_player = this.CreateItemGetPlayer();
					bool is_sp_treasure_ship = ship.IsSPTreasureShip();
					
					item_player.IsSPTreasureShip = is_sp_treasure_ship;
					item_player.TargetNode = ship.transform;
					item_player.OffsetPosY = m_ship_offset_pos_y;
					ship.eventDead += item_player.Play;

					if (is_sp_treasure_ship == false)
					{
						m_total_item_count++;
					}
					else
					{
						m_total_sp_item_count++;
					}
				}
			}

			foreach (CharaHero hero in btlplayer.m_hero)
			{
				// Null hero slots are skipped. Hero drops always count as normal items.
				if(hero != null && hero.m_item_drop)
				{
					BtlItemGetPlayer item_player = this.CreateItemGetPlayer();
					item_player.TargetNode = hero.transform;
					item_player.OffsetPosY = m_hero_offset_pos_y;
					hero.eventDead += item_player.Play;
					m_total_item_count++;
				}
			}
		}
	}

	private BtlItemGetPlayer CreateItemGetPlayer()
	{
		GameObject obj = Instantiate(m_prefab);

		// Stays inactive until Play, so the pickup is invisible before its unit dies. Its scale is
		// m_scale on every axis, 5 by default.
		obj.SetActive(false);
		obj.transform.parent     = this.transform;
		obj.transform.localScale = Vector3.one * m_scale;

		return obj.AddComponent<BtlItemGetPlayer>();
	}
}

public class BtlItemGetPlayer : BtlSpriteBase
{
	public bool IsSPTreasureShip { private get; set; }
	public Transform  TargetNode { private get; set; }
	public float      OffsetPosY { private get; set; }

	// ========================================================== //

	public void Play()
	{
		// Position is taken at the moment of death, so the sprite appears above where the unit
		// ended up.
		this.transform.position  = TargetNode.position + (Vector3.up * OffsetPosY);
		this.CalcBillboard();

		if (IsSPTreasureShip)
		{
			// SP宝箱をゲットしたらカウントしない
			if (BtlDef.TEST_FORCE_SPSHIP == false)
			{
				// Under the matching test flag the tally is skipped, but the sprite is still
				// shown.
				BtlMain.GetBtlMain().m_game_param.PlusSPItemCount();
			}
		}
		else
		{
			if (BtlDef.TEST_FORCE_ITEMGET == false)
			{
				BtlMain.GetBtlMain().m_game_param.PlusItemCount();
			}
		}

		this.gameObject.SetActive(true);
	}
}
