namespace Drama
{
	/// <summary>
	/// Parse fills the command from an array of string fields. AssetRequierment is a flag set of
	/// ASSET bits.
	/// </summary>
	public interface ICommand
	{
		// 全分岐共通の分岐タグ（分岐タグなしと同じく常に実行）
		// The tag's text is chosen: no drama data of this version names it.
		const string kDefaultBranchTag = "default";

		string Branch { get; }
		COMMAND CmdType { get; }
		ASSET AssetRequierment { get; }
		void Parse( string[] datas );
	}
}
