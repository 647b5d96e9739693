/*
 * Creates empty GameObjects or copies of prefabs and attaches them under a parent, and compares
 * two dictionaries by content. Every Instantiate overload ends in SetChild, which reparents the
 * object, keeps its local position and scale, applies an optional name and copies the parent's
 * layer. The path overload loads a prefab through ResourceLoader and hands its component T to the
 * prefab overload.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ObjectUtils
{
	// 子オブジェクトを作る
	public static GameObject Instantiate( Transform parent, string name = null )
	{
		GameObject go = new GameObject();
		SetChild( go, parent, name );
		return go;
	}
    
	// パスから作るタイプ
	public static T Instantiate<T>(string path, Transform parent, string name = null ) where T : Component
	{
        GameObject prefab = ResourceLoader.Load( path ) as GameObject;
		// The component T found on the loaded prefab is what gets cloned, so the returned value is
		// the matching component on the new copy.
		return Instantiate( prefab.GetComponent<T>(), parent, name );
	}
    
	// 作る
	public static T Instantiate<T>(T prefab, Transform parent, string name = null ) where T : Component
	{
		// A null prefab returns null, and SetChild is not called.
		T obj = (prefab != null) ? GameObject.Instantiate( prefab ) : null;
        if( obj != null )
		{
			SetChild( obj.gameObject, parent, name );
		}
		return obj;
	}
	
	// 親に登録する
	public static void SetChild( GameObject go, Transform parent, string name = null ) 
	{ 
		// サイズ・座標
		Transform t = go.transform;
		// Local position and scale are read before the parent changes and written back afterwards.
		// Assigning Transform.parent keeps world values, so without this step the object would
		// shift and rescale relative to its new parent.
		Vector3 pos = t.localPosition;
		Vector3 scale = t.localScale;
		
		t.parent = parent;
		
		t.localPosition = pos;
		t.localScale = scale;
		
		// GO名
		if( string.IsNullOrEmpty(name) == false ) 
		{
			go.name = name;
		}
		
		// The parent's layer is read here, so parent must be non-null even though the transform
		// itself accepts a null parent.
		NGUITools.SetLayer( go, parent.gameObject.layer );
	}
	
	/// <summary>
	/// 辞書データの比較を行います. 辞書として等しいと判定されたかを返します.
	/// </summary>
	public static bool IsEqualDictionary<TKey, TValue>(Dictionary<TKey, TValue> a, Dictionary<TKey, TValue> b)
	{
		// The same reference, including both null, counts as equal. Otherwise both must be
		// non-null, have the same count, and every key of b must be in a with an equal value. For
		// example, {1:"a"} against {1:"a"} gives true, and {1:"a"} against {2:"a"} gives false.
		if(a != b)
		{
			if(a == null || b == null)
				return false;
			if(a.Count != b.Count)
				return false;
			TValue tmp_value;
			foreach(var item in b)
			{
				if(a.TryGetValue(item.Key, out tmp_value) == false) return false;
				// Values are compared with the default comparer, so null values are compared too.
				if(EqualityComparer<TValue>.Default.Equals(tmp_value, item.Value) == false) return false;
			}
		}
		return true;
	}
}
