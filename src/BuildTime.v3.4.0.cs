/// <summary>
/// Holds fixed build metadata (time, version, revision, branch and asset bundle version) as static
/// readonly strings. BundleInfo reads the revision and branch from here.
/// </summary>
public class BuildTime
{
	//ビルド時間（WindowsでGITからビルドしたときのみ正確な時間になるもの）
	static public readonly string	BUILD_TIME				= "2018/11/15 00:07:08";

	//バージョン番号（android用アプリケーション上に表記されるもの）
	static public readonly string	BUILD_VERSION			= "3.4.0";

	//GITのREVISION（GITからビルドしたときのみ正確なREVISIONが読み込めます）
	static public readonly string	BUILD_REVISION			= "14219";

	//GITのBRANCH名（GITからビルドしたときのみ正確なBRANCH名が読み込めます）
	static public readonly string	BUILD_BRANCH			= "UNKNOWN_BRANCH";

	//アセットバンドルのバージョン
	static public readonly string	ASSETBUNDLE_VERSION		= "3.4.0";
}
