/*
 * Drives asset-bundle downloading and loading as a static facade over the AssetBundleDownload and
 * AssetBundleLoad singletons, either per scene or per file. Callers queue DownloadData entries
 * through the LoadStorageOrDownload helpers, which work by file, directory, category or tag, and
 * then call a LoadStorageOrDownloadStart overload. That overload starts both queues and marks each
 * phase that actually started as Loading. CallbackDownload and CallbackLoad return each phase to
 * Wait and record its result, and IsDone and IsSuccess read these. Unloading mirrors this: the
 * Unload helpers mark entries through AssetBundleData.AddUnload, and UnloadExec performs the
 * release. All state is static, so one batch is tracked at a time, and each start clears the
 * previous batch's success flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AssetBundleManager : SingletonBase<AssetBundleManager>
{
	/// <summary>
	/// 処理モード
	/// </summary>
	private enum Mode
	{
		/// <summary>
		/// Idle state for a phase; IsDone needs both phases here.
		/// </summary>
		Wait,
		/// <summary>
		/// Entered only when the matching singleton's start call returns true; left through the
		/// callbacks, Abort or Complete.
		/// </summary>
		Loading,
	}

	/// <summary>
	/// ダウンロードモード
	/// </summary>
	private static Mode m_DownloadMode;

	/// <summary>
	/// 読み込みモード
	/// </summary>
	private static Mode m_LoadMode;

	/// <summary>
	/// ダウンロード成功
	/// </summary>
	private static bool m_DownloadSuccess;

	/// <summary>
	/// 読み込み成功
	/// </summary>
	private static bool m_LoadSuccess;

	/// <summary>
	/// 完了
	/// </summary>
	public static bool IsDone
	{
		// A phase whose start call returned false stays Wait, so a batch with nothing started
		// counts as done at once.
		get { return ((m_DownloadMode == Mode.Wait) && (m_LoadMode == Mode.Wait)); }
	}

	/// <summary>
	/// 成功
	/// </summary>
	public static bool IsSuccess
	{
		// Both flags are cleared at every start and set only by a null-exception CallbackDownload
		// and by CallbackLoad; read it after IsDone turns true.
		get { return (m_DownloadSuccess && m_LoadSuccess); }
	}

	/// <summary>
	/// リトライデリゲート
	/// </summary>
	private static System.Action m_RetryDelegate;
	public static System.Action RetryDelegate
	{
		// Within this class the value is only read here and cleared in OnSingletonDestroy.
		get { return m_RetryDelegate; }
		set { m_RetryDelegate = value; }
	}


	/// <summary>
	/// エラーデリゲート
	/// </summary>
	private static System.Action m_ErrorDelegate;
	/// <summary>
	/// Invoked by CallbackDownload for every download exception, before the error dialog is
	/// requested; cleared in OnSingletonDestroy.
	/// </summary>
	public static System.Action ErrorDelegate
	{
		get { return m_ErrorDelegate; }
		set { m_ErrorDelegate = value; }
	}


	/// <summary>
	/// キャッシュ可能ならtrue
	/// </summary>
	private static bool m_enable_cache = true;
	/// <summary>
	/// Becomes false when OnSingletonAwake sees low memory; after that LoadStorageOrDownload never
	/// sets expect_cache on any entry.
	/// </summary>
	public static bool EnableCache
	{
		get{ return m_enable_cache; }
	}


	/// <summary>
	/// ファイルが存在するかを判定
	/// </summary>
	private static bool m_FileExist = true;
	/// <summary>
	/// Reflects only the most recent LoadFileIfExist call; the other load methods leave it
	/// unchanged.
	/// </summary>
	public static bool IsExist
	{
		get{ return m_FileExist; }

	}

	// ################################
	
	public static IEnumerator WaitForLoad(string path, bool expect_cache = false)
	{
		// LoadFile returns true only if a phase entered Loading; otherwise the coroutine ends
		// without yielding.
		if (LoadFile(path, expect_cache))
		{
			while (!IsDone)
			{
				yield return null;
			}
		}
	}
	
	/// <summary>
	/// Same as the single-path overload: polls IsDone once per frame after queuing every path.
	/// </summary>
	public static IEnumerator WaitForLoad(string[] paths, bool expect_cache = false)
	{
		if (LoadFile(paths, expect_cache))
		{
			while (!IsDone)
			{
				yield return null;
			}
		}
	}
	
	/// <summary>
	/// Steps WaitForLoad by hand and yields null for each of its frames, then yields the asset
	/// last; for example, two waiting frames give null, null, asset.
	/// </summary>
	public static IEnumerator<T> LoadAsset<T>(string path, bool expect_cache) where T : UnityEngine.Object
	{
		IEnumerator itr = WaitForLoad(path, expect_cache);
		while (itr.MoveNext())
		{
			yield return null;
		}
		// The as cast yields null when ResourceLoader.Load returns nothing or an object that is
		// not a T.
		yield return ResourceLoader.Load(path) as T;
	}

	// ################################

	/// <summary>
	/// シーン単位のアセットバンドル読み込み.
	/// </summary>
	/// <param name="scene">シーン名.</param>
	public static bool Load(string scene, Dictionary<string, System.Object> args = null)
	{
		// Several names share one loader, such as "map" and "hard_map" both using LoadMapFirst;
		// the result is the chosen loader's, which for most means "a phase is running".
		switch (scene) {
		case "common_load":					return LoadCommonLoad(args);
		case "title":						return LoadTitle(args);
		case "battle":						return LoadBattle(args);
		case "map":							return LoadMapFirst(args);
		case "hard_map":					return LoadMapFirst(args);
		case "second_map":					return LoadMapSecond(args);
		case "hard_second_map":				return LoadMapSecond(args);
		case "third_map":					return LoadMapThird(args);
		case "hard_third_map":				return LoadMapThird(args);
		case "event_map":					return LoadMapEvent(args);
		case "expedition_map":				return LoadMapEvent(args);
		case "vortex_map":					return LoadMapEvent(args);
		case "glory_map":					return LoadMapEvent(args);
		case "conquest_battles_attack_map":	return LoadMapSpecial(args);
		case "conquest_battles_defense_map":return LoadMapSpecial(args);
		case "travel_map":					return LoadMapSpecial(args);
		case "chest_map":					return LoadMapSpecial(args);
		case "sim":							return LoadHomeport(args);
		case "drama":						return LoadDrama(args);
		case "compose":						return LoadCompose(args);
		case "sim_friend":					return LoadFriendHome(args);
		case "opening":						return LoadOpening(args);
		case "tutorial":					return LoadTutorial(args);
		case "guild":						return LoadGuild(args);
		}

		// Unknown scene names queue nothing and report false.
		return false;
	}

	/// <summary>
	/// シーン単位のアセットバンドルアンロード.
	/// </summary>
	/// <param name="scene">シーン名.</param>
	public static void Unload(string scene, Dictionary<string, System.Object> args)
	{
		// Each name reaches the unloader paired with its loader in Load; unknown names are
		// ignored, and args is passed only to the unloaders that take it.
		switch (scene) {
		case "common_load":					UnloadCommonLoad();					break;
		case "title":						UnloadTitle();						break;
		case "battle":						UnloadBattle();						break;
		case "map":							UnloadMapFirst();					break;
		case "hard_map":					UnloadMapFirst();					break;
		case "second_map":					UnloadMapSecond();					break;
		case "hard_second_map":				UnloadMapSecond();					break;
		case "third_map":					UnloadMapThird();					break;
		case "hard_third_map":				UnloadMapThird();					break;
		case "event_map":					UnloadMapEvent();					break;
		case "expedition_map":				UnloadMapEvent();					break;
		case "vortex_map":					UnloadMapEvent();					break;
		case "glory_map":					UnloadMapEvent();					break;
		case "conquest_battles_attack_map":	UnloadMapSpecial();					break;
		case "conquest_battles_defense_map":UnloadMapSpecial();					break;
		case "travel_map":					UnloadMapSpecial();					break;
		case "chest_map":					UnloadMapSpecial();					break;
		case "sim":							UnloadHomeport(args);				break;
		case "drama":						UnloadDrama(args);					break;
		case "compose":						UnloadCompose(args);				break;
		case "sim_friend":					UnloadFriendHome(args);				break;
		case "opening":						UnloadOpening(args);				break;
		case "tutorial":					UnloadTutorial(args);				break;
		case "guild":						UnloadGuild(args);					break;
		}
	}

	/// <summary>
	/// commonロード.
	/// </summary>
	/// <returns>初回はfalse、ダウンロード完了後の2回目はtrue.</returns>
	public static bool LoadCommonLoad
	(
		Dictionary<string, System.Object> args
	)
	{
		// Both categories are queued without expecting cache; UnloadCommonLoad releases nothing,
		// so they stay loaded.
		LoadStorageOrDownloadCategory("const",	false);
		LoadStorageOrDownloadCategory("common",	false);

		// The download result goes through CallbackDownloadCommonLoad, which forwards to the
		// shared handler; the indicator is off.
		return LoadStorageOrDownloadStart(
			(exception)=>{ CallbackDownloadCommonLoad(exception); },
			(success)  =>{ CallbackLoad(success); },
			false);
	}

	/// <summary>
	/// commonアンロード
	/// </summary>
	public static void UnloadCommonLoad()
	{
		// マスターデータは解放しない.
	}

	/// <summary>
	/// 共通ロードダウンロード完了処理
	/// </summary>
	/// <param name="exception">例外.</param>
	private static void CallbackDownloadCommonLoad(System.Exception exception)
	{
		if (exception == null)
		{
		}

		// Forwarding keeps the phase flags and error dialogs the same as for every other scene.
		CallbackDownload(exception);
	}
	
	/// <summary>
	/// titleロード.
	/// </summary>
	public static bool LoadTitle
	(
		Dictionary<string, System.Object> args
	)
	{
		// Nothing is queued or started, and true is returned; IsDone is not changed by this call.
		return true;
	}

	/// <summary>
	/// titleアンロード
	/// </summary>
	public static void UnloadTitle()
	{
		// マスターデータは解放しない.
	}

	/// <summary>
	/// battleロード.
	/// </summary>
	public static bool LoadBattle
	(
		Dictionary<string, System.Object> args
	)
	{
		string eff_shipwake_string = "Assets/Download/Prefabs/Effects/eff_shipwake.prefab";
		// This path literal must match the one in UnloadBattle so that the same entry is released.
		LoadStorageOrDownloadFile(eff_shipwake_string, true);

		return LoadStorageOrDownloadStart(
			(exception)=>{ CallbackDownload(exception); },
			(success)  =>{ CallbackLoad(success); },
			false);
	}

	/// <summary>
	/// battleアンロード
	/// </summary>
	public static void UnloadBattle()
	{
		string eff_shipwake_string = "Assets/Download/Prefabs/Effects/eff_shipwake.prefab";
		// UnloadFile only marks the entry; the UnloadExec call below performs the release.
		UnloadFile(eff_shipwake_string);

		UnloadExec();
	}

	/// <summary>
	/// map1ロード.
	/// </summary>
	public static bool LoadMapFirst
	(
		Dictionary<string, System.Object> args
	)
	{
		// The map loaders queue MapShip's asset paths, the shared "map" category and one variant
		// category, all expecting cache; each unloader releases the same set.
		foreach (string path in MapShip.GetAssetsPath())
		{
			LoadStorageOrDownloadFile(path, true);
		}

		LoadStorageOrDownloadCategory("map", true);
		// This is the only category that differs between the map loaders, paired with
		// UnloadCategory("map_first").
		LoadStorageOrDownloadCategory("map_first", true);
		return LoadStorageOrDownloadStart(
			(exception)=>{ CallbackDownload(exception); },
			(success)  =>{ CallbackLoad(success); },
			false);
	}

	/// <summary>
	/// map1アンロード
	/// </summary>
	public static void UnloadMapFirst()
	{
		// MapShip.GetAssetsPath must return the same paths as it did at load time for every loaded
		// entry to be marked.
		foreach (string path in MapShip.GetAssetsPath())
		{
			UnloadFile(path);
		}

		UnloadCategory("map");
		UnloadCategory("map_first");
		// Must come after all the marking calls; entries marked later wait for the next
		// UnloadExec.
		UnloadExec();
	}

	/// <summary>
	/// map2ロード.
	/// </summary>
	public static bool LoadMapSecond
	(
		Dictionary<string, System.Object> args
	)
	{
		foreach (string path in MapShip.GetAssetsPath())
		{
			LoadStorageOrDownloadFile(path, true);
		}

		LoadStorageOrDownloadCategory("map", true);
		// Variant category for the second and hard second maps, released by UnloadMapSecond.
		LoadStorageOrDownloadCategory("map_second", true);
		return LoadStorageOrDownloadStart(
			(exception)=>{ CallbackDownload(exception); },
			(success)  =>{ CallbackLoad(success); },
			false);
	}

	/// <summary>
	/// map3ロード.
	/// </summary>
	public static bool LoadMapThird
	(
		Dictionary<string, System.Object> args
	)
	{
		foreach (string path in MapShip.GetAssetsPath())
		{
			LoadStorageOrDownloadFile(path, true);
		}
		
		LoadStorageOrDownloadCategory("map", true);
		// Variant category for the third and hard third maps, released by UnloadMapThird.
		LoadStorageOrDownloadCategory("map_third", true);
		return LoadStorageOrDownloadStart(
			(exception)=>{ CallbackDownload(exception); },
			(success)=>{ CallbackLoad(success); },
			false);
	}

	/// <summary>
	/// map2アンロード
	/// </summary>
	public static void UnloadMapSecond()
	{
		foreach (string path in MapShip.GetAssetsPath())
		{
			UnloadFile(path);
		}

		UnloadCategory("map");
		UnloadCategory("map_second");
		UnloadExec();
	}

	/// <summary>
	/// map3 アンロード
	/// </summary>
	public static void UnloadMapThird()
	{
		foreach (string path in MapShip.GetAssetsPath())
		{
			UnloadFile(path);
		}
		
		UnloadCategory("map");
		UnloadCategory("map_third");
		UnloadExec();
	}

	/// <summary>
	/// map (出陣、特殊:通商、戦場)　ロード.
	/// </summary>
	public static bool LoadMapSpecial
	(
		Dictionary<string, System.Object> args
	)
	{
		foreach (string path in MapShip.GetAssetsPath())
		{
			LoadStorageOrDownloadFile(path, true);
		}

		LoadStorageOrDownloadCategory("map",			true);
		// Shared by the conquest, travel and chest scenes through Load.
		LoadStorageOrDownloadCategory("map_special",	true);
		return LoadStorageOrDownloadStart(
			(exception)=>{ CallbackDownload(exception); },
			(success)  =>{ CallbackLoad(success); },
			false);
	}

	/// <summary>
	/// map (出陣、特殊:通商、戦場)　アンロード
	/// </summary>
	public static void UnloadMapSpecial()
	{
		foreach (string path in MapShip.GetAssetsPath())
		{
			UnloadFile(path);
		}

		UnloadCategory("map");
		UnloadCategory("map_special");
		UnloadExec();
    }

	/// <summary>
	/// map (期間限定) ロード
	/// </summary>
	public static bool LoadMapEvent
		(
		Dictionary<string, System.Object> args
		)
	{
		foreach (string path in MapShip.GetAssetsPath())
		{
			LoadStorageOrDownloadFile(path, true);
		}
		
		LoadStorageOrDownloadCategory("map",			true);
		// Shared by the event, expedition, vortex and glory scenes through Load.
		LoadStorageOrDownloadCategory("map_event",	true);
		return LoadStorageOrDownloadStart(
			(exception)=>{ CallbackDownload(exception); },
			(success)  =>{ CallbackLoad(success); },
			false);
	}

	/// <summary>
	/// map (期間限定) アンロード
	/// </summary>
	public static void UnloadMapEvent
		(
		)
	{
		foreach (string path in MapShip.GetAssetsPath())
		{
			UnloadFile(path);
		}
		
		UnloadCategory("map");
		UnloadCategory("map_event");
		UnloadExec();
	}

	/// <summary>
	/// ホーム港ロード.
	/// </summary>
	public static bool LoadHomeport
		(
		Dictionary<string, System.Object> args
		)
	{
		// Only values that are List<string> are queued; other values fail the as cast and are
		// skipped.
		foreach (KeyValuePair<string, System.Object> load_list in SimMain.GetAssetBundleLoadList())
		{
			List<string> load_list_value = load_list.Value as List<string>;
			if (load_list_value != null)
			{
				LoadStorageOrDownloadFile(load_list_value.ToArray(), true);
			}
		}
		return LoadStorageOrDownloadStart(
			(exception)=>{ CallbackDownload(exception); },
			(success)  =>{ CallbackLoad(success); },
			false);
	}

	/// <summary>
	/// ホーム港アンロード
	/// </summary>
	public static void UnloadHomeport
		(
		Dictionary<string, System.Object> args
		)
	{
		// Unlike the load side, every value is enumerated directly as a List<string> without a
		// type check.
		foreach (List<string> unload_list in SimMain.GetAssetBundleUnloadList().Values)
		{
			foreach (string unload_path in unload_list)
			{
				UnloadFile(unload_path);
			}
		}

		// Runs after every path has been marked and before UnloadExec performs the release.
		SimMain.DisposeAssetBundleList();

		UnloadExec();
	}

	/// <summary>
	/// 他提督鎮守府ロード.
	/// </summary>
	public static bool LoadFriendHome
		(
		Dictionary<string, System.Object> args
		)
	{
		// Same filtering as LoadHomeport, applied to FriendSimMain's list.
		foreach (KeyValuePair<string, System.Object> load_list in FriendSimMain.GetAssetBundleLoadList())
		{
			List<string> load_list_value = load_list.Value as List<string>;
			if (load_list_value != null)
			{
				LoadStorageOrDownloadFile(load_list_value.ToArray(), true);
			}
		}

		return LoadStorageOrDownloadStart(
			(exception)=>{ CallbackDownload(exception); },
			(success)  =>{ CallbackLoad(success); },
			false);
	}

	/// <summary>
	/// 他提督鎮守府アンロード
	/// </summary>
	public static void UnloadFriendHome
		(
		Dictionary<string, System.Object> args
		)
	{
		foreach (List<string> unload_list in FriendSimMain.GetAssetBundleUnloadList().Values)
		{
			foreach (string unload_path in unload_list)
			{
				UnloadFile(unload_path);
			}
		}
		
		// Same ordering as UnloadHomeport: mark, dispose the list, then execute.
		FriendSimMain.DisposeAssetBundleList();

		UnloadExec();
	}

	/// <summary>
	/// オープニングロード.
	/// </summary>
	public static bool LoadOpening
		(
		Dictionary<string, System.Object> args
		)
	{
		// Nothing is queued or started, and true is returned.
		return true;
	}

	/// <summary>
	/// オープニングアンロード
	/// </summary>
	public static void UnloadOpening
		(
		Dictionary<string, System.Object> args
		)
	{
		// Only marks the category, since no UnloadExec follows; the release happens at the next
		// UnloadExec from any caller.
		UnloadCategory("opening");
	}

	/// <summary>
	/// ドラマパートロード.
	/// </summary>
	private static bool LoadDrama
	(
		Dictionary<string, System.Object> args
	)
	{
		// args must map string.Empty to an IEnumerator<string>; a missing key throws
		// KeyNotFoundException, and the enumerator is consumed here.
		IEnumerator<string> itr = args[string.Empty] as IEnumerator<string>;
		while (itr.MoveNext())
		{
			LoadStorageOrDownloadFile(itr.Current, false);
		}

		// Caching is not expected, and neither the indicator nor single mode is used.
		return LoadStorageOrDownloadStart(
			(exception)=>{ CallbackDownload(exception); },
			(success)  =>{ CallbackLoad(success); },
			false, false);
	}

	/// <summary>
	/// ドラマパートアンロード
	/// </summary>
	private static void UnloadDrama
	(
		Dictionary<string, System.Object> args
	)
	{
		// The enumerator used at load time has been consumed, so args here must carry one that
		// still yields the paths.
		IEnumerator<string> itr = args[string.Empty] as IEnumerator<string>;
		while (itr.MoveNext())
		{
			UnloadFile(itr.Current);
		}

		UnloadExec();
	}

	/// <summary>
	/// コンポーズパートロード.
	/// </summary>
	private static bool LoadCompose
	(
		Dictionary<string, System.Object> args
	)
	{
		// Only the keys are used, as asset paths; the values are ignored.
		foreach (string key in args.Keys)
		{
			LoadStorageOrDownloadFile(key, true);
		}
		
		return LoadStorageOrDownloadStart(
			(exception)=>{ CallbackDownload(exception); },
			(success)  =>{ CallbackLoad(success); },
			false);
	}
	
	/// <summary>
	/// コンポーズパートアンロード
	/// </summary>
	private static void UnloadCompose
	(
		Dictionary<string, System.Object> args
	)
	{
		// The same keys must be present that LoadCompose queued.
		foreach (string key in args.Keys)
		{
			UnloadFile(key);
		}
		
		UnloadExec();
	}

	/// <summary>
	/// チュートリアルパートロード.
	/// </summary>
	public static bool LoadTutorial
	(
		Dictionary<string, System.Object> args
	)
	{
		// Only queues the category; no start call is made here, and true is returned whatever was
		// queued.
		LoadStorageOrDownloadCategory("tutorial", false);
		return true;
	}
	
	/// <summary>
	/// チュートリアルパートアンロード
	/// </summary>
	public static void UnloadTutorial
	(
		Dictionary<string, System.Object> args
	)
	{
		UnloadCategory("tutorial");
		UnloadExec();
	}

	/// <summary>
	/// ギルドパートロード.
	/// </summary>
	private static bool LoadGuild
	(
	Dictionary<string, System.Object> args
	)
	{
		// Guild.GetAssetPath feeds both load and unload, so both must see the same list.
		foreach (string path in Guild.GetAssetPath())
		{
			LoadStorageOrDownloadFile(path, true);
		}
		
		return LoadStorageOrDownloadStart(
			(exception)=>{ CallbackDownload(exception); },
			(success)  =>{ CallbackLoad(success); },
			false);
	}
	
	/// <summary>
	/// ギルドパートアンロード
	/// </summary>
	private static void UnloadGuild
	(
	Dictionary<string, System.Object> args
	)
	{
		foreach (string path in Guild.GetAssetPath())
		{
			UnloadFile(path);
		}
		
		UnloadExec();
	}

	/// <summary>
	/// ファイル単位のロード開始.
	/// </summary>
	/// <param name="path">パス.</param>
	/// <param name="expect_cache">キャッシュされることを想定している場合true.</param>
	public static bool LoadFile(string[] paths, bool expect_cache = false)
	{
		// Unlike the scene loaders, file loads start with the indicator on.
		foreach (string path in paths)
		{
			LoadStorageOrDownloadFile(path, expect_cache);
		}

		return LoadStorageOrDownloadStart(
			(exception)=>{ CallbackDownload(exception); },
			(success)  =>{ CallbackLoad(success); },
			true, false);
	}

	/// <summary>
	/// ファイル単位のロード開始.
	/// </summary>
	/// <param name="path">パス.</param>
	/// <param name="expect_cache">キャッシュされることを想定している場合true.</param>
	public static bool LoadFile(string path, bool expect_cache = false)
	{
		LoadStorageOrDownloadFile(path, expect_cache);

		return LoadStorageOrDownloadStart(
			(exception)=>{ CallbackDownload(exception); },
			(success)  =>{ CallbackLoad(success); },
			true, false);
	}

	/// <summary>
	/// ファイル単位の存在チェック付きロード開始.
	/// </summary>
	/// <param name="path">パス.</param>
	/// <param name="expect_cache">キャッシュされることを想定している場合true.</param>
	public static bool LoadFileIfExist(string path, bool expect_cache)
	{
		// When the data is absent, IsExist becomes false and true is returned without starting
		// anything, so callers should check IsExist once IsDone holds.
		if (!ABD.IsDataExist(path))
		{
			m_FileExist = false;
			return true;			
		}
		m_FileExist = true;

		LoadStorageOrDownloadFile(path, expect_cache);
		
		return LoadStorageOrDownloadStart(
			(exception)=>{ CallbackDownload(exception); },
			(success)  =>{ CallbackLoad(success); },
			true, false);
	}

	/// <summary>
	/// アセットバンドルのダウンロード、読み込み開始.
	/// </summary>
	public static bool LoadStorageOrDownloadStart()
	{
		// Starts whatever the public LoadStorageOrDownload helpers queued earlier, using the
		// shared callbacks and the indicator.
		return LoadStorageOrDownloadStart(
			(exception)=>{ CallbackDownload(exception); },
			(success)  =>{ CallbackLoad(success); },
			true);
	}

	/// <summary>
	/// アセットバンドルのダウンロード、読み込み中止.
	/// </summary>
	public static void Abort()
	{
		// Both queues are stopped and both modes are forced to Wait, so IsDone becomes true;
		// success flags keep their values, which are false for a phase that had not finished
		// successfully.
		AssetBundleDownload.Instance.Abort();
		AssetBundleLoad.Instance.Abort();

		m_DownloadMode = Mode.Wait;
		m_LoadMode = Mode.Wait;
	}
	
	/// <summary>
	/// アセットバンドルのダウンロード、読み込み完了.
	/// </summary>
	public static void Complete()
	{
		// Unlike Abort, this leaves the singletons running and only resets the tracked modes.
		m_DownloadMode = Mode.Wait;
		m_LoadMode = Mode.Wait;
	}

	/// <summary>
	/// 起動処理.
	/// </summary>
	protected override void OnSingletonAwake()
	{
		// メモリが少ない場合はキャッシュを使わない
		if (Memory.TotalMemory() <= 1024*1024)
		{
			// The threshold is at or below 1024*1024 (1,048,576) as returned by
			// Memory.TotalMemory.
			m_enable_cache = false;
		}
	}

	/// <summary>
	/// 終了処理.
	/// </summary>
	protected override void OnSingletonDestroy()
	{
		// Clears caller-registered handlers so they are not kept after the singleton is destroyed.
		m_RetryDelegate = null;
		m_ErrorDelegate = null;
	}

	// ----------------------------------------------------------------

	/// <summary>
	/// ロード.
	/// </summary>
	/// <param name="path">パス.</param>
	/// <param name="expect_cache">キャッシュされることを想定している場合true.</param>
	public static void LoadStorageOrDownload
	(
		DownloadData data,
		bool expect_cache
	)
	{
		// A null entry is skipped.
		if (data == null)
		{
			return;
		}

		// キャッシュが使える場合のみキャッシュを想定する
		if (m_enable_cache && expect_cache)
		{
			// Only ever sets the flag to true; otherwise the entry keeps whatever expect_cache it
			// already had.
			data.expect_cache = expect_cache;
		}

		// An entry the download queue does not accept is handed straight to the load queue; an
		// accepted entry is not added to the load queue here.
		if (!AssetBundleDownload.Instance.AddDownload(data)) {
			AssetBundleLoad.Instance.AddLoad(data);
		}
	}

	/// <summary>
	/// ロード.
	/// </summary>
	/// <param name="files">アセットバンドルのパス.</param>
	/// <param name="expect_cache">キャッシュされることを想定している場合true.</param>
	public static void LoadStorageOrDownloadFile
	(
		string	 file,
		bool	expect_cache
	)
	{
		// When no download data is needed, every load and unload helper returns without touching
		// the queues, and scene loaders then only call start.
		if (!ResourceLoader.NeedDownloadData)
		{
			return;
		}

		LoadStorageOrDownload(ABD.GetDataFullPath(file), expect_cache);
	}

	/// <summary>
	/// ロード.
	/// </summary>
	/// <param name="files">アセットバンドルのパス配列.</param>
	/// <param name="expect_cache">キャッシュされることを想定している場合true.</param>
	public static void LoadStorageOrDownloadFile
	(
		string[] files,
		bool expect_cache = false
	)
	{
		if (files == null)
		{
			return;
		}

		// A null array is ignored; null elements are passed on unchanged.
		for (int i = 0; i < files.Length; ++i)
		{
			LoadStorageOrDownloadFile(files[i], expect_cache);
		}
	}

	/// <summary>
	/// ロード.
	/// </summary>
	/// <param name="path">サーバーパス.</param>
	/// <param name="expect_cache">キャッシュされることを想定している場合true.</param>
	public static void LoadStorageOrDownloadDirectory
	(
		string	 path,
		bool	expect_cache
	)
	{
		if (!ResourceLoader.NeedDownloadData)
		{
			return;
		}

		foreach (DownloadData data in ABD.DirectoryDictionary[path])
		{
			LoadStorageOrDownload(data, expect_cache);
		}
	}
	
	/// <summary>
	/// ロード.
	/// </summary>
	/// <param name="paths">サーバーパス.</param>
	/// <param name="expect_cache">キャッシュされることを想定している場合true.</param>
	public static void LoadStorageOrDownloadDirectory
	(
		string[] paths,
		bool expect_cache
	)
	{
		if (paths == null)
		{
			return;
		}

		for (int i = 0; i < paths.Length; ++i)
		{
			LoadStorageOrDownloadDirectory(paths[i], expect_cache);
		}
	}

	/// <summary>
	/// ロード.
	/// </summary>
	/// <param name="category">カテゴリ名.</param>
	/// <param name="expect_cache">キャッシュされることを想定している場合true.</param>
	public static void LoadStorageOrDownloadCategory
	(
		string	 category,
		bool	expect_cache
	)
	{
		if (!ResourceLoader.NeedDownloadData)
		{
			return;
		}

		foreach (DownloadData data in ABD.CategoryDictionary[category])
		{
			LoadStorageOrDownload(data, expect_cache);
		}
	}
	
	/// <summary>
	/// ロード.
	/// </summary>
	/// <param name="categories">ディレクトリ名配列.</param>
	/// <param name="expect_cache">キャッシュされることを想定している場合true.</param>
	public static void LoadStorageOrDownloadCategory
	(
		string[] categories,
		bool expect_cache
	)
	{
		if (categories == null)
		{
			return;
		}

		for (int i = 0; i < categories.Length; ++i)
		{
			LoadStorageOrDownloadCategory(categories[i], expect_cache);
		}
	}

	/// <summary>
	/// ロード.
	/// </summary>
	/// <param name="tag">タグ名.</param>
	/// <param name="expect_cache">キャッシュされることを想定している場合true.</param>
	public static void LoadStorageOrDownloadTag
		(
		string tag,
		bool expect_cache
		)
	{
		if (!ResourceLoader.NeedDownloadData)
		{
			return;
		}

		foreach (DownloadData data in ABD.TagDictionary[tag])
		{
			LoadStorageOrDownload(data, expect_cache);
		}
	}

	/// <summary>
	/// ロード.
	/// </summary>
	/// <param name="tag">タグ名.</param>
	/// <param name="expect_cache">キャッシュされることを想定している場合true.</param>
	public static void LoadStorageOrDownloadCategoryTag
		(
		string	 category,
		string	 tag,
		bool expect_cache
		)
	{
		if (!ResourceLoader.NeedDownloadData)
		{
			return;
		}

		foreach (DownloadData data in ABD.TagDictionary[tag])
		{
			// string.Compare is case-sensitive; for example, for a tag whose entries are in "map"
			// and "battle", asking for "map" queues only the first.
			if (string.Compare(data.category, category) != 0)
			{
				continue;
			}

			LoadStorageOrDownload(data, expect_cache);
		}
	}

	/// <summary>
	/// ダウンロードと読み込み開始.
	/// </summary>
	/// <param name="download">ダウンロード完了通知ハンドラ.</param>
	/// <param name="load">読み込み完了通知ハンドラ.</param>
	public static bool LoadStorageOrDownloadStart(System.Action<System.Exception> download, System.Action<bool> load, bool indicator)
	{
		// Defaults single to false.
		return LoadStorageOrDownloadStart(download, load, indicator, false);
	}

	/// <summary>
	/// ダウンロードと読み込み開始.
	/// </summary>
	/// <param name="download">ダウンロード完了通知ハンドラ.</param>
	/// <param name="load">読み込み完了通知ハンドラ.</param>
	public static bool LoadStorageOrDownloadStart(System.Action<System.Exception> download, System.Action<bool> load, bool indicator,bool single)
	{
		// Success flags are cleared before each phase starts, so a result from an earlier batch
		// never counts for this one.
		m_DownloadSuccess = false;
		if (AssetBundleDownload.Instance.DownloadStart(download, indicator))
		{
			m_DownloadMode = Mode.Loading;
		}
		m_LoadSuccess = false;

		// Elapsed time in CallbackLoad is measured from this point.
		m_LoadStartTime = UnityEngine.Time.realtimeSinceStartup;
		// The second argument is always false here regardless of indicator; single is forwarded.
		if (AssetBundleLoad.Instance.LoadStart(load, false, single))
		{
			m_LoadMode = Mode.Loading;
		}

		// If the download queue does not start but the load queue does, the result is true and
		// IsDone stays false until CallbackLoad runs.
		return ((m_DownloadMode == Mode.Loading) || (m_LoadMode == Mode.Loading));
	}

	/// <summary>
	/// アンロード.
	/// 呼び出し元以外で参照しているものは解放されません。
	/// </summary>
	/// <param name="path">パス.</param>
	public static void Unload(DownloadData data)
	{
		// Marking only; AssetBundleData.UnloadExec performs the release.
		AssetBundleData.AddUnload(data);
	}

	/// <summary>
	/// アンロード.
	/// 呼び出し元以外で参照しているものは解放されません。
	/// </summary>
	/// <param name="path">パス.</param>
	public static void UnloadFile(string file)
	{
		if (!ResourceLoader.NeedDownloadData)
		{
			return;
		}

		Unload(ABD.GetDataFullPath(file));
	}

	/// <summary>
	/// アンロード.
	/// 呼び出し元以外で参照しているものは解放されません。
	/// </summary>
	/// <param name="path">パス.</param>
	public static void UnloadFile(string[] files)
	{
		if (files == null)
		{
			return;
		}

		for (int i = 0; i < files.Length; ++i)
		{
			// Null elements are skipped, unlike in the array load helper.
			if (files[i] == null)
			{
				continue;
			}

			UnloadFile(files[i]);
		}
	}

	/// <summary>
	/// アンロード.
	/// 呼び出し元以外で参照しているものは解放されません。
	/// </summary>
	/// <param name="path">パス.</param>
	public static void UnloadDirectory(string path)
	{
		if (!ResourceLoader.NeedDownloadData)
		{
			return;
		}

		foreach (DownloadData data in ABD.DirectoryDictionary[path])
		{
			Unload(data);
		}
	}
	
	/// <summary>
	/// アンロード.
	/// 呼び出し元以外で参照しているものは解放されません。
	/// </summary>
	/// <param name="paths">パス.</param>
	public static void UnloadDirectory(string[] paths)
	{
		if (paths == null)
		{
			return;
		}

		for (int i = 0; i < paths.Length; ++i)
		{
			UnloadDirectory(paths[i]);
		}
	}

	/// <summary>
	/// アンロード.
	/// 呼び出し元以外で参照しているものは解放されません。
	/// </summary>
	/// <param name="category">カテゴリ名.</param>
	public static void UnloadCategory(string category)
	{
		if (!ResourceLoader.NeedDownloadData)
		{
			return;
		}

		foreach (DownloadData data in ABD.CategoryDictionary[category])
		{
			Unload(data);
		}
	}
	
	/// <summary>
	/// アンロード.
	/// 呼び出し元以外で参照しているものは解放されません。
	/// </summary>
	/// <param name="categories">カテゴリ名配列.</param>
	public static void UnloadCategory(string[] categories)
	{
		if (categories == null)
		{
			return;
		}

		for (int i = 0; i < categories.Length; ++i)
		{
			UnloadCategory(categories[i]);
		}
	}

	/// <summary>
	/// アンロード.
	/// 呼び出し元以外で参照しているものは解放されません。
	/// </summary>
	/// <param name="tag">タグ名.</param>
	public static void UnloadTag(string tag)
	{
		if (!ResourceLoader.NeedDownloadData)
		{
			return;
		}

		foreach (DownloadData data in ABD.TagDictionary[tag])
		{
			Unload(data);
		}
	}

	/// <summary>
	/// アンロード.
	/// 呼び出し元以外で参照しているものは解放されません。
	/// </summary>
	/// <param name="tag">タグ名.</param>
	public static void UnloadCategoryTag(string category, string tag)
	{
		if (!ResourceLoader.NeedDownloadData)
		{
			return;
		}

		foreach (DownloadData data in ABD.TagDictionary[tag])
		{
			// Same case-sensitive category filter as LoadStorageOrDownloadCategoryTag.
			if (string.Compare(data.category, category) != 0)
			{
				continue;
			}

			Unload(data);
		}
	}
	
	/// <summary>
	/// アンロード実行.
	/// 主にオブジェクトの解放処理について
	/// 			・テスト環境：同期的に実行
	/// 			・本番環境　：非同期で実行
	/// </summary>
	public static void UnloadExec()
	{
		// Every scene unloader above finishes through here, except UnloadOpening and
		// UnloadCommonLoad.
		AssetBundleData.UnloadExec(true);
	}

	// ----------------------------------------------------------------
	
	/// <summary>
	/// ダウンロード後コールバック.
	/// </summary>
	/// <param name="exception">例外.</param>
	private static void CallbackDownload(System.Exception exception)
	{
		if (exception == null)
		{
			// Only this path marks the download as succeeded and returns it to Wait.
			m_DownloadSuccess = true;
			m_DownloadMode = Mode.Wait;
		}
		else
		{
			if(m_ErrorDelegate != null){
				m_ErrorDelegate();
			}
			AssetBundleDownloadException ex = exception as AssetBundleDownloadException;
			// File I/O errors, whether a raw IOException or a download exception with the FILEIO
			// code, get a dialog with no retry action.
			if (exception is IOException || ex != null && ex.errorCode == AssetBundleDownloadException.ERRORCODE.FILEIO)
			{
				if (exception is IOException)
				{
					// Wraps the IOException so the dialog always receives the FILEIO download
					// exception form.
					exception = new AssetBundleDownloadException(exception.Message, AssetBundleDownloadException.ERRORCODE.FILEIO);
				}
				NetworkExceptionDialog.Request(NetworkExceptionDialog.CALLER_ID.ABMGR_DL, exception, null, null);
			}
			else
			{
				if (ex != null)
				{
					// All other errors are marked retryable and offered a retry button.
					ex.retry = true;
				}
				NetworkExceptionDialog.Request(NetworkExceptionDialog.CALLER_ID.ABMGR_DL, exception, () => 
				{
					// The retry reports back through this same handler, so a repeated failure
					// shows the dialog again, and the mode stays Loading until a retry succeeds or
					// Abort or Complete runs.
					AssetBundleDownload.Instance.RetryDownload((exception2) => { CallbackDownload(exception2); });
				}, Localization.Get("ERROR_BUTTON_RETRY"));
			}
		}
	}

	/// <summary>
	/// 計測　時間
	/// </summary>
	private static double m_LoadStartTime;
	/// <summary>
	/// Overwritten by each CallbackLoad; it holds the text of the last load only.
	/// </summary>
	public static string m_LoadTimeText;

	/// <summary>
	/// 読み込み後コールバック.
	/// </summary>
	/// <param name="success">成功ならtrue.</param>
	private static void CallbackLoad(bool success)
	{
		// For example, a start at 10.0 s and a callback at 10.25 s give about "AssetBundle Loading
		// Time = 250ms".
		m_LoadTimeText = "AssetBundle Loading Time = "+ (Time.realtimeSinceStartup - m_LoadStartTime)*1000.0d +"ms";

		m_LoadSuccess = success;
		// Load success is whatever the load singleton reported; an unsuccessful load still ends
		// the Loading state.
		m_LoadMode = Mode.Wait;
	}
}
