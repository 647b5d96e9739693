using System.Collections;

namespace Drama
{
    /// <summary>
    /// Narration line, shown through the talk handler by the narration talker; always waits for a
    /// tap.
    /// </summary>
    public class NarrationHandler : CommandHandler
    {
        public TalkHandler m_hld_talk;

        public override bool NeedTapToFinishCommand
        {
            get
            {
                return true;
            }
        }

        public override IEnumerator Execute(ICommand command)
        {
            return m_hld_talk.Talk(m_prop.talkers[TALKER.NARRATION], command, true);
        }

        // スキップ動作
        public override bool ExecuteSkip(ICommand command)
        {
            return true;
        }
    }
}
