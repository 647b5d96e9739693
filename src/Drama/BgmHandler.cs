/*
 * Handler for background music commands: Execute starts or stops the music at once, while
 * ExecuteSkip only records the latest name, so a run of skipped commands ends in a single Play
 * call from PostProcessSkip.
 */
using System.Collections;

namespace Drama
{
    /// <summary>
    /// Starts the named BGM, or stops it for "-1". While skipping only the last one is kept, and
    /// PostProcessSkip plays it.
    /// </summary>
    public class BgmHandler : CommandHandler
    {
        /// <summary>
        /// Needed beside m_skip_bgm, since a null name there means "stop" and can't also mean
        /// "nothing was skipped".
        /// </summary>
        private bool m_skipped = false;
        private string m_skip_bgm = null;

        public override bool NeedTapToFinishCommand
        {
            get
            {
                return false;
            }
        }

        public override IEnumerator Execute(ICommand command)
        {
            Play(((BgmCommand)command).BgmName);
            yield break;
        }

        // スキップ動作
        public override bool ExecuteSkip(ICommand command)
        {
            m_skipped = true;
            m_skip_bgm = ((BgmCommand)command).BgmName;
            return true;
        }

        public override void PostProcessSkip()
        {
            if (m_skipped)
            {
                // Cleared before playing, so a later PostProcessSkip with no skipped command in
                // between does nothing.
                m_skipped = false;
                Play(m_skip_bgm);
            }
        }

        private void Play(string bgm_name)
        {
            if (bgm_name == null)
            {
                BgmManager.StopBGM();
            }
            else
            {
                BgmManager.StartBGM(bgm_name);
            }
        }
    }
}
