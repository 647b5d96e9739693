/*
 * Singleton that loads and starts drama episodes. Load or LoadIfExist stores the story, chapter
 * and episode in static fields, then a coroutine fetches the script through AssetBundleManager,
 * parses it into a CommandParser, and loads and merges extension-command scripts. It then either
 * changes to the drama scene or loads every listed asset and, when auto_instantiate is set,
 * creates a DramaPlayer. Static flags report loading, playing and existence to other code, and
 * UnloadCurrent releases the assets and resets state. RequestInit builds a character-to-hero table
 * that GetHeroIdNotMob, and through it CharacterReplacer, rely on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Drama;

/// <summary>
/// ドラマエピソード管理クラス
/// </summary>
public class DramaDataManager : SingletonBase<DramaDataManager>
{
	// 別ドラマストーリーディレクトリ
	private const string CHARACTER_DRAMA_DIR = "CharaStroy";

	/// <summary>
	/// 通常ストーリー識別名
	/// </summary>
	public static string s_Story           = string.Empty;

	/// <summary>
	///　章識別名
	/// </summary>
	public static string s_Chapter         = string.Empty;
	
	/// <summary>
	/// エピソード識別名
	/// </summary>
	public static string s_Episode         = string.Empty;
	
	// ディレクトリ
	private string m_format_path           = string.Empty;

	/// <summary>
	/// 読込み中かを取得します
	/// </summary>
	public static bool IsLoading           { get{ return s_is_loading; } }
	/// <summary>
	/// Set when a load coroutine starts, and cleared when it finishes, when DownloadIfExist finds
	/// nothing, or in UnloadCurrent.
	/// </summary>
	private static bool s_is_loading       = false;

	/// <summary>
	/// 再生中かを取得します
	/// </summary>
	public static bool IsPlaying
	{
		get
		{
			return s_is_playing;
		}
	}
	/// <summary>
	/// Set only by Load, not by LoadIfExist, and cleared only by the player's finished event.
	/// </summary>
	private static bool s_is_playing	   = false;

	/// <summary>
	/// 再生が終了したかを取得します
	/// </summary>
	public static bool IsFinished
	{
		get
		{
			// Both must hold, so a new load in progress reports not finished even while the old
			// player is done.
			return ( ( DramaPlayer.IsFinished() && !( s_is_loading ) ) ? true : false );
		}
	}

	/// <summary>
	/// キャラクター識別名とヒーロー識別名のテーブル
	/// </summary>
	private Dictionary< int, List<int> > m_chara_hero_id = new Dictionary<int, List<int>>();
	
	/// <summary>
	/// ヒーローの置き換え識別
	/// </summary>
	private CharacterReplacer m_replace_chara = null;

	/// <summary>
	/// ヒーローの置き換え識別を取得します
	/// </summary>
	public CharacterReplacer EnteringHero { get { return m_replace_chara; } }
	
	/// <summary>
	/// クルーワーク
	/// </summary>
	private CrewWork m_crew_work = null;
	
	/// <summary>
	/// クルーワークを取得します
	/// </summary>
	public CrewWork EnteringCrew { get { return m_crew_work; } }

	/// <summary>
	/// エピソード拡張コマンド状態
	/// </summary>
	private EXT_CMD_STATE m_ext_cmd_state = EXT_CMD_STATE.NONE;

	/// <summary>
	/// エピソード拡張コマンド状態を取得します
	/// </summary>
	public EXT_CMD_STATE ExtCmdState { get { return m_ext_cmd_state; } }
	
	/// <summary>
	/// 外部からの初期化リクエスト
	/// </summary>
	public void RequestInit()
	{
		// The work runs from Update, once per frame, until BuildDictionary finishes and clears
		// Func.
		m_proc.Func = BuildDictionary;
	}

	/// <summary>
	/// キャラクターに紐付くヒーロー識別名リストを取得します
	/// </summary>
	/// <param name="chara_id"></param>
	/// <returns></returns>
	public List<int> GetHeroIdList( int chara_id )
	{
		// Unknown characters give null rather than an empty list, and callers check for that.
		if( m_chara_hero_id.ContainsKey( chara_id ) )
		{
			return m_chara_hero_id[ chara_id ];
		}
		return null;
	}

	public int m_personal_hero_id = 0;
	/// <summary>
	/// メインとなるヒーローの識別名を取得します（モブ対策）
	/// </summary>
	/// <param name="chara_id"></param>
	/// <returns></returns>
	public int GetHeroIdNotMob( int chara_id )
	{
		// Returns the first non-mob hero in the order the list was built. It returns 0 when the
		// character has no heroes or only mobs, and CharacterReplacer then never matches.
		var ids = GetHeroIdList( chara_id );
		if( ids != null )
		{
			foreach( var id in ids )
			{
				var hero = BaseDataManager.GetBaseData().heroList[ id ];
				if( hero.is_mob == 1 )
				{
					continue;
				}

				return hero.id;
			}
		}

		return 0;
	}
	
	/// <summary>
	/// キャラクターIDに紐づいたヒーローIDのテーブルを作る
	/// データベースを一度ｆんれば作成可能なので一回だけ作成する
	/// </summary>
	private void BuildDictionary()
	{
		// Returns early while tables are loading. Func stays set, so Update retries on the next
		// frame.
		if( DataTableManager.IsLoading() )
		{
			return;
		}

		m_chara_hero_id.Clear();
		var heroes = BaseDataManager.GetBaseData().heroList;
		foreach( var pair in heroes )
		{
			// @NOTE キャラクターの紐付けが無いヒーローは無視する
			if( ( pair.Value ).chara_id == 0 )
			{
				continue;
			}

			if( !( ( BaseDataManager.GetBaseData().heroList ).ContainsKey( pair.Key ) ) )
			{
				continue;
			}
		
			if( !( BaseDataManager.GetBaseData().heroPersonalList.ContainsKey( pair.Value.personal_id ) ) )
			{
				continue;
			}

			var personal=BaseDataManager.GetBaseData().heroPersonalList[ pair.Value.personal_id ];
			// Heroes whose personal record has awaken_level -1 are left out of the table.
			if( personal.awaken_level == -1 )
			{
				continue;
			}

			if( !( m_chara_hero_id.ContainsKey( pair.Value.chara_id ) ) )
			{
				//当該キャラクターにヒーロー識別名のリストをつくる
				var list = new List<int>();
				list.Add( pair.Key );
				m_chara_hero_id.Add( pair.Value.chara_id, list );
			}
			else
			{
				//すでにキーがあったので、リストに追加していく
				m_chara_hero_id[ pair.Value.chara_id ].Add( pair.Key );
			}
		}

		// Clearing Func stops Update from running the build again until RequestInit is called.
		m_proc.Func = null;
	}

	void Update()
	{
		if(m_proc.Func!=null)
		m_proc.Execute();

	}
	
	
	private Procedure m_proc=new Procedure();




	
	/// <summary>
	/// ロード処理の有効/無効設定
	/// </summary>
	private bool auto_instantiate = true;

	/// <summary>
	/// ドラマシーンへの遷移時に呼び出します
	/// が初日に必要ある？なのでシーンチェンジだけにしとく
	/// </summary>
	/// <param name="file_path"></param>
	public void RequestChangeScene_BeforeRTS( string file_path )
	{
		// No scene parameter is passed, so m_change_scene_param becomes null.
		m_is_before_rts = true;
		RequestChangeScene( null, file_path );
	}

	/// <summary>
	/// ドラマ再生後ドラマシーンへの遷移時に呼び出します
	/// </summary>
	/// <param name="file_path"></param>
	public void RequestChangeScene_Back( string file_path )
	{
		var param = new ChangeSceneParam( "back", SceneManager.Type.Object, false, false, false, true, true );
		RequestChangeScene( param, file_path );
	}

	/// <summary>
	/// ドラマシーンへの遷移時に呼び出します
	/// </summary>
	/// <param name="next_scene"></param>
	/// <param name="file_path"></param>
	public void RequestChangeScene( ChangeSceneParam next_scene, string file_path )
	{
		// file_path must have at least three '/'-separated parts, "story/chapter/episode". Fewer
		// throws IndexOutOfRangeException, and extra parts are ignored.
		var paths = file_path.Split( '/' );
		m_change_scene_param = next_scene;
		// transit_drama_scene is true, so this load ends with ChangeScene rather than loading
		// assets and playing here.
		Load( paths[ 0 ], paths[ 1 ], paths[ 2 ], false, 0, true );
	}

	/// <summary>
	/// ドラマシーンへの遷移時に呼び出します
	/// </summary>
	/// <param name="next_scene"></param>
	/// <param name="story"></param>
	///	<param name="chapter"></param>
	///	<param name="episode"></param>
	public void RequestChangeScene( ChangeSceneParam next_scene, string story, string chapter, string episode )
	{
		m_change_scene_param = next_scene;
		Load( story, chapter, episode, false, 0, true );
	}



	
	/// <summary>
	/// ファイルパス指定で、ドラマエピソードをロードする
	/// </summary>
	/// <param name="file_path"></param>
	/// <param name="auto_instantiat"></param>
	public void Load( string file_path, bool auto_instantiate = true )
	{
		var paths = file_path.Split( '/' );
		Load( paths[ 0 ], paths[ 1 ], paths[ 2 ], auto_instantiate );
	}

	/// <summary>
	/// ドラマエピソードをロードする
	/// @note user_crew_idの指定がない場合はnull代入のため、シナリオ上でクルーを見切れさせてはいけない
	/// </summary>
	/// <param name="story"></param>
	/// <param name="chapter"></param>
	/// <param name="episode"></param>
	/// <param name="user_crew_id"></param>
	/// <param name="auto_instantitae"></param>
	///	<param name="transit_drama_scene"></param>
	public void Load( string story, string chapter, string episode, bool auto_instantiate = true, long user_crew_id = 0, bool transit_drama_scene = false )
	{
		// Example: "s1", "c2", "e3" give FORMAT_PATH + "s1/c2/e3.txt".
		var format_path = string.Format( "{0}{1}/{2}/{3}.txt", LoadRequierment.FORMAT_PATH,story, chapter, episode );

		s_is_playing    = true;
		 m_format_path  = format_path;
		s_Story         = story;
		s_Chapter       = chapter;
		s_Episode       = episode;

		// A zero id keeps any CrewWork left from an earlier load, until UnloadCurrent clears it.
		if( user_crew_id != 0 )
		{
			// @note user_crew_idの指定がない場合はnull代入のため、シナリオ上でクルーを見切れさせてはいけない
			m_crew_work = new CrewWork( user_crew_id );
		}
		this.auto_instantiate = auto_instantiate;

		// On an inactive object the names and path are still stored, but no coroutine starts and
		// s_is_loading keeps its old value.
		if( this.gameObject.activeSelf )
		{
			s_is_loading = true;
			SystemFunction.ShowIndicator( true, Spinner.Msg.Loading );

			StartCoroutine( DownloadOrLoadFormat( transit_drama_scene ) );
		}
	}

	/// <summary>
	/// フォーマットアセットのダウンロードもしくはロードを行う
	/// </summary>
	/// <param name="transit_darama_scene"></param>
	/// <returns></returns>
	private IEnumerator DownloadOrLoadFormat( bool transit_darama_scene )
	{
		// Completion is polled every frame through IsDone.
		AssetBundleManager.LoadFile( m_format_path, false );
		while( !AssetBundleManager.IsDone )
		{
			yield return null;
		}

		// フォーマットアセットを読み込んでパースする
		Parse();

		// 拡張コマンドアセットの取得
		yield return StartCoroutine( DownloadOrLoadExtCommands() );

		// ドラマシーンへの遷移時
		if( transit_darama_scene )
		{
			// The indicator and loading flag are cleared here because this path skips
			// DownloadOrLoadAssets. The asset paths go to the scene change instead.
			s_is_loading = false;
			SystemFunction.ShowIndicator( false, Spinner.Msg.Loading );
			ChangeScene();
			yield break;
		}

		// バナーをタップしてドラマ再生する時
		StartCoroutine( DownloadOrLoadAssets() );
	}

	private IEnumerator DownloadOrLoadExtCommands( bool load_if_exist = false )
	{
		// Returns at once if no script was parsed.
		if( m_parser == null )
		{
			yield break;
		}

		var ext_cmds = m_parser.GetExtCommands();
		while( ext_cmds.MoveNext() )
		{
			var ext_cmd = ext_cmds.Current;
			var cmd_text = (ICommandTextRequier)ext_cmd;
			// Example for the rental command: FORMAT_PATH + "RentalStory/" + chapter + "/" +
			// script name + ".txt".
			var cmd_path = LoadRequierment.FORMAT_PATH + string.Format("{0}/{1}/{2}.txt",cmd_text.StoryName,cmd_text.ChapterName,cmd_text.CommandTextName);

			if( load_if_exist )
			{
				AssetBundleManager.LoadFileIfExist( cmd_path, false );
			}
			else
			{
				AssetBundleManager.LoadFile( cmd_path, false );
			}

			// Extension scripts are fetched one after another, each waiting for the previous one.
			while( !AssetBundleManager.IsDone )
			{
				yield return null;
			}

			// A missing or non-text asset gets no entry in ext_parsers, so MergeExtCommands leaves
			// that extension command without a spliced script.
			if( AssetBundleManager.IsExist )
			{
				var asset = (TextAsset)ResourceLoader.Load( cmd_path );
				if( asset == null )
				{
					continue;
				}

				var ext_parser = new CommandParser( asset.text );
				// ext_parsers lives across calls until UnloadCurrent clears it, and Dictionary.Add
				// throws if the same command key is added twice.
				ext_parsers.Add( ext_cmd, ext_parser );
			}
		}

		// The merge runs only after every extension script has been tried, so all splices happen
		// in one pass.
		m_parser.MergeExtCommands( ext_parsers );
	}
	private Dictionary<IExtCommand,CommandParser> ext_parsers = new Dictionary<IExtCommand, CommandParser>();

	private IEnumerator DownloadExtCommandsIfExist()
	{
		yield return StartCoroutine( DownloadOrLoadExtCommands( true ) );
	}

	/// <summary>
	/// ドラマエピソードが含まれているかロードする
	/// </summary>
	/// <param name="file_path"></param>
	public void LoadIfExist( string file_path, bool auto_instantiate = true )
	{
		var paths = file_path.Split( '/' );
		LoadIfExist( paths[ 0 ], paths[ 1 ], paths[ 2 ], auto_instantiate );
	}

	/// <summary>
	/// ドラマエピソードが含まれているかロードする
	/// </summary>
	/// <param name="story"></param>
	/// <param name="chapter"></param>
	/// <param name="episode"></param>
	/// <param name="auto_instantitae"></param>
	/// <param name="transit_drama_scene"></param>
	public void LoadIfExist( string story, string chapter, string episode, bool auto_instantiate = true, long user_crew_id = 0, bool transit_drama_scene = false )
	{
		// Builds the same path as Load, but s_is_playing is left unchanged here.
		var format_path = string.Format( LoadRequierment.FORMAT_PATH + "{0}/{1}/{2}.txt", story, chapter, episode );

		 m_format_path  = format_path;
		s_Story         = story;
		s_Chapter       = chapter;
		s_Episode       = episode;

		if( user_crew_id != 0 )
		{
			m_crew_work = new CrewWork( user_crew_id );
		}
		this.auto_instantiate = auto_instantiate;

		if( this.gameObject.activeSelf )
		{
			s_is_loading = true;
			SystemFunction.ShowIndicator( true, Spinner.Msg.Loading );
			StartCoroutine( DownloadIfExist( transit_drama_scene ) );
		}
	}

	/// <summary>
	/// フォーマットアセットのダウンロードもしくはロードを行う
	/// </summary>
	/// <returns></returns>
	private IEnumerator DownloadIfExist( bool transit_darama_scene )
	{
		AssetBundleManager.LoadFileIfExist( m_format_path, false );
		while( !AssetBundleManager.IsDone )
		{
			yield return null;
		}

		// The && short-circuits, so the file is parsed only when AssetBundleManager reports that
		// it exists. s_is_exist is true only if it also loads as a TextAsset.
		if( AssetBundleManager.IsExist && ParseIfExist() /* フォーマットアセットを読み込んでパースする */ )
		{
			s_is_exist = true;
		}
		else
		{
			s_is_exist = false;
		}

		// 拡張コマンドアセットの取得
		yield return StartCoroutine( DownloadExtCommandsIfExist() );

		if( s_is_exist )
		{
			// ドラマシーンへの遷移時
			if( transit_darama_scene )
			{
				s_is_loading = false;
				SystemFunction.ShowIndicator( false, Spinner.Msg.Loading );

				ChangeScene();
				yield break;
			}

			// バナーをタップしてドラマ再生する時
			StartCoroutine( DownloadOrLoadAssets() );
		}
		else
		{
			// When nothing is found, there is no scene change and no asset load. Callers tell this
			// case apart by reading IsExist.
			SystemFunction.ShowIndicator( false, Spinner.Msg.Loading );
			s_is_loading = false;
		}
	}

	/// <summary>
	/// ドラマエピソード中のキャラクター置き換えリクエスト
	/// </summary>
	/// <param name="story_main_hero_id"></param>
	public void SetReplaceChara( int story_main_hero_id = 0 )
	{
		// 0 removes any replacement left from an earlier episode, since UnloadCurrent does not
		// reset it.
		if( story_main_hero_id != 0 )
		{
			m_replace_chara = new CharacterReplacer( story_main_hero_id );
		}
		else
		{
			m_replace_chara = null;
		}
	}

	/// <summary>
	/// ドラマエピソード拡張コマンドの条件を設定する
	/// </summary>
	/// <param name="cmd_state"></param>
	public void SetExtCmdState( Drama.EXT_CMD_STATE cmd_state )
	{
		m_ext_cmd_state = cmd_state;
	}

	public bool m_is_before_rts = false;

	/// <summary>
	/// コマンドパーサ
	/// </summary>
	private CommandParser m_parser = null;

	/// <summary>
	/// フォーマットファイルをパースする
	/// </summary>
	private void Parse()
	{
		// Unlike ParseIfExist, this method has no null check on the loaded asset.
		TextAsset asset = (TextAsset)ResourceLoader.Load( m_format_path );

		m_parser = new CommandParser( asset.text );
	}

	/// <summary>
	/// フォーマットファイルをパースする。エラーに対してログを表示しない
	/// </summary>
	private bool ParseIfExist()
	{
		TextAsset asset = (TextAsset)ResourceLoader.Load( m_format_path );
		if( asset == null )
		{
			return false;
		}

		m_parser = new CommandParser( asset.text );
		return true;
	}

	/// <summary>
	/// 遷移シーンの情報
	/// </summary>
	public ChangeSceneParam m_change_scene_param = null;

	/// <summary>
	/// シーン遷移
	/// </summary>
	private void ChangeScene()
	{
		// The asset path enumerator is passed under an empty key so the drama scene can load the
		// assets itself.
		var param = new KeyValuePair<string,object>[]
		{
			new KeyValuePair<string, object>( string.Empty, m_parser.GetLoadAssetPaths() )
		};
		SceneManager.ChangeScene( "drama", SceneManager.Type.Object, false, false, false, true, true, param );
	}

	/// <summary>
	/// データロード処理
	/// </summary>
	private IEnumerator DownloadOrLoadAssets()
	{
		var dic = new Dictionary<string, object>();
		dic[ string.Empty ] = m_parser.GetLoadAssetPaths();
		// All paths gathered by LoadRequierment, including those from merged extension scripts,
		// are loaded as one "drama" request.
		AssetBundleManager.Load( "drama", dic );
		while( !AssetBundleManager.IsDone )
		{
			yield return null;
		}

		s_is_loading = false;
		SystemFunction.ShowIndicator( false, Spinner.Msg.Loading );

		// フォーマットの自動インスタンス化が有効な時
		if( auto_instantiate )
		{
			// With auto_instantiate false, the caller must call InstantiateDrama itself after
			// IsLoading turns false.
			InstantiateDrama();
		}
	}

	/// <summary>
	/// ドラマ再生
	/// </summary>
	/// <returns></returns>
	public DramaPlayer InstantiateDrama()
	{
		if( m_parser == null )
		{
			return null;
		}

		// The trailing commands are appended in this order: awakening, join-in, end. A second call
		// appends them again to the same parser.
		m_parser.AddAwakeingCommand();
		m_parser.AddJoinInCommand();
		m_parser.AddEndCommand();

		var drama_player = DramaPlayer.Instantiate( m_parser );
		// This handler is the only place s_is_playing is cleared.
		drama_player.eventFinished += ()=>
		{
			s_is_playing = false;
		};

		return drama_player;
	}

	/// <summary>
	/// エピソードが終了したら呼び出す
	/// </summary>
	public void UnloadCurrent()
	{
		if( m_parser != null )
		{
			var dic = new Dictionary<string, object>();
			// A fresh path enumerator built from the same LoadRequierment, so the same assets are
			// unloaded as were loaded.
			dic[ string.Empty ] = m_parser.GetLoadAssetPaths();
			AssetBundleManager.Unload( "drama", dic );
			AssetBundleData.Unload( m_format_path, true );
		}
		m_parser = null;

		 m_format_path = string.Empty;
		s_Story = string.Empty;
		s_Chapter = string.Empty;
		s_Episode = string.Empty;
		// The extension state, crew and extension parsers are reset here. The hero replacement and
		// the join-in statics are not.
		m_ext_cmd_state = Drama.EXT_CMD_STATE.NONE;

		auto_instantiate = true;

		m_crew_work = null;

		s_is_loading = false;

		ext_parsers.Clear();
	}

	public static bool IsJoinInValid
	{
		get
		{
			// Any nonzero hero id turns on the join-in command at the end of playback.
			return !( s_joinin_hero_id == 0 );
		}
	}
	public static int s_joinin_hero_id = 0;
	public static bool s_joinin_sent_inbox = false;

	public static bool IsExist
	{
		get
		{
			return s_is_exist;
		}
	}
	/// <summary>
	/// Written only by DownloadIfExist. Load leaves it unchanged.
	/// </summary>
	private static bool s_is_exist = false;
}
