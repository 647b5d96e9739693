using System.Collections.Generic;

namespace Drama
{
	public class LogRecord
	{
		public List<string> m_log = new List<string>();

		/// <summary>
		/// Only TALK, NARRATION, TALK_OUT and TALK_SYS add entries. id_text must exist in
		/// text.texts, or the lookup throws KeyNotFoundException.
		/// </summary>
		public void AddRecord(ICommand cmd, DramaTextData text)
		{
			switch(cmd.CmdType)
			{
			case COMMAND.TALK:
				{
					var c = (TalkCommand)cmd;
					// A TALK or TALK_OUT with no character adds no log entry at all.
					if(c.IdCharacter != (int)CHARACTER.NONE)
					{
						var chara = DataTableManager.GetData<CharacterData>(c.IdCharacter);
                        string spoken = DataTableManager.GetText(chara.id_name);
                        this.AddRecord(spoken, text.texts[c.id_text]);
					}
					break;
				}
			case COMMAND.NARRATION:
				{
					var c = (NarrationCommand)cmd;
					this.AddRecord(string.Empty, text.texts[c.id_text]);
					break;
				}
			case COMMAND.TALK_OUT:
				{
					var c = (TalkOutsideCommand)cmd;
					if(c.IdCharacter != (int)CHARACTER.NONE)
					{
						// A null name is logged as "???".
						string spoken = CharacterData.GetName(c.IdCharacter) ?? "???";
                        this.AddRecord(spoken, text.texts[c.id_text]);
					}

					break;
				}
			case COMMAND.TALK_SYS:
				{
					var c = (TalkSystemCommand)cmd;
					this.AddRecord(string.Empty, text.texts[c.id_text]);
				}
				break;
			}
		}

		public void AddRecord(string spoken, string text)
		{
			// 標準テキストデータにはタグ文字が混ざっているので、
			// ログでは翻訳を噛ませてから登録する。
			text = StringTagProcessor.Translate(text);
			ColorCode.ApplyColor_String(ref spoken, ColorType.DramaLogTalker);
			// Each entry is the speaker line followed by the text. Narration and system lines have
			// an empty speaker line.
			var log = spoken + System.Environment.NewLine + text;
			m_log.Add(log); 
		}

		public void Clear()
		{
			m_log.Clear();
		}
	}
}
