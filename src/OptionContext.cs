/*
 * Exposes user options as static properties that read and write SystemFunction's stored ints under
 * fixed keys on every access, so nothing is cached here. Bools are stored as 1 or 0 and read back
 * as true for any nonzero value. Push-notification settings differ: they live only in memory, in
 * two auto-properties and a per-category dictionary.
 */
using System.Collections.Generic;

/// <summary>
/// オプション
/// </summary>
public class OptionContext
{
	/// BGM on/off
	private static readonly string keySoundEnableBGM = "sound_enable_bgm";
	/// SE on/off
	private static readonly string keySoundEnableSE = "sound_enable_se";
	/// BGM音量
	private static readonly string keySoundVolumeBGM = "sound_volume_bgm";
	/// SE音量
	private static readonly string keySoundVolumeSE = "sound_volume_se";
	/// 音量：最大値
	public static readonly int VOLUME_MAX = 100;
	/// 音量：BGMデフォルト
	public static readonly int DEFAULT_VOLUME_BGM = 70;
	/// 音量：SEデフォルト
	public static readonly int DEFAULT_VOLUME_SE = 80;
	/// サウンド：デフォルト状態
	public static readonly bool DEFAULT_ENABLE_BGM = true;
	public static readonly bool DEFAULT_ENABLE_SE = true;
	
	private static readonly string keyGraphicsModelOutline = "graphics_model_outline";
	private static readonly string keyGraphicsShaderQuality = "graphics_shader_quality";
	
	public enum SHADER_QUALITY : int
	{
		UNKNOWN = -1,
		LOW = 0,
		HIGH = 1,
	}

	/// <summary>
	/// BGMを鳴らすか.
	/// </summary>
	public static bool enableBGM
	{
		set {
			// The getter treats any stored nonzero value as true, so only 0 reads as off.
			SystemFunction.SaveInt(keySoundEnableBGM, value ? 1 : 0);
		}
		get {
			int result = SystemFunction.LoadInt(keySoundEnableBGM, DEFAULT_ENABLE_BGM ? 1 : 0);
			return (result != 0);
		}
	}

	/// <summary>
	/// SEを鳴らすか.
	/// </summary>
	public static bool enableSE
	{
		set {
			SystemFunction.SaveInt(keySoundEnableSE, value ? 1 : 0);
		}
		get {
			int result = SystemFunction.LoadInt(keySoundEnableSE, DEFAULT_ENABLE_SE ? 1 : 0);
			return (result != 0);
		}
	}

	/// <summary>
	/// BGM音量の大きさ.
	/// </summary>
	public static int volumeBGM
	{
		set {
			// The volume is stored exactly as given. This setter does no clamping to
			// 0..VOLUME_MAX.
			SystemFunction.SaveInt(keySoundVolumeBGM, value);
		}
		get {
			int result = SystemFunction.LoadInt(keySoundVolumeBGM, DEFAULT_VOLUME_BGM);
			return result;
		}
	}

	/// <summary>
	/// SE音量の大きさ.
	/// </summary>
	public static int volumeSE
	{
		set {
			SystemFunction.SaveInt(keySoundVolumeSE, value);
		}
		get {
			int result = SystemFunction.LoadInt(keySoundVolumeSE, DEFAULT_VOLUME_SE);
			return result;
		}
	}
	
	
	public static bool modelOutline
	{
		set {
			SystemFunction.SaveInt(keyGraphicsModelOutline, value ? 1 : 0);
		}
		get {
			// The outline defaults to on (1) until a value has been saved.
			int result = SystemFunction.LoadInt(keyGraphicsModelOutline, 1);
			return (result != 0);
		}
	}
	
	public static SHADER_QUALITY shaderQuality
	{
		set {
			SystemFunction.SaveInt(keyGraphicsShaderQuality, (int)value);
		}
		get {
			// An unset key reads as UNKNOWN (-1). Any other stored int is cast without checking,
			// so a value outside -1, 0 and 1 makes all three Is... properties false.
			return (SHADER_QUALITY)SystemFunction.LoadInt(keyGraphicsShaderQuality, (int)SHADER_QUALITY.UNKNOWN);
		}
	}
	public static bool IsQualityHigh { get { return shaderQuality == SHADER_QUALITY.HIGH; } }
	public static bool IsQualityLow { get { return shaderQuality == SHADER_QUALITY.LOW; } }
	public static bool IsQualityUnknown { get { return shaderQuality == SHADER_QUALITY.UNKNOWN; } }

	// 通知「カテゴリ」の enable / disable の管理テーブル
	private static Dictionary<string,bool> pushCategoryEnabled = new Dictionary<string,bool>();

	/// その他通知OPのキーの名称
	public const string keyNotificationCPItem = "cp_notify";
	/// プッシュ通知OPのキーの名称
	public const string keyPushNoticeAll = "push_enable";
	/// プッシュ通知：特定カテゴリー用OPキーの名称(プレフィックス)
	public const string keyPrefixPushNoticeCat = "pushcat_";

	/// カテゴリ別 Push Noticeの設定
	public static bool notificationCPItem { get; set; }
	/// アプリOP向けのPushNotificationの設定
	public static bool pushEnabled { get; set; }

	/// <summary>
	/// 個別にON/OFFをしたNotificationに対する設定を登録
	/// </summary>
	/// <param name="type"></param>
	/// <param name="enabled"></param>
	public static void setPushNoticeTypeEnable(string type, bool enabled)
	{	
		// The category table is never written through SystemFunction, so it starts empty on each
		// run. Setting the same type twice keeps the last value.
		pushCategoryEnabled[type] = enabled;
	}
	
	/// <summary>
	/// 個別にON/OFFをしたNotificationに対する設定を取得
	/// </summary>
	/// <param name="type"></param>
	public static bool getPushNoticeTypeEnable(string type)
	{
		// A category that was never set reads as false.
		if (pushCategoryEnabled.ContainsKey(type)) {
			return pushCategoryEnabled[type];
		}
		return false;
	}

}
