/*
 * Handler for timed pauses: Execute turns the command's milliseconds into seconds for a
 * TimeCounter (1500 becomes 1.5) and yields each frame until it is reached; skipping drops the
 * wait.
 */
using System.Collections;

namespace Drama
{
    /// <summary>
    /// Holds the script for the command's milliseconds (real time).
    /// </summary>
    public class WaitHandler : CommandHandler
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
            var counter = new TimeCounter(((WaitCommand)command).millisec / 1000.0f);
            while (!counter.IsReached)
            {
                yield return null;
            }
        }

        // スキップ動作
        public override bool ExecuteSkip(ICommand command)
        {
            return true;
        }
    }
}
