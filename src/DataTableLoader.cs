/*
 * Reads every DataDefine file into a MemoryStream keyed by record type. ThreadWorker then parses
 * each stream into a dictionary keyed by IPrimaryKey, registers it with this loader and with
 * DataTableManager, and closes all streams.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public abstract class DataTableLoader : DataLoaderBase
{
	public abstract Dictionary<string, System.Type> DataDefine { get; }

	private const string DATA_PATH = "Assets/Download/Data/GameConst/";
	protected virtual string DataPath { get { return DATA_PATH; } }

	/// <summary>
	/// Keyed by type, so two files mapped to the same type throw on Add.
	/// </summary>
	private Dictionary<System.Type, MemoryStream> m_stream = new Dictionary<System.Type, MemoryStream>();

	#region MonobehaviorMethod

	protected override void Awake()
	{
		base.Awake();
		DataTableManager.Add( this );
	}

	protected override void OnDestroy()
	{
		DataTableManager.Remove( this );
		base.OnDestroy();
	}

	#endregion

	protected override void LoadBinary()
	{
		foreach( var d in DataDefine )
		{
			TextAsset t = ResourceLoader.Load( DataPath + d.Key ) as TextAsset;

			if( t == null )
			{
				BtlFunc.DEBUG_WARNING( "テーブルデータが読み込めませんでした : " + d.Key );
				BtlFunc.DEBUG_BREAK();
			}
			else
			{
				m_stream.Add( d.Value , new MemoryStream( t.bytes ) );
			}
			
			t = null;
		}
	}

	/// <summary>
	/// Files that failed to load have no stream, so they are skipped here.
	/// </summary>
	protected override void ThreadWorker()
	{
		// When exit is flagged, parsing is skipped, but the streams below are still closed.
		if( ! m_exit_flag )
		{
			foreach( var item in DataDefine )
			{
				MemoryStream stream;
				if( m_stream.TryGetValue( item.Value , out stream ) )
				{
					ToDictionary( item.Value , stream );
				}
			}
		}

		foreach( var v in m_stream )
		{
			v.Value.Close();
		}
		m_stream.Clear();
		// After this the loader holds no buffered data.
		m_stream = null;
	}
	
	private void ToDictionary( System.Type load_type , MemoryStream mem_stream )
	{
		// Reads the header string, then the record count, then that many records.
		TextReader reader = new TextReader( mem_stream );
		string		type = reader.ReadString();
		int			size = reader.ReadInt32();
		Dictionary<IPrimaryKey , object> dic = new Dictionary<IPrimaryKey , object>();

		for( int i = 0 ; i < size ; i++ )
		{
			// Types that are not BinaryData give null, and those rows are skipped without reading.
			BinaryData instance = System.Activator.CreateInstance( load_type ) as BinaryData;
			if( instance != null )
			{
				IPrimaryKey pkey = null;
				try
				{
					instance.TextRead( reader );

					pkey = GetKey( instance , i );
					// A duplicate key throws ArgumentException. That row is dropped and
					// m_error_flag is set, and other read errors are handled the same way.
					dic.Add( pkey , instance );
				}
				catch( ArgumentException )
				{
					// 重複した場合など
					m_error_flag = true;
				}
				catch( Exception )
				{
					m_error_flag = true;
				}
			}
		}
		reader.Close();

		try
		{
			// 空テーブルは登録しない
			if( 0 < dic.Count )
			{ 
				// If this Add throws, for example for a type already present,
				// DataTableManager.AddData is skipped and the error is swallowed.
				Datas.Add( load_type , dic );
				DataTableManager.AddData( load_type , dic );
			}
		}
		catch( Exception )
		{
		}
	}
	
	/// <summary>
	/// Checks IdRecord, then PairIdRecord, then LevelRecord. Any other record falls back to its row
	/// index, so the third row gets IdKey(2).
	/// </summary>
	private IPrimaryKey GetKey( BinaryData instance , int index )
	{
		{
			IdRecord data = instance as IdRecord;
			if( data != null ){ return data.key; }
		}
		{
			PairIdRecord data = instance as PairIdRecord;
			if( data != null ){ return data.key; }
		}
		{
			LevelRecord data = instance as LevelRecord;
			if( data != null ){ return data.key; }
		}

		// 上記ダメならインクリメンタル
		return new IdKey( index );
	}
}
