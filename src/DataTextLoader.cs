using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// テキストデータのロード
/// Reads the text files named by FileNames into ID:text dictionaries (one per file, keyed by the
/// file name in Datas) and registers itself with DataTableManager, which answers GetText from them.
/// A text file is written like a table file: a name, the row count, then an id and a text per row,
/// each followed by a comma (see TextReader).
/// </summary>
public abstract class DataTextLoader : DataLoaderBase
{
	public abstract string[] FileNames { get; }

	private const string DATA_PATH = "Assets/Download/Data/Text/JA/";

	private Dictionary<string, string> m_text = new Dictionary<string, string>();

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
		foreach( string name in FileNames )
		{
			TextAsset t = ResourceLoader.Load( DATA_PATH + name ) as TextAsset;

			if( t == null )
			{
				BtlFunc.DEBUG_WARNING( "テキストデータが読み込めませんでした : " + name );
			}
			else
			{
				m_text.Add( name, t.text );
			}
		}
	}

	protected override void ThreadWorker()
	{
		if( ! m_exit_flag )
		{
			foreach( var t in m_text )
			{
				Datas.Add( t.Key, CreateTextDictionary( t.Key, t.Value ) );
			}
		}
		m_text.Clear();
	}

	/// <summary>
	/// テキストを ID:文字列 の辞書にする. Rows read before a broken one are kept.
	/// </summary>
	public static Dictionary<IPrimaryKey, object> CreateTextDictionary( string name, string text )
	{
		Dictionary<IPrimaryKey, object> dic = new Dictionary<IPrimaryKey, object>();
		TextReader reader = new TextReader( Encoding.UTF8.GetBytes( text ) );
		try
		{
			reader.ReadString();
			int size = reader.ReadInt32();
			for( int i = 0 ; i < size ; i++ )
			{
				int id = reader.ReadInt32();
				dic.Add( new IdKey( id ), reader.ReadString() );
			}
		}
		catch( Exception )
		{
			BtlFunc.DEBUG_WARNING( "テキストデータが壊れています : " + name );
		}
		reader.Close();
		return dic;
	}
}
