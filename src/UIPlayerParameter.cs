/*
 * Shows the player's name, level, leader portrait, stamina, gold, food, gems, leagues, pileage
 * points and honor in an overlay that stays in the hierarchy. Open activates the object and runs
 * Setup, which fills each section from UserDataManager. After that, Update polls the player data
 * every frame and calls a section's setter only when a cached field such as m_level, m_stamina or
 * m_gold differs; each setter writes the new value back into its cache. Leader portraits load
 * through an enumerator that Update steps each frame, and the portrait fades in when the load
 * finishes. SetActivePlayerParameter and SetActive switch the overlay by scene name or by flag,
 * and Close hides it and releases the portrait bundle.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// プレイヤーパラメータ
/// クエスト画面などで使います
/// エフェクトを出すのでヒエラルキー上に常にオブジェクトがある状態にしておきます
/// </summary>
public class UIPlayerParameter : SingletonBase<UIPlayerParameter>
{
	//---------------------------------------------------------------
	#region SerializeField(インスペクタ設定値)

	[SerializeField]
	private GameObject m_prof_root;
	[SerializeField]
	private UILabel m_pl_name;
	[SerializeField]
	private UILabel m_level_value;
	[SerializeField]
	private UISprite m_exp_gauge;
	[SerializeField]
	private UITexture m_leader_tex;
	[SerializeField]
	private UISprite m_leader_type_icon;
	[SerializeField]
	private UILabel m_leader_job_level;
	[SerializeField]
	private LeaderSetButton m_leader_button;
	
	[SerializeField]
	private GameObject m_stamina_obj;
	[SerializeField]
	private UISprite m_stamina_gauge;
	[SerializeField]
	private UILabel m_stamina_max;
	[SerializeField]
	private UILabel m_stamina_now;
	[SerializeField]
	private UIButton m_stamina_button;

	[SerializeField]
	private GameObject m_stamina_sub_obj;
	[SerializeField]
	private UILabel m_stamina_remain;

	[SerializeField]
	private GameObject m_gold_obj;
	[SerializeField]
	private UISprite m_gold_gauge;
	[SerializeField]
	private UILabel m_gold_max;
	[SerializeField]
	private UILabel m_gold_now;
	[SerializeField]
	private UIEventListener m_gold_button;
	[SerializeField]
	private Transform m_gold_eff_pos;

	[SerializeField]
	private GameObject m_food_obj;
	[SerializeField]
	private UISprite m_food_gauge;
	[SerializeField]
	private UILabel m_food_max;
	[SerializeField]
	private UILabel m_food_now;
	[SerializeField]
	private UIEventListener m_food_button;
	[SerializeField]
	private Transform m_food_eff_pos;

	[SerializeField]
	private GameObject m_gem_obj;
	[SerializeField]
	private UILabel m_gem_now;
	[SerializeField]
	private UIButton m_gem_button;

	[SerializeField]
	private GameObject m_resource_eff_prefab;

	[SerializeField]
	private GameObject m_vip_prof_root;
	[SerializeField]
	private UILabel m_vip_pl_name;
	[SerializeField]
	private UILabel m_vip_level_value;
	[SerializeField]
	private UISprite m_vip_exp_gauge;
	[SerializeField]
	private UITexture m_vip_leader_tex;
	[SerializeField]
	private UISprite m_vip_leader_type_icon;
	[SerializeField]
	private LeaderSetButton m_vip_leader_set_button;
	[SerializeField]
	private GameObject m_vip_root;
	[SerializeField]
	private UILabel m_vip_title;
	[SerializeField]
	private UILabel m_vip_point_level;
	[SerializeField]
	private UISprite m_vip_point_gauge;

	[SerializeField]
	private UILeagueLabelWithIcon m_league_pvp;
	[SerializeField]
	private UILeagueLabelWithIcon m_league_ga;

	[SerializeField]
	private HonorCell m_honor;

	#endregion

	//---------------------------------------------------------------
	#region プロパティ

	private int m_level;
	private int m_exp;
	private int m_stamina;
	/// <summary>
	/// The m_before_*_max fields hold the cap that was last shown, so a change to a cap alone also
	/// makes Update refresh that gauge.
	/// </summary>
	private int m_before_stamina_max;
	private int m_gold;
	private int m_before_gold_max;
	private int m_food;
	private int m_before_food_max;
	private int m_gem;
	/// <summary>
	/// Holds the last pileage value seen; SetPileage compares the current value against it to
	/// decide whether to announce a gain.
	/// </summary>
	private int m_pileage_point;

	//ゲージ演出用
	private GaugeAnimation m_stamina_anim;
	/// <summary>
	/// Each GaugeAnimation is added to its object by the first call of its setter and reused on
	/// later calls.
	/// </summary>
	private GaugeAnimation m_gold_anim;
	private GaugeAnimation m_food_anim;
	private GaugeAnimation m_gem_anim;

	//リーダー画像の読み込み
	private IEnumerator<Texture2D> m_pict_loader;
	private IEnumerator<Texture2D> m_vip_pict_loader;
	private SelectTabMenu m_select_tab_menu;
	/// <summary>
	/// Bundle path of the portrait currently loaded, empty when there is none. SetLeader compares
	/// it with the next path so an unchanged leader is not reloaded, and Close and OnDestroy unload
	/// the bundle it names.
	/// </summary>
	private string m_crnt_pict_path = string.Empty;
	private string m_vip_crnt_pict_path = string.Empty;

	/// <summary>
	/// デバッグモード
	/// デバッグモードの場合VIPプロフィールを表示する
	/// </summary>
	private static bool s_debug_mode = false;
	/// <summary>
	/// Static, so one flag covers the whole overlay; Setup reads it to choose the VIP profile
	/// layout over the normal one.
	/// </summary>
	public static bool DebugMode { get { return s_debug_mode; } set { s_debug_mode = value; } }

	#endregion

	//---------------------------------------------------------------
	#region プロパティ(ボタン)

	/// <summary>
	/// 宝石入手ボタン
	/// </summary>
	public UIButton GemButton { get { return m_gem_button; } }

	#endregion

	//---------------------------------------------------------------
	#region 関数(システム)
	protected override void OnSingletonAwake()
	{
		base.OnSingletonAwake();
	}

	protected override void OnSingletonDestroy()
	{
		base.OnSingletonDestroy();
	}

	/// <summary>
	/// プレイヤーパラメータを生成する
	/// 消す時は親を破壊
	/// </summary>
	public static GameObject Instantiate()
	{
		var prefab_path = "Assets/Resources/Prefabs/Interfaces/Common/common_pl_parameter.prefab";
		var prefab = (GameObject)ResourceLoader.Load( prefab_path );
		// The one-argument call resolves to Unity's Object.Instantiate for the prefab, not to this
		// parameterless method.
		var player_param = Instantiate( prefab );

		//Mainレイヤーの子供に設定
		Transform anchor_tr = UIManager.GetAnchorTransform( PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center );
		// Setting transform.parent keeps the world transform, so the local scale and position are
		// reset afterwards to sit the overlay at the anchor's centre at its own size.
		player_param.transform.parent = anchor_tr;
		player_param.transform.localScale = Vector3.one;
		player_param.transform.localPosition = Vector3.zero;

		//戦闘画面では表示されない
		player_param.SetActive( false );

		// The object is returned inactive; it shows only after Open runs, for example through
		// SetActivePlayerParameter.
		return player_param;
	}
	#endregion

	#region 更新
	void Update()
	{
		//レベル
		if( m_level != UserDataManager.Param.level || m_exp != UserDataManager.Param.exp )
		{
			SetLevel();
		}
		//体力
		if( m_stamina != UserDataManager.Param.stamina
			|| m_before_stamina_max != UserDataManager.Param.stamina_max )
		{
			SetStamina();
		}
		//体力回復時間
		//次体力が増えるまでの時間
		SetStaminaRemain();

		//石
		if( m_gold != UserDataManager.Param.gold 
			|| m_before_gold_max != UserDataManager.Param.gold_max )
		{
			SetGold();
		}
		//パン
		if( m_food != UserDataManager.Param.food
			|| m_before_food_max != UserDataManager.Param.food_max )
		{
			SetFood();
		}
		//宝石
		if( m_gem != UserDataManager.Cp.cp_total )
		{
			SetGem();
		}

		//戦功ポイント
		if( m_pileage_point != ItemUtil.GetPileagePoint() )
		{
			// Passing true here lets a rise seen between frames raise a dialog or message, whereas
			// Setup passes false and only records the value.
			SetPileage( true );
		}
		//顔アイコン更新
		if( m_leader_tex != null && m_pict_loader != null )
		{
			// MoveNext returning false means the load has finished and Current holds the texture;
			// nulling the loader makes this block run once per load.
			if(! m_pict_loader.MoveNext() )
			{
				m_leader_tex.mainTexture = m_pict_loader.Current;
				m_pict_loader = null;
				m_leader_tex.alpha = 0;
				// With alpha first set to 0, SetStartToCurrentValue starts the 0.2 second fade
				// from 0 and brings the portrait up to 1.
				var tween = TweenAlpha.Begin(m_leader_tex.gameObject, 0.2f, 1.0f);
				tween.SetStartToCurrentValue();
			}
		}

		//顔アイコン(VIP)更新
		if( m_vip_leader_tex != null && m_vip_pict_loader != null )
		{
			if( !m_vip_pict_loader.MoveNext() )
			{
				m_vip_leader_tex.mainTexture = m_vip_pict_loader.Current;
				m_vip_pict_loader = null;
				m_vip_leader_tex.alpha = 0;
				var tween = TweenAlpha.Begin( m_vip_leader_tex.gameObject, 0.2f, 1.0f );
				tween.SetStartToCurrentValue();
			}
		}

	}
	
	/// <summary>
	/// Releases the normal portrait bundle when the overlay is destroyed without a Close.
	/// </summary>
	void OnDestroy()
	{
		if( !string.IsNullOrEmpty( m_crnt_pict_path ) )
		{
			AssetBundleData.Unload( m_crnt_pict_path, true );
		}
	}

	#endregion

	#region アクティブ設定
	public static void SetActivePlayerParameter( string scene_name )
	{
		// Only the listed scene names show the overlay; any other name, including null, which C#
		// routes to default, hides it.
		switch( scene_name )
		{
		//アクティブにするシーン
		case "sim":
		case "map":
		case "event_map":
		case "expedition_map":
		case "travel_map":
		case "hard_map":
		case "second_map":
		case "hard_second_map":
		case "third_map":
		case "hard_third_map":
		case "vortex_map":
		case "chest_map":
		case "glory_map":
		case "raid":
			SingletonBase<UIPlayerParameter>.Instance.Open();
			break;
		//非アクティブにするシーン
		default:
			SingletonBase<UIPlayerParameter>.Instance.Close();
			break;
		}
	}

	public static void SetActive( bool active )
	{
		if( active )
		{
			SingletonBase<UIPlayerParameter>.Instance.Open();
		}
		else
		{
			SingletonBase<UIPlayerParameter>.Instance.Close();
		}
	}

	public void Open()
	{
		//ゲームオブジェクトをアクティブにしてステータスを更新
		//更新しないと初回起動時に表示がされない
		gameObject.SetActive( true );
		Setup();

		// Buttons are re-enabled on every open, which undoes any earlier SetButtonEnabled(false).
		SetButtonEnabled( true );
	}

	public void Close()
	{
		//上層パネルに隠れてしまうので非アクティブにする
		gameObject.SetActive( false );

		if( !string.IsNullOrEmpty( m_crnt_pict_path ) )
		{
			AssetBundleData.Unload( m_crnt_pict_path, true );
			// Clearing the path makes the next SetLeader see a different path and load the
			// portrait again.
			m_crnt_pict_path = "";
		}
	}

	public void Setup()
	{
		// In debug mode the VIP profile and VIP root replace the normal profile, and SetVipProf
		// fills them in place of SetName, SetLevel and SetLeader.
		if( DebugMode )
		{
			//開発用の表示を設定する
			m_prof_root.SetActive( false );
			m_vip_prof_root.SetActive( true );
			m_vip_root.SetActive( true );
			
			//VIPプロフィールを設定
			SetVipProf();
		}
		else 
		{
			//通常の表示を設定
			m_prof_root.SetActive( true );
			m_vip_prof_root.SetActive( false );
			m_vip_root.SetActive( false );

			SetName();
			SetLevel();
			SetLeader();
		}

		// The resource gauges, leagues, pileage and honor sections are refreshed in both modes.
		SetStamina();
		SetGold();
		SetFood();
		SetGem();
		//リーグ更新
		SetLeagueLabel();
		//戦功更新
		SetPileage( false );
		//称号
		SetHonor( UserDataManager.Honor );
	}
	#endregion

	#region データ設定(基本情報)

	/// <summary>
	/// Fills the VIP profile widgets in the same way as SetName, SetLevel and SetLeader, and writes
	/// the same m_level and m_exp caches that Update compares against.
	/// </summary>
	void SetVipProf()
	{
		//名前
		m_vip_pl_name.text = UserDataManager.Param.name;
		
		//レベル
		m_vip_level_value.text = string.Format( Localization.Get( "COMMON_PLAYER_PARAM_LEVEL" ), UserDataManager.Param.level );
		
		//経験値量のゲージ
		m_level = UserDataManager.Param.level;
		SvUserLevelData level_data = BaseDataManager.GetSvUserLevelData( m_level );
		SvUserLevelData next_level_data = BaseDataManager.GetSvUserLevelData( m_level + 1 );
		float amount = 1.0f;

		if( level_data != null && next_level_data != null )
		{
			int gauge_size = (next_level_data.req_exp - level_data.req_exp);
			m_exp = UserDataManager.Param.exp;
			int now_gauge_size = m_exp - level_data.req_exp;
			amount = (float)now_gauge_size / (float)gauge_size;
		}
		m_vip_exp_gauge.fillAmount = amount;
		
		//リーダーのアイコン画像
		SvUserHeroData leader_data = null;
		foreach( SvUserHeroData data in UserDataManager.Heroes.Values )
		{
			if( data.is_leader == 1 )
			{
				leader_data = data;
				break;
			}
		}

		if( leader_data != null )
		{
			//リーダー画像
			string next_path = HeroUtil.GetTexturePath( leader_data.hero_id, CharacterData.CHARA_TEX_SIZE.S_SIZE );
			if( !next_path.Equals(m_vip_crnt_pict_path) )
			{
				if( !string.IsNullOrEmpty( m_vip_crnt_pict_path ) )
				{
					AssetBundleData.Unload( m_vip_crnt_pict_path, true );
				}
				
				m_vip_leader_tex.mainTexture = null;
				
				m_vip_pict_loader = AssetBundleManager.LoadAsset<Texture2D>( next_path, true );
				
				m_vip_crnt_pict_path = next_path;
			}

			//リーダーアイコンオブジェクト有効化
			SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[leader_data.hero_id];
			ClUnitTypeData row = DataTableManager.GetData< ClUnitTypeData >( hero_data.unit_type );
			m_vip_leader_type_icon.gameObject.SetActive( (row != null) );
			if( row != null )
			{
				//リーダーアイコン種類
				m_vip_leader_type_icon.spriteName = HeroUtil.GetHeroTypeIconName( leader_data.hero_id, HeroUtil.IsAwoken( hero_data.id ), leader_data.job_level );
			}
		}

		//リーダー変更
		//ボタン押されたら自分を更新
		m_vip_leader_set_button.mCompSetLeaderDelegate = delegate() { SetLeader(); };

	}

	public void SetName()
	{
		m_pl_name.text = UserDataManager.Param.name;
	}
	/// <summary>
	/// The gauge fill is progress from this level's req_exp towards the next level's. For example,
	/// with req_exp 100 and 300 and exp 150, the fill is (150 - 100) / (300 - 100) = 0.25. When
	/// either level row is missing, for instance when there is no next level, the gauge stays full
	/// at 1.0.
	/// </summary>
	public void SetLevel()
	{
		//レベル
		m_level_value.text = string.Format( Localization.Get( "COMMON_PLAYER_PARAM_LEVEL" ), UserDataManager.Param.level );

		//経験値量のゲージ
		m_level = UserDataManager.Param.level;
		SvUserLevelData level_data = BaseDataManager.GetSvUserLevelData( m_level );
		SvUserLevelData next_level_data = BaseDataManager.GetSvUserLevelData( m_level + 1 );
		float amount = 1.0f;
		if( level_data != null && next_level_data != null )
		{
			int gauge_size = ( next_level_data.req_exp - level_data.req_exp );
			m_exp = UserDataManager.Param.exp;
			int now_gauge_size = m_exp - level_data.req_exp;
			amount = ( float )now_gauge_size / ( float )gauge_size;
		}
		m_exp_gauge.fillAmount = amount;
	}
	/// <summary>
	/// Uses the first hero in Heroes.Values whose is_leader is 1. When no hero has that flag, the
	/// portrait and icons keep their previous content and only the button delegate is reassigned.
	/// </summary>
	public void SetLeader()
	{
		//リーダーのアイコン画像
		SvUserHeroData leader_data = null;
		foreach( SvUserHeroData data in UserDataManager.Heroes.Values )
		{
			if( data.is_leader == 1 )
			{
				leader_data = data;
				break;
			}
		}
		
		if( leader_data != null )
		{
			//リーダー画像
			string next_path = HeroUtil.GetTexturePath( leader_data.hero_id, CharacterData.CHARA_TEX_SIZE.S_SIZE );
			if( !next_path.Equals(m_crnt_pict_path) )
			{
				// The old bundle is unloaded and the texture is cleared before the new load
				// starts, so the previous leader is not shown while the new portrait loads.
				if( !string.IsNullOrEmpty( m_crnt_pict_path ) )
				{
					AssetBundleData.Unload( m_crnt_pict_path, true );
				}
				
				m_leader_tex.mainTexture = null;
				
				// The returned enumerator is stepped by Update, which assigns the texture and
				// starts the fade-in.
				m_pict_loader = AssetBundleManager.LoadAsset<Texture2D>( next_path, true );
				
				m_crnt_pict_path = next_path;
			}
			
			//リーダーアイコンオブジェクト有効化
			SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[leader_data.hero_id];
			ClUnitTypeData row = DataTableManager.GetData< ClUnitTypeData >( hero_data.unit_type );
			// The type icon is shown only when the hero's unit type has a row in ClUnitTypeData.
			m_leader_type_icon.gameObject.SetActive( (row != null) );
			if( row != null )
			{
				//リーダーアイコン種類
				m_leader_type_icon.spriteName = HeroUtil.GetHeroTypeIconName( leader_data.hero_id, HeroUtil.IsAwoken( hero_data.id ), leader_data.job_level );
			}

			// The job level label is optional in the prefab, hence the null check.
			if( m_leader_job_level != null )
			{
				m_leader_job_level.text = HeroUtil.GetHeroJobLevelStr( leader_data.job_level );
			}
		}
		
		//リーダー変更
		//ボタン押されたら自分を更新
		m_leader_button.mCompSetLeaderDelegate = delegate() { SetLeader(); };
	}
	#endregion

	#region データ設定(リソース)
	/// <summary>
	/// Animates the stamina gauge from the cached previous value to the current one against the
	/// current max, then caches both values. On the first call the cache is 0, so the gauge
	/// animates up from 0. Stamina is the only gauge that sets m_max_over.
	/// </summary>
	public void SetStamina()
	{
		m_stamina_max.text = FormatMax( UserDataManager.Param.stamina_max );

		if( m_stamina_anim == null )
		{
			m_stamina_anim = m_stamina_obj.AddComponent<GaugeAnimation>();
			m_stamina_anim.Set( m_stamina_gauge, m_stamina_now, 0 );
			m_stamina_anim.m_max_over = true;
			SetAnimFormat( m_stamina_anim );
		}

		m_stamina_anim.Play( m_stamina, UserDataManager.Param.stamina, UserDataManager.Param.stamina_max );

		m_stamina = UserDataManager.Param.stamina;
		m_before_stamina_max = UserDataManager.Param.stamina_max;
	}

	/// <summary>
	/// Called every frame by Update. StaminaManager supplies the text, and an empty string hides
	/// the remaining-time window.
	/// </summary>
	public void SetStaminaRemain()
	{
		//次にスタミナが増えるまでの時間を取得
		//空なら満タン
		string remain_text = StaminaManager.s_stamina_remain_text;

		//空の時はウィンドウを消す
		m_stamina_sub_obj.SetActive( remain_text != string.Empty );
		m_stamina_remain.text = remain_text;
	}

	public void SetGold()
	{
		m_gold_max.text = FormatMax( UserDataManager.Param.gold_max );

		if( m_gold_anim == null )
		{
			m_gold_anim = m_gold_obj.AddComponent<GaugeAnimation>();
			m_gold_anim.Set( m_gold_gauge, m_gold_now, 0 );
			SetAnimFormat( m_gold_anim );
		}

		// The animation is skipped when the cached previous gold exceeds the cap, but the cache is
		// still updated. For example, with a previous value of 12000 and gold_max 10000, nothing
		// plays and m_gold becomes the current gold.
		if( m_gold <= UserDataManager.Param.gold_max )
		{
			m_gold_anim.Play( m_gold, UserDataManager.Param.gold, UserDataManager.Param.gold_max );
		}

		m_gold = UserDataManager.Param.gold;
		m_before_gold_max = UserDataManager.Param.gold_max;
	}

	public void SetFood()
	{
		m_food_max.text = FormatMax( UserDataManager.Param.food_max );

		if( m_food_anim == null )
		{
			m_food_anim = m_food_obj.AddComponent<GaugeAnimation>();
			m_food_anim.Set( m_food_gauge, m_food_now, 0 );
			SetAnimFormat( m_food_anim );
		}

		// Uses the same rule as gold: no animation when the cached previous food is above
		// food_max, but the cache still moves to the current value.
		if( m_food <= UserDataManager.Param.food_max )
		{
			m_food_anim.Play( m_food, UserDataManager.Param.food, UserDataManager.Param.food_max );
		}

		m_food = UserDataManager.Param.food;
		m_before_food_max = UserDataManager.Param.food_max;
	}
	
	/// <summary>
	/// Gems have no max label and no gauge sprite, since Set receives null, and Play is given a
	/// fixed max of 9999999; the source is Cp.cp_total, not Param.
	/// </summary>
	public void SetGem()
	{
		if( m_gem_anim == null )
		{
			m_gem_anim = m_gem_obj.AddComponent<GaugeAnimation>();
			m_gem_anim.Set( null, m_gem_now, 0 );
			SetAnimFormat( m_gem_anim );
		}

		m_gem_anim.Play( m_gem, UserDataManager.Cp.cp_total, 9999999f );

		m_gem = UserDataManager.Cp.cp_total;
	}

	public void SetPileage( bool popup )
	{
		int before_pileage = m_pileage_point;
		// Example for a popup call with ur_cost 1000: going from 900 to 1050 crosses the cost and
		// opens the dialog, going from 1050 to 1100 shows only the instant message, and any drop
		// or unchanged value shows nothing.
		int pileage = ItemUtil.GetPileagePoint();
		int ur_cost = (int)BaseDataManager.GetDefineData( DefineDataType.GACHA_COST_LEGEND );

		if( popup )
		{
			int diff = pileage - before_pileage;
			if( diff > 0 )
			{
				//ur召喚出来る値への到達確認
				if( ur_cost <= 0 )
				{
					//UR召喚出来なかったらブレイク
					Debug.Break();
				}

				//UR召喚出来るポイントに到達した場合
				if( ur_cost != 0
					&& pileage >= ur_cost
					&& before_pileage < ur_cost )
				{
					UIDialogData data = new UIDialogData( Localization.Get( "PILEAGE_POINT_FULL_TITLE" )
														, string.Format( Localization.Get( "PILEAGE_POINT_FULL_TEXT" ),
																		 SimFunc.GetResourcesStr( ur_cost ) )
														, DialogBase.Type.Confirm
														, Localization.Get( "DIALOG_BUTTON_OK" )
														, Localization.Get( "DIALOG_BUTTON_OK" ) );
					DialogMessage.Open( data );
				}
				else
				{
					SingletonBase<UIInstantMessage>.Instance.Add(
						string.Format( Localization.Get( "PILEAGE_POINT_GET_TEXT" ),
									   SimFunc.GetResourcesStr( pileage ) ),
						ColorType.InstMessage_Accept
					);
				}
			}
		}
		// The cache is updated whether or not anything was shown, so each gain is announced once.
		m_pileage_point = pileage;
	}

	/// <summary>
	/// A null info leaves the honor cell as it is. Clicking the cell opens HonorWindow with
	/// OnHonorChanged, which feeds the chosen info back into this method.
	/// </summary>
	private void SetHonor( SvHonorInfo info )
	{
		if( info == null ) { return; }

		m_honor.Setup( info );
		m_honor.ClickedDelegate = index =>
		{
			HonorWindow.CreateAndOpen( OnHonorChanged );
		};

	}

	#endregion
	#region 数値フォーマット
	/// <summary>
	/// "{0:#,0}" groups digits with the current culture's separator; for example, 1234567 becomes
	/// 1,234,567.
	/// </summary>
	void SetAnimFormat( GaugeAnimation anim )
	{
		//ゲージラベルは3桁区切りのみ
		anim.SetFormat( "{0:#,0}", "{0}" );
	}

	string FormatMax( int value )
	{
		// The localized max template receives the grouped number, for example "1,000" for 1000.
		string max_format = Localization.Get( "COMMON_PLAYER_PARAM_MAX" );
		return string.Format( max_format, FormatText( value ) );
	}

	/// <summary>
	/// ゲームとして表示する文章を表示するために数字をフォーマットする
	/// プレイヤーパラメーター以外では使わないこと
	/// </summary>
	string FormatText( int value )
	{
		return string.Format( "{0:#,0}", value );
	}
	#endregion
	#region 演出
	/// <summary>
	/// resource_type 1 places the effect at the gold position and 2 at the food position; any other
	/// value spawns nothing. The spawned effect is parented and reset but not destroyed here.
	/// </summary>
	public void PlayResourceEffect( int resource_type )
	{
		Transform parent = null;
		if( resource_type == 1 )
		{
			parent = m_gold_eff_pos;
		}
		else if( resource_type == 2 )
		{
			parent = m_food_eff_pos;
		}

		if( parent != null )
		{
			var obj = Instantiate( m_resource_eff_prefab );
			obj.transform.parent = parent;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
		}
	}
	#endregion
	#region ボタン制御
	/// <summary>
	/// 【ボタン】アクティブ状態設定
	/// </summary>
	public void SetButtonEnabled( bool active ) 
	{
		// Only the stamina and gem buttons are switched; the gold and food listeners are not
		// affected.
		m_stamina_button.isEnabled = active;
		m_gem_button.isEnabled = active;
	}
	/// <summary>
	/// リーグラベル
	/// PvPとGAで分かれた
	/// </summary>
	public void SetLeagueLabel()
	{
		// PvP and GA leagues are each filled from their own UserDataManager data.
		m_league_pvp.SetLeagueData( League.Type.PvP, UserDataManager.LeaguePvP );
		m_league_ga.SetLeagueData( League.Type.GA, UserDataManager.LeagueGA );
	}
	#endregion

	#region コールバック
	/// <summary>
	/// Callback from HonorWindow; it reapplies the honor cell with the new info.
	/// </summary>
	protected void OnHonorChanged( SvHonorInfo info )
	{
		SetHonor( info );
	}
	#endregion
}
