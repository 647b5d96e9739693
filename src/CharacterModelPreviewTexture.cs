/*
 * Builds a rotatable 3D preview of a hero, with optional crew members and a rank or rarity effect,
 * on top of ModelPreviewTexture. CreateHero clears the previous preview and starts the
 * LoadCharacterModel coroutine. That coroutine gathers every asset path and loads each one in
 * turn, then CreateHeroModel assembles the models under a temporary "temp" object, passes it to
 * the base Create and destroys it. Once created, the hero and crew are found again by name under
 * m_preview_model. Clicks start random motions that m_proc follows frame by frame, and drags turn
 * the hero. m_asset_list is shared by the loading and unloading paths.
 */
using UnityEngine;
using System.Collections;

public class CharacterModelPreviewTexture : ModelPreviewTexture
{
	/// <summary>
	/// Keys into the EffectPlayData table. LoadCharacterModel and LoadEffect each pick one of them
	/// per preview.
	/// </summary>
	const int EFFECT_PLAY_UNIT_RARITY_STAR = 277;
	const int EFFECT_PLAY_UNIT_JOB_LEVEL_1 = 400;
	const int EFFECT_PLAY_UNIT_JOB_LEVEL_2 = 401;
	const int EFFECT_PLAY_UNIT_JOB_LEVEL_3 = 397;

	CModelBase m_model_base;
	/// <summary>
	/// The paths loaded for the current preview. UnloadFiles unloads exactly this list, so it must
	/// match what LoadCharacterModel loaded.
	/// </summary>
	System.Collections.Generic.List<string> m_asset_list;
	/// <summary>
	/// The parent everything is assembled under before the base Create. DestroyTempModel removes it
	/// right after.
	/// </summary>
	GameObject m_temp_obj;
	/// <summary>
	/// Stays null until PlayAnim finds it by m_hero_mdl_name under m_preview_model, and is cached
	/// from then on.
	/// </summary>
	GameObject m_hero_mdl;									// キャラクター
	string m_hero_mdl_name;									// キャラクター
	/// <summary>
	/// Its entries start null and are filled lazily by name in PlayCrewAnim.
	/// </summary>
	GameObject[] m_crew_mdls;								// 艇員
	string[] m_crew_mdl_names;								// 艇員
	/// <summary>
	/// Holds only the non-NONE motions of the unit type, in table order. Index 0 is the motion
	/// played at creation.
	/// </summary>
	System.Collections.Generic.List<BtlMotionData> m_motion_list;

	/// <summary>
	/// Update runs its Func every frame. PlayAnim sets it to WaitAnimEnd, and it is cleared once
	/// the follow-up motion starts.
	/// </summary>
	Procedure m_proc = new Procedure();						// 特殊動作用
	
	int 	m_hero_id;
	int 	m_job_level;
	/// <summary>
	/// The spacing unit PosX and PosZ use to lay out crew members in rows.
	/// </summary>
	float 	m_crew_length = 3.0f;
	Vector3 m_init_crew_pos = new Vector3( 3.5f , 0.0f , -15.0f );

	BtlMotionData 	 m_now_motion_data;
	CharaMaterialSwitcher m_mat_switcher;
	/// <summary>
	/// Only the voiced CreateHero overload sets this to true, and PlayHeroVoice stays silent while
	/// it is false.
	/// </summary>
	bool m_is_voice = false;

	/// <summary>
	/// CreateHero resets alpha to 0, so this reads true right after a new preview is requested.
	/// </summary>
	public	bool	IsFading{ get{ return alpha < 1.0f; } }

	void Update()
	{
		// The base update runs first, then any pending motion callback runs once per frame.
		base.Update();

		m_proc.Execute();
	}

	public void CreateHero( int hero_id , int job_level , SvUserCrewData[] crews , int rarity , bool start_voice = true )
	{
		alpha = 0.0f;

		m_hero_id  = hero_id;
		m_job_level  = job_level;
		// Voice is enabled here. The existing camera, model and assets are torn down before the
		// new load starts.
		m_is_voice = true;
		
		// 既存のカメラの削除
		if( m_preview_camera != null )
		{
			GameObject.Destroy( m_preview_camera.gameObject );
		}

		// 既存のモデルの削除
		if( m_preview_model != null )
		{
			GameObject.Destroy( m_preview_model );
		}

		// 既存のアセットの削除
		UnloadFiles();

		// The model appears only once the coroutine has loaded every asset, which takes several
		// frames.
		StartCoroutine( LoadCharacterModel( hero_id , job_level , crews , rarity , start_voice ) );
	}

	/// <summary>
	/// MyPageで使用する用
	/// </summary>
	/// <param name="hero_id"></param>
	/// <param name="job_level"></param>
	public void CreateHero( int hero_id , int job_level )
	{
		alpha = 0.0f;

		m_hero_id  = hero_id;
		m_job_level  = job_level;
		m_is_voice = false;

		// 既存のカメラの削除
		if( m_preview_camera != null )
		{
			GameObject.Destroy( m_preview_camera.gameObject );
		}

		// 既存のモデルの削除
		if( m_preview_model != null )
		{
			GameObject.Destroy( m_preview_model );
		}

		// 既存のアセットの削除
		UnloadFiles();
		
		// No crew is placed, and rarity is -1. Even though start_voice defaults to true here,
		// nothing is voiced, because m_is_voice was set to false.
		StartCoroutine( LoadCharacterModel( hero_id , job_level , null , -1 ) );
	}

	/// <summary>
	/// Collects hero, crew and effect asset paths, waits for each to load, then builds the model.
	/// </summary>
	IEnumerator LoadCharacterModel( int hero_id , int job_level , SvUserCrewData[] crews , int rarity , bool start_voice = true )
	{
		// アセットリストを取得する
		m_asset_list = AssetList( hero_id , job_level );

		// 艇員リストを取得する
		if( crews != null )
		{
			foreach( var c in crews )
			{
				m_asset_list.AddRange( CrewMdlPath( c.crew_id ) );
			}
		}

		// Uses the same branch order as LoadEffect, so the particle prefab that LoadEffect loads
		// is among the loaded paths. Job state is checked before rarity: for example, job_level 1
		// with high rarity gets the job-level-1 effect, not the star effect.
		if( HeroUtil.IsJobChanged( job_level ) )
		{
			var play_data	= DataTableManager.GetData<EffectPlayData>( EFFECT_PLAY_UNIT_JOB_LEVEL_3 );
			var eff_data	= DataTableManager.GetData<EffectData>( play_data.eff_id );
			string ptc_name	= BtlDef.PTC_PATH + eff_data.ptc_id + ".prefab";
			m_asset_list.Add( ptc_name );
		}
		else if( job_level == 2 )
		{
			var play_data	= DataTableManager.GetData<EffectPlayData>( EFFECT_PLAY_UNIT_JOB_LEVEL_2 );
			var eff_data	= DataTableManager.GetData<EffectData>( play_data.eff_id );
			string ptc_name	= BtlDef.PTC_PATH + eff_data.ptc_id + ".prefab";
			m_asset_list.Add( ptc_name );
		}
		else if( job_level == 1 )
		{
			var play_data = DataTableManager.GetData<EffectPlayData>( EFFECT_PLAY_UNIT_JOB_LEVEL_1 );
			var eff_data = DataTableManager.GetData<EffectData>( play_data.eff_id );
			string ptc_name = BtlDef.PTC_PATH + eff_data.ptc_id + ".prefab";
			m_asset_list.Add( ptc_name );
		}
		else if( HeroUtil.IsHighRarity( rarity ) )
		{
			var play_data = DataTableManager.GetData<EffectPlayData>( EFFECT_PLAY_UNIT_RARITY_STAR );
			var eff_data = DataTableManager.GetData<EffectData>( play_data.eff_id );
			string ptc_name = BtlDef.PTC_PATH + eff_data.ptc_id + ".prefab";
			m_asset_list.Add( ptc_name );
		}

		// アセットを読み込む
		foreach( string path in m_asset_list )
		{
			System.Collections.Generic.IEnumerator<GameObject> itr2;
			itr2 = AssetBundleManager.LoadAsset<GameObject>( path , true );
			// Each asset is drained to completion before the next starts, waiting one frame per
			// MoveNext step.
			while( itr2.MoveNext() ){ yield return null; }
		}

		// 仮のオブジェクトを作る
		m_temp_obj = new GameObject( "temp" );

		// キャラクターのモデルを作る
		CreateHeroModel( hero_id , job_level , crews , rarity , start_voice );
	}

	/// <summary>
	/// Lists, in order, the hero model, its motion set, any weapon not marked "none" and all
	/// material maps. LoadWeapon later builds the same weapon paths.
	/// </summary>
	System.Collections.Generic.List<string> AssetList( int hero_id , int job_level )
	{
		System.Collections.Generic.List<string> filenames = new System.Collections.Generic.List<string>();
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[ hero_id ];
		
		// キャラアセットパス
		filenames.Add( HeroMdlPath( hero_id ) );

		// ユニットタイプデータ
		ClUnitTypeData unit_type_data = DataTableManager.GetData<ClUnitTypeData>( hero_data.unit_type );
		
		// モーションアセット
		filenames.Add( CharaHero.GetMotionSetPath( unit_type_data ) );
		
		// 武器アセット
		if( hero_data.right_weapon != "none" )
		{
			filenames.Add( CharaHero.GetBukiMdlPath( hero_data , BUKI_TYPE.RIGHT , job_level ) );
		}
		if( hero_data.left_weapon != "none" )
		{
			filenames.Add( CharaHero.GetBukiMdlPath( hero_data , BUKI_TYPE.LEFT , job_level ) );
		}
		
		// いらない分を取り除く
		filenames.TrimExcess();
		
		// マテリアルマップアセットパス
		filenames.AddRange( CharaMaterialSwitcher.GetMaterialPathAll( hero_data ) );
		
		return filenames;
	}

	/// <summary>
	/// Builds CHARA_MDL_PATH + model_name + ".prefab". CreateHeroModel loads through this too, so
	/// the loaded path and the instantiated path always match.
	/// </summary>
	string HeroMdlPath( int hero_id )
	{
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[ hero_id ];
		string hero_mdl_name = hero_data.model_name;
		string path = BtlDef.CHARA_MDL_PATH + hero_mdl_name + ".prefab";
		return path;
	}

	/// <summary>
	/// Model variant 0, its motion set and its materials. CreateCrewModel also uses variant 0.
	/// </summary>
	System.Collections.Generic.List<string> CrewMdlPath( int crew_id )
	{
		System.Collections.Generic.List<string> filenames = new System.Collections.Generic.List<string>();
		
		ClCrewData cl_data = DataTableManager.GetData<ClCrewData>( crew_id );
		filenames.Add( CharaCrew.GetMdlPath( cl_data , 0 ) );
		
		SvCrewData crew_data = BaseDataManager.GetBaseData().crewList[ crew_id ];
		ClUnitTypeData unit_type_data = DataTableManager.GetData<ClUnitTypeData>( crew_data.unit_type_id );
		filenames.Add( CharaHero.GetMotionSetPath( unit_type_data ) );
		filenames.AddRange( CharaMaterialSwitcher.GetMaterialPathAll( cl_data ) );

		return filenames;
	}

	/// <summary>
	/// Everything must be attached to m_temp_obj before the base Create. Animation and crew
	/// playback come after it, because they look objects up under m_preview_model.
	/// </summary>
	void CreateHeroModel( int hero_id , int job_level , SvUserCrewData[] crews , int rarity , bool start_voice = true )
	{
		SvHeroData			hero_data		= BaseDataManager.GetBaseData().heroList[ hero_id ];
		ClUnitTypeData		unit_type_data	= DataTableManager.GetData<ClUnitTypeData>( hero_data.unit_type );
		string				mdl_path		= HeroMdlPath( hero_id );

		// キャラクターモデルをロードする
		m_model_base = new CModelBase();
		m_model_base.Load( mdl_path , null );
		m_model_base.m_mdl.transform.parent = m_temp_obj.transform;
		m_model_base.m_mdl.transform.localPosition = Vector3.zero;
		// The hero sits at the temp object's origin, scaled uniformly by hero_data.scale.
		m_model_base.m_mdl.transform.localScale = Vector3.one * hero_data.scale;
		// The name is recorded so that PlayAnim can find the created copy later.
		m_hero_mdl_name = m_model_base.m_mdl.name;

		// 艇員のモデルを読み込む
		CreateCrewModel( crews );

		// マテリアルスイッチャーを追加する
		m_mat_switcher = m_model_base.m_mdl.AddComponent<CharaMaterialSwitcher>();
		m_mat_switcher.Load( hero_data , HeroUtil.IsAwoken( hero_id ) );
		m_mat_switcher.SetMaterial( m_model_base.m_mdl.transform , true );

		// 武器をとりつける
		LoadWeapon( hero_data , unit_type_data , job_level );

		CharaHero.SetMotionSet( unit_type_data , m_model_base.m_mdl );

		// This needs m_model_base's node transforms, so it must follow Load.
		LoadEffect( rarity , job_level );

		// コライダーを付ける
		AddCollider();
		
		// プレビューキャラクターの生成
		Create( m_temp_obj , new Vector3( -5.0f , 180.0f , 0.0f ) , m_model_pos , 0.0f , -180.0f , 180.0f , m_camera_size );

		// 仮オブジェクトの削除
		DestroyTempModel();

		// モーションクリップを設定する
		SetAnimClipList( unit_type_data );
		
		// アニメーション
		PlayAnim( 0 , start_voice );
		
		// 艇員のアニメーション
		PlayCrewAnim();

		// 背景用プレーンを生成する
		CreateBackBoard();
	}

	/// <summary>
	/// PreView上に艇員を生成する
	/// </summary>
	/// <param name="crews"></param>
	void CreateCrewModel( SvUserCrewData[] crews )
	{
		// When crews is null, both arrays stay null and PlayCrewAnim skips the crew entirely.
		m_crew_mdl_names	= null;
		m_crew_mdls			= null;
		if( crews != null )
		{
			m_crew_mdl_names	= new string[crews.Length];
			m_crew_mdls			= new GameObject[crews.Length];

			for( int i = 0 ; i < crews.Length ; i++ )
			{
				ClCrewData crew_data = DataTableManager.GetData<ClCrewData>( crews[ i ].crew_id );
				string mdl_path = CharaCrew.GetMdlPath( crew_data , 0 );

				// 艇員モデルロード
				CModelBase model_base = new CModelBase();
				model_base.Load( mdl_path , m_temp_obj.transform );

				// ヒエラルキーの一番上のゲームオブジェクト位置をいとうさせる
				model_base.m_mdl.transform.localPosition	= new Vector3( PosX(i) , 0.0f , PosZ(i) );
				model_base.m_mdl.transform.localScale		= CrewScale( i );
				// The index suffix keeps names unique, so two identical crew models can still be
				// told apart by Find.
				model_base.m_mdl.name						= model_base.m_mdl.name + "_" + i.ToString();

				// マテリアルスイッチャ追加
				m_mat_switcher = model_base.m_mdl.AddComponent<CharaMaterialSwitcher>();
				m_mat_switcher.Load( crew_data );
				m_mat_switcher.SetMaterial( model_base.m_mdl.transform , true );
				
				// モーションをロードする
				SvCrewData svc = BaseDataManager.GetBaseData().crewList[ crews[ i ].crew_id ];
				ClUnitTypeData unit_typ = DataTableManager.GetData<ClUnitTypeData>( svc.unit_type_id );
				// A crew member with no unit type data is left without a motion set.
				if( unit_typ != null )
				{
					CharaHero.SetMotionSet( unit_typ , model_base.m_mdl );
				}

				m_crew_mdl_names[i] = model_base.m_mdl.name;
			}
		}
	}

	/// <summary>
	/// Each member steps back by m_crew_length, and each row of four adds ten more steps. With z
	/// -15 and length 3, i=3 gives -15 - 0 - 9 = -24, and i=4 gives -15 - 30 - 12 = -57.
	/// </summary>
	float PosZ( int i )
	{
		float base_z = m_init_crew_pos.z;
		return base_z - Stage(i) * m_crew_length * 10.0f - i * m_crew_length;
	}

	/// <summary>
	/// Even indices go right and odd ones go left, and indices 2 and 3 of each row go one step
	/// wider. For example, i=0 gives 3.5, i=3 gives -6.5, and i=4 (row 1) gives 3.5 + 1.5 = 5.
	/// </summary>
	float PosX( int i )
	{
		float base_x = m_init_crew_pos.x;
		int sign = ( i % 2 == 1 ? -1 : 1 );						// 奇数を左に、偶数を右に
		int crew_num_y = i % 4 / 2;								// y軸にいるクルー数 0 or 1
		return sign * ( base_x + crew_num_y * m_crew_length + Stage(i) * m_crew_length / 2.0f );
	}

	/// <summary>
	/// The row index for groups of four: i 0-3 gives 0, and i 4-7 gives 1.
	/// </summary>
	int Stage( int i )
	{
		int stage_step_count = 4;
		int stage = i / stage_step_count;						// 段数
		return stage;
	}

	/// <summary>
	/// Shrinks by 0.1 per row. Row 0 gives 0.5, row 1 gives 0.4, and row 5 (i 20-23) gives 0.
	/// </summary>
	Vector3 CrewScale( int i )
	{
		Vector3 scale = Vector3.one * 0.5f;
		return scale - ( Vector3.one * 0.1f * Stage( i ) );
	}

	/// <summary>
	/// 背景の平面を追加する
	/// </summary>
	void CreateBackBoard()
	{
		GameObject backborad_prefab	= ResourceLoader.Load( "Assets/Resources/Prefabs/Interfaces/Common/preview_background_plane.prefab" ) as GameObject;
		GameObject backbord_obj		= GameObject.Instantiate( backborad_prefab );
		backbord_obj.transform.parent = m_model_root.transform;
		// Placed under m_model_root, 100 units along its local forward axis.
		backbord_obj.transform.localPosition = Vector3.forward * 100.0f;
	}

	/// <summary>
	/// 艇員のモーションを再生する
	/// </summary>
	void PlayCrewAnim()
	{
		// Every crew member plays the motion with id 0 at normal speed.
		BtlMotionData motion_data = DataTableManager.GetData<BtlMotionData>( 0 );

		// アニメーション
		if( m_crew_mdl_names != null )
		{
			for( int i = 0 ; i < m_crew_mdl_names.Length ; i++ )
			{
				if( m_crew_mdls[i] == null )
				{
					// Found by its suffixed name from CreateCrewModel.
					m_crew_mdls[i] = m_preview_model.transform.Find( m_crew_mdl_names[i] ).gameObject;
				}
				Animation crew_animation = m_crew_mdls[i].GetComponent<Animation>();
				crew_animation.Play( motion_data.name );
				crew_animation[ motion_data.name ].speed = 1.0f;
			}
		}
	}

	/// <summary>
	/// The right weapon attaches to node 2 and the left to node 3. Each local transform is reset so
	/// the weapon sits exactly on its node.
	/// </summary>
	void LoadWeapon( SvHeroData hero_data , ClUnitTypeData unit_type_data , int job_level )
	{
		GameObject[] mdls = new GameObject[ 2 ];

		// 右手の武器
		if( hero_data.right_weapon != "none" )
		{
			string path = CharaHero.GetBukiMdlPath( hero_data , BUKI_TYPE.RIGHT , job_level );
			GameObject prefab = ResourceLoader.Load( path ) as GameObject;
			mdls[ 0 ] = SceneManager.Instantiate( prefab ) as GameObject;
			mdls[ 0 ].transform.parent			= m_model_base.m_node_trans[ 2 ];
			mdls[ 0 ].transform.localPosition	= Vector3.zero;
			mdls[ 0 ].transform.localScale		= Vector3.one;
			mdls[ 0 ].transform.localRotation	= Quaternion.identity;
		}
		
		// 左手の武器
		if( hero_data.left_weapon != "none" )
		{
			string path = CharaHero.GetBukiMdlPath( hero_data , BUKI_TYPE.LEFT , job_level );
			GameObject prefab = ResourceLoader.Load( path ) as GameObject;
			mdls[ 1 ] = SceneManager.Instantiate( prefab ) as GameObject;
			mdls[ 1 ].transform.parent			= m_model_base.m_node_trans[ 3 ];
			mdls[ 1 ].transform.localPosition	= Vector3.zero;
			mdls[ 1 ].transform.localScale		= Vector3.one;
			mdls[ 1 ].transform.localRotation	= Quaternion.identity;
		}
	}

	/// <summary>
	/// Picks at most one effect with the same precedence as LoadCharacterModel, and adds nothing if
	/// no branch matches.
	/// </summary>
	void LoadEffect( int rarity , int job_level )
	{
		EffectPlayData play_data = null;

		// 進化段階で出し分け
		if( HeroUtil.IsJobChanged( job_level ) )
		{
			play_data = DataTableManager.GetData<EffectPlayData>( EFFECT_PLAY_UNIT_JOB_LEVEL_3 );
		}
		else if( job_level == 2 )
		{
			play_data = DataTableManager.GetData<EffectPlayData>( EFFECT_PLAY_UNIT_JOB_LEVEL_2 );
		}
		else if( job_level == 1 )
		{
			play_data = DataTableManager.GetData<EffectPlayData>( EFFECT_PLAY_UNIT_JOB_LEVEL_1 );
		}
		// 艇主人レア度で出し分け
		else if( HeroUtil.IsHighRarity( rarity ) )
		{
			play_data = DataTableManager.GetData<EffectPlayData>( EFFECT_PLAY_UNIT_RARITY_STAR );
		}

		if( play_data != null )
		{
			EffectData			eff_data	= DataTableManager.GetData<EffectData>( play_data.eff_id );
			string				path		= BtlDef.PTC_PATH + eff_data.ptc_id + ".prefab";
			GameObject			prefab		= ResourceLoader.Load( path ) as GameObject;

			// If the prefab is missing, the effect is skipped without any error.
			if( prefab != null )
			{
				GameObject			effect		= GameObject.Instantiate( prefab );
				effect.transform.parent			= m_model_base.GetNodeTransform( play_data.eff_node );
				effect.transform.localPosition	= new Vector3( play_data.off_x , play_data.off_y , play_data.off_z );
				effect.transform.localScale		= new Vector3( play_data.sx , play_data.sy , play_data.sz );
				// The table scale is multiplied again, so for example sx 1 becomes 1.6.
				effect.transform.localScale		*= 1.6f;		// プレビューだから大きめに
			}
		}
	}

	/// <summary>
	/// Puts a box on the temp object, sized from the first skinned mesh's height. Width and depth
	/// are half that height, and the center is raised so the box starts at the origin. For example,
	/// height 2 gives size (1,2,1) and center (0,1,0).
	/// </summary>
	void AddCollider()
	{
		if( m_model_base != null )
		{
			SkinnedMeshRenderer render = m_model_base.m_mdl.GetComponentInChildren<SkinnedMeshRenderer>();
			BoxCollider collider = m_temp_obj.AddComponent<BoxCollider>();
			float height = render.bounds.size.y;
			collider.size = new Vector3( height * 0.5f , height , height * 0.5f );
			collider.center = Vector3.up * collider.size.y * 0.5f;
		}
	}

	/// <summary>
	/// Skipping NONE compacts the list, so m_motion_list indices do not match motion_list slots.
	/// </summary>
	void SetAnimClipList( ClUnitTypeData unit_type_data )
	{
		// モーションを追加する
		m_motion_list = new System.Collections.Generic.List<BtlMotionData>();
		for( int i = 0 , length = unit_type_data.motion_list.Length ; i < length ; i++ )
		{
			if( unit_type_data.motion_list[ i ] != BTL_MOTION.NONE )
			{
				BtlMotionData motion_data = DataTableManager.GetData<BtlMotionData>( (int)unit_type_data.motion_list[ i ] );
				m_motion_list.Add( motion_data );
			}
		}
	}

	void DestroyTempModel()
	{
		if( m_temp_obj != null )
		{
			GameObject.Destroy( m_temp_obj );
		}
	}
	
	public void Destroy()
	{
		// Only the base OnDestroy runs here. This class's override, which clears m_proc and
		// unloads m_asset_list, is not run by this call.
		base.OnDestroy();
	}

	void PlayRandomMotion()
	{
		// Clears any pending WaitAnimEnd first. The integer Random.Range excludes its upper bound,
		// so any index in the list can be drawn.
		m_proc.Func = null;
		int rand = Random.Range( 0 , m_motion_list.Count );
		PlayAnim( rand );
	}

	void PlayAnim( int count , bool is_voice = true )
	{
		// Recorded before the model lookup, so WaitAnimEnd follows this motion's next_motion_id.
		m_now_motion_data = m_motion_list[ count ];

		// キャラモデルのアニメ－ションを探す
		if( m_hero_mdl == null )
		{
			Transform t = m_preview_model.transform.Find( m_hero_mdl_name );
			if( t != null )
			{
				m_hero_mdl = t.gameObject;
			}
			else
			{
				// If the model is not found, nothing plays and WaitAnimEnd is not scheduled.
				return;
			}
		}

		m_hero_mdl.GetComponent<Animation>().Play( m_motion_list[ count ].name );

		// 音声を流す
		if( is_voice ){ PlayHeroVoice( m_motion_list[ count ].voice_id ); }
		
		// バトル中はupdateで待っているが、プレビュー中は特殊関数に移る
		m_proc.Func = WaitAnimEnd;
	}

	/// <summary>
	/// Waits until the Animation stops, then plays the current motion's next motion once and clears
	/// itself. The chain goes only one step.
	/// </summary>
	void WaitAnimEnd()
	{
		// モーションが終了したら次の動作を行う
		if( m_hero_mdl == null )
		{
			m_proc.Func = null;
			return;
		}
		
		if( m_hero_mdl.GetComponent<Animation>().isPlaying )
		{
			// タウントを連打させないために return しただけ
			return;
		}
		
		BtlMotionData mtn_data = DataTableManager.GetData<BtlMotionData>( (int)m_now_motion_data.next_motion_id );

		m_hero_mdl.GetComponent<Animation>().Play( mtn_data.name );
		m_proc.Func = null;
	}

	void PlayHeroVoice( HERO_VOICE_ID voice_id )
	{
		// 音声を流さない
		if( ! m_is_voice ){ return; }
		
		// ボイスがない
		if( voice_id == HERO_VOICE_ID.NONE ){ return; }

		// ゲストだと再生しない
		if( m_hero_id == 0 ){ return; }
		
		// 対象ステータスを特定
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[ m_hero_id ];
		// Every missing link below (no hero data, no character, voice set -1, no matching voice)
		// returns quietly.
		if( hero_data == null ){ return; }

		// キャラクターデータを取得
		CharacterData character_data = DataTableManager.GetData<CharacterData>( hero_data.chara_id );
		if( character_data == null ){ return; }
		
		// 所属ボイスが存在しない
		if( character_data.id_voice_set == -1 ){ return; }
		
		// idに該当したボイスを取得する
		VoiceData voice = DataTableManager.GetData<VoiceData>( character_data.id_voice_set , (int)voice_id );
		if( voice == null ){ return; }

		// 設定されているボイスを再生する
		SeManager.StopSE();
		// Any playing sound effect is stopped before the voice starts.
		HeroUtil.PlayCharacterVoice( character_data , voice_id );
	}

	protected override void OnClick()
	{
		PlayRandomMotion();
	}
	
	protected override void OnDrag( Vector2 delta )
	{
		// Drag width maps to the full angle range. For example, with a range of -180 to 180 on a
		// 1000-pixel screen, delta.x 100 gives 36 degrees, so m_angle 0 becomes -36. The value is
		// wrapped, then clamped.
		float dist_angle_y = delta.x * ( m_angle_y_max - m_angle_y_min ) / Screen.width;
		float new_angle_y = m_angle - dist_angle_y;
		if( new_angle_y < -180.0f )
		{
			new_angle_y += 360.0f;
		}
		else if( new_angle_y > 180.0f )
		{
			new_angle_y -= 360.0f;
		}
		new_angle_y = Mathf.Clamp( new_angle_y , m_angle_y_min , m_angle_y_max );

		if( m_hero_mdl != null )
		{
			// Rotates by the difference only, so the model's rotation keeps tracking m_angle.
			m_hero_mdl.transform.Rotate( 0f , ( new_angle_y - m_angle ) , 0f );
		}
		
		m_angle = new_angle_y;
	}

	protected override void OnDestroy()
	{
		// Cleared first so that no further WaitAnimEnd runs during teardown.
		m_proc.Func = null;

		UnloadFiles();

		base.OnDestroy();
	}

	/// <summary>
	/// The list is kept afterwards and is replaced by the next LoadCharacterModel.
	/// </summary>
	void UnloadFiles()
	{
		if( m_asset_list != null )
		{
			foreach( string path in m_asset_list )
			{
				AssetBundleData.Unload( path , true );
			}
		}
	}
}
