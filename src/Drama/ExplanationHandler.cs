/*
 * Shows a picture explanation on the command's layer and turns drama touch off. It then polls each
 * frame until the explanation reports it closed, and turns touch back on. When skipping, it stops
 * the skip here.
 */
using System.Collections;

namespace Drama
{
    public class ExplanationHandler : CommandHandler
    {
        private PictureExplanation instance;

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
            ExplanationCommand cmd = (ExplanationCommand)command;

            // instance is replaced on every run and holds the current explanation.
            instance = PictureExplanation.Create(cmd.Layer);

            instance.SetPictures(false, cmd.TexNames);

            bool closed = false;

            // The closed flag is captured by this handler, and the loop below checks it once per
            // frame.
            instance.eventClosed += () =>
                {
                    closed = true;
                };

            // eventEnableDramaTouch is called without a null check, so it must be assigned.
            eventEnableDramaTouch(false);

            while (!closed)
            {
                yield return null;
            }

            eventEnableDramaTouch(true);

        }

        // スキップ動作
        public override bool ExecuteSkip(ICommand command)
        {
            // Eventを発生させ続けても意味ないのでスキップしない
            m_prop.fade.Begin(UnityEngine.Color.clear, 1.0f, 0.0f);
            // Returning false after the clear fade keeps the explanation from being skipped.
            return false;
        }


    }

}
