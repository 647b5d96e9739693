/*
 * Applies a FrameVisibleCommand's isOn to the DramaPlayer's frame visibility, both on a normal run
 * and when skipping. This keeps the frame state correct after a skip. With no dramaplayer set,
 * both paths do nothing.
 */
using System.Collections;
using System.Collections.Generic;


namespace Drama
{

    public class FrameVisibleHandler : CommandHandler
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
                FrameVisibleCommand cmd = (FrameVisibleCommand)command;
                dramaplayer.SetFrameVisible(cmd.isOn);
            }

            yield break;
        }

        // スキップ動作
        public override bool ExecuteSkip(ICommand command)
        {
            if (dramaplayer != null)
            {
                FrameVisibleCommand cmd = (FrameVisibleCommand)command;
                dramaplayer.SetFrameVisible(cmd.isOn);
            }

            // Returns true so skipping continues past this step.
            return true;
        }

    }

}
