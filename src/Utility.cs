using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// 汎用処理
/// </summary>
public static class Utility
{
	// ----------------------------------------------------------------
	// GameObject
	// ----------------------------------------------------------------

	/// <summary>
	/// 子オブジェクトを名前で探す. Only direct children of parent are searched; null when none has
	/// the name.
	/// </summary>
	public static GameObject FindGameObject( GameObject parent, string name )
	{
		Transform child = parent.transform.Find( name );
		return ( child != null ) ? child.gameObject : null;
	}

	/// <summary>
	/// レイヤーを子まで含めて設定する. With include_inactive false, inactive children keep their layer.
	/// </summary>
	public static void SetLayerRecursively( this GameObject go, int layer, bool include_inactive = true )
	{
		foreach( Transform t in go.GetComponentsInChildren<Transform>( include_inactive ) )
		{
			t.gameObject.layer = layer;
		}
	}

	// ----------------------------------------------------------------
	// MD5
	// ----------------------------------------------------------------

	/// MD5 のハッシュ値 (UTF-8)
	public static byte[] GetMD5Value( string str )
	{
		return GetMD5Value( Encoding.UTF8.GetBytes( str ) );
	}

	public static byte[] GetMD5Value( byte[] data )
	{
		using( MD5 md5 = MD5.Create() )
		{
			return md5.ComputeHash( data );
		}
	}

	/// MD5 の16進文字列 (小文字32文字)
	public static string GetMD5String( string str )
	{
		StringBuilder sb = new StringBuilder();
		foreach( byte b in GetMD5Value( str ) )
		{
			sb.Append( b.ToString( "x2" ) );
		}
		return sb.ToString();
	}

	// ----------------------------------------------------------------
	// 数値
	// ----------------------------------------------------------------

	/// <summary>
	/// 四捨五入 to the given number of decimal places (half away from zero): Rounding(1.25f, 1)
	/// gives 1.3.
	/// </summary>
	public static float Rounding( float value, int digits )
	{
		return (float)Math.Round( (double)value, digits, MidpointRounding.AwayFromZero );
	}
}
