/*
 * Runs CLEAR at once. It removes the left, right or both characters according to the command's
 * position, then resets the outside talker and drops the object texture. When skipping, it does
 * none of this and returns true.
 */
using System.Collections;
using System.Collections.Generic;


namespace Drama
{

    public class ClearHandler : CommandHandler
    {

        public override bool NeedTapToFinishCommand
        {
            get
            {
                return false;
            }
        }

        public override IEnumerator Execute(ICommand command)
        {
            ClearCommand cmd = (ClearCommand)command;

            // NONE clears both sides. Any other position besides LEFT or RIGHT clears no character
            // but still resets the talker and texture below.
            if (cmd.position == CHARA_POS.NONE)
            {
                m_prop.characters[CHARA_POS.LEFT].ClearCharacterImmediate();
                m_prop.characters[CHARA_POS.RIGHT].ClearCharacterImmediate();
            }
            else if (cmd.position == CHARA_POS.LEFT || cmd.position == CHARA_POS.RIGHT)
            {
                m_prop.characters[cmd.position].ClearCharacterImmediate();
            }

            m_prop.talkers[TALKER.OUTSIDE].Init();
            m_prop.tex_obj.mainTexture = null;

            yield break;
        }

        // スキップ動作
        public override bool ExecuteSkip(ICommand command)
        {
            // Nothing is cleared while skipping; true lets the skip continue.
            return true;
        }
    }

}
