/*
 * Handler for sound effect commands: Execute returns in the same frame without waiting for the
 * sound, and ExecuteSkip doesn't touch SeManager, so skipped commands neither play nor stop a
 * sound.
 */
using System.Collections;

namespace Drama
{
    /// <summary>
    /// Plays the named SE; "NONE" stops the SE playing.
    /// </summary>
    public class SeHandler : CommandHandler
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
            SeCommand cmd = (SeCommand)command;
            if (cmd.SeName == "NONE")
            {
                SeManager.StopSE();
            }
            else
            {
                SeManager.PlaySE(cmd.SeName);
            }
            yield break;
        }

        // スキップ動作（鳴らさない）
        public override bool ExecuteSkip(ICommand command)
        {
            return true;
        }
    }
}
