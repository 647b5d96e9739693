/*
 * Keeps a pool of eight notification boards stacked vertically, plus one defeat cut-in per player
 * slot. Init builds them from prefabs. Callers either show text at once (defeats, skill text, any
 * text) or queue status-change and skill requests, which Exec handles each frame once m_start_ok
 * is true. Every display takes a board from FindDefeatText, fills it and calls SortDefeatPosition
 * to restack the boards by timer. Init has to run before any other method, since it allocates
 * every array and list.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIDefeatInfo : BtlUIComponent
{
	private const int DEFEAT_TEXT_MAX = 8;			// 同時表示できるボードの最大数
	private const int DEFEAT_TEXT_Y	  = -80;		// ボードの開始位置
	/// <summary>
	/// With these values, the shown boards sit at y = -80, -100, -120 and so on, down to -220 for
	/// the eighth.
	/// </summary>
	private const int DEFEAT_TEXT_SHIFT_Y = -20;	// ボードのずらす位置

	/// <summary>
	/// A queued status change: it sets passive_type for a passive source, or st_id for a
	/// status-table entry. SetRequestInfo checks passive_type first, then st_id.
	/// </summary>
	public class StatusChangeInfoSet
	{
		public BtlObject	btl_obj;		//	バフデバフ対象
		public PASSIVE_TYPE	passive_type;	//	パッシブによる変化
		public int			st_id;			//	状態による変化
		public float		val;			//	加減算値
		public float		coef;			//	表示係数

		public StatusChangeInfoSet() {}
	}

	public class SkillTextSet
	{
		public BtlObject	btl_obj;		
		public string		skill_name;		

		public SkillTextSet() {}
	}


	// Textに表示していた文章はPrefabを使ってObjectを生成するように変更


	[SerializeField]
	private GameObject		m_defeat_text_prefab;		// 表示ボードのPrefab
	[SerializeField]
	private UIDefeatText[]	m_defeat_text;				// 表示ボードのリスト

	private int[]			m_idx_work; 		// ソート用
	private float[]			m_val_work;			// ソート用

	[SerializeField]
	private GameObject[]	m_defeat_cut_in_prefab;				// カットインボードのPrefab
	[SerializeField]
	private GameObject[]	m_defeat_cut_in_attach_node;		// カットインボードがアタッチされる位置
	private UIDefeatCutIn[] m_defeat_cut_in;					// カットインボードのコンポーネント

	public bool					m_start_ok;
	private	List<StatusChangeInfoSet>	m_req_list;		// バフデバフによる通知リクエスト
	private	List<SkillTextSet>			m_req_skill_texts;		// スキルによる通知リクエスト

	public override void Init()
	{
		// Replaces any serialized array with eight new slots, filled by the loop below.
		m_defeat_text	= new UIDefeatText[DEFEAT_TEXT_MAX];
		m_idx_work		= new int[DEFEAT_TEXT_MAX];
		m_val_work		= new float[DEFEAT_TEXT_MAX];
		// Indexed by the defender's PLAYER_TYPE cast to int. The prefab array must not be longer
		// than PLAYER_MAX, and the attach-node array must be at least as long as the prefab array.
		m_defeat_cut_in = new UIDefeatCutIn[BtlDef.PLAYER_MAX];
		m_start_ok		= false;
		m_req_list		= new List<StatusChangeInfoSet>();

		m_req_skill_texts = new List<SkillTextSet>();

		for(int i = 0; i < m_defeat_text.Length; i++)
		{

			var prefab = SceneManager.Instantiate( m_defeat_text_prefab ) as GameObject;
			m_defeat_text[i] = prefab.GetComponent<UIDefeatText>();

			// After reparenting, the prefab's local position and scale are copied back so every
			// board starts from the prefab layout under this transform.
			m_defeat_text[i].transform.parent	 = transform;

			Vector3 pos							 = m_defeat_text_prefab.transform.localPosition;
			m_defeat_text[i].transform.localPosition = pos;
			m_defeat_text[i].transform.localScale	 = m_defeat_text_prefab.transform.localScale;

			m_defeat_text[i].Init( i );
		}
			
		for(int i = 0; i < m_defeat_cut_in_prefab.Length; i++)
		{
			var prefab = SceneManager.Instantiate( m_defeat_cut_in_prefab[i] ) as GameObject;
			m_defeat_cut_in[i] = prefab.GetComponent<UIDefeatCutIn>();

			m_defeat_cut_in[i].transform.parent	 = m_defeat_cut_in_attach_node[i].transform;

			Vector3 pos							 = m_defeat_cut_in_prefab[i].transform.localPosition;
			m_defeat_cut_in[i].transform.localPosition = pos;
			m_defeat_cut_in[i].transform.localScale	 = m_defeat_cut_in_prefab[i].transform.localScale;

			// Cut-ins start hidden; SetCutIn turns one on.
			m_defeat_cut_in[i].gameObject.SetActive( false );
		}
	}

	void OnDestroy()
	{
	}

	// 空きのボードを探し、ボードIDを返す
	// ボードが空いてなければ、もっとも古いボードのIDを返す
	public int FindDefeatText()
	{
		var	max_timer = float.MaxValue;
		var idx		  = -1;

		for(int i = 0; i < m_defeat_text.Length; i++)
		{
			if( !m_defeat_text[i].m_flag )
			{
				return i;
			}
			else if( m_defeat_text[i].m_timer < max_timer )
			{
				idx		  = i;
				max_timer = m_defeat_text[i].m_timer;
			}
		}

		return idx;
	}

	// キャラを倒す演出
	public void SetDefeatTextChara( BtlObject atk_object, CharaHero def_hero )
	{
		//空きボード検索
		var board_id = FindDefeatText();
		if( board_id != -1 )
		{
			// Null when the attacker is not a CharaHero, in which case only the defender's name is
			// shown.
			var hero	 = atk_object as CharaHero;

			// プレイヤーがやられた演出
			if( def_hero.GetPlayerType() == PLAYER_TYPE.ENEMY )
			{
				if( hero != null )
				{
					var atk_name  = hero.m_name;
					var def_name  = def_hero.m_name;

					m_defeat_text[board_id].SetDefeatTextEnemyChara( atk_name, def_name );

					//ヒーローのボイスを再生する
					if( hero.m_voice_wait_timer <= 0.0f )
					{
						HeroUtil.PlayHeroVoice( hero.m_hero_id, HERO_VOICE_ID.BATTLE_DEFEAT );
						hero.m_voice_wait_timer = 5.0f;
					}
				}
				else
				{
					var def_name  = def_hero.m_name;

					m_defeat_text[board_id].SetDefeatTextEnemyChara( def_name );
				}
			}
			// プレイヤーがやっつける演出
			else
			{
				var def_name  = def_hero.m_name;

				m_defeat_text[board_id].SetDefeatTextMyChara( def_name );
			}

			// キャラ撃破カットイン演出
			m_defeat_cut_in[ (int)def_hero.GetPlayerType() ].SetCutIn( def_hero );

			SortDefeatPosition();
		}
	}

	// 船を倒す演出
	public void SetDefeatTextShip( BtlObject atk_object, Ship ship )
	{
		// 空きボード検索
		var board_id = FindDefeatText();
		if( board_id != -1 )
		{
			var hero = atk_object as CharaHero;

			// プレイヤーがやられた演出
			if( ship.m_my_player.m_ad == AD_TYPE.DEFENSE )
			{
				if( hero != null )
				{
					var ship_name = ship.m_sv_ship_data.ship_name;
					var atk_name  = hero.m_name;

					if( ship.m_cl_ship_data.ship_type == BTL_SHIP_TYPE.MONSTER )
					{
						m_defeat_text[board_id].SetDefeatTextEnemyMonsterChara( ship_name, atk_name );
					}
					else if( ship.m_cl_ship_data.ship_type == BTL_SHIP_TYPE.FORT || ship.m_cl_ship_data.ship_type == BTL_SHIP_TYPE.FORT_SUB )
					{
						m_defeat_text[board_id].SetDefeatTextEnemyFortChara( ship_name, atk_name );
					}
					else
					{
						m_defeat_text[board_id].SetDefeatTextEnemyShipChara( ship_name, atk_name );
					}

					//ヒーローのボイスを再生する
					if( hero.m_voice_wait_timer <= 0.0f )
					{
						HeroUtil.PlayHeroVoice( hero.m_hero_id, HERO_VOICE_ID.BATTLE_DEFEAT );
						hero.m_voice_wait_timer = 5.0f;
					}
				}
				else
				{
					var ship_name = ship.m_sv_ship_data.ship_name;

					m_defeat_text[board_id].SetDefeatTextEnemyShip( ship_name );

					if( ship.m_cl_ship_data.ship_type == BTL_SHIP_TYPE.MONSTER )
					{
						m_defeat_text[board_id].SetDefeatTextEnemyMonster( ship_name );
					}
					else if( ship.m_cl_ship_data.ship_type == BTL_SHIP_TYPE.FORT || ship.m_cl_ship_data.ship_type == BTL_SHIP_TYPE.FORT_SUB )
					{
						m_defeat_text[board_id].SetDefeatTextEnemyFort( ship_name );
					}
					else
					{
						m_defeat_text[board_id].SetDefeatTextEnemyShip( ship_name );
					}
				}
			}
			// プレイヤーがやっつける演出
			else
			{
				var ship_name = ship.m_sv_ship_data.ship_name;

				m_defeat_text[board_id].SetDefeatTextMyShip( ship_name );
			}

			SortDefeatPosition();
		}
	}

	// バフデバフ演出リクエスト
	public void RequestStatusChangeText( BtlObject btl_obj, PASSIVE_TYPE passive_type, float val, float coef = 1.0f )
	{
		StatusChangeInfoSet inf	= new StatusChangeInfoSet();
		inf.btl_obj			= btl_obj;
		inf.passive_type	= passive_type;
		inf.st_id			= 0;
		inf.val				= val;
		inf.coef			= coef;

		m_req_list.Add( inf );
	}

	/// <summary>
	/// Drops the request immediately when st_id has no StatusChangeData. Setting passive_type to
	/// NONE routes it to the status-table path in SetRequestInfo.
	/// </summary>
	public void RequestStatusChangeText( BtlObject btl_obj, int st_id, float val, float coef = 1.0f )
	{
		var data = DataTableManager.GetData<StatusChangeData>( st_id );
		if( data == null )
		{
			return;
		}

		StatusChangeInfoSet inf	= new StatusChangeInfoSet();
		inf.btl_obj			= btl_obj;
		inf.passive_type	= PASSIVE_TYPE.NONE;
		inf.st_id			= st_id;
		inf.val				= val;
		inf.coef			= coef;

		m_req_list.Add( inf );
	}

	public void RequestSkillText( BtlObject btl_obj, string skill_name )
	{
		SkillTextSet inf	= new SkillTextSet();
		inf.btl_obj			= btl_obj;
		inf.skill_name		= skill_name;

		m_req_skill_texts.Add( inf );
	}

	/// <summary>
	/// Removes only the first queued skill request for this object.
	/// </summary>
	public void RemoveSkillText( BtlObject btl_obj )
	{
		for( var i = 0; i < m_req_skill_texts.Count; ++i )
		{
			var inf = m_req_skill_texts[i];
			if( inf.btl_obj == btl_obj )
			{
				m_req_skill_texts.Remove( inf );
				break;
			}
		}
	}

	// バフデバフによる変化演出
	private void SetStatusChangeText( BtlObject btl_obj, PASSIVE_TYPE passive_type, float val , float coef )
	{
		// 表示条件を満たしていない場合は抜ける
		if( !UIDefeatText.IsDrawStatusChangeText( btl_obj, passive_type, val ) )
		{
			return;
		}

		// 空きボードを探す
		var board_id = FindDefeatText();
		if( board_id != -1 )
		{
			var obj_name  = BtlFunc.GetName( btl_obj );
			var player	  = btl_obj.GetPlayerType();

			m_defeat_text[board_id].SetStatusChangeText( player, obj_name, passive_type, val, coef );

			SortDefeatPosition();
		}
	}

	// バフデバフによる変化演出
	private void SetStatusChangeText( BtlObject btl_obj, int st_id, float coef )
	{
		var data = DataTableManager.GetData<StatusChangeData>( st_id );
		if( data == null )
		{
			return;
		}

		// 状態の表示では条件を満たしていない場合は抜ける
		var val = data.val + btl_obj.CalcStConditionValue( data ); 
		if( !UIDefeatText.IsDrawStatusChangeText( btl_obj, data.st_type, val ) )
		{
			return;
		}

		// 空きボードを探す
		var board_id = FindDefeatText();
		if( board_id != -1 )
		{
			var obj_name  = BtlFunc.GetName( btl_obj );
			var player	  = btl_obj.GetPlayerType();

			m_defeat_text[board_id].SetStatusChangeText( player, obj_name, data.st_type, val, coef );

			SortDefeatPosition();
		}
	}

	// 実行
	override public void Exec()
	{
		// Nothing runs, not even the queues, until outside code sets the public m_start_ok to
		// true.
		if( !m_start_ok )
		{
			return;
		}

		//	リクエスト処理
		RequestSet();
		
		//	UI処理
		for(int i = 0; i < m_defeat_text.Length; i++)
		{
			if( m_defeat_text[i].m_flag )
			{
				m_defeat_text[i].Exec();
			}
		}
	}

	//ボードをY座標順でソートして表示し直す
	public void SortDefeatPosition()
	{
		// ソート用にIndexと表示タイマーを詰める
		for(int i = 0; i < m_defeat_text.Length; i++)
		{
			m_idx_work[i] = i;
			m_val_work[i] = m_defeat_text[i].m_timer;
		}

		// 必要情報をソートして表示位置順を決める
		System.Array.Sort( m_val_work, m_idx_work );

		// 表示位置を再設定
		int pos = 0;
		for(int i = 0; i < m_defeat_text.Length; i++)
		{
			int board_id = m_idx_work[i];

			if( m_defeat_text[board_id].m_flag )
			{
				// The x and z values come from the prefab; only y changes.
				var local_pos = m_defeat_text_prefab.transform.localPosition;
				local_pos.y	= DEFEAT_TEXT_Y + pos * DEFEAT_TEXT_SHIFT_Y;

				m_defeat_text[board_id].transform.localPosition = local_pos;

				pos++;
			}
		}
	}

	/// <summary>
	/// Passes queued status requests to SetRequestInfo and skill requests to SetPassiveSkillText,
	/// removing each processed entry from its list.
	/// </summary>
	private void RequestSet()
	{
		//	バフデバフ
		for( int i = 0; i < m_req_list.Count; ++i )
		{
			SetRequestInfo( m_req_list[i] );
			m_req_list.Remove( m_req_list[i] );
		}

		//	スキル
		for( int i = 0; i < m_req_skill_texts.Count; ++i )
		{
			SkillTextSet inf = m_req_skill_texts[i];

			SetPassiveSkillText( inf.btl_obj.m_pl_idx, inf.btl_obj.m_name, inf.skill_name );

			m_req_skill_texts.Remove( inf );
		}
	}

	// バフデバフのリクエスト
	private void SetRequestInfo( StatusChangeInfoSet set )
	{
		//	パッシブバフデバフ
		if( set.passive_type != PASSIVE_TYPE.NONE )
		{
			if( set.btl_obj.IsLive() )
			{
				SetStatusChangeText( set.btl_obj, set.passive_type, set.val, set.coef );
			}
		}
		//	状態バフデバフ
		else if( set.st_id != 0 )
		{
			if( set.btl_obj.IsLive() )
			{
				SetStatusChangeText( set.btl_obj, set.st_id, set.coef );
			}
		}
	}

	// スキルテキスト
	public void SetPassiveSkillText( int pl_idx, string chara_name, string skill_name )
	{
		var board_id = FindDefeatText();
		if( board_id != -1 )
		{
			m_defeat_text[board_id].SetPassiveSkillText( pl_idx, chara_name, skill_name );

			SortDefeatPosition();
		}
	}

	/// <summary>
	/// Shows any given text on a board, using the same slot choice and restack as the other
	/// displays.
	/// </summary>
	public void SetAnyText( string text )
	{
		var board_id = FindDefeatText();
		if( board_id != -1 )
		{
			m_defeat_text[board_id].SetAnyText( text );

			SortDefeatPosition();
		}
	}
}
