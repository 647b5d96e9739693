/*
 * Builds login data for the server: an uppercase-hex MD5 secure ID from the account name, a device
 * record carrying either a stored hash or a persisted UUID, an HTTPS base URL, and a UTF-8 MD5
 * hash helper.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;	//UTF8取得のため

public class LoginUtil {

	/// <summary>
	/// SecureIDの計算(ログインで使用)
	/// </summary>
	public static string GetLoginSecureID( string login_name )
	{
		string hashStr = string.Empty;
		string code = "xxxx";			// サーバ側で利用するハッシュコード

		// The name is repeated twice before the fixed code is appended. This uses the system
		// default encoding while CreateHash uses UTF-8, so non-ASCII names hash differently in the
		// two methods.
		byte[] orgBytes = System.Text.Encoding.Default.GetBytes( login_name + login_name + code );	//２倍の文字列を使う＋code
		byte[] hashBytes = MD5.Create().ComputeHash(orgBytes);					// MD5計算を実施

		for (int i = 0; i < hashBytes.Length; i++) {
			hashStr += string.Format ("{0:X2}", hashBytes[i]);
		}
		return hashStr;			// Hash値を返却する
	}

	public class LoginInfo
	{
		public string account;
		public string secure_id;
		public string check_code;

		public string uuid;	// アプリがサーバに登録しているUUID
		public string hash;	// アプリがサーバに登録しているハッシュ値
		//以上のどちらか一方を指定してください。
		
		public int language;
		public string platform;
		public string device;
		public string carrier;

		public int platform_id;
		public int store_id;

		public LoginInfo(string account_, int lang_){
			account = account_;
			secure_id = LoginUtil.GetLoginSecureID( account );
			check_code = "3.4.0";

			hash = PlayerPrefs.GetString( "account_hash", string.Empty );

			// A stored hash takes priority and leaves uuid empty, so only one of the two
			// identifiers is filled. Otherwise a UUID is reused or created and then saved, so
			// later logins send the same one.
			if (hash == string.Empty) {
				uuid = PlayerPrefs.GetString("account_uuid", string.Empty);

				if( uuid == string.Empty ) {
					uuid = BundleInfo.GetUUID();
				}

				PlayerPrefs.SetString("account_uuid", uuid);
			}
			else {
				uuid = string.Empty;
			}

			language = lang_;
			platform = SystemInfo.operatingSystem;
			device = SystemInfo.deviceModel;
			carrier = "NONE";

			platform_id = 2;
			store_id = 2;
		}
	}

	/// <summary> サーバ接続に指定されたFQDNからURLを取得する </summary>
	public static string FQDN2URL(string fqdn, string contextPath) {
		return "https://" + fqdn + "/" + contextPath + "/";
	}

	public static string CreateHash(string p)
	{
		byte[] bs = Encoding.UTF8.GetBytes(p);
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hash = md5.ComputeHash(bs);
		
		string ret = string.Empty;
		foreach (byte b in hash)
		{
			ret += b.ToString("X2");
		}
		
		return ret;
	}
}
