using System.Collections;
using UnityEngine;

namespace Drama
{
    /// <summary>
    /// Screen fade over the command's time: IN from its colour to clear, OUT to its colour, OUT_IN
    /// out and back in, each half of the time.
    /// </summary>
    public class FadeHandler : CommandHandler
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
            FadeCommand cmd = (FadeCommand)command;
            float sec = cmd.millisec / 1000.0f;
            switch (cmd.direction)
            {
            case FADE.IN:
                m_prop.fade.SetColor(cmd.color);
                m_prop.fade.Begin(Color.clear, sec, 0.0f);
                break;
            case FADE.OUT:
                m_prop.fade.Begin(cmd.color, sec, 0.0f);
                break;
            case FADE.OUT_IN:
                m_prop.fade.Begin(cmd.color, sec * 0.5f, 0.0f);
                while (!m_prop.fade.IsDone)
                {
                    yield return null;
                }
                m_prop.fade.Begin(Color.clear, sec * 0.5f, 0.0f);
                break;
            }

            while (!m_prop.fade.IsDone)
            {
                yield return null;
            }
        }

        // スキップ動作（スキップ中は暗転したまま）
        public override bool ExecuteSkip(ICommand command)
        {
            return true;
        }
    }
}
