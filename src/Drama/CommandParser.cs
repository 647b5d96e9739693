/*
 * Parses a drama command script held as text. Each line is split on commas, field 1 names a
 * COMMAND value, s_cmd_types maps that value to a command class created by reflection, and the new
 * object parses the whole field array. Accepted commands are kept in order in m_commands and also
 * registered with a LoadRequierment, which collects the asset paths and extension commands the
 * loader asks for later. Once loading is done, the caller splices extension scripts in with
 * MergeExtCommands and appends trailing commands with the Add methods before playback reads them
 * through GetCommand or Commands.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Drama
{
	/// <summary>
	/// コマンドファイルのパーサー
	/// </summary>
	public class CommandParser
	{
		/// <summary>
		/// コマンドのコレクション
		/// </summary>
		public List<ICommand> Commands { get{ return m_commands; } }

		/// <summary>
		/// コマンドインデックス
		/// </summary>
		public const int CMD_INDEX = 1;

		/// <summary>
		/// 文字送りスピードのインデックス
		/// </summary>
		public const int WORD_SPEED_INDEX = 9;

		/// <summary>
		/// 文字送り完了後の押下不要判定インデックス
		/// </summary>
		public const int NO_NEED_TAP_INDEX = 10;

		/// <summary>
		/// コマンドリスト
		/// </summary>
		private List<ICommand> m_commands;

		/// <summary>
		/// ロード要求
		/// </summary>
		private LoadRequierment m_requeset;

		/// <summary>
		/// 開始コマンド
		/// </summary>
		public ICommand BeginCommand { get; private set; }


		/// <summary>
		/// All parsing happens here, so Commands is already filled when the constructor returns.
		/// </summary>
		public CommandParser( string data )
		{
			using ( var reader = new StringReader( data ) )
			{
				Parse( reader );
				reader.Close();
			}
		}

		/// <summary>
		/// After this, m_commands is null, so GetCommand and the Add methods must not be called
		/// again.
		/// </summary>
		public void Dispose()
		{
			m_commands.Clear();
			m_commands = null;
		}

		/// <summary>
		/// 解析処理
		/// </summary>
		/// <param name="reader"></param>
		private void Parse( StringReader reader )
		{
			m_commands = new List<ICommand>();
			m_requeset = new LoadRequierment();

			var row_num = 1;
			//全文テキストを解析する
			while( -1 < reader.Peek() )
			{
				var line = reader.ReadLine();
				//1行ごとに分割して
				var values = line.Split( ',' );
				//それぞれ分割した後の文字列をコンストラクタに持たせて、ICommandから生成すると
				//各コマンドがリストに追加される。
				var cmd = CreateCommand( values, row_num );
				// Lines that give null are dropped without a trace, together with their asset
				// requests. These include blank or unknown lines, lines with too few fields and
				// lines with bad parameters.
				if( cmd != null )
				{
					if( cmd is IExtCommand )
					{
						var ext_cmd = (IExtCommand)cmd;
						// A non-executable extension command is neither listed nor passed to
						// LoadRequierment, so its script is never fetched.
						if( !ext_cmd.IsExexutable )
						{
							// 実行不可能なので生成しない
							continue;
						}
					}

					m_commands.Add( cmd );
					// The one-argument Add takes story and chapter from DramaDataManager's static
					// fields, so those must be set before this parser is built.
					m_requeset.Add( cmd );
				}

				row_num++;
			}
		}

		/// <summary>
		/// A COMMAND value that parses but has no entry here makes the lookup in CreateCommand
		/// throw KeyNotFoundException, and nothing catches it.
		/// </summary>
		private static readonly Dictionary<COMMAND,Type> s_cmd_types = new Dictionary<COMMAND, Type>
		{
			{ COMMAND.INIT, 			typeof(InitCommand) },
			{ COMMAND.TALK,				typeof(TalkCommand) },
			{ COMMAND.TALK_OUT, 		typeof(TalkOutsideCommand) },
			{ COMMAND.NARRATION,		typeof(NarrationCommand) },
			{ COMMAND.BGM,				typeof(BgmCommand) },
			{ COMMAND.BG,				typeof(BgCommand) },
			{ COMMAND.SE,				typeof(SeCommand) },
			{ COMMAND.EFFECT,			typeof(EffectCommand) },
			{ COMMAND.TWEEN_SCREEN,		typeof(TweenScreenCommand) },
			{ COMMAND.WAIT,				typeof(WaitCommand) },
			{ COMMAND.PUT_CHARA,		typeof(PutCharaCommand) },
			{ COMMAND.PUT_OBJ,	 		typeof(PutObjCommand) },
			{ COMMAND.SELECTION_SET,	typeof(SelectionSetCommand) },
			{ COMMAND.SELECTION,		typeof(SelectionCommand) },
			{ COMMAND.FADE,				typeof(FadeCommand) },
			{ COMMAND.TUTORIAL,			typeof(TutorialCommand) },
			{ COMMAND.EXPLANATION,		typeof(ExplanationCommand) },
			{ COMMAND.TALK_SYS,			typeof(TalkSystemCommand) },
			{ COMMAND.SCENE_CHANGE,		typeof(SceneChangeCommand) },
			{ COMMAND.CLEAR,			typeof(ClearCommand) },
			{ COMMAND.CHARA_BRANCH_SET,	typeof(CharaBranchSetCommand) },
			{ COMMAND.STOP_SKIP,		typeof(StopSkipCommand) },
			{ COMMAND.RENTAL,			typeof(ExtRentalCommand) },
			{ COMMAND.SKIP_BUTTON,		typeof(SkipButtonCommand) },
			{ COMMAND.FRAME_VISIBLE,	typeof(FrameVisibleCommand) },
			{ COMMAND.LOG_CLEAR,		typeof(LogClearCommand) },
			{ COMMAND.JOIN_IN,			typeof(JoinInCommand) },
			{ COMMAND.AWAKENING,		typeof(AwakeningCommand) },
			{ COMMAND.END,				typeof(EndCommand) },
		};


		/// <summary>
		/// 戻り値を作成するための型定義関数
		/// 引数がｙｔｐｅならこの型でリターンしてください。
		/// </summary>
		/// <param name="datas">コマンドライン入力データ</param>
		/// <param name="row_num">解析中ファイルの行数Debug.Log用</param>
		/// <returns></returns>
		public static ICommand CreateCommand( string[] datas, int row_num )
		{
			COMMAND cmd;
			try
			{
				// A line with fewer than two fields throws IndexOutOfRangeException. A field that
				// is empty or not an enum name throws ArgumentException. Both cases return null
				// for the line.
				cmd = (COMMAND)Enum.Parse( typeof(COMMAND), datas[ CMD_INDEX ] );
			}
			catch( ArgumentException )
			{
				return null;
			}
			catch( IndexOutOfRangeException )
			{
				return null;
			}

			// Every mapped type must have a public parameterless constructor and implement
			// ICommand.
			var script = (ICommand)Activator.CreateInstance( s_cmd_types[ cmd ] );
			try
			{
				// If Parse throws, the error is logged and the line yields null.
				script.Parse( datas );
			}
			catch( Exception ex )
			{
				// The row number and the command name point the log at the bad line. The line is
				// then skipped rather than stopping the whole parse.
				var message = string.Format( "コマンドのパラメータが不正\n{0}行目 {1} コマンド: {2}", row_num.ToString(), cmd.ToString(), ex.Message );
				Debug.LogError( message );
				return null;
			}

			return script;
		}

		/// <summary>
		/// ロードするためのアセットを取得します
		/// </summary>
		/// <returns></returns>
		public IEnumerator<KeyValuePair<string,ASSET>> GetLoadAssets()
		{
			return m_requeset.GetLoadAssets();
		}	

		/// <summary>
		/// ロードするためのアセットパスを取得します
		/// </summary>
		/// <returns></returns>
		public IEnumerator<string> GetLoadAssetPaths()
		{
			return m_requeset.GetLoadAssetPaths();
		}

		public ICommand GetCommand( int index )
		{
			// Out-of-range indexes return null instead of throwing. For example, index == Count
			// gives null, which marks the end of the list.
			if( index < 0 || m_commands.Count <= index )
			{
				return null;
			}
			
			return m_commands[ index ];
		}

		/// <summary>
		/// 拡張コマンドリストを取得します
		/// </summary>
		/// <returns></returns>
		public IEnumerator<IExtCommand> GetExtCommands()
		{
			return m_requeset.GetExtCommands();
		}

		/// <summary>
		/// Appended at the very end, after any merge, so it follows every script command.
		/// </summary>
		public void AddAwakeingCommand()
		{
			if( HeroAwakeningScene.IsValid )
			{
				m_commands.Add( new AwakeningCommand() );
			}
		}

		public void AddJoinInCommand()
		{
			if( DramaDataManager.IsJoinInValid )
			{
				m_commands.Add( new JoinInCommand() );
			}
		}

		/// <summary>
		/// Added with no condition, so the list always ends with an EndCommand once
		/// InstantiateDrama has run.
		/// </summary>
		public void AddEndCommand()
		{
			m_commands.Add( new EndCommand() );
		}

		/// <summary>
		/// Builds a new list in which each extension command found in ext_parsers is followed first
		/// by its pre-execute commands and then by every command of its own parsed script. The
		/// spliced commands are registered with m_requeset under the extension's story and chapter,
		/// so their text assets resolve to the extension's directory instead of the episode's.
		/// </summary>
		public void MergeExtCommands( Dictionary<IExtCommand,CommandParser> ext_parsers )
		{
			// With no loaded extension scripts the list stays as it is and BeginCommand stays
			// null.
			if( ext_parsers.Count < 1 )
			{
				return;
			}

			var merged_commands = new List<ICommand>();
			foreach( var cmd in m_commands )
			{
				merged_commands.Add( cmd );

				if( cmd is IExtCommand )
				{
					var ext_cmd = (IExtCommand)cmd;
					if( ext_parsers.ContainsKey( ext_cmd ) )
					{
						// Every extension command must also implement ICommandTextRequier, or this
						// cast throws.
						var cmd_text = (ICommandTextRequier)ext_cmd;

						var pre_exe_cmds = ext_cmd.PreExecuteCommands;
						if( pre_exe_cmds != null )
						{
							foreach( var pre_exe_cmd in pre_exe_cmds )
							{
								merged_commands.Add( pre_exe_cmd );
								m_requeset.Add( pre_exe_cmd, cmd_text.StoryName, cmd_text.ChapterName );
							}
						}

						var ext_cmds = ext_parsers[ ext_cmd ];
						foreach( var ext_cmd2 in ext_cmds.Commands )
						{
							merged_commands.Add( ext_cmd2 );
							m_requeset.Add( ext_cmd2, cmd_text.StoryName, cmd_text.ChapterName );
						}

						if( ext_cmd.IsBeginFromHere )
						{
							// This marks the extension command itself, not the first spliced
							// command.
							BeginCommand = cmd;
						}
						
						// Stopping here drops every main-script command after this extension. For
						// example, in a rental-only state the merged list ends with the rental
						// script's commands.
						if( !ext_cmd.IsContinuerable )
						{
							break;
						}
					}
				}
			}

			// Swapped in only after the loop, so m_commands is never changed while it is being
			// enumerated.
			m_commands = merged_commands;
		}
	}
}
