/*
 * Encodes a request string for the server as three concatenated parts. The first is an 8-character
 * hex key built from the first 4 bytes of the request's digest from Utility.GetMD5Value. The
 * second is the request XORed with a digest of those 4 bytes and hex-encoded. The third is a check
 * hash over the request plus part of the account ID.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// Server通信用パラメータ生成ユーティリティ
/// </summary>
public class ServerParamsUtil {


	/// <summary>
	/// 通信データ暗号化
	/// </summary>
	public static string Encrypt(string reqparam,bool account_in_session ) {
		// アカウント用ID
		string account_id = account_in_session ? PlayerPrefs.GetString("account_id") : "__1AK0NNES__";
		return Encrypt_Core (reqparam, account_id);
	}
	public static string Encrypt_Core(string reqparam, string account_id) {
		// パラメータを暗号化
		byte[] orgparamHash = Utility.GetMD5Value(reqparam);

		StringBuilder key = new StringBuilder();
		byte[] orgKey = new byte[4];
		for (int i=0; i<4; i++) {
			orgKey  [i] = orgparamHash [i];
			// 16進数を表すデータ同士の表現(ただし、16以下の数値は"0"詰めをしておくこと)
			if (orgparamHash[i] < 16) {
				key.Append ('0');
			}
			key.Append (Convert.ToString (orgparamHash[i], 16));
		}
		byte[] hashedOrgKey  = Utility.GetMD5Value(orgKey);

		// 暗号化
		byte[] data = Encoding.ASCII.GetBytes(reqparam);
		StringBuilder crypted = new StringBuilder();
		for(int i=0; i<data.Length; i++){
			// The key repeats every hashedOrgKey.Length bytes. Each output byte becomes two
			// lowercase hex digits, padded with '0' below 16.
			data[i] ^= hashedOrgKey[i%hashedOrgKey.Length];
			if (data[i] < 16) {
				crypted.Append ('0');
			}
			crypted.Append (Convert.ToString (data[i], 16));
		}
		string cryptedStr = crypted.ToString();

		// ダブルチェック用ハッシュ値取得
		string doubleCheck = string.Format("{0}ABCDEFGHIJKL",account_id);
		// The 12-letter padding keeps the string at least 9 characters long. Account ID 42 gives
		// 42ABCDEFGHIJKL, and then "ABCDEFG " (seven characters plus a space).
		doubleCheck = doubleCheck.Substring(2, 7) + " ";
		string doubleCheckHash = Utility.GetMD5String(reqparam+doubleCheck);

		// 送信用データ作成
		string sendData = key + cryptedStr + doubleCheckHash;

		return sendData;
	}
}
