
// 攻撃のターゲット取得の種類 (攻撃ID と比べる)
public static class TARGET_GET_TYPE
{
	public const int NONE = 0;	// 攻撃なし(攻撃ID 0)
}
