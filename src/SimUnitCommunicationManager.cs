using System.Collections.Generic;

/// <summary>
/// ユニット通信の管理.
/// </summary>
public class SimUnitCommunicationManager
{
	// 戦闘で発生したランダム通信 (ユーザーヒーローID毎). クエスト終了でクリア.
	public static Dictionary<long, UnitCommunicate> m_rts_random = new Dictionary<long, UnitCommunicate>();

	/// <summary>
	/// 表示済みの進行度を保存するPlayerPrefsのキー.
	/// </summary>
	public static string GetPlayerPrefsKey(UNIT_COMMU_TYPE type)
	{
		return "UNIT_COMMU_" + type.ToString();
	}
}
