/// <summary>
/// 実行時パーミッション
/// Runtime permissions exist only on Android; this build has no runtime permission, so every
/// permission counts as granted and there is no settings window to open.
/// </summary>
public static class RuntimePermissionUtil
{
	/// 必要なパーミッションが全て許可されているか
	public static bool CheckPermissionAll()
	{
		return true;
	}

	/// パーミッション設定ウィンドウを開く. True when a window was opened and the caller waits for the
	/// app to resume.
	public static bool OpenWindowPermissionAll()
	{
		return false;
	}
}
