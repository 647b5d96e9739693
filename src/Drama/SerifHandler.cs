using System.Collections;

namespace Drama
{
    /// <summary>
    /// Base of the handlers that show a line. Talk ends the other talkers' lines, waits until the
    /// talker is ready (its movement done), shows and logs the line, and waits until it is typed
    /// out; the command then waits for a tap if its flag says so.
    /// </summary>
    public abstract class SerifHandler : CommandHandler
    {
        protected bool m_need_tap = true;

        public override bool NeedTapToFinishCommand
        {
            get
            {
                return m_need_tap;
            }
        }

        public IEnumerator Talk(IDramaTalker talker, ICommand command, bool need_tap)
        {
            m_need_tap = need_tap;

            foreach (var other in m_prop.talkers.Values)
            {
                if (other != talker && other.IsTalking)
                {
                    other.EndTalk();
                }
            }

            talker.ReadyForTalk(command);
            while (!talker.IsReadyToTalk)
            {
                yield return null;
            }

            talker.BeginTalk(command, m_prop.serif_data);
            m_prop.log.AddRecord(command, m_prop.serif_data);

            while (talker.TalkingBox.IsTyping)
            {
                yield return null;
            }
        }

        // スキップ動作（台詞は出さない）
        public override bool ExecuteSkip(ICommand command)
        {
            return true;
        }
    }
}
