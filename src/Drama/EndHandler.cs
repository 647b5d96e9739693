/*
 * Finishes the drama by calling eventFinishFade both on a normal run and when skipping. Only the
 * normal run sets DramaPlayer.s_do_typing back to true.
 */
using System.Collections;

namespace Drama
{
    public class EndHandler : CommandHandler
    {
        /// <summary>
        /// Both methods invoke this without a null check, so it must be assigned before either
        /// runs.
        /// </summary>
        public System.Action eventFinishFade;

        public override bool NeedTapToFinishCommand
        {
            get
            {
                return false;
            }
        }

        public override IEnumerator Execute(ICommand command)
        {
            eventFinishFade();

            DramaPlayer.s_do_typing = true;
            yield break;
        }

        // スキップ動作
        public override bool ExecuteSkip(ICommand command)
        {
            eventFinishFade();

            return false;
        }


    }

}
