/*
 * Parses a JSON object string into nested Dictionary<string, object> and List<object> values as an
 * iterator, so a caller can spread the work over several MoveNext calls. Each value parser reads
 * the shared buffer at the shared iIndex cursor and hands its result to a callback, which the
 * enclosing object or array uses to store it. Numbers become long or float, or stay strings when
 * boolAllString is set. Errors from jObject's own checks are stored in Exception and stop that
 * object without calling its callback. Errors thrown by the other parsers propagate out of
 * MoveNext.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

public class ServerSimpleJSONAsync {
#region JSON パーサー(互換機能)

	// 入力JSON文字列
	private string stBuffer;

	// 解析結果
	private bool boolAllString;
	private Dictionary<string, object> oResultDictionary;

	// 解析結果例外
	private Exception oException;

	// 解析位置カウンタ
	private int iIndex;
	private int iLine;
	
	/// <summary>
	/// Throws NO_RESPONSE at once for an empty string; parsing only starts when parseAsync is
	/// iterated.
	/// </summary>
	public ServerSimpleJSONAsync(string stJSONString, bool boolAllString) {
		this.stBuffer = stJSONString;
		this.iIndex = 0;
		this.iLine = 1;

		this.boolAllString = boolAllString;

		// 通信結果異常チェック
		if (this.stBuffer.Length == 0) {
			throw new JSONFormatException(JSONFormatException.JSONErrorCode.NO_RESPONSE, 0, "*** NO RESPONSE ***");
		}
	}

	public Dictionary<string, object> ResultDictionary {
		get {
			return oResultDictionary;
		}
	}

	public Exception Exception {
		get {
			return oException;
		}
	}
	
	public IEnumerator parseAsync() {
		oResultDictionary = null;

		try {
			// 改行コードをあらかじめ LF に置換しておきます
			// 改行コードが混在する環境でも強引に解析できるようにしておく
			this.stBuffer = this.stBuffer.Replace("\r\n", "\n").Replace("\r", "\n");
		} catch(Exception e) {
			oException = e;
			yield break;
		}

		// 再帰的に呼び出す
		
		IEnumerator en = jObject((o) => oResultDictionary = o as Dictionary<string, object>);
		// The top-level value must be an object. ResultDictionary is set only once its closing
		// brace is reached.
		while (en.MoveNext()) {
			yield return en;
		}
	}

	/// <summary> 解析位置カウンタ更新 </summary>
	public void updateIndex() {
		iIndex += 1;
	}

	/// <summary> 解析位置カウンタ1つ戻し </summary>
	public void backwardIndex() {
		iIndex -= 1;
	}

	/// <summary> 解析位置カウンタにおける空白スキップ処理 </summary>
	public void skipSpace() {
		// Precondition: the cursor is inside the buffer, since each test indexes stBuffer
		// directly. LF characters are counted into iLine.
		while (stBuffer[iIndex] == ' ' || stBuffer[iIndex] == '\t' || stBuffer[iIndex] == '\n' || stBuffer[iIndex] == '\r') {
			if (stBuffer[iIndex] == '\n')
				iLine++;
			iIndex++;
		}
	}

	/// <summary> 解析位置の検査 </summary>
	public bool checkChar(char chKeyword) {
		// Advances only on a match, so a failed check leaves the cursor on the offending character
		// for the error message.
		if (stBuffer[iIndex] == chKeyword) {
			iIndex++;
			return true;
		} else {
			return false;
		}
	}

	/// <summary> オブジェクト解析処理 </summary>
	public IEnumerator jObject(Action<object> callback) {
		// オブジェクト(連想配列) Dictionary<> を作成
		Dictionary<string, object> oObject = new Dictionary<string, object>();
		
		// オブジェクトの開始: 「{」から
		try{
			// No whitespace is skipped before this check, so the input must begin with '{', and a
			// nested object must begin exactly at the cursor.
			if (!checkChar('{')) {
				throw new JSONFormatException(JSONFormatException.JSONErrorCode.OBJECT_NOT_BEGIN_WITH_BRACKET_BEGIN, iIndex, iIndex + ": オブジェクトは '{' ではじまるべきです、'{' がありません (" + stBuffer[iIndex] + ")");
			}
			skipSpace();
		}
		catch(Exception e) {
			oException = e;
			yield break;
		}

		yield return null;

		// 中身が「}」になるまで、ループする。
		string stName;
		// Empty objects such as {} skip the loop. A comma after a member is consumed when present,
		// and a trailing comma before '}' also ends the loop.
		while (stBuffer[iIndex] != '}') {
			
			// オブジェクトの最初の要素は「"(オブジェクト名)"」が来るはずです
			try{
				skipSpace();
				if (!checkChar('"')) {
					throw new JSONFormatException(JSONFormatException.JSONErrorCode.NO_OBJECT_NAME_WITH_DOUBLE_QUOTE, iIndex, iIndex + ": オブジェクトの最初の要素はダブルクォートで囲まれたオブジェクト名であるべきです、ダブルクォートがありません (" + stBuffer[iIndex] + ")");
				}
			}
			catch(Exception e) {
				oException = e;
				yield break;
			}
			stName = null;
			
			// The key is parsed to completion here without yielding, so stName is set before the
			// colon check. jString expects the opening quote to be already consumed.
			IEnumerator en = jString((o) => stName = o as string);
			while(en.MoveNext());


			// オブジェクト名の次には「:」が来るはずです
			try{
				skipSpace();
				if (!checkChar(':')) {
					throw new JSONFormatException(JSONFormatException.JSONErrorCode.NO_SEPARATOR_AFTER_OBJECT_NAME, iIndex, iIndex + ": オブジェクト名の次はコロンであるべきです、コロンがありません (" + stBuffer[iIndex] + ")");
				}
				skipSpace();
			}
			catch(Exception e) {
				oException = e;
				yield break;
			}

			// もう一段深いオブジェクト(VALUE)
			en = jValue((o) => oObject[stName] = o);
			while (en.MoveNext())
				yield return en;
			// オブジェクトの次の要素は「,」で区切られています。
			try {
				skipSpace();
				if (stBuffer[iIndex] == ',')
						updateIndex();
			}
			catch(Exception e) {
				oException = e;
				yield break;
			}
			// 再びオブジェクトの最初に戻る
		}
		
		// オブジェクトの最後は「}」で閉じなければなりません
		try{
			skipSpace();
			if (!checkChar('}')) {
				throw new JSONFormatException(JSONFormatException.JSONErrorCode.OBJECT_NOT_END_WITH_BRACKET_END, iIndex, iIndex + ": オブジェクトの最後は '}' であるべきです、'}'がありません (" + stBuffer[iIndex] + ")");
			}
		}
		catch(Exception e) {
			oException = e;
			yield break;
		}
		
		// オブジェクト配列の設定
		callback(oObject);

		yield return null;
	}

	/// <summary> 文字列解析処理 </summary>
	public IEnumerator jString(Action<object> callback) {
		// Starts just after the opening quote and scans to the next unescaped quote; a backslash
		// skips the following character. For the input ab\"c" the cursor ends one past the closing
		// quote. The substring ab\"c then drops that quote, and Regex.Unescape turns it into ab"c.
		int iStart = iIndex;
		// 文字列の開始: 「"」から
		
		// 文字列が「"」になるまで、ループする。
		while (stBuffer[iIndex] != '"') {
			// 文字列要素中のエスケープ文字「\」に対応する
			if (stBuffer[iIndex] == '\\')
				updateIndex();
			
			updateIndex();
		}

		updateIndex();
		string str = Regex.Unescape(stBuffer.Substring(iStart, iIndex - iStart - 1 ));

		// 配列に対して設定
		callback(str);

		yield return null;
	}

	/// <summary> 値解析処理 </summary>
	public IEnumerator jValue(Action<object> callback) {
		// 「"」ではじまれば文字列, 「-」「0」～「9」ではじまれば数値, 「{」なら別のオブジェクト, 「[」なら配列
		
		IEnumerator en = null;
		// Picks the parser from the first character. For a quote and for t, f and n, the character
		// is consumed here, so jString, jTrue, jFalse and jNull start after it. Numbers, objects
		// and arrays start on it.
		switch (stBuffer[iIndex]) {
			case '"':															// 文字列
				updateIndex();
				en = jString(callback);
				break;
			case '-':															// 数値
				en = jNumber(callback);
				break;
			case '0':
				en = jNumber(callback);
				break;
			case '1':
				en = jNumber(callback);
				break;
			case '2':
				en = jNumber(callback);
				break;
			case '3':
				en = jNumber(callback);
				break;
			case '4':
				en = jNumber(callback);
				break;
			case '5':
				en = jNumber(callback);
				break;
			case '6':
				en = jNumber(callback);
				break;
			case '7':
				en = jNumber(callback);
				break;
			case '8':
				en = jNumber(callback);
				break;
			case '9':
				en = jNumber(callback);
				break;
			case '{':															// オブジェクト
				en = jObject(callback);
				break;
			case '[':															// 配列
				en = jArray(callback);
				break;
			case 't':
			case 'T':															// true
				updateIndex();
				en = jTrue(callback);
				break;
			case 'f':
			case 'F':															// false
				updateIndex();
				en = jFalse(callback);
				break;
			case 'n':
			case 'N':															// null
				updateIndex();
				en = jNull(callback);
				break;
			default:
				// Any other character aborts by throwing, and the exception propagates out of the
				// caller's MoveNext.
				throw new JSONFormatException(JSONFormatException.JSONErrorCode.NO_VALUE_BEGIN_CHAR, iIndex, iIndex + ": 値の最初の文字は、'\"', '-', '0～9', '{', '[', 't', 'f', 'n' であるべきです、構文解析を中止します (" + stBuffer[iIndex] + ")");
		}
		if (en == null)
			yield break;
		while (en.MoveNext()) {
			yield return en;
		}
	}

	/// <summary> 数値(上記 "-"、"0"～"9" 記号をトークンとして解析) 解析処理 </summary>
	public IEnumerator jNumber(Action<object> callback) {
		int iStart = iIndex;
		// A number runs until the next '}', ']' or ','. Input -12.5} gives the token -12.5, parsed
		// as a float with the invariant culture, while input 42, gives the long 42.
		while (stBuffer[iIndex] != '}' && stBuffer[iIndex] != ']' && stBuffer[iIndex] != ',') {
			updateIndex();
		}

		string stNumber = stBuffer.Substring(iStart, iIndex - iStart);
		// 文字列として数値を扱う場合
		if (boolAllString) {
			callback(stNumber);
			yield break;
		}

		long iNumber = 0;
		float fNumber = 0;
		// A dot anywhere in the token selects float parsing. Without one, the token must parse as
		// a long, or an exception is thrown.
		if (stNumber.IndexOf('.') >= 0) {
			// 浮動小数点
			if (!float.TryParse(stNumber, NumberStyles.Float, CultureInfo.InvariantCulture, out fNumber)) {
				throw new JSONFormatException(JSONFormatException.JSONErrorCode.NUMBER_CANNOT_PARSE_FLOAT, iIndex, iIndex + ": 値（浮動小数点）の取得に失敗しました、構文解析を中止します");
			}

			callback(fNumber);
		} else {
			// 整数
			if (!long.TryParse(stNumber, out iNumber)) {
				throw new JSONFormatException(JSONFormatException.JSONErrorCode.NUMBER_CANNOT_PARSE_SHORT, iIndex, iIndex + ": 値（整数）の取得に失敗しました、構文解析を中止します");
			}
			callback(iNumber);
		}
		yield return null;
	}

	/// <summary> 配列解析処理 </summary>
	public IEnumerator jArray(Action<object> callback) {
		// 配列 List<> を作成
		List<object> lsObject = new List<object>();
		
		// 配列の開始: 「[」から
		if (!checkChar('[')) {
			// jArray has no try blocks, so this error and any error from its elements propagate to
			// the caller.
			throw new JSONFormatException(JSONFormatException.JSONErrorCode.ARRAY_NOT_BEGIN_WITH_SQUARE_BRACKET_BEGIN, iIndex, iIndex + ": 配列は '[' ではじまるべきです、'[' がありません (" + stBuffer[iIndex] + ")");
		}

		skipSpace();
		yield return null;

		// 中身が「]」になるまで、ループする。
		while (stBuffer[iIndex] != ']') {
			// Empty arrays skip the loop. Each element is appended in order, and a separating
			// comma is consumed when present.
			skipSpace();
			// もう一段深い配列へ
			IEnumerator en = jValue((o) => lsObject.Add(o));
			while (en.MoveNext())
				yield return en;
			
			// 配列の次の要素は「,」で区切られています。
			skipSpace();
			if (stBuffer[iIndex] == ',')
				updateIndex();
			
			// 再び配列の最初に戻る
		}
		
		// 配列の最後は「]」で閉じなければなりません
		skipSpace();
		if (!checkChar(']')) {
			throw new JSONFormatException(JSONFormatException.JSONErrorCode.ARRAY_NOT_END_WITH_SQUARE_BRACKET_END, iIndex, iIndex + ": 配列の最後は ']' であるべきです、']'がありません (" + stBuffer[iIndex] + ")");
		}
		
		// 配列に対して設定
		callback(lsObject);

		yield return null;
	}

	/// <summary> 真偽解析処理(true) </summary>
	public IEnumerator jTrue(Action<object> callback) {
		// jValue has already consumed the t or T, so the next three characters are compared
		// case-insensitively; true, True and TRUE all parse to true.
		if (stBuffer.Substring(iIndex, 3).ToUpper() == "RUE") {
			iIndex += 3;
			callback(true);
		} else {
			throw new JSONFormatException(JSONFormatException.JSONErrorCode.VALUE_CANNOT_PARSE_TRUE, iIndex, iIndex + ": true を検知できませんでした");
		}
		yield return null;
	}

	/// <summary> 真偽解析処理(false) </summary>
	public IEnumerator jFalse(Action<object> callback) {
		if (stBuffer.Substring(iIndex, 4).ToUpper() == "ALSE") {
			iIndex += 4;
			callback(false);
		} else {
			throw new JSONFormatException(JSONFormatException.JSONErrorCode.VALUE_CANNOT_PARSE_FALSE, iIndex, iIndex + ": false を検知できませんでした");
		}
		yield return null;
	}

	/// <summary> 真偽解析処理(null) </summary>
	public IEnumerator jNull(Action<object> callback) {
		// Passes null to the callback, so a key holding null is still added to its object, with a
		// null value.
		if (stBuffer.Substring(iIndex, 3).ToUpper() == "ULL") {
			iIndex += 3;
			callback(null);
		} else {
			throw new JSONFormatException(JSONFormatException.JSONErrorCode.VALUE_CANNOT_PARSE_NULL, iIndex, iIndex + ": null を検知できませんでした");
		}
		yield return null;
	}
#endregion
}
