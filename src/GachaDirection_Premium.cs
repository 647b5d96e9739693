/*
 * Plays the premium gacha cut-in for one or more heroes. Start loads the ground bundles once,
 * parents them under this object and builds a hidden "direction" root. Play picks the single or
 * multi direction by hero count and starts WaitForLoad, which loads and instantiates the basic,
 * environment, effect and hero model assets, builds one DirectionPerHero per hero and calls
 * BeginAnimation. Update then polls WaitForHeroAppear until the main clip passes
 * heroAppearTimeSec, which starts the 2D hero-get direction. When that ends, a hero info window
 * opens; its close button moves to the next hero or, after the last, fades into OnEnd, which
 * destroys the instances and unloads the bundles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Gacha;

public class GachaDirection_Premium : SingletonBase<GachaDirection_Premium>
{
	/// <summary>
	/// Tag that OnClick_Skip hands to the frame skipper's PlayFrom(int); it selects where the
	/// timeline resumes when the player skips.
	/// </summary>
	private const int SKIP_ANIM_EVENT_TAG = 4;
	/// <summary>
	/// Uniform local scale that CreateHero sets on each hero model's "hip" child.
	/// </summary>
	private const float HERO_MODEL_SCALING = 0.27f;
	/// <summary>
	/// WaitForHeroAppear indexes this by rarity - 1, so its six entries cover rarities 1 to 6;
	/// rarity 4 reads index 3.
	/// </summary>
	private string[] m_rarity_me = new string[] { "ME_03", "ME_03", "ME_04", "ME_04", "ME_05", "ME_05" };

	/// <summary>
	/// Time on the main clip that WaitForHeroAppear waits to pass; it is also where the skipper
	/// restarts for every hero after the first.
	/// </summary>
	public float heroAppearTimeSec = 9f;	//カットイン演出時、「ヒーロー登場」時刻の情報
	/// <summary>
	/// Time of the single event that CreateHero gives each hero model's AnimationEventContainer;
	/// that event calls FrameSkipTo_FromEnd.
	/// </summary>
	public float heroAnimationLoopFromSec = 9.966666f;
	/// <summary>
	/// CreateHero adds this clip to every hero model's Animation and makes it the default clip.
	/// </summary>
	public AnimationClip m_hero_anim_clip;
	/// <summary>
	/// Cloned once per hero as the model's parent; the clone becomes that hero's m_anim_root.
	/// </summary>
	public GameObject m_hero_anim_root;

	/// <summary>
	/// OnEnd invokes this after hiding the root and before destroying the basic and rarity nodes.
	/// </summary>
	public Action eventEndDirection;

	/// <summary>
	/// False from Play until WaitForHeroAppear fires for the first hero.
	/// </summary>
	private bool				canSkip;
	private AnimationFrameSkipper	m_skipper;
	private Animation			m_main_animation;
	private AnimationEventReciever	m_event_reciever;
	/// <summary>
	/// Filled in Start and unloaded only when the singleton is destroyed, so the ground assets stay
	/// loaded across plays.
	/// </summary>
	private List<string>			m_agito_assets;
	
	private List<Gacha.DirectionPerHero>	m_per_hero_dir_model;
	/// <summary>
	/// Index into m_per_hero_dir_model of the hero being shown; Play resets it and the info
	/// window's close button advances it.
	/// </summary>
	private int							m_crnt_hero_index;
	
	private GameObject		m_root;
	private GameObject		m_rarity_node;
	private GameObject		m_basic_node;
	
	private bool					is_playing;
	private HeroGetDirection	m_2d_direction;
	
	private GameObject			m_skip_button;
	
	/// <summary>
	/// Update runs this every frame; setting its Func to WaitForHeroAppear starts the polling, and
	/// WaitForHeroAppear clears it to null once it fires.
	/// </summary>
	private Procedure			m_wait_hero_appear = new Procedure();
	
	/// <summary>
	/// WaitForLoad rebuilds these three lists on every play, and UnloadPrefab unloads them together
	/// at the end.
	/// </summary>
	private List<string>		m_basic_assets;
	private List<string>		m_rarity_env_assets;
	private List<string>		m_hero_model_asset_path;
	
	/// <summary>
	/// Points at one of the two reused instances below, as chosen by Play.
	/// </summary>
	private PremiumDirectionBase		m_crnt_direction;
	private PremiumDirectionSingle		m_single	= new PremiumDirectionSingle();
	private PremiumDirectionMulti		m_multi		= new PremiumDirectionMulti();
	
	//---- カットイン演出用読み込み制御変数 ---//
	public bool IsLoading							{ get;			private set;	}

	//--------------------------------------------------//
	// 
	//--------------------------------------------------//
	public GachaDirection_Premium()
	{
	}
	//再生中かどうかを調べるプロパティ
	public bool IsPlaying
	{
		get{ return is_playing; }
	}
	
	//スキップ可能か調べるプロパティ
	public bool CanSkip
	{
		get{ return canSkip; }
	}
	
	//--------------------------------------------------//
	//  シングルトン終了
	//--------------------------------------------------//
	protected override void OnSingletonDestroy()
	{
		base.OnSingletonDestroy();
		// Reverses Start: ground management is released and the bundles that Start loaded are
		// unloaded.
		SimGround.UnmanageObject();
		AssetBundleManager.UnloadFile(m_agito_assets.ToArray());
	}
	
	//----------------------------------------------------------
	//	カットイン演出初期起動時処理及びアセットロード
	//----------------------------------------------------------
	private IEnumerator Start()
	{
		// Unity runs this coroutine once; it waits for the ground bundles before instantiating
		// anything.
		m_agito_assets	= new List<string>();
		SimGround.MakeAssetBundleLoadTargetPaths();
		m_agito_assets.AddRange(SimGround.GetAssetBundleLoadTargetPaths());
		// Building assets are added only when a ground already exists. In that case the existing
		// ground and ocean are reparented below; otherwise every loaded path is instantiated here.
		if( null != SimGround.s_ground )
		{
			SimBuildingManager.MakeAssetBundleLoadTargetPaths();
			m_agito_assets.AddRange(SimBuildingManager.GetAssetBundleLoadTargetPaths());
		}
		// When LoadFile returns true, the coroutine yields each frame until AssetBundleManager
		// reports done.
		if(AssetBundleManager.LoadFile(m_agito_assets.ToArray(), true))
		{
			while( !AssetBundleManager.IsDone )yield return null;
		}
		
		if( null == SimGround.s_ground )
		{
			foreach( string path in m_agito_assets )AddChild(ResourceLoader.Load(path), transform);
		}
		else
		{
			SimGround.s_ground.transform.parent = gameObject.transform;
			SimGround.s_ocean.transform.parent = gameObject.transform;
		}

		// One 2D direction is created here and reused for every hero of every play.
		m_2d_direction = HeroGetDirection.Create(UIAnchor.Side.Right);
		m_root = new GameObject("direction");
		m_root.transform.parent = transform;
		m_root.transform.localPosition = Vector3.zero;
		m_root.transform.localScale = Vector3.one;
		// The root and the ground's direction state stay hidden until WaitForLoad has built the
		// scene.
		SetActive(false);
	}
	//カットインパーツ追加
	private GameObject AddChild(UnityEngine.Object target, Transform parent)
	{
		var go = (GameObject)UnityEngine.Object.Instantiate(target);
		go.transform.parent = parent;
		return go;
	}
	//カットインアセット
	private void UnloadPrefab()
	{
		// Needs the three lists that WaitForLoad built, so it can only run after a play has
		// loaded; UnloadExec runs after all three are queued.
		AssetBundleManager.UnloadFile(m_rarity_env_assets.ToArray());
		AssetBundleManager.UnloadFile(m_hero_model_asset_path.ToArray());
		AssetBundleManager.UnloadFile(m_basic_assets.ToArray());
		AssetBundleManager.UnloadExec();
	}
	//カットインセットアクティブ
	private void SetActive(bool enable)
	{
		// The root and the ground's gacha state are always toggled together.
		m_root.SetActive(enable);
		SimGround.SetActive_GachaDirection(enable);
	}
	//カットインスキップボタン制定
	public void SetSkipButton(GameObject skip_button)
	{
		m_skip_button = skip_button;
	}
	
	//----------------------------------------------------------
	//	カットイン演出再生起動
	//----------------------------------------------------------
	public void Play(SvUserHeroData[] hero_data, SvUnlockData[] new_flags)
	{
		m_crnt_hero_index	= 0;
		// More than one hero selects the multi direction: 10 heroes use m_multi, while 1 hero uses
		// m_single.
		m_crnt_direction	= 1 < hero_data.Length? (PremiumDirectionBase)m_multi: m_single;
		is_playing			= true;
		canSkip				= false;
		StartCoroutine(WaitForLoad(hero_data, new_flags));
	}
	private string GetHeroModelPath(SvUserHeroData hero_data, SvHeroData sv)
	{
		// The path is the model directory, then the master data model_name, then ".prefab". Both
		// the load loop and the instantiation loop call this, so the loaded paths and the
		// instantiated paths match.
		var ret	= BtlDef.CHARA_MDL_PATH;
		ret			= ret +  sv.model_name + ".prefab";
		return ret;
	}
	private IEnumerator WaitForLoad(SvUserHeroData[] hero_data, SvUnlockData[] new_flags)
	{
		IsLoading	= true;
		
		// One weighted rarity per hero. Only the highest of them picks the environment assets, so
		// a single high roll in a batch sets the environment for all heroes.
		int[]	rarities	= Gacha.PremiumDirectionBase.ConvertToWeightedRarity(hero_data);
		int		max_rare	= 0;
		m_hero_model_asset_path	= new List<string>();
		for( int i=0; i<hero_data.Length; ++i )
		{
			var hero	= hero_data[i];
			var sv		= BaseDataManager.GetBaseData().heroList[hero.hero_id];
			m_hero_model_asset_path.Add(GetHeroModelPath(hero, sv));
			
			// Material and rarity effect paths are collected together with the model, so a single
			// LoadFile call fetches everything.
			m_hero_model_asset_path.AddRange(CharaMaterialSwitcher.GetMaterialPathAll(sv));
			
			// The same call is repeated when instantiating below; both calls must return the same
			// paths for the loaded bundles to cover the effects.
			m_hero_model_asset_path.AddRange(m_crnt_direction.GetRarityEffectAssetPaths(hero.rarity));
			
			max_rare	= Mathf.Max(max_rare, rarities[i]);
		}
		
		m_basic_assets	= new List<string>();
		m_basic_assets.AddRange(m_crnt_direction.GetBasicAssetPaths(rarities));
		
		m_rarity_env_assets	= new List<string>();
		m_rarity_env_assets.AddRange(m_crnt_direction.GetEnvironmentAssetPaths(max_rare));
		
		var paths	= new List<string>();
		paths.AddRange(m_hero_model_asset_path);
		paths.AddRange(m_basic_assets);
		paths.AddRange(m_rarity_env_assets);
		if(AssetBundleManager.LoadFile(paths.ToArray(), true))
		{
			while( !AssetBundleManager.IsDone )yield return null;
		}
		// Cleared as soon as the bundles are ready, before any scene objects are instantiated.
		IsLoading		= false;

		m_basic_node					= new GameObject("basic");
		m_basic_node.transform.parent	= m_root.transform;
		m_basic_node.transform.localPosition	= Vector3.zero;
		m_basic_node.transform.localScale		= Vector3.one;
		// The basic models receive the whole rarity array, not just the maximum.
		m_crnt_direction.InstantiateBasicModels(rarities, m_basic_node.transform);

		m_rarity_node					= new GameObject("rarity");
		m_rarity_node.transform.parent	= m_root.transform;
		m_rarity_node.transform.localPosition	= Vector3.zero;
		m_rarity_node.transform.localScale		= Vector3.one;
		foreach(var path in m_rarity_env_assets)AddChild(ResourceLoader.Load(path), m_rarity_node.transform);
		
		m_per_hero_dir_model			= new List<DirectionPerHero>();
		for( int i=0; i<hero_data.Length; ++i )
		{
			var hero	= hero_data[i];
			var printer	= new DirectionPerHero();
			
			var sv		= BaseDataManager.GetBaseData().heroList[hero.hero_id];
			
			var hero_model_path	= GetHeroModelPath(hero, sv);
			var model			= CreateHero(hero_model_path);
			// Multiplies the instantiated scale by the master data scale; a scale of 1 with
			// sv.scale 1.2 gives 1.2.
			model.transform.localScale *= sv.scale;
			
			var material		= model.AddComponent<CharaMaterialSwitcher>();
			// Loads the awakened material set when HeroUtil reports the hero as awakened, then
			// applies it across the model hierarchy.
			material.Load(sv, HeroUtil.IsAwoken(hero.hero_id));
			material.SetMaterial(model.transform, true);
			
			var effects		= m_crnt_direction.GetRarityEffectAssetPaths(hero.rarity);
			foreach(var path in effects)
			{
				// Effects are parented to the shared rarity node rather than to the hero, and they
				// are kept in the hero's record so they are handled with it.
				var e	= AddChild(ResourceLoader.Load(path), m_rarity_node.transform);
				printer.m_effect.Add(e);
			}
			printer.m_model		= model;
			// The parent is the m_hero_anim_root clone made in CreateHero.
			printer.m_anim_root	= model.transform.parent.gameObject;
			printer.m_mat		= material;
			// Every hero starts hidden; BeginAnimation shows the first one and the close button
			// shows each next one.
			printer.Activate(false);
			printer.m_hero_data	= hero;
			// new_flags may be null; when several flags match the hero, the last one in the array
			// is kept.
			if (null != new_flags) {
				foreach (var flag in new_flags) {
					if (flag.item_id == hero.hero_id) {
						printer.m_unlock_data = flag;
					}
				}
			}

			m_per_hero_dir_model.Add(printer);
		}
		
		// While the direction plays, clicks that hit no UI fall through to this object; OnEnd sets
		// this back to null.
		UICamera.fallThrough	= gameObject;
		
		SetActive(true);
		
		BeginAnimation();
	}
	private void BeginAnimation()
	{
		// BGM is lowered for the direction and restored to full volume in OnEnd.
		BgmManager.SetVolume(0.2f);
		SeManager.PlaySE("SIM_05");
		//1枚目のSE決定
		if(m_rarity_env_assets.Contains("_gacha_effect_rain_group_"))
		{
			// List.Contains compares whole entries, so this branch runs only when an environment
			// path equals this string exactly, not when a path merely contains it.
			SeManager.PlaySE("GACHA_01");
		}
		else
		{
			SeManager.PlaySE("DRM_11");
		}
		
		// Includes inactive children. The first Animation found is the main clock that
		// WaitForHeroAppear reads, so the basic models must contain at least one.
		var animations		= m_basic_node.GetComponentsInChildren<Animation>(true);
		m_main_animation	= animations[0];
		
		m_event_reciever	= m_main_animation.gameObject.GetComponent<AnimationEventReciever>();
		m_event_reciever.onAnimationEvent	+= OnAnimationEvent;
		
		m_skipper	= m_main_animation.gameObject.GetComponent<AnimationFrameSkipper>();
		// The skipper is cleared and refilled on each play: per-hero animations first, then the
		// basic node and rarity node animations, and then it is played.
		m_skipper.ClearAnimation();
		foreach( var dir in m_per_hero_dir_model )dir.AddSkipAnimation(ref m_skipper);
		
		m_skipper.AddAnimation(animations);
		m_skipper.AddAnimation(m_rarity_node.GetComponentsInChildren<Animation>(true));
		
		m_skipper.Play();
		
		// Shows the first hero and arms the per-frame wait for the hero appear time.
		m_per_hero_dir_model[m_crnt_hero_index].Activate(true);
		m_wait_hero_appear.Func		= WaitForHeroAppear;
		
		m_skip_button.SetActive(true);
	}
	private void OnEnd()
	{
		// The done delegate is cleared first because OnEnd itself runs inside that delegate; the
		// fade then returns to clear over half a second.
		Fade.SetDoneDelegate(null);
		Fade.Start(Color.clear, 0.5f, 0f);
		is_playing	= false;
		UICamera.fallThrough	= null;
		SetActive(false);
		
		if(null != eventEndDirection)eventEndDirection();
		
		Destroy(m_basic_node);
		Destroy(m_rarity_node);
		
		// Instances are destroyed before UnloadPrefab releases their bundles.
		foreach( var printer in m_per_hero_dir_model )printer.Destroy();
		UnloadPrefab();
		
		BgmManager.SetVolume(1f);
		SeManager.StopSE();
	}
	private GameObject CreateHero(string path)
	{
		// Each hero gets its own anim root clone under m_root, and the model clone is placed under
		// it at the local origin.
		var anim_root			= GameObject.Instantiate(m_hero_anim_root);
		anim_root.transform.parent	= m_root.transform;
		
		var model			= ResourceLoader.Load(path);
		var instance		= (GameObject)UnityEngine.Object.Instantiate(model);
		instance.transform.parent	= anim_root.transform;
		instance.transform.localPosition	= Vector3.zero;
		
		var anim			= instance.GetComponent<Animation>();
		// The added container holds one event, at heroAnimationLoopFromSec, whose function name is
		// FrameSkipTo_FromEnd.
		var frame_skipper	= instance.AddComponent<AnimationFrameSkipper>();
		var event_container	= instance.AddComponent<AnimationEventContainer>();
		event_container.m_tag	= new List<AnimationEventParameter>();
		event_container.m_tag.Add(new AnimationEventParameter());
		event_container.m_time	= new List<float>();
		event_container.m_time.Add(heroAnimationLoopFromSec);
		event_container.functionName = "FrameSkipTo_FromEnd";
		
		anim.AddClip(m_hero_anim_clip, m_hero_anim_clip.name);
		anim.clip			= m_hero_anim_clip;
		// AlwaysAnimate keeps the model animating even when it is offscreen; the component itself
		// starts disabled.
		anim.cullingType	= AnimationCullingType.AlwaysAnimate;
		anim.enabled		= false;
		
		// Find searches only direct children, so the model prefab needs a child named hip or the
		// next line throws.
		var trans	= instance.transform.Find("hip");
		trans.localScale	= Vector3.one * HERO_MODEL_SCALING;
		
		return instance;
	}
	//--------------------------------------------------
	// Update
	//--------------------------------------------------
	private void Update()
	{
		m_wait_hero_appear.Execute();
	}
	//--------------------------------------------------
	// 
	//--------------------------------------------------
	public void OnClick_Skip(GameObject go)
	{
		// No includeInactive flag is passed, so only receivers on active objects are found; their
		// sound is muted before the skipper jumps.
		var receivers = m_rarity_node.GetComponentsInChildren<AnimationEventReciever>();
		foreach (var receiver in receivers) {
			receiver.enable_se = false;
		}
		receivers = m_basic_node.GetComponentsInChildren<AnimationEventReciever>();
		foreach (var receiver in receivers) {
			receiver.enable_se = false;
		}

		m_skipper.PlayFrom(SKIP_ANIM_EVENT_TAG);
	}
	//--------------------------------------------------
	private void WaitForHeroAppear()
	{
		// Returns on each frame until the main clip's time exceeds heroAppearTimeSec; with 9 s, a
		// time of exactly 9.0 still waits.
		if( null == m_main_animation ) return;
		
		var clip	= m_main_animation[m_main_animation.clip.name];
		if( clip.time <= heroAppearTimeSec )
		{
			return;
		}
		
		{
			// This block runs once per hero, because Func is cleared right after it.
			canSkip = true;
			
			var hero_data	= m_per_hero_dir_model[m_crnt_hero_index].m_hero_data;
			// A rarity 5 hero plays m_rarity_me[4].
			SeManager.PlaySE(m_rarity_me[hero_data.rarity - 1]);
			
			m_2d_direction.SetSkipButton(m_skip_button);
			m_2d_direction.eventEnd	= OnHeroGetDirectionEnd;
			m_2d_direction.Load(hero_data.hero_id);
		}
		
		m_wait_hero_appear.Func	= null;
	}
	//--------------------------------------------------
	private void OnAnimationEvent(string param)
	{
		// Only the "2d" event is handled; it starts the 2D direction for the current hero.
		if( "2d" == param )
		{
			bool is_pickup		= false;
			var print	= m_per_hero_dir_model[m_crnt_hero_index];
			var hero_data	= print.m_hero_data;
			SvUnlockData unlock_data = print.m_unlock_data;

			// A pickup needs an unlock entry of category HERO whose item_id equals the current
			// hero's id.
			if (unlock_data != null && unlock_data.item_category == ItemDef.HERO && unlock_data.item_id == hero_data.hero_id) {
				is_pickup = true;
			}

			m_2d_direction.Begin(hero_data.hero_id, hero_data.rarity, is_pickup);
		}
	}
	//--------------------------------------------------
	private void OnHeroGetDirectionEnd()
	{
		m_2d_direction.End();
		ShowHeroDetail();
	}
	//--------------------------------------------------
	HeroInfoWindow		m_hero_window;
	/// <summary>
	/// The info window is created on first use and reused for every later hero.
	/// </summary>
	private void ShowHeroDetail()
	{
		// The back key stays unlocked while the window is open and is locked again when moving on
		// to the next hero.
		StaticManager.UnlockBackKey();
		var hero_data	= m_per_hero_dir_model[m_crnt_hero_index].m_hero_data;
		if (m_hero_window == null) {
			m_hero_window = HeroInfoWindow.Create();
		}
		m_per_hero_dir_model[m_crnt_hero_index].Activate(false);
		m_hero_window.OpenWindow(hero_data.hero_id, HeroUtil.IsAwoken(hero_data.hero_id), hero_data.job_level, hero_data.level, hero_data.rarity);
		// The handler is replaced for each hero, so it always acts on the current index.
		m_hero_window.m_full_window.m_close_button.onClick = delegate(GameObject go){
			// The skip button is reactivated on every click, including a click that is ignored
			// while the preview fades.
			m_skip_button.SetActive(true);

			if (m_hero_window.Param.IsPreviewFading) {
				return;
			}
			
			// The handler is removed before advancing, so further clicks do nothing until the next
			// hero's window assigns a new one.
			m_hero_window.m_full_window.m_close_button.onClick = null;

			++m_crnt_hero_index;
			SingletonBase<UIInstantMessage>.Instance.Clear();
			
			// Passing the last hero ends the direction: with 3 heroes the index reaches 3, the
			// screen fades to black over 0.3 s, and then the window closes, the skip button hides
			// and OnEnd runs.
			if( m_per_hero_dir_model.Count <= m_crnt_hero_index )
			{
				Fade.Start(new Color(0f, 0f, 0f, 1f), 0.3f, 0f);
				Fade.SetDoneDelegate(()=>{
					m_hero_window.Close();
					m_skip_button.SetActive(false);
					OnEnd();
				});
			}
			else
			{
				StaticManager.LockBackKey();
				m_wait_hero_appear.Func		= WaitForHeroAppear;
				m_hero_window.Close();
				
				m_per_hero_dir_model[m_crnt_hero_index].Activate(true);
				// Rewinds to the hero appear time; the clip time then equals heroAppearTimeSec, so
				// the re-armed wait fires once playback moves past it.
				m_skipper.PlayFrom((float)heroAppearTimeSec);
			}
		};
		//仲間になった
		if (hero_data.user_hero_id == 0) {
			// A user_hero_id of 0 adds this localized message; the close handler clears messages
			// before the next hero.
			SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("DIALOG_SENT_MAILBOX_CONTEXT"));
		}
	}
	

}
