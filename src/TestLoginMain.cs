using System;

/// <summary>
/// テスト用ログインの補助.
/// </summary>
public static class TestLoginMain
{
	/// <summary>
	/// テストで登録するアカウント名: "test" + 日時 (秒まで) で毎回違う名前.
	/// </summary>
	public static string GenerateUserName()
	{
		return "test" + DateTime.Now.ToString("yyMMddHHmmss");
	}
}
