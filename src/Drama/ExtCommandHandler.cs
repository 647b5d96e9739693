/*
 * Handler that does nothing: Execute ends at once, no tap is needed, and ExecuteSkip returns true
 * so skipping goes on.
 */
using System.Collections;
using System.Collections.Generic;


namespace Drama
{

    public class ExtCommandHandler : CommandHandler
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
            yield break;
        }

        // スキップ動作
        public override bool ExecuteSkip(ICommand command)
        {
            return true;
        }


    }

}
