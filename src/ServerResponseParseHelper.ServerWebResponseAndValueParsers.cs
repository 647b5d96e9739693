/*
 * Turns values from a decoded key/value dictionary, where arrays arrive as List<object> and nested
 * arrays as lists of lists, into typed scalars, arrays and jagged arrays written through ref
 * parameters. Each private _Core method converts one value from its ToString text with TryParse
 * and, on failure, appends a "convert error <name>" line to the shared StringBuilder, so a bad
 * element is logged and the loop moves on to the next one. The public wrappers look the key up
 * first and decide what an absent key means, and ParseClass_ServerWebResponse reads the result
 * header and branches on its code.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;


// サーバーレスポンスの解析

public partial class ServerResponseParseHelper
{
	// 指定名称の配列を取得
	public static void ParseIntMultiArray( Dictionary<string, object> dictionary, string stName, ref int[][] fieldIntArray, ref StringBuilder stringBuilder )
	{
		// The value must be a List<object> whose elements are themselves List<object>; the cast
		// throws InvalidCastException otherwise, and a null row passes the foreach cast but then
		// throws NullReferenceException at Count.
		if( dictionary.ContainsKey( stName ) )
		{
			List<object> list_0 = ( List<object> )dictionary[ stName ];
			
			// The outer array is sized from the list, so an empty list yields a zero-length array,
			// not null.
			fieldIntArray = new int[ list_0.Count ][];
			
			int idx_0 = 0;
			foreach( List<object> list_1 in list_0 )
			{
				fieldIntArray[ idx_0 ] = new int[ list_1.Count ];
				
				int idx_1 = 0;
				foreach( object item_1 in list_1 )
				{
					// The element label carries both indices, so key "ids", row 1, column 2 is
					// passed on as ids[1][2].
					ParseInt_Core( item_1, stName + "[" + idx_0 + "][" + idx_1 + "]", ref fieldIntArray[ idx_0 ][ idx_1 ], ref stringBuilder );
					
					idx_1++;
				}
				idx_0++;
			}
		}
		else
		{
			// An absent key writes null, which lets callers tell a missing key from an empty list.
			fieldIntArray = null;
		}
	}
	
	
	
	// 指定名称のlongを取得
	private static void ParseLong_Core( object item, string stName, ref long fieldLong, ref StringBuilder stringBuilder )
	{
		// TryParse sets the out value to 0 when it fails, so a bad value such as "12.5" overwrites
		// the field with 0 and logs "convert error " plus the name; a null item throws
		// NullReferenceException at ToString before any parsing.
		if( long.TryParse( item.ToString(), out fieldLong) == false )
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	// 指定名称のlongを取得
	public static void ParseLong( Dictionary<string,object> dictionary, string stName, ref long fieldLong, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey(stName) )
		{
			ParseLong_Core( dictionary[stName], stName, ref fieldLong, ref stringBuilder );
		}
		else
		{
			// An absent key also overwrites the field, with 0, so a value set before the call does
			// not survive.
			fieldLong = 0L;
		}
	}
	
	
	// 指定名称のlongの配列を取得
	public static void ParseLongArray( Dictionary<string,object> dictionary, string stName, ref long[] fieldLongArray, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey(stName) )
		{
			// A value that is not a List<object>, such as a single number under that key, makes
			// this cast throw InvalidCastException rather than log an error.
			List<object> tmp_list_0 =  ( List<object> )dictionary[stName];
			fieldLongArray = new long[ tmp_list_0.Count ];
			
			int idx_0 = 0;
			foreach( object item_0 in tmp_list_0 )
			{
				// Passing the array slot by ref lets the Core write straight into element idx_0; a
				// failed element stays 0 and the rest are still parsed.
				ParseLong_Core( item_0, stName + "[" + idx_0 + "]", ref fieldLongArray[ idx_0 ], ref stringBuilder );
				
				idx_0++;
			}
		}
		else
		{
			fieldLongArray = null;
		}
	}
	
	
	// 指定名称のlongの配列を取得
	public static void ParseLongMultiArray( Dictionary<string,object> dictionary, string stName, ref long[][] fieldLongArray, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey(stName) )
		{
			List<object> tmp_list_0 = ( List<object> )dictionary[stName];
			fieldLongArray = new long[ tmp_list_0.Count ][];
			
			int idx_0 = 0;
			foreach (List<object> tmp_list_1 in tmp_list_0)
			{
				// Each row gets its own length, so rows of sizes 3 and 1 give a jagged array with
				// those lengths.
				fieldLongArray[ idx_0 ] = new long[ tmp_list_1.Count ];
				
				
				int idx_1 = 0;
				foreach(object item_1 in tmp_list_1)
				{
					ParseLong_Core( item_1, stName+"[" + idx_0 + "][" + idx_1 + "]", ref fieldLongArray[ idx_0 ][ idx_1 ], ref stringBuilder );
					
					idx_1++;
				}
				idx_0++;
			}
		}
		else
		{
			fieldLongArray = null;
		}
	}
	
	
	
	// 指定名称のbyteを取得
	private static void ParseByte_Core( object item, string stName, ref byte fieldByte, ref StringBuilder stringBuilder )
	{
		// byte accepts only 0 to 255: "256" or "-1" fails, leaving 0 and a logged error.
		if( byte.TryParse( item.ToString(), out fieldByte ) == false )
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	
	// 指定名称のbyteを取得
	public static void ParseByte( Dictionary<string,object> dictionary, string stName, ref byte fieldByte, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey(stName) )
		{
			ParseByte_Core( dictionary[stName], stName, ref fieldByte, ref stringBuilder );
		}
		else
		{
			// An absent key writes 0, the same as the other scalar readers.
			fieldByte = 0;
		}
	}
	
	
	// 指定名称のbyteの配列を取得
	public static void ParseByteArray( Dictionary<string,object> dictionary, string stName, ref byte[] fieldByteArray, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey(stName) )
		{
			List<object> tmp_list_0 = ( List<object> )dictionary[stName];
			fieldByteArray = new byte[ tmp_list_0.Count ];
			
			int idx_0 = 0;
			foreach( object item_0 in tmp_list_0 )
			{
				ParseByte_Core( item_0, stName + "[" + idx_0 + "]", ref fieldByteArray[ idx_0 ], ref stringBuilder );
				
				idx_0++;
			}
		}
		else
		{
			fieldByteArray = null;
		}
	}
	
	
	// 指定名称のbyteの配列を取得
	public static void ParseByteMultiArray( Dictionary<string,object> dictionary, string stName, ref byte[][] fieldByteArray, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey(stName) )
		{
			List<object> tmp_list_0 =  ( List<object> )dictionary[stName];
			fieldByteArray = new byte[ tmp_list_0.Count ][];
			
			int idx_0 = 0;
			// A row that is not a List<object> makes the foreach cast throw InvalidCastException,
			// which ends the whole parse rather than logging one element.
			foreach (List<object> list_1 in tmp_list_0)
			{
				fieldByteArray[ idx_0 ] = new byte[ list_1.Count ];
				
				
				int idx_1 = 0;
				foreach(object item_1 in list_1)
				{
					ParseByte_Core( item_1, stName + "[" + idx_0 + "][" + idx_1 + "]", ref fieldByteArray[ idx_0 ][ idx_1 ], ref stringBuilder );
					
					idx_1++;
				}
				idx_0++;
			}
		}
		else
		{
			fieldByteArray = null;
		}
	}
	
	
	
	// 指定名称のushortを取得
	private static void ParseUshort_Core( object item, string stName, ref ushort fieldUshort, ref StringBuilder stringBuilder )
	{
		// ushort accepts 0 to 65535, so "70000" fails and the slot becomes 0.
		if( ushort.TryParse( item.ToString(), out fieldUshort ) == false )
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	// 指定名称のushortを取得
	public static void ParseUshort( Dictionary<string,object> dictionary, string stName, ref ushort fieldUshort, ref StringBuilder stringBuilder )
	{
		if(dictionary.ContainsKey(stName))
		{
			ParseUshort_Core( dictionary[stName], stName, ref fieldUshort, ref stringBuilder );
		}
		else
		{
			fieldUshort = 0;
		}
	}
	
	
	// 指定名称のushortの配列を取得
	public static void ParseUshortArray( Dictionary<string,object> dictionary, string stName, ref ushort[] fieldUshortArray, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey(stName) )
		{
			List<object> tmp_list_0 = ( List<object> )dictionary[stName];
			fieldUshortArray = new ushort[ tmp_list_0.Count ];
			
			int idx_0 = 0;
			foreach( object item_0 in tmp_list_0)
			{
				ParseUshort_Core( item_0, stName + "[" + idx_0 + "]", ref fieldUshortArray[ idx_0 ], ref stringBuilder );
				
				idx_0++;
			}
		}
		else
		{
			fieldUshortArray = null;
		}
	}
	
	
	// 指定名称のushortの配列を取得
	public static void ParseUshortMultiArray( Dictionary<string,object> dictionary, string stName, ref ushort[][] fieldUshortArray, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey(stName) )
		{
			List<object> list_0 = ( List<object> )dictionary[stName];
			fieldUshortArray = new ushort[ list_0.Count ][];
			
			
			int idx_0 = 0;
			foreach (List<object> list_1 in list_0)
			{
				fieldUshortArray[ idx_0 ] = new ushort[ list_1.Count ];
				
				
				int idx_1 = 0;
				foreach(object item_1 in list_1)
				{
					ParseUshort_Core( item_1, stName + "[" + idx_0 + "][" + idx_1 + "]", ref fieldUshortArray[ idx_0 ][ idx_1 ], ref stringBuilder );
					
					idx_1++;
				}
				idx_0++;
			}
		}
		else
		{
			fieldUshortArray = null;
		}
	}
	
	
	
	// 指定名称のuintを取得
	private static void ParseUint_Core( object item, string stName, ref uint fieldUint, ref StringBuilder stringBuilder )
	{
		// uint rejects negative text such as "-1" and anything above 4294967295, setting the field
		// to 0.
		if( uint.TryParse( item.ToString(), out fieldUint ) == false )
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	// 指定名称のuintを取得
	public static void ParseUint( Dictionary<string,object> dictionary, string stName, ref uint fieldUint, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey(stName) )
		{
			ParseUint_Core( dictionary[stName], stName, ref fieldUint, ref stringBuilder );
		}
		else
		{
			fieldUint = 0;
		}
	}
	
	
	// 指定名称のuintの配列を取得
	public static void ParseUintArray( Dictionary<string,object> dictionary, string stName, ref uint[] fieldUintArray, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey(stName) )
		{
			List<object> tmp_list_0 = ( List<object> )dictionary[stName];
			fieldUintArray = new uint[ tmp_list_0.Count ];
			
			int idx_0 = 0;
			foreach( object item_0 in tmp_list_0 )
			{
				ParseUint_Core( item_0, stName + "[" + idx_0 + "]", ref fieldUintArray[ idx_0 ], ref stringBuilder );
				
				idx_0++;
			}
		}
		else
		{
			fieldUintArray = null;
		}
	}
	
	
	// 指定名称のuintの配列を取得
	public static void ParseUintMultiArray( Dictionary<string,object> dictionary, string stName, ref uint[][] fieldUintArray, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey(stName) )
		{
			List<object> list_0 = ( List<object> )dictionary[stName];
			fieldUintArray = new uint[ list_0.Count ][];
			
			
			int idx_0 = 0;
			foreach (List<object> list_1 in list_0)
			{
				fieldUintArray[ idx_0 ] = new uint[ list_1.Count ];
				
				
				int idx_1 = 0;
				foreach(object item_1 in list_1)
				{
					ParseUint_Core( item_1, stName + "[" + idx_0 + "][" + idx_1 + "]", ref fieldUintArray[ idx_0 ][ idx_1 ], ref stringBuilder );
					
					idx_1++;
				}
				idx_0++;
			}
		}
		else
		{
			fieldUintArray = null;
		}
	}
	
	
	
	// 指定名称のulongを取得
	private static void ParseUlong_Core( object item, string stName, ref ulong fieldUlong, ref StringBuilder stringBuilder )
	{
		// ulong accepts up to 18446744073709551615; one more, or any negative number, fails and is
		// logged.
		if( ulong.TryParse( item.ToString(), out fieldUlong ) == false )
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	// 指定名称のulongを取得
	public static void ParseUlong( Dictionary<string,object> dictionary, string stName, ref ulong fieldUlong, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey(stName) )
		{
			ParseUlong_Core( dictionary[stName], stName, ref fieldUlong, ref stringBuilder );
		}
		else
		{
			fieldUlong = 0;
		}
	}
	
	
	// 指定名称のulongの配列を取得
	public static void ParseUlongArray( Dictionary<string,object> dictionary, string stName, ref ulong[] fieldUlongArray, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey(stName) )
		{
			List<object> tmp_list_0 =  ( List<object> )dictionary[stName];
			// Array length equals the list count, and each slot starts at 0 before its Core runs.
			fieldUlongArray = new ulong[ tmp_list_0.Count ];
			
			int idx_0 = 0;
			foreach( object item_0 in tmp_list_0 )
			{
				ParseUlong_Core( item_0, stName + "[" + idx_0 + "]", ref fieldUlongArray[ idx_0 ], ref stringBuilder );
				
				idx_0++;
			}
		}
		else
		{
			fieldUlongArray = null;
		}
	}
	
	
	// 指定名称のulongの配列を取得
	public static void ParseUlongMultiArray( Dictionary<string,object> dictionary, string stName, ref ulong[][] fieldUlongArray, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey(stName) )
		{
			List<object> tmp_list_0 = ( List<object> )dictionary[stName];
			fieldUlongArray = new ulong[ tmp_list_0.Count ][];
			
			int idx_0 = 0;
			foreach (List<object> tmp_list_1 in tmp_list_0)
			{
				fieldUlongArray[ idx_0 ] = new ulong[ tmp_list_1.Count ];
				
				
				int idx_1 = 0;
				foreach(object item_1 in tmp_list_1)
				{
					ParseUlong_Core( item_1, stName+"[" + idx_0 + "][" + idx_1 + "]", ref fieldUlongArray[ idx_0 ][ idx_1 ], ref stringBuilder );
					
					idx_1++;
				}
				idx_0++;
			}
		}
		else
		{
			fieldUlongArray = null;
		}
	}
	
	
	
	// 指定名称のfloatを取得
	private static void ParseFloat_Core( object item, string stName, ref float fieldFloat, ref StringBuilder stringBuilder )
	{
		// float.TryParse reads with the invariant culture, so the decimal separator it expects
		// is always a period. Parsed values round to the nearest float.
		if( float.TryParse( item.ToString(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fieldFloat ) == false )
		{
			// Reached for text such as "abc" or "1.2.3"; the out value is then 0.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	// 指定名称のfloatを取得
	public static void ParseFloat( Dictionary<string,object> dictionary, string stName, ref float fieldFloat, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey(stName) )
		{
			// The value is already turned into text here; the Core's own ToString on that string
			// returns the same text.
			ParseFloat_Core( dictionary[stName].ToString(), stName, ref fieldFloat, ref stringBuilder );
		}
		else
		{
			fieldFloat = 0.0f;
		}
	}
	
	
	// 指定名称のfloatの配列を取得
	public static void ParseFloatArray( Dictionary<string,object> dictionary, string stName, ref float[] fieldFloatArray, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey(stName) )
		{
			List<object> tmp_list_0 =  ( List<object> )dictionary[stName];
			// Each element goes through the Core with its own label, so an element "n/a" at index
			// 0 under "rates" logs "convert error rates[0]".
			fieldFloatArray = new float[ tmp_list_0.Count ];
			
			int idx_0 = 0;
			foreach( object item_0 in tmp_list_0 )
			{
				ParseFloat_Core( item_0, stName + "[" + idx_0 + "]", ref fieldFloatArray[ idx_0 ], ref stringBuilder );
				
				idx_0++;
			}
		}
		else
		{
			fieldFloatArray = null;
		}
	}
	
	
	// 指定名称のfloatの配列を取得
	public static void ParseFloatMultiArray( Dictionary<string,object> dictionary, string stName, ref float[][] fieldFloatArray, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey(stName) )
		{
			List<object> list_0 = ( List<object> )dictionary[stName];
			fieldFloatArray = new float[ list_0.Count ][];
			
			int idx_0 = 0;
			foreach (List<object> list_1 in list_0)
			{
				fieldFloatArray[ idx_0 ] = new float[ list_1.Count ];
				
				
				int idx_1 = 0;
				foreach(object item_1 in list_1)
				{
					ParseFloat_Core( item_1, stName+"[" + idx_0 + "][" + idx_1 + "]", ref fieldFloatArray[ idx_0 ][ idx_1 ], ref stringBuilder );
					
					idx_1++;
				}
				idx_0++;
			}
		}
		else
		{
			fieldFloatArray = null;
		}
	}
	
	
	// 指定名称のdoubleを取得
	private static void ParseDouble_Core( object item, string stName, ref double fieldDouble, ref StringBuilder stringBuilder )
	{
		// Float plus AllowThousands under the invariant culture accepts "1,234.5" as 1234.5 and
		// exponent text "1e3" as 1000, with the same rules as the float reader.
		if( double.TryParse( item.ToString(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fieldDouble ) == false )
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	// 指定名称のdoubleを取得
	public static void ParseDouble( Dictionary<string,object> dictionary, string stName, ref double fieldDouble, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey(stName) )
		{
			ParseDouble_Core( dictionary[stName], stName, ref fieldDouble, ref stringBuilder );
		}
		else
		{
			fieldDouble = 0.0;
		}
	}
	
	
	// 指定名称のdoubleの配列を取得
	public static void ParseDoubleArray( Dictionary<string,object> dictionary, string stName, ref double[] fieldDoubleArray, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey(stName) )
		{
			List<object> tmp_list_0 =  ( List<object> )dictionary[stName];
			fieldDoubleArray = new double[ tmp_list_0.Count ];
			
			int idx_0 = 0;
			foreach( object item_0 in tmp_list_0 )
			{
				ParseDouble_Core( item_0, stName + "[" + idx_0 + "]", ref fieldDoubleArray[ idx_0 ], ref stringBuilder );
				
				idx_0++;
			}
		}
		else
		{
			fieldDoubleArray = null;
		}
	}
	
	
	// 指定名称のdoubleの配列を取得
	public static void ParseDoubleMultiArray( Dictionary<string,object> dictionary, string stName, ref double[][] fieldDoubleArray, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey(stName) )
		{
			List<object> list_0 = ( List<object> )dictionary[stName];
			fieldDoubleArray = new double[ list_0.Count ][];
			
			
			int idx_0 = 0; 
			foreach (List<object> list_1 in list_0)
			{
				fieldDoubleArray[ idx_0 ] = new double[ list_1.Count ];
				
				
				int idx_1 = 0;
				foreach(object item_1 in list_1)
				{
					ParseDouble_Core( item_1, stName+"[" + idx_0 + "][" + idx_1 + "]", ref fieldDoubleArray[ idx_0 ][ idx_1 ], ref stringBuilder );
					
					idx_1++;
				}
				idx_0++;
			}
		}
		else
		{
			fieldDoubleArray = null;
		}
	}
	
	// 指定名称のDateTimeを取得
	private static void ParseDateTime_Core( object item, string stName, ref System.DateTime fieldDateTime, ref StringBuilder stringBuilder )
	{
		// This overload reads with the current culture, so how a date string is read, such as day
		// and month order, can differ between devices; on failure the field becomes
		// DateTime.MinValue.
		if( System.DateTime.TryParse( item.ToString(), out fieldDateTime ) == false )
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	// 指定名称のDateTimeの配列を取得
	public static void ParseDateTimeArray( Dictionary<string,object> dictionary, string stName, ref System.DateTime[] fieldDateTimeArray, ref StringBuilder stringBuilder )
	{
		if(dictionary.ContainsKey(stName))
		{
			List<object> tmp_list_0 = ( List<object> )dictionary[stName];
			// Same shape rules as the numeric arrays: an absent key gives null, and each bad
			// element is logged and left at DateTime.MinValue.
			fieldDateTimeArray = new System.DateTime[tmp_list_0.Count];
			
			int idx_0 = 0;
			foreach( object item in tmp_list_0 )
			{
				ParseDateTime_Core( item, stName+"["+idx_0+"]", ref fieldDateTimeArray[idx_0], ref stringBuilder );
				
				idx_0++;
			}
		}
		else
		{
			fieldDateTimeArray = null;
		}
	}
	
	/// <summary>
	/// Jagged form of the DateTime array reader; each row must itself be a List&lt;object&gt;.
	/// </summary>
	public static void ParseDateTimeMultiArray( Dictionary<string,object> dictionary, string stName, ref System.DateTime[][] fieldDateTimeArray, ref StringBuilder stringBuilder )
	{
		if(dictionary.ContainsKey(stName))
		{
			List<object> list_0 = ( List<object> )dictionary[stName];
			fieldDateTimeArray = new System.DateTime[list_0.Count][];
			
			int idx_0 = 0;
			foreach( List<object> list_1 in list_0 )
			{
				fieldDateTimeArray[idx_0] = new System.DateTime[list_1.Count];
				
				int idx_1 = 0;
				foreach(object item in list_1)
				{
					// Labels here include both indices, e.g. times[0][2].
					ParseDateTime_Core( item, stName+"["+idx_0+"]["+idx_1+"]", ref fieldDateTimeArray[idx_0][idx_1], ref stringBuilder );
					
					idx_1++;
				}
				
				idx_0++;
			}
		}
		else
		{
			// An absent key gives null; an empty list gives a zero-length outer array.
			fieldDateTimeArray = null;
		}
	}
	
	/// <summary>
	/// Reads the result header into target and, when res is nonzero, turns it into a
	/// ServerWebResponseException stored on target instead of throwing it.
	/// </summary>
	public static bool ParseClass_ServerWebResponse( Dictionary<string, object> dictionary, ServerWebResponse target, ref StringBuilder stringBuilder )
	{
		// members
		ParseInt( dictionary, "res", ref target.res_code, ref stringBuilder );
		
		// サーバーがエラーを返した場合
		string msg = null;
		// msg is read before the branch so the error path can use it; on success it is parsed but
		// not stored anywhere.
		ParseString( dictionary, "msg", ref msg, ref stringBuilder );
		// Any nonzero res, positive or negative, takes the error path; only 0 reads user_data and
		// client_wait.
		if( target.res_code != 0 )
		{
			// 空の場合は、エラー専用のメッセージを表示する
			if( !string.IsNullOrEmpty( msg ) )
			{
				// タグ展開
				msg = msg.Replace( "<BR>", "\n" );
			}
			else
			{
				// An empty or null message is replaced so the exception text is never blank;
				// otherwise only the exact upper-case "<BR>" becomes a newline, so "Busy<BR>Retry"
				// shows as two lines while "<br>" is left as is.
				msg = "(no message)";
			}
			
			// The exception is recorded on target, not thrown, and parsing goes on to read url.
			target.SetException( new ServerWebResponseException( msg, target.res_code ) );
			
			// XMLなどが帰ってきた場合を想定して、エラー要因となったURLを記録しておく
			ParseString( dictionary, "url", ref target.url, ref stringBuilder );
		}
		else
		{
			// user_data and client_wait are only read on success, so on an error response they
			// keep whatever target already held.
			ParseStruct_UserData( dictionary, "user_data", ref target.user_data, ref stringBuilder );
			ParseInt(dictionary, "client_wait", ref target.client_wait, ref stringBuilder);
		}
		// The only return is true; errors surface through SetException and the StringBuilder, not
		// through this result.
		return true;
	}
	
	// 指定されたフィールドがみつからない場合にログを出力
	[System.Diagnostics.Conditional( "DEBUG_JSON_KEY_NOT_FOUND_PRINT" )]
	private static void debugLog_KeyNotFound( string stFunc, string stName )
	{
	}
}
