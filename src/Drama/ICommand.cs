namespace Drama
{
	/// <summary>
	/// Parse fills the command from an array of string fields. AssetRequierment is a flag set of
	/// ASSET bits.
	/// </summary>
	public interface ICommand
	{
		// 全分岐共通の分岐タグ（分岐タグなしと同じく常に実行）
		const string kDefaultBranchTag = "default";

		string Branch { get; }
		COMMAND CmdType { get; }
		ASSET AssetRequierment { get; }
		void Parse( string[] datas );
	}
}
