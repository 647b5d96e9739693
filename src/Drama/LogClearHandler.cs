/*
 * Clears the drama log through the shared m_prop.log, both on a normal run and when skipping. The
 * skip path returns false, as StopSkipHandler does.
 */
using System.Collections;

namespace Drama
{
    public class LogClearHandler : CommandHandler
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
            LogClear();

            yield break;
        }

        // スキップ動作
        public override bool ExecuteSkip(ICommand command)
        {
            LogClear();

            return false;
        }

        private void LogClear()
        {
            m_prop.log.Clear();
        }
    }
}
