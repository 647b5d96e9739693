using System.Collections;
using UnityEngine;

namespace Drama
{
    /// <summary>
    /// System text in the text box, which is first moved to the alignment node the command names.
    /// </summary>
    public class TalkSysHandler : SerifHandler
    {
        public override IEnumerator Execute(ICommand command)
        {
            TalkSystemCommand cmd = (TalkSystemCommand)command;
            var talker = m_prop.talkers[TALKER.TEXT_BOX];
            ((MonoBehaviour)talker).transform.position = m_prop.alignment_nodes[cmd.position].position;
            return Talk(talker, cmd, cmd.is_need_tap);
        }
    }
}
