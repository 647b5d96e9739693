/*
 * Keeps the current raid map as one static instance built from the server response. Create
 * replaces it. Init adds a fallback player deck when none came, builds the player and enemy Deck
 * objects, orders the bosses and maps crew rewards by quest id. Most properties then read straight
 * from the stored response. ExcludeRaidEnemy narrows the boss list later, and the select boss
 * window flag reads true only once.
 */
using System.Collections.Generic;
using System.Linq;

public class RaidWork
{
	RaidWork()
	{

	}
	public static void
	Create(GameGetRaidMapResponse resp, bool open_select_boss_window = false)
	{
		// Every call discards the earlier instance and its state, including the last quest gold
		// and food.
		Data = new RaidWork();
		Data.Init(resp, open_select_boss_window);
	}
	public static RaidWork Data
	{
		get;
		private set;
	}
	/// <summary>
	/// 初期化。
	/// </summary>
	void Init(GameGetRaidMapResponse resp, bool open_select_boss_window)
	{
		m_resp = resp;
		m_open_select_boss_window = open_select_boss_window;

		// 編成が保存されていない場合はシミュレータ以外からスタートさせないようにしているのでここはフェールセーフ。
		if (resp.decks == null ||
			resp.decks.Length == 0)
		{
			// Fallback raid deck built from the sortie ships, so PlayerDeck never starts from
			// a null or empty deck list.
			resp.decks = new SvDeckData[]
			{
				new SvDeckData
				{
					// Written into the response itself, so SvDeckDatas also returns this deck.
					index = 0,
					type = GameDef.DECK_TYPE_RAID,
					deck = UserDataManager.CreateSortieShip().ToArray(),
				},
			};
		}


		PlayerDeck = new Deck( resp.decks );

		// The enemy ships form a single fleet. If enemy_ships is null, the Deck skips it and Exist
		// is false.
		EnemyDeck  = new Deck(new SvShipAllData[][] { resp.enemy_ships });


		// 敵のINFORMATIONの表示順を決定する。
		if (resp.enemies != null &&
			resp.enemies.Length > 0)
		{
			// 選択したボスを優先してソートを掛ける。
			int
			selected_eid = IsSelectedBoss ? SelectedBoss.eid : 0;
			// The selected boss sorts first, then the rest by close_tm. Example: bosses 3, 5 and 7
			// close at 50, 10 and 30; with boss 7 selected the order is 7, 5, 3. When the response
			// has no bosses, Enemies stays null.
			Enemies =
			(from e in resp.enemies orderby (e.eid == selected_eid) ? 0 : 1 select e)
			.ThenBy( e => e.close_tm )
			.ToArray();
		}
		

		// クルーボーナスを決定する。
		this.m_crews = Raid.Util.ConvertRaidCrewToItem( resp.legend_crew_reward_list );

		this.GotGoldByLastQuest = 0;
		this.GotFoodByLastQuest = 0;

	}
	/// <summary>
	/// プレイヤーのデッキ。
	/// </summary>
	public Deck PlayerDeck
	{
		get;
		private set;
	}

	/// <summary>
	/// 敵のデッキ。
	/// </summary>
	public Deck EnemyDeck
	{
		get;
		private set;
	}

	/// <summary>
	/// デッキ情報。
	/// </summary>
	public SvDeckData[] SvDeckDatas
	{
		get
		{
			return this.m_resp.decks;
		}
	}

	/// <summary>
	/// レイドボスたちを取得する。
	/// </summary>
	public SvRaidBoss[] Enemies
	{
		get;
		private set;
	}
	/// <summary>
	/// レイドボスたちが存在するか取得する。
	/// </summary>
	public bool ExistEnemies
	{
		get
		{
			return (Enemies != null) &&
				   (Enemies.Length >= 1);
		}
	}
	/// <summary>
	/// 選択したボス。
	/// </summary>
	public SvRaidBoss SelectedBoss
	{
		get
		{
			return this.m_resp.select_enemy;
		}
	}
	/// <summary>
	/// 選択したボスが存在するかチェックする。
	/// </summary>
	public bool IsSelectedBoss
	{
		get
		{
			return Raid.Util.IsValidRaidBoss(SelectedBoss);
		}
	}

	/// <summary>
	/// 選択したボスのRAIDIDを取得する。
	/// </summary>
	public long SelectedRaidID
	{
		get
		{
			return (IsSelectedBoss) ? this.m_resp.select_enemy.id : 0;
		}
	}
	/// <summary>
	/// 選択したクエストのIDを取得する。
	/// </summary>
	public int SelectedQuestID
	{
		get
		{
			return this.m_resp.select_qid;
		}
	}
	/// <summary>
	/// 選択したクエストの情報を取得する。
	/// </summary>
	public SvQuestAllData SelectedQuest
	{
		get
		{
			return this.m_resp.quest;
		}
	}
	/// <summary>
	/// 選択したクエストのクルーボーナスを取得する。
	/// </summary>
	public SvItemData[] SelectedCrewItems
	{
		get
		{
			// Null when the selected quest has no crew bonus.
			if (m_crews.ContainsKey( SelectedQuestID ))
			{
				return m_crews[SelectedQuestID];
			}
			return null;
		}
	}
	/// <summary>
	/// 選択ボスウィンドウを開くか取得する。
	/// </summary>
	public bool IsOpenSelectBossWindow
	{
		get
		{
			// Reading the property clears the flag, so only the first read after Create returns
			// true.
			if( m_open_select_boss_window )
			{
				m_open_select_boss_window = false;
				return true;
			}
			return false;
		}
	}


	public void
	SetResouceByLastQuest( int last_quest_id  )
	{
		SvQuestData qd = QuestUtil.GetBaseQuestByID( last_quest_id );

		// An unknown quest id keeps the previous values.
		if (qd != null)
		{
			this.GotGoldByLastQuest = qd.win_gold;
			this.GotFoodByLastQuest = qd.win_food;
		}
	}
	public int GotGoldByLastQuest
	{
		get;
		private set;
	}
	public int GotFoodByLastQuest
	{
		get;
		private set;
	}



	public void
	ExcludeRaidEnemy( params SvRaidBoss[] exclude_enemies )
	{
		if (exclude_enemies == null) return;
		if (!ExistEnemies) return; // 敵がいないなら無視。
		// Outside the raid period the list is cleared instead of filtered; this step is reached
		// only when bosses exist.
		if (!Raid.Util.IsRaidPeriod() ) { Enemies = null; return; } // 開催期間でないならクリアしとく。


		// Removes every boss whose id matches any excluded one, keeping the order of the rest.
		Enemies =
		(from e in Enemies
		 where !( from ex in exclude_enemies select ex ).Any(ex => ex.id == e.id)
		 select e)
		 .ToArray();

	}


	public int IsEvent
	{
		get
		{
			return this.m_resp.is_event;
		}
	
	}
	public int IsEventInfoEnable
	{
		get
		{
			return this.m_resp.is_info_enable;
		}

	}

	public int EventMyPoint
	{
		get
		{
			return this.m_resp.my_point;
		}

	}
	public int EventMyRank
	{
		get
		{
			return this.m_resp.my_rank;
		}

	}

	public SvTravelPointNextReward EventNextReward
	{
		get
		{
			return this.m_resp.next_reward;
		}

	}

	/// <summary>
	/// レスポンス。
	/// </summary>
	GameGetRaidMapResponse m_resp;
	bool m_open_select_boss_window;

	Dictionary<int, SvItemData[]> m_crews;


	/// <summary>
	/// デッキに関する構造体。
	/// </summary>
	public class Deck
	{
		List<SvShipAllData[]>	list;
		List<SvDeckData>		deck_list;

		/// <summary>
		/// 独自解釈の編成から構築する。
		/// </summary>
		public
		Deck(params SvDeckData[] decks)
		{
			// With no decks, list and deck_list stay null and Exist is false.
			if( decks == null ) return;
			if( decks.Length == 0 ) return;

			// 編成タイプでフィルタを掛ける。
			this.deck_list = new List<SvDeckData>();
			foreach ( var d in decks ) {
				// Only raid decks are kept, and they are then ordered by index.
				if (d.type != GameDef.DECK_TYPE_RAID) continue;

				this.deck_list.Add(d);
			}
			this.deck_list  = ( from d in deck_list orderby d.index select d ).ToList();


			this.list = new List<SvShipAllData[]>(deck_list.Count);
			for( int i = 0; i < deck_list.Count; ++i )
			{
				var d = this.deck_list[i];
				// Sorts the response's own ship array in place by sortie_index.
				System.Array.Sort(d.deck, (a,b)=> a.sortie_index - b.sortie_index );


				var ss = new List<SvShipAllData>( d.deck.Length );
				for( int j = 0; j < d.deck.Length; ++j  )
				{
					var ship_id  = d.deck[j].ship_id;
					// Ships missing from the user's ship table are skipped, so a fleet can be
					// shorter than its deck.
					if (!UserDataManager.Ships.ContainsKey(ship_id)) continue; // 幽霊によるクラッシュ対策。

					ss.Add( UserDataManager.Ships[ship_id] );
				}

				
				this.list.Add(ss.ToArray());
			}
		}
		/// <summary>
		/// 一般構造の編成から構築する。
		/// </summary>
		public
		Deck(params SvShipAllData[][] ships)
		{
			if (ships == null) return;
			if (ships.Length == 0) return;


			this.list = new List<SvShipAllData[]>(ships.Length);
			for (int i = 0; i < ships.Length; ++i)
			{
				if (ships[i] == null) continue; // 幽霊によるクラッシュ対策。

				this.list.Add(ships[i]);
			}
		}
		/// <summary>
		/// 艦隊の情報へのアクセス。
		/// </summary>
		/// <param name="i">艦隊番号</param>
		/// <returns>艦隊</returns>
		public SvShipAllData[] this[int i]
		{
			get
			{
				// For player decks, fleet i is the i-th raid deck when ordered by index.
				return this.list[i];
			}
		}
		/// <summary>
		/// 艦隊情報。
		/// </summary>
		public SvDeckData Original
		{
			get
			{
				// The lowest-index raid deck; at least one raid deck must exist.
				return this.deck_list[0];
			}

		}
		/// <summary>
		/// 配列の要素が一つでも存在するかをチェックする。
		/// </summary>
		public bool Exist
		{
			get
			{
				return (this.list != null) && this.list.Any();
			}
		}
	}

}
