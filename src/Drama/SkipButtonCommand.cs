/*
 * Command that shows or hides the skip button and needs no assets.
 */
namespace Drama
{
	/// <summary>
	/// コマンド：スキップボタン表示
	/// </summary>
	public class SkipButtonCommand : ICommand
	{
		public SkipButtonCommand() {}
		public string Branch { get; private set; }
		public COMMAND CmdType { get { return COMMAND.SKIP_BUTTON; } }
		public bool isOn { get; private set; }
		public ASSET AssetRequierment { get { return ASSET.NONE; } }

		public void Parse( string[] datas )
		{
			Branch = datas[0];

			var index = 1;
			var text = datas[++index];//オンオフ
			// An empty field 2 or "-1" means hidden. Any other text, including "0", means shown.
			if( string.IsNullOrEmpty( text ) || text == "-1" )
			{
				isOn = false;
			}
			else isOn = true;
		}
	}
}
