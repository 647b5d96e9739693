/*
 * Extension command that splices a separate script from the fixed story "RentalStory" into the
 * episode. Its fields give the branch, the chapter name and the script file name. Its flags come
 * from DramaDataManager's ExtCmdState: it is executable when the RENTAL flag is set. When RENTAL
 * is the only state, it also clears the log first, becomes the start point and ends the main
 * script after itself.
 */
using UnityEngine;

namespace Drama
{
	/// <summary>
	/// ドラマエピソード拡張コマンド：レンタル
	/// </summary>
	public class ExtRentalCommand : ICommandTextRequier, ICommand, IExtCommand
	{
		private const string STORY_NAME = "RentalStory";

		public ExtRentalCommand() {}
		public string Branch { get; private set; }
		public COMMAND CmdType { get { return COMMAND.RENTAL; } }
		public ASSET AssetRequierment { get { return ASSET.CMD; } }
		public string StoryName { get { return STORY_NAME; } }
		public string ChapterName { get; private set; }
		public string CommandTextName { get; private set; }

		public void Parse( string[] datas )
		{
			// Field 1 holds the command name, so the pre-increment reads the chapter from index 2
			// and the script name from index 3.
			Branch = datas[0];
			var index = 1;
			ChapterName = datas[++index];
			CommandTextName = datas[++index];
		}

		public bool IsExexutable
		{
			get
			{
				return BitEnumExtension.BitEnum.HasFlag( SingletonBase<DramaDataManager>.Instance.ExtCmdState, EXT_CMD_STATE.RENTAL );
			}
		}

		public bool IsBeginFromHere
		{
			get
			{
				return IsRentalDramaOnly();
			}
		}

		public bool IsContinuerable
		{
			get
			{
				return !IsRentalDramaOnly();
			}
		}

		public ICommand[] PreExecuteCommands
		{
			get
			{
				// A fresh array is built on each read, so each read gets its own LogClearCommand.
				return ( IsRentalDramaOnly() ) ? new ICommand[]{ new LogClearCommand() } : null;
			}
		}

		private bool IsRentalDramaOnly()
		{
			return ( SingletonBase<DramaDataManager>.Instance.ExtCmdState == EXT_CMD_STATE.RENTAL );
		}
	}
}
