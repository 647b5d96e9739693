/*
 * Wraps a Dictionary<long,T> so callers can only read it, through the indexer, Count, ContainsKey,
 * Values and enumeration, each of which forwards to the wrapped dictionary. Data stores the
 * caller's dictionary reference rather than a copy, so later changes to that dictionary show
 * through every wrapper made from it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 読み取り専用のDictionaryクラス
/// 
/// 読み取り専用の厳密さを求めるに当たり
/// あえてICollectionは実装してません
/// </summary>
public class ReadonlyDictionary<T> : IEnumerable, IEnumerable<KeyValuePair<long,T>>
{
	Dictionary<long,T> datas;

	ReadonlyDictionary( ){}

	static ReadonlyDictionary<T> s_instance = new ReadonlyDictionary<T>( );

	//---------------------------------------------------------------------

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public static ReadonlyDictionary<T> Data( Dictionary<long,T> datas )
	{
		// Each call to Data returns its own wrapper bound to the given dictionary.
		var instance = new ReadonlyDictionary<T>( );
		instance.datas = datas;
		return instance;
	}

	public T this[ long key ]
	{
		// A missing key throws KeyNotFoundException, just as the wrapped Dictionary does.
		get { return datas[ key ]; }
	}
	
	public int Count
	{
		get { return datas.Count; }
	}

	public bool ContainsKey( long key )
	{
		return datas.ContainsKey( key );
	}

	public IEnumerable< T > Values
	{
		get { return datas.Values; }
	}

	//---------------------------------------------------------------------

	public IEnumerator<KeyValuePair<long, T>> GetEnumerator()
	{
		// Items are yielded from the live dictionary, so changing it while an enumeration is in
		// progress throws InvalidOperationException.
		foreach( var item in datas ) yield return item;
	}
}
