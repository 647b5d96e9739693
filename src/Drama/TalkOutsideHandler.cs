using System.Collections;

namespace Drama
{
    /// <summary>
    /// A line from off screen, in the outside balloon.
    /// </summary>
    public class TalkOutsideHandler : SerifHandler
    {
        public override IEnumerator Execute(ICommand command)
        {
            TalkOutsideCommand cmd = (TalkOutsideCommand)command;
            return Talk(m_prop.talkers[TALKER.OUTSIDE], cmd, cmd.is_need_tap);
        }
    }
}
