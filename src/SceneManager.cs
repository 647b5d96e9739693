/*
 * Drives scene changes from a singleton component: a scene is a prefab loaded from Resources or a
 * Unity level, loaded either as the main scene or additively under a separate root. ChangeScene
 * and BackScene record the target, start a fade or loading screen and table and asset bundle
 * loads, then hand m_Proc a chain of step methods that Update runs each frame. The chain waits for
 * fade-out, removes the old scene, waits for bundles, builds the new scene, waits for server data
 * and the scene's own readiness, then fades in. All state is static, and a non-null m_NextScene
 * marks a transition in progress and blocks new requests. A scene that was left with its stack
 * flag set is pushed onto a back stack whose top is index 0.
 */
using System.Collections.Generic;

using System.IO;
using System.Linq;
using System;
using System.Xml.Serialization;
using System.Text.RegularExpressions;

using UnityEngine;

/// <summary>
/// シーン管理
/// </summary>
public class SceneManager : SingletonBase<SceneManager>
{
	/// <summary>
	/// シーン遷移フェード時間（デフォルト）
	/// </summary>
	public const float CHANGE_SCENE_FADE_DEFAULT_TIME = 0.5f;

	/// <summary>
	/// パス
	/// </summary>
	private const string PATH = "Prefabs/Scenes/";

	/// <summary>
	/// シーンスタック数
	/// </summary>
	private const int SCENE_STACK_NUM = 1024;


	/// <summary>
	/// Describes one scene request: its name, how it is loaded, whether it is pushed onto the back
	/// stack when left, and optional named arguments that CheckScene also compares.
	/// </summary>
	[System.Serializable]
	public class Scene
	{
		public string name;
		public Type type;
		public bool stack;
		public Dictionary<string, object> args;

		/// <summary>
		/// With no arguments, args stays null rather than empty; when a key repeats, only its first
		/// value is kept.
		/// </summary>
		public Scene(string scene, Type type, bool stack, params KeyValuePair<string, object>[] args)
		{
			this.name = scene;
			this.type = type;
			this.stack = stack;

			if( args != null && args.Length > 0 )
			{
				this.args = new Dictionary<string, object>();
				foreach( KeyValuePair<string, object> v in args )
				{
					if( !this.args.ContainsKey(v.Key) )
					{
						this.args.Add(v.Key, v.Value);
					}
				}
			}
		}
	}

	/// <summary>
	/// 起動シーン
	/// </summary>
	[SerializeField]
	private Scene		m_BootScene;

	/// <summary>
	/// 加算シーン
	/// </summary>
	[SerializeField]
	private GameObject	m_AdditiveSceneObject;
	/// <summary>
	/// Resolves the additive root through the singleton, so the static helpers below can reach it;
	/// it is null while no SceneManager instance exists.
	/// </summary>
	private static GameObject AdditiveSceneObject
	{
		get
		{
			if( SingletonBase<SceneManager>.Instance )
			{
				return SingletonBase<SceneManager>.Instance.m_AdditiveSceneObject;
			}
			
			return null;
		}
	}

	/// <summary>
	/// True only when loading screen, fade, asset bundles and this manager's own step chain all
	/// report done; is_done is cleared by the ChangeSceneParam overload and set by Wait.
	/// </summary>
	public static bool IsDone
	{
		get
		{
			return (
				Loading.IsDone &&
				Fade.IsDone &&
				AssetBundleManager.IsDone &&
				is_done
				);
		}
	}

	/// <summary>
	/// Reflects the shared connector, which ChangeScene uses for the user data request.
	/// </summary>
	public static bool IsConnecting
	{
		get
		{
			return m_Connector.IsConnecting == true;
		}
	}

	/// <summary>
	/// 遷移予定のシーン
	/// </summary>
	public static Scene NextScene
	{
		get{ return m_NextScene; }
	}

	/// <summary>
	/// 遷移したシーン
	/// </summary>
	public static Scene PrevScene
	{
		get{ return m_PrevScene; }
	}

	/// <summary>
	/// 現在のシーン
	/// </summary>
	public static Scene CurrentScene
	{
		get{ return m_CurrentScene; }
	}

	/// <summary>
	/// 戻るシーンが存在するかどうか
	/// </summary>
	public static bool IsBackScene
	{
		get
		{
			// Counts every entry, including ones BackScene may later discard because they equal
			// the current scene.
			return ( m_SceneStack.Count > 0 );
		}
	}

	/// <summary>
	/// 戻るシーンを得る
	/// </summary>
	private static Scene PopScene
	{
		get
		{
			if( m_SceneStack.Count <= 0 )
			{
				return null;
			}

			// Index 0 is the top of the stack, matching the Insert at 0 in StackScene.
			Scene scene = m_SceneStack[0];
			m_SceneStack.RemoveAt(0);
			return scene;
		}
	}
	
	private static Scene PeekScene
	{
		get
		{
			if( m_SceneStack.Count <= 0 )
			{
				return null;
			}
			
			return m_SceneStack[0];
		}
	}

	/// <summary>
	/// Holds the current step; Update calls Execute every frame, and each step advances the chain
	/// by assigning the next method to Func.
	/// </summary>
	private static Procedure m_Proc = new Procedure();

	private void Start()
	{
		// 最初のシーン起動
		m_LastScene = m_BootScene;
		// The current scene must be set before ChangeScene, which unloads tables by the current
		// scene's name and reads it without a null check.
		m_CurrentScene = m_LastScene;
		
		// The boot scene is a prefab; its flags skip the user data request, leave it off the back
		// stack, use the black fade rather than the loading screen, and fade both ways.
		ChangeScene( m_BootScene.name, Type.Object, false, false, false, true, true );
	}

	/// <summary>
	/// シーンスタック
	/// </summary>
	static List<Scene> m_SceneStack = new List<Scene>();

	/// <summary>
	/// シーンオブジェクト
	/// </summary>
	private static GameObject m_SceneObject;

	/// <summary>
	/// シーン生成用
	/// </summary>
	private static AsyncOperation m_AsyncOperationScene;

	/// <summary>
	/// リソース管理用
	/// </summary>
	private static AsyncOperation m_AsyncOperationResource;

	/// <summary>
	/// 加算フラグ
	/// </summary>
	private static bool	m_Additive = false;

	/// <summary>
	/// 遷移予定シーン
	/// </summary>
	private static Scene m_NextScene = null;

	/// <summary>
	/// 現在シーン
	/// </summary>
	private static Scene m_CurrentScene = null;

	/// <summary>
	/// 前のシーン
	/// </summary>
	private static Scene m_LastScene = null;

	/// <summary>
	/// 前に遷移したシーン
	/// </summary>
	private static Scene m_PrevScene = null;

	/// <summary>
	/// フェードイン
	/// </summary>
	private static bool	m_Fadein = false;

	/// <summary>
	/// フェード時間
	/// </summary>
	private static float m_FadeTime = CHANGE_SCENE_FADE_DEFAULT_TIME;

	/// <summary>
	/// 解放コンテンツが存在するか
	/// </summary>
	private static bool	m_Release = false;

	/// <summary>
	/// 初期化が休止であるか
	/// </summary>
	private static bool m_Initialize = false;

	/// <summary>
	/// ロードで遷移するかどうか
	/// </summary>
	private static bool m_UseLoading = false;

	/// <summary>
	/// フェードインの通知を行ったかどうか(１回だけ通知)
	/// </summary>
	private static bool m_NotifyFadein = false;

	/// <summary>
	/// 通信通知を行ったかどうか(１回だけ通知)
	/// </summary>
	private static bool m_NotifyConnect = false;

	/// <summary>
	/// テーブルロード通知を行ったかどうか(１回だけ通知)
	/// </summary>
	private static bool m_NotifyTblLoad = false;

	/// <summary>
	/// アセットバンドルロード通知を行ったかどうか(１回だけ通知)
	/// </summary>
	private static bool m_NotifyAssetBundle = false;

	/// <summary>
	/// 通信中インジケータ
	/// </summary>
	private static bool m_ConnectWaitIndicator = false;

	/// <summary>
	/// 通信管理
	/// </summary>
	private static ConnectBase m_Connector = new ConnectBase();

	/// <summary>
	/// シーン削除時のイベント
	/// </summary>
	private static Action m_RemovedSceneDelegate = null;

	/// <summary>
	/// シーンロード時のイベント
	/// </summary>
	private static Action m_LoadedSceneDelegate = null;


	/// <summary>
	/// シーンが存在するかどうか
	/// </summary>
	public static bool IsExistScene( string scene )
	{
		// メインオブジェクトを確認
		if( m_SceneObject != null && string.Compare( m_SceneObject.name, scene ) == 0 )
		{
			// The main scene matches by exact, case-sensitive name; otherwise the additive root is
			// searched.
			return true;
		}
		
		// 加算オブジェクトを確認
		GameObject additive_obj = Utility.FindGameObject( AdditiveSceneObject, scene );
		if( additive_obj != null )
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// シーンオブジェクトを得る
	/// </summary>
	public static GameObject GetSceneObject( string scene )
	{
		// メインオブジェクトを確認
		if( m_SceneObject != null && string.Compare( m_SceneObject.name, scene ) == 0 )
		{
			return m_SceneObject;
		}
		
		// 加算オブジェクトを確認
		GameObject additive_obj = Utility.FindGameObject( AdditiveSceneObject, scene );
		return additive_obj;
	}

	/// <summary>
	/// シーンロード完了しているかどうかのインターフェース
	/// </summary>
	private static ISceneObject m_SceneObjScript = null;

	/// <summary>
	/// Level loads finish asynchronously, so their root objects are found here by the "scene" tag
	/// once the operation is done and then reparented.
	/// </summary>
	private void Update()
	{
		//*** 非同期の終了を待つ

		if( m_AsyncOperationScene != null )
		{
			if( m_AsyncOperationScene.isDone )
			{
				// 加算読み込みの場合は読み込んだオブジェクトの親に加算シーンを設定する
				if( m_Additive )
				{
					// 最後に読み込んだオブジェクトを取得
					GameObject additive_obj = GameObject.FindGameObjectWithTag("scene");
					if( additive_obj != null )
					{
						additive_obj.transform.parent = m_AdditiveSceneObject.transform;
						// The additive flag is cleared only when an object was found, but the
						// operation is dropped below either way.
						m_Additive = false;
					}
				}
				else
				{
					// シーンオブジェクトを収得してセットする
					GameObject[] objs = GameObject.FindGameObjectsWithTag("scene");
					// Every root-level tagged object is adopted in turn, so with several of them
					// the last one becomes m_SceneObject; already parented ones are older scenes
					// and are skipped.
					foreach( GameObject obj in objs )
					{
						// 親がいる場合
						if( obj.transform.parent != null )
						{
							continue;
						}

						m_SceneObject = obj;

						// 現在のオブジェクトの子に設定
						m_SceneObject.transform.parent = transform;
					}
				}

				// Clearing the operation is what releases WaitChangeScene, which waits for this
				// field to become null.
				m_AsyncOperationScene = null;
			}
		}

		//*** プロシージャ関数

		m_Proc.Execute();
	}

	private static void Initialize()
	{
	}

	/// <summary>
	/// シーンロード
	/// </summary>
	public static GameObject Load( string scene )
	{
		Remove();

		// Remove runs first, so the class's own Instantiate finds no scene object and leaves the
		// new one unparented until it is placed under the manager here.
		m_SceneObject = Instantiate( Resources.Load( PATH+scene ) ) as GameObject;
		m_SceneObject.name = scene;

		m_SceneObject.transform.parent = SingletonBase<SceneManager>.Instance.transform;

		return m_SceneObject;
	}

	/// <summary>
	/// シーンロード加算(Additive)
	/// </summary>
	public static GameObject LoadAdditive( string scene )
	{
		// While a main scene exists, the class's Instantiate first parents the object under it; it
		// is then moved under the additive root.
		GameObject obj = Instantiate( Resources.Load( PATH+scene ) ) as GameObject;
		obj.name = scene;

		obj.transform.parent = AdditiveSceneObject.transform;

		return obj;
	}

	/// <summary>
	/// レベル読み込み
	/// </summary>
	public static void LoadLevel( string level )
	{
		Remove();

		m_Additive = false;
		// The object is picked up later in Update once the load completes.
		m_AsyncOperationScene = Application.LoadLevelAsync( level );
	}
	
	/// <summary>
	/// レベル読み込み加算(Additive)
	/// </summary>
	public static void LoadLevelAdditive( string level )
	{
		Remove();
		
		m_Additive = true;
		m_AsyncOperationScene = Application.LoadLevelAdditiveAsync( level );
	}
	
	/// <summary>
	/// レベル読み込み
	/// </summary>
	public static void LoadLevel( int level )
	{
		Remove();
		
		m_Additive = false;
		m_AsyncOperationScene = Application.LoadLevelAsync( level );
	}
	
	/// <summary>
	/// レベル読み込み加算(Additive)
	/// </summary>
	public static void LoadLevelAdditive( int level )
	{
		Remove();
		
		m_Additive = true;
		m_AsyncOperationScene = Application.LoadLevelAdditiveAsync( level );
	}

	/// <summary>
	/// シーン削除
	/// </summary>
	public static void Remove()
	{
		// メインオブジェクトを削除
		if( m_SceneObject != null )
		{
			Destroy( m_SceneObject );
			m_SceneObject = null;
		}
	}

	/// <summary>
	/// 指定シーン削除
	/// </summary>
	public static void RemoveScene( string scene )
	{
		// メインオブジェクトを確認
		if( (m_SceneObject != null) && (string.Compare( m_SceneObject.name, scene ) == 0) )
		{
			Destroy( m_SceneObject );
			m_SceneObject = null;
		}
		
		// 加算オブジェクトを確認
		GameObject additive_obj = Utility.FindGameObject( AdditiveSceneObject, scene );
		if( additive_obj != null )
		{
			Destroy( additive_obj );
			additive_obj = null;
		}
	}

	/// <summary>
	/// <para>全てのシーンを削除</para>
	/// </summary>
	public static void RemoveAllAdditiveScene()
	{
		// Destroy takes effect at the end of the frame, so removing children while enumerating the
		// transform does not skip any.
		foreach( Transform child in AdditiveSceneObject.transform )
		{
			UnityEngine.GameObject.Destroy( child.gameObject );
		}
	}

	/// <summary>
	/// 遷移
	/// </summary>
	public static void ChangeScene(ChangeSceneParam param)
	{
		// Marks the manager busy for IsDone until Wait sets the flag again.
		is_done = false;

		// While the current scene is named "sim", the request is routed through SimMain instead of
		// being handled here.
		if (m_CurrentScene.name == "sim") {
			SimMain.ChangeSceneFromSim (param.scene, param.type, param.user_data, param.stack, param.use_loading, param.fadein, param.fadeout, param.args);
		} else {
			ChangeScene (param.scene, param.type, param.user_data, param.stack, param.use_loading, param.fadein, param.fadeout, param.args);
		}
	}

	public static void ChangeScene( string scene, Type type=Type.Object, bool user_data=true, bool stack=true, bool use_loading=false, bool fadein=true, bool fadeout=true, params KeyValuePair<string, object>[] argv )
	{
		// A request made while another transition is still running is dropped silently.
		if( m_NextScene != null )
		{
			return;
		}

		// Start time for the duration text built in WaitFadeIn.
		m_ChangeSceneStartTime = Time.realtimeSinceStartup;

		// 不正なシーン名チェック
		if( type == Type.Object || type == Type.AdditiveObject )
		{
			// For prefab types, every character outside letters, digits and underscore is
			// stripped, so for example "top-title" becomes "toptitle" before the prefab is looked
			// up.
			scene = new Regex("[^0-9A-Za-z_]").Replace(scene, string.Empty);

			// A name with no matching prefab aborts the request before any state changes except
			// the start time.
			if( Resources.Load( PATH+scene ) == null )
			{
				return;
			}
		}

		// シーンで持つテーブルのアンロード
		DataTableManager.Unload( m_CurrentScene.name );

		//*** データ取得

		m_NextScene = new Scene( scene, type, stack, argv );

		m_FadeTime = CHANGE_SCENE_FADE_DEFAULT_TIME;
		m_Fadein = fadein;
		m_NotifyFadein = fadein;
		// The return value is kept as a pending flag; Wait sends SendCompleteTblLoad once when
		// loading ends and clears it.
		m_NotifyTblLoad = DataTableManager.Load( m_NextScene.name );

		// 以下の条件が全て満たされた時、各リソースの破棄を行います
		// ・一定時間の通信が無かった
		// （端末のメモリが少ない場合も、本チェックを通過した場合は破棄を実行してしまいます）
		m_Release = true;
		StaticManager.LowMemoryWarning = false;

		// Cleared here because ReDownload calls this method and then sets the flag afterwards; a
		// normal change never clears the stack or additive scenes.
		m_Initialize = false;

		if( user_data && ! TutorialManager.IsTutorial )
		{
			// The response is applied in CallbackUserData; Wait does not leave for WaitSceneLoad
			// while the connector is still busy.
			m_Connector.Request(
				GameGetUserDataRequest.Create(),
				CallbackUserData,
				true, true
				);
		}

		//*****

		if( fadeout )
		{
			// シーン遷移で利用したい機能
			m_UseLoading = use_loading;

			// The choice is remembered in m_UseLoading so WaitFadeout, WaitSceneLoad and
			// WaitFadeIn poll and restart the same overlay.
			if( use_loading )
			{
				Loading.Start( Color.white, m_FadeTime );
			}
			else
			{
				Fade.Start( Color.black, m_FadeTime );
			}
			
			// Old scene removal waits until the screen is covered.
			m_Proc.Func = WaitFadeout;
		}
		else
		{
			// Without fade-out, the old scene is removed on the next step at once.
			m_Proc.Func = RemoveScene;
		}
	}

	/// <summary>
	///  ユーザーデータ取得コールバック
	/// </summary>
	private static void CallbackUserData( bool success, ServerWebResponse response )
	{
		// A failed request is ignored here; the transition still goes on with the existing user
		// data.
		if( success )
		{
			GameGetUserDataResponse res = response as GameGetUserDataResponse;

			// ユーザーデータセット
			UserDataManager.SetUserData( res.user_data, true );

			// ギルド情報
			UserDataManager.SetUserGuildData( res.user_guild_data, res.guild_name, res.last_guild_invite_time );

			// ゲーム機能
			GameFunction.SetGameFunctionData( res.functions );

			TimeManager.ServerTime = res.server_time;
		}
	}

	/// <summary>
	/// 戻る
	/// </summary>
	public static void BackScene()
	{
		BackScene( true, false );
	}

	/// <summary>
	/// 戻る（フェード制御付き）
	/// </summary>
	public static void BackScene( bool fadein, bool use_loading )
	{
		// スタックがなければ戻れない
		if( ! IsBackScene )
		{
			return;
		}

		if( m_NextScene != null )
		{
			return;
		}

		m_ChangeSceneStartTime = Time.realtimeSinceStartup;

		// 戻り先見て、遷移が発生しないなら内部的にポップする
		Scene next = PeekScene;
		// If the top entry equals the current scene by name, type and arguments, going back would
		// change nothing, so it is discarded and the next one tried.
		if(CheckScene(next, m_CurrentScene))
		{
			// The recursion ends when the stack empties, because IsBackScene then returns early.
			m_SceneStack.RemoveAt(0);
			
			// 再度呼び出す
			BackScene(fadein, use_loading);
			return;
		}

		// 戻り先のシーン名取得
		m_LastScene.stack = false;
		// Because the leaving scene's stack flag was just cleared, WaitChangeScene will not push
		// it back, so repeated backs walk down the stack instead of bouncing between two scenes.
		m_NextScene = PopScene;
		
		m_FadeTime = CHANGE_SCENE_FADE_DEFAULT_TIME;
		m_Fadein = fadein;
		m_Release = true;
		m_UseLoading = use_loading;
		// Unlike ChangeScene, going back always fades out, and it starts the asset bundle load
		// here rather than in RemovedScene, which loads it again.
		if( m_UseLoading )
		{
			Loading.Start( Color.white, m_FadeTime );
		}
		else
		{
			Fade.Start( Color.black, m_FadeTime );
		}
		
		m_NotifyFadein = fadein;
		
		// シーンで持つテーブルのアンロード
		DataTableManager.Unload( m_CurrentScene.name );
		
		// テーブル読み込み
		m_NotifyTblLoad = DataTableManager.Load( m_NextScene.name );
		
		// アセットバンドル読み込み
		m_NotifyAssetBundle = AssetBundleManager.Load( m_NextScene.name, m_NextScene.args );
		
		// Removal waits for the screen to be covered, as in a normal change.
		m_Proc.Func = WaitFadeout;
	}

	/// <summary>
	/// 再ダウンロード遷移
	/// </summary>
	public static void ReDownload()
	{
		// シーン遷移イベントを発行
		if( m_SceneObject != null )
		{
			// The running scene gets a chance to react before everything is torn down.
			m_SceneObject.SendMessage("OnRebootTransition", SendMessageOptions.DontRequireReceiver);
		}

		// Stopping the step chain and clearing the next scene lets the ChangeScene call below pass
		// its in-progress guard; clearing the last scene means no bundles are unloaded for it and
		// it is not pushed onto the stack.
		m_Proc.Func = null;

		m_NextScene = null;
		m_LastScene = null;

		// サウンドコンテンツ解放
		BgmManager.Unload();
		SeManager.Unload();
		// Releases the ROM cue sheet as well as the BGM and SE sheets unloaded just before.
		CriAtomWrapper.UnloadROM("ROM");
		
		// アセットバンドル解放
		AssetBundleManager.Abort();
		
		// 再起動解放処理
		BootMain.NormalBoot();
		
		// 初期化
		SingletonBase<GameWork>.Instance.Clear();
		TutorialManager.OnReboot();
		SystemFunction.ClearIndicator();

		// フェードをクリア
		Loading.SetColor( Color.clear );
		Fade.SetColor( Color.clear );
		
		// 再起動を想定
		ChangeScene( "top_title", Type.Object, false, true, false );

		// Must follow ChangeScene, which clears the flag; with it set, RemoveScene destroys all
		// additive scenes and WaitChangeScene empties the back stack.
		m_Initialize = true;
		m_Release = true;
	}

	/// <summary>
	/// <para>シーン削除のコールバックを登録</para>
	/// </summary>
	public static void SetRemovedSceneDelegate(Action dlgt)
	{
		// Handlers are combined, so adding the same handler twice makes it run twice until it is
		// removed twice.
		m_RemovedSceneDelegate += dlgt;
	}

	/// <summary>
	/// <para>シーン削除のコールバックを登録解除</para>
	/// </summary>
	public static void RemoveRemovedSceneDelegate(Action dlgt)
	{
		m_RemovedSceneDelegate -= dlgt;
	}

	/// <summary>
	///<para> シーンロードのコールバックを登録</para>
	/// </summary>
	public static void SetLoadedSceneDelegate( Action dlgt )
	{
		m_LoadedSceneDelegate += dlgt;
	}

	/// <summary>
	/// <para>シーンロードのコールバックを登録解除</para>
	/// </summary>
	public static void RemoveLoadedSceneDelegate(Action dlgt)
	{
		m_LoadedSceneDelegate -= dlgt;
	}

	/// <summary>
	/// <para>スタックされているシーンをクリアする</para>
	/// <para>TOPなど戻るのを無効化したいシーン時に呼び出す</para>
	/// </summary>
	public static void ClearStackScene()
	{
		// Also makes IsBackScene false, so BackScene does nothing until a scene is stacked again.
		m_SceneStack.Clear();
	}
	
	/// <summary>
	/// 現在のシーンかどうか
	/// </summary>
	public static bool IsCurrentScene( string scene )
	{
		if( m_CurrentScene == null )
		{
			return false;
		}

		if( string.Compare( m_CurrentScene.name, scene ) != 0 )
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// 遷移先シーンかどうか
	/// </summary>
	public static bool IsNextScene( string scene )
	{
		if( m_NextScene == null )
		{
			return false;
		}
		
		if( string.Compare( m_NextScene.name, scene ) != 0 )
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// 遷移したシーンかどうか
	/// </summary>
	/// <param name="scene">Scene.</param>
	public static bool IsPrevScene( string scene )
	{
		if( m_PrevScene == null )
		{
			return false;
		}
		
		if( string.Compare( m_PrevScene.name, scene ) != 0 )
		{
			return false;
		}
		
		return true;
	}

	protected override void OnSingletonAwake()
	{
		// Clears local notifications scheduled at the last pause, since the app is running again.
		Notifications.cancelAllNotification();
	}

	protected override void OnSingletonDestroy()
	{
	}

	//-----------------------------------------------------------

	/// <summary>
	/// シーンタイプ
	/// </summary>
	public enum Type
	{
		/// <summary>
		/// Object and AdditiveObject load prefabs under the Resources path; Level and AdditiveLevel
		/// load Unity levels asynchronously.
		/// </summary>
		Object,				// Prefabにより生成
		AdditiveObject,		// 〃(Additive)
		Level,				// Unityレベル
		AdditiveLevel,		// 〃(Additive)
	};

	/// <summary>
	/// シーンロード
	/// </summary>
	private static void ChangeSceneType( string name, Type type )
	{
		// Prefab loads finish within this call, while level loads are completed later in Update.
		switch( type )
		{
		case Type.Object:
			Load(name);
			break;
		case Type.AdditiveObject:
			LoadAdditive(name);
			break;
		case Type.Level:
			LoadLevel(name);
			break;
		case Type.AdditiveLevel:
			LoadLevelAdditive(name);
			break;
		}
	}

	/// <summary>
	/// スタックをつむ
	/// </summary>
	private static void StackScene( Scene scene )
	{
		// 完全に同じシーンの場合
		if( PeekScene != null && CheckScene(PeekScene, scene) == true)
		{
			// An entry identical to the top is not pushed twice.
			return;
		}
		
		// スタック最大
		if( m_SceneStack.Count >= SCENE_STACK_NUM )
		{
			// At the limit of 1024 entries the oldest one, at the end of the list, is dropped, so
			// the count never goes past the limit.
			m_SceneStack.RemoveAt( m_SceneStack.Count-1 );
		}
		
		// The newest entry goes to index 0, where PeekScene and PopScene read it.
		m_SceneStack.Insert(0, scene);
	}
	
	/// <summary>
	/// シーン情報のチェック
	/// </summary>
	/// <param name="a"></param>
	/// <param name="b"></param>
	/// <returns>一致: true  / 不一致:false</returns>
	private static bool CheckScene(Scene a, Scene b)
	{
		// シーン名が一致しない
		if( string.Compare(a.name, b.name) != 0)
		{
			return false;
		}
		// シーンタイプが一致しない
		if(a.type != b.type)
		{
			return false;
		}
		// 引数が一致しない
		if(ObjectUtils.IsEqualDictionary<string, object>(a.args, b.args) == false)
		{
			// Two scenes with the same name and type but different arguments count as different
			// entries.
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// フェードアウト終了待ち
	/// </summary>
	private static void WaitFadeout()
	{
		// Polls whichever overlay ChangeScene or BackScene started.
		bool fadeout_done = false;
		if( m_UseLoading )
		{
			fadeout_done = Loading.IsDone;
		}
		else
		{
			fadeout_done = Fade.IsDone;
		}
		
		if( fadeout_done )
		{
			// The next step is set before the notifications, so the chain moves on even if a
			// receiver starts another change.
			m_Proc.Func = RemoveScene;
		
			// フェードアウト完了イベントを発行
			if( m_SceneObject != null )
			{
				m_SceneObject.SendMessage("SendCompleteFadeout", SendMessageOptions.DontRequireReceiver);
			}
			
			// チュートリアルへのシーン遷移完了通知
			TutorialManager.SceneChangeFadeOutDone();
		}
	}

	private static void RemoveScene()
	{
		// The scene object is popped before Remove clears it; WaitChangeScene pushes the new one.
		StaticManager.Pop(m_SceneObject);
		Remove();

		// 1つ前のシーンのアセットバンドルを開放
		if( m_LastScene != null )
		{
			// Bundles belonging to the scene being left are released, using the same name and
			// arguments they were loaded with.
			AssetBundleManager.Unload( m_LastScene.name, m_LastScene.args );
		}

		if( m_Initialize )
		{
			// Only during ReDownload are additive scenes torn down too; in normal changes they
			// stay.
			RemoveAllAdditiveScene();
		}

		m_Proc.Func = RemovedScene;
	}

	private static void RemovedScene()
	{
		// UIの削除
		SingletonBase<UIManager>.Instance.Clear();

		// 削除イベント
		if( m_RemovedSceneDelegate != null )
		{
			m_RemovedSceneDelegate();
		}

		// The flag is overwritten by this call's result, so the SendCompleteAssetBundle notice
		// follows this load.
		m_NotifyAssetBundle = AssetBundleManager.Load( m_NextScene.name, m_NextScene.args );
		// If bundles are already ready, the wait step is skipped.
		if( AssetBundleManager.IsDone )
		{
			m_Proc.Func = ChangeScene;
		}
		else
		{
			m_Proc.Func = WaitAssetBundle;
		}
	}

	private static void UnloadResource()
	{
		m_AsyncOperationResource = Resources.UnloadUnusedAssets();

		m_Release = false;
		
		m_Proc.Func = WaitUnloadResource;
	}
	
	private static void WaitUnloadResource()
	{
		if( ! m_AsyncOperationResource.isDone )
		{
			return;
		}

		// GC.Collectを発行する
		System.GC.Collect();
		
		if( AssetBundleManager.IsDone )
		{
			m_Proc.Func = ChangeScene;
		}
		else
		{
			m_Proc.Func = WaitAssetBundle;
		}
	}


	/// <summary>
	/// アセットバンドル読み込み待ち
	/// </summary>
	private static void WaitAssetBundle()
	{
		// Stays on this step every frame until the bundle manager is idle.
		if( ! AssetBundleManager.IsDone )
		{
			return;
		}
		
		m_Proc.Func = ChangeScene;
	}

	/// <summary>
	/// シーン遷移
	/// </summary>
	private static void ChangeScene()
	{
		// シーン変更後のタッチ･キー解除
		UIManager.ForceUnlockTouch();
		
		// UIの削除
		SingletonBase<UIManager>.Instance.Clear();
		
		// Current and previous scenes are updated before the new scene is built, so code it runs
		// already sees them.
		m_PrevScene = m_LastScene;
		m_CurrentScene = m_NextScene;

		// Only here is the new scene actually created.
		ChangeSceneType( m_NextScene.name, m_NextScene.type );

		// アクティブになるUI
		UIPlayerParameter.SetActivePlayerParameter( m_NextScene.name );

		// チュートリアルへの通知
		TutorialManager.SceneChanged( m_NextScene.name );
		
		// Uses FuncExec rather than Func to install the next step.
		m_Proc.FuncExec = WaitChangeScene;
	}

	/// <summary>
	/// 読み込み待ち
	/// </summary>
	private static void WaitChangeScene()
	{
		// Non-null only while a level load is running; Update clears it when the load completes,
		// and prefab loads never set it.
		if( m_AsyncOperationScene != null )
		{
			return;
		}

		// スタックが前のシーンなら積む
		if( (m_LastScene != null) && (m_LastScene.stack == true) )
		{
			// The scene just left is stacked only if it asked to be and differs from the scene
			// just entered.
			if( CheckScene(m_NextScene, m_LastScene) == false)
			{
				StackScene( m_LastScene );
			}
		}

		// Paired with StaticManager.Pop in RemoveScene for the same scene object.
		StaticManager.Push(m_SceneObject);

		// 生成完了イベント
		if( m_LoadedSceneDelegate != null )
		{
			m_LoadedSceneDelegate();
		}

		// The entered scene becomes the last scene, and clearing the next scene lets new change
		// requests in.
		m_LastScene = m_NextScene;
		m_NextScene = null;

		m_Proc.Func = Wait;
		
		// The indicator is shown here and hidden again on the next step by Wait; the flag keeps
		// show and hide paired.
		if( ! m_ConnectWaitIndicator )
		{
			SystemFunction.ShowIndicator( true, Spinner.Msg.Loading );
			m_ConnectWaitIndicator = true;
		}

		//*** 終了

		if( m_Initialize )
		{
			// Empties the back stack once the ReDownload transition has entered its scene, then
			// clears the flag.
			ClearStackScene();
			m_Initialize = false;
		}
	}

	/// <summary>
	/// Runs every frame until the connector is idle and both pending notices are sent, so the
	/// messages that open this step may be sent many times.
	/// </summary>
	private static void Wait()
	{
		// 確立が完了しているかどうか
		if( m_SceneObject != null )
		{
			m_SceneObject.SendMessage("SendCompleteConnect", SendMessageOptions.DontRequireReceiver);
		}
		// Hides the indicator shown by WaitChangeScene.
		if( m_ConnectWaitIndicator )
		{
			SystemFunction.ShowIndicator( false, Spinner.Msg.Loading );
			m_ConnectWaitIndicator = false;
		}

		// テーブル読み込み完了イベント
		if( ! DataTableManager.IsLoading() )
		{
			if( m_NotifyTblLoad )
			{
				m_NotifyTblLoad = false;

				if( m_SceneObject != null )
				{
					m_SceneObject.SendMessage("SendCompleteTblLoad", SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		// アセットバンドル読み込み完了イベント
		if( AssetBundleManager.IsDone && m_NotifyAssetBundle )
		{
			m_NotifyAssetBundle = false;

			if( m_SceneObject != null )
			{
				m_SceneObject.SendMessage("SendCompleteAssetBundle", SendMessageOptions.DontRequireReceiver);
			}
		}

		// Leaves this step only when the user data request is finished and neither the table nor
		// the bundle notice is still pending.
		if( ! m_Connector.IsConnecting )
		{
			if( ! m_NotifyTblLoad && ! m_NotifyAssetBundle )
			{
				m_Proc.Func = WaitSceneLoad;
				m_SceneObjScript = null;
				
				if( m_SceneObject != null )
				{
					// ISceneObjectインターフェースを継承していれば、シーンロード完了通知を登録する
					// ※及び、無効状態にしているのでシーンはロード完了時にenabledを有効にしないと動かない
					MonoBehaviour[] mb_array = m_SceneObject.GetComponents<MonoBehaviour>();
					// Only the first component implementing ISceneObject is kept; WaitSceneLoad
					// polls it.
					foreach( MonoBehaviour mb in mb_array )
					{
						ISceneObject instance = mb as ISceneObject;
						if( instance != null )
						{
							m_SceneObjScript = instance;
							break;
						}
					}
					
					// 接続完了イベント
					m_SceneObject.SendMessage("SendCompleteWait", SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		// Set on every pass, even while this step still waits.
		is_done = true;
	}

	/// <summary>
	/// 指定のシーンのロードが完了しているか待つ
	/// </summary>
	static void WaitSceneLoad()
	{
		bool is_finish = false;
		if (m_SceneObjScript != null)
		{		
			// シーン完了
			if (m_SceneObjScript.IsSceneLoadCompleted())
			{		
				is_finish = true;
			}
		}
		else
		{
			// A scene without an ISceneObject component counts as loaded at once.
			is_finish = true;
		}

		// The fade-in starts only after the scene reports it is ready, so it is never shown half
		// built.
		if( is_finish )
		{
			// フェードインあるシーンなら
			if(m_Fadein)
			{
				// ローディング中とフェードは違う
				if( m_UseLoading )
				{
					Loading.Start( Color.clear, m_FadeTime );
				}
				else
				{
					Fade.Start( Color.clear, m_FadeTime );
				}
			}
			// 処理を終わらせる
			m_Proc.Func = WaitFadeIn;
		}
	}

	/// <summary>
	/// フェードイン終了待ち
	/// </summary>
	private static void WaitFadeIn()
	{
		// Checks the same overlay that was used for the fade-out.
		bool fadein_done = false;

		if( m_UseLoading )
		{
			fadein_done = Loading.IsDone;
		}
		else
		{
			fadein_done = Fade.IsDone;
		}

		// The chain ends only when the fade is done and the fade-in notice is still pending; the
		// notice is sent once.
		if( fadein_done && m_NotifyFadein )
		{
			m_NotifyFadein = false;

			if( m_SceneObject != null )
			{
				m_SceneObject.SendMessage("SendCompleteFadein", SendMessageOptions.DontRequireReceiver);
			}

			// 終了
			m_Proc.Func = null;

			// チュートリアルへのシーン遷移完了通知
			TutorialManager.SceneChangeFadeInDone();

			// Rounds the elapsed time to milliseconds: 1.23456 s gives 1234.56, rounded to 1235,
			// then 1.235, shown as "ChangeScene Time = 1.235s".
			float time = (float)(Time.realtimeSinceStartup - m_ChangeSceneStartTime) * 1000f;
			time = Mathf.Round(time) / 1000;

			m_ChangeSceneTimeText = "ChangeScene Time = " + time.ToString() + "s";
		}
	}

	/// <summary>
	/// シーン情報の生成
	/// </summary>
	public static UnityEngine.Object Instantiate( UnityEngine.Object o )
	{
		// A null source returns null instead of creating anything.
		if( o == null )
		{
			return null;
		}

		// Hides the inherited Instantiate within this class, so every prefab created through it,
		// including by Load and LoadAdditive, goes through this parenting.
		GameObject obj = UnityEngine.Object.Instantiate( o ) as GameObject;

		if( m_SceneObject != null )
		{
			// Parented to the current scene object, the new object is destroyed along with it when
			// Remove destroys that scene.
			obj.transform.parent = m_SceneObject.transform;
		}

		return obj;
	}

	/// <summary>
	/// シーン情報に子を追加
	/// </summary>
	public static void AddChild( GameObject go )
	{
		if( m_SceneObject != null )
		{
			// Nothing happens when no main scene exists, so the object keeps its parent and
			// transform.
			Transform t = go.transform;
			t.parent = m_SceneObject.transform;

			// 座標設定
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// Read by WaitFadeIn to time the whole transition, from request to end of fade-in.
	/// </summary>
	static double m_ChangeSceneStartTime = 0;
	public static string m_ChangeSceneTimeText = "";
	/// <summary>
	/// Starts true so IsDone can be true before any transition has begun.
	/// </summary>
	static bool is_done = true;


    /// <summary>
    /// On pause, local notifications are scheduled for stamina and BP becoming full; on resume they
    /// are all cancelled.
    /// </summary>
    public void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            int year = TimeUtil.Now.Year;
            int month = TimeUtil.Now.Month;
            int day = TimeUtil.Now.Day;
            int hour = TimeUtil.Now.Hour;
            int minute = TimeUtil.Now.Minute;
            int second = TimeUtil.Now.Second;
            double remains = StaminaManager.GetRemainsOfStaminaMaxTime();
            // A notification is scheduled only when more than one unit of time remains before the
            // value is full.
            if (remains > 1)
            {
                var builder = new NotificationBuilder("1", "", Localization.Get("LOCALPUSH_STAMINA_MAX_TEXT"), StaminaManager.GetStaminaMaxDateTime());
                Notifications.scheduleNotification(builder.Build());
            }
            double remains_bp = StaminaManager.GetRemainsOfBPMaxTime();
            if (remains_bp > 1)
            {
                var builder = new NotificationBuilder("2", "", Localization.Get("LOCALPUSH_BP_MAX_TEXT"), StaminaManager.GetBPMaxDateTime());
                Notifications.scheduleNotification(builder.Build());
            }
        }
        else
            Notifications.cancelAllNotification();
    }

}
