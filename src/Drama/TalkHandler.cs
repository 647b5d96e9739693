using System.Collections;

namespace Drama
{
    /// <summary>
    /// A character's line. The speaker is the character on screen with that id; one not on screen
    /// is put on the left. The texture index of the command is applied first.
    /// </summary>
    public class TalkHandler : SerifHandler
    {
        public PutCharaHandler m_hdl_put_chara;

        public override IEnumerator Execute(ICommand command)
        {
            TalkCommand cmd = (TalkCommand)command;
            var chara = PutSpeaker(cmd);
            return Talk(chara, cmd, cmd.is_need_tap);
        }

        // スキップ動作（立ち絵だけ反映）
        public override bool ExecuteSkip(ICommand command)
        {
            PutSpeaker((TalkCommand)command);
            return true;
        }

        /// <summary>
        /// タップ時：文字送り中の台詞を全部出す
        /// </summary>
        public void DisplaySerif()
        {
            foreach (var talker in m_prop.talkers.Values)
            {
                if (talker.IsTalking)
                {
                    talker.TalkingBox.FinishTyping();
                }
            }
        }

        private TalkerCharacter PutSpeaker(TalkCommand cmd)
        {
            var chara = m_hdl_put_chara.FindCharacter(cmd.IdCharacter) ?? m_prop.characters[CHARA_POS.LEFT];
            m_hdl_put_chara.Put(chara, cmd.IdCharacter, cmd.index_tex);
            return chara;
        }
    }
}
