/*
 * Starts a tutorial through eventExecTutorial and may turn drama touch off after 0.1 s. It then
 * polls isFinished each frame and turns touch back on once it returns true. When skipping, it
 * starts a clear fade and returns false, so tutorials are not skipped.
 */
using System.Collections;

namespace Drama
{
    
    public class TutorialHandler : CommandHandler
    {
        /// <summary>
        /// If null, no tutorial starts and touch is not turned off.
        /// </summary>
        public System.Action<string> eventExecTutorial;
        public System.Func<bool> isFinished;
        public System.Action<bool> eventEnableDramaTouch;

        public override bool NeedTapToFinishCommand
        {
            get
            {
                return false;
            }
        }

        public override IEnumerator Execute(ICommand command)
        {
            if (eventExecTutorial != null)
            {
                TutorialCommand cmd = (TutorialCommand)command;
                eventExecTutorial(cmd.param);
                if (cmd.enable_touch)
                {
                    // The 0.1 s wait comes before touch is turned off.
                    yield return new UnityEngine.WaitForSeconds(0.1f);
                    // eventEnableDramaTouch is called without a null check here and below.
                    eventEnableDramaTouch(false);
                }
            }

            if (isFinished != null)
            {
                while (!isFinished())
                {
                    yield return null;
                }

                // Touch is turned on even when the branch above never turned it off.
                eventEnableDramaTouch(true);
            }


            yield break;
        }

        // スキップ動作
        public override bool ExecuteSkip(ICommand command)
        {
            // Eventを発生させ続けても意味ないのでスキップしない
            m_prop.fade.Begin(UnityEngine.Color.clear, 1.0f, 0.0f);
            return false;
        }
    }

}
