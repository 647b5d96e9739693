namespace Drama
{
	/// <summary>
	/// Parse fills the command from an array of string fields. AssetRequierment is a flag set of
	/// ASSET bits.
	/// </summary>
	public interface ICommand
	{
		string Branch { get; }
		COMMAND CmdType { get; }
		ASSET AssetRequierment { get; }
		void Parse( string[] datas );
	}
}
