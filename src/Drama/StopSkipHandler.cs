/*
 * Does nothing on a normal run. When reached while skipping, it starts a clear fade and returns
 * false, which ends the skip at this point.
 */
using System.Collections;


namespace Drama
{

    // どうしてもスキップさせたくない場合に使う
    public class StopSkipHandler : CommandHandler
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
            m_prop.fade.Begin(UnityEngine.Color.clear, 1.0f, 0.0f);
            return false;
        }


    }

}
