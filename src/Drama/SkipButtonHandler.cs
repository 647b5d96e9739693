/*
 * Applies a SkipButtonCommand's isOn to the DramaPlayer's skip button, both on a normal run and
 * when skipping. With no dramaplayer set, both paths do nothing.
 */
using System.Collections;
using System.Collections.Generic;


namespace Drama
{

    public class SkipButtonHandler : CommandHandler
    {
        /// <summary>
        /// May be left null, which turns this handler into a no-op.
        /// </summary>
        public DramaPlayer dramaplayer;

        public override bool NeedTapToFinishCommand
        {
            get
            {
                return false;
            }
        }

        public override IEnumerator Execute(ICommand command)
        {
            if (dramaplayer != null)
            {
                SkipButtonCommand cmd = (SkipButtonCommand)command;
                dramaplayer.SetSkipButton(cmd.isOn);
            }

            yield break;
        }

        // スキップ動作
        public override bool ExecuteSkip(ICommand command)
        {
            if (dramaplayer != null)
            {
                SkipButtonCommand cmd = (SkipButtonCommand)command;
                dramaplayer.SetSkipButton(cmd.isOn);
            }

            // Returns true so skipping continues past this step.
            return true;
        }

    }

}
