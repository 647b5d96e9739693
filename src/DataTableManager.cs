using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// マスターデータ管理
/// The loaders (DataTableLoader / DataTextLoader components) live on one persistent GameObject,
/// Instance. Each loader registers itself with Add in Awake and hands every parsed table to AddData;
/// GetData and GetText look rows up by key. Loaders of a scene are added by Load and removed by
/// Unload; the common loaders stay for the whole game.
/// </summary>
public static class DataTableManager
{
	// ----------------------------------------------------------------
	// 定義
	// ----------------------------------------------------------------

	/// <summary>
	/// 共通ロード(ゲーム中ずっと保持する). BtlTblLoad holds the ship, crew and skill tables that
	/// every scene reads, so it is common too.
	/// </summary>
	private const string COMMON_LOAD = "common_load";
	private static readonly Type[] COMMON_LOADERS = { typeof(CommonTblLoad), typeof(CommonTextLoad), typeof(BtlTblLoad) };

	/// <summary>
	/// シーン毎のローダー
	/// </summary>
	private static readonly Dictionary<string, Type[]> SCENE_LOADERS = new Dictionary<string, Type[]>()
	{
		{ "sim" ,							new Type[]{ typeof(SimTblLoad) } },
		{ "conquest_battles_attack_map" ,	new Type[]{ typeof(ConquestTblLoad), typeof(ConquestTextLoad) } },
		{ "conquest_battles_defense_map" ,	new Type[]{ typeof(ConquestTblLoad), typeof(ConquestTextLoad) } },
	};

	// ----------------------------------------------------------------
	// メンバ
	// ----------------------------------------------------------------

	private static GameObject m_instance = null;

	// 登録中のローダー
	private static List<DataLoaderBase> m_loaders = new List<DataLoaderBase>();

	// シーン毎に追加したローダー
	private static Dictionary<string, List<DataLoaderBase>> m_scene_loaders = new Dictionary<string, List<DataLoaderBase>>();

	// テーブル (レコードの型 -> 主キー:レコード)
	private static Dictionary<Type, Dictionary<IPrimaryKey, object>> m_datas = new Dictionary<Type, Dictionary<IPrimaryKey, object>>();

	/// <summary>
	/// ローダーを持つオブジェクト. Made on first use and kept across scenes.
	/// </summary>
	public static GameObject Instance
	{
		get
		{
			if( m_instance == null )
			{
				m_instance = new GameObject( "DataTableManager" );
				UnityEngine.Object.DontDestroyOnLoad( m_instance );
			}
			return m_instance;
		}
	}

	// ----------------------------------------------------------------
	// ロード・アンロード
	// ----------------------------------------------------------------

	/// <summary>
	/// 共通テーブルのロード. The tutorial text is added only while the tutorial runs;
	/// TutorialManager removes it when the intro ends.
	/// </summary>
	public static void LoadCommonLoad()
	{
		AddLoaders( COMMON_LOAD, COMMON_LOADERS );
		if( TutorialManager.IsTutorial )
		{
			AddLoaders( COMMON_LOAD, new Type[]{ typeof(TutorialTextLoad) } );
		}
	}

	/// <summary>
	/// シーンで持つテーブルのロード. True when a loader was started, so the caller waits for it.
	/// </summary>
	public static bool Load( string scene )
	{
		Type[] types;
		if( ! SCENE_LOADERS.TryGetValue( scene, out types ) )
		{
			return false;
		}
		return AddLoaders( scene, types );
	}

	/// <summary>
	/// シーンで持つテーブルのアンロード
	/// </summary>
	public static void Unload( string scene )
	{
		List<DataLoaderBase> loaders;
		if( ! m_scene_loaders.TryGetValue( scene, out loaders ) )
		{
			return;
		}
		m_scene_loaders.Remove( scene );

		foreach( DataLoaderBase loader in loaders )
		{
			Remove( loader );
		}
	}

	/// <summary>
	/// ロード中かどうか
	/// </summary>
	public static bool IsLoading()
	{
		foreach( DataLoaderBase loader in m_loaders )
		{
			if( loader.IsLoading )
			{
				return true;
			}
		}
		return false;
	}

	private static bool AddLoaders( string scene, Type[] types )
	{
		bool added = false;
		foreach( Type type in types )
		{
			// A loader that is already registered (common or from another scene) is not doubled.
			if( m_loaders.Exists( l => l.GetType() == type ) )
			{
				continue;
			}

			// The loader registers itself with Add in its Awake.
			DataLoaderBase loader = Instance.AddComponent( type ) as DataLoaderBase;

			if( ! m_scene_loaders.ContainsKey( scene ) )
			{
				m_scene_loaders.Add( scene, new List<DataLoaderBase>() );
			}
			m_scene_loaders[scene].Add( loader );
			added = true;
		}
		return added;
	}

	// ----------------------------------------------------------------
	// ローダーからの登録
	// ----------------------------------------------------------------

	public static void Add( DataLoaderBase loader )
	{
		if( ! m_loaders.Contains( loader ) )
		{
			m_loaders.Add( loader );
		}
	}

	public static void AddData( Type type, Dictionary<IPrimaryKey, object> data )
	{
		m_datas[type] = data;
	}

	/// <summary>
	/// ローダーの削除. Its tables leave the registry (another loader's copy of the same table takes
	/// over) and the component is destroyed.
	/// </summary>
	public static void Remove( DataLoaderBase loader )
	{
		if( ! m_loaders.Remove( loader ) )
		{
			return;
		}

		if( loader.Datas != null )
		{
			foreach( var v in loader.Datas )
			{
				// テキストはファイル名がキー
				Type type = v.Key as Type;
				Dictionary<IPrimaryKey, object> data;
				if( type == null || ! m_datas.TryGetValue( type, out data ) || data != v.Value )
				{
					continue;
				}

				m_datas.Remove( type );
				foreach( DataLoaderBase other in m_loaders )
				{
					if( other.Datas != null && other.Datas.TryGetValue( type, out data ) )
					{
						m_datas.Add( type, data );
						break;
					}
				}
			}
		}

		loader.Destroy();
	}

	// ----------------------------------------------------------------
	// 取得
	// ----------------------------------------------------------------

	public static T GetData<T>( int id ) where T : class
	{
		return GetData<T>( new IdKey( id ) );
	}

	public static T GetData<T>( int id_1, int id_2 ) where T : class
	{
		return GetData<T>( new PairIdKey( id_1, id_2 ) );
	}

	public static T GetLevelData<T>( int id, int level ) where T : class
	{
		return GetData<T>( new LevelKey( id, level ) );
	}

	/// <summary>
	/// テーブル全体. Null when no table of T is loaded.
	/// </summary>
	public static Dictionary<IPrimaryKey, object> GetDatas<T>()
	{
		Dictionary<IPrimaryKey, object> data;
		m_datas.TryGetValue( typeof(T), out data );
		return data;
	}

	/// <summary>
	/// テキスト. Null when no loaded text has the id.
	/// </summary>
	public static string GetText( int id )
	{
		IdKey key = new IdKey( id );
		foreach( DataLoaderBase loader in m_loaders )
		{
			if( ! ( loader is DataTextLoader ) || loader.Datas == null )
			{
				continue;
			}

			foreach( Dictionary<IPrimaryKey, object> texts in loader.Datas.Values )
			{
				object text;
				if( texts.TryGetValue( key, out text ) )
				{
					return text as string;
				}
			}
		}
		return null;
	}

	private static T GetData<T>( IPrimaryKey key ) where T : class
	{
		Dictionary<IPrimaryKey, object> data;
		object record;
		if( ! m_datas.TryGetValue( typeof(T), out data ) || ! data.TryGetValue( key, out record ) )
		{
			return null;
		}
		return record as T;
	}
}
