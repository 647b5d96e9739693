/*
 * Handler for drama background commands: Execute and ExecuteSkip both go through SetBg, but only
 * Execute plays the fade, so a skipped command changes the picture at once.
 */
using System.Collections;
using UnityEngine;

namespace Drama
{
    /// <summary>
    /// Changes the background picture (none for "-1"), behind a fade to black when the command
    /// asks for it.
    /// </summary>
    [System.Serializable]
    public class BgHandler : CommandHandler
    {
        private const float FADE_SEC = 0.3f;

        public UITexture m_bg;

        public override bool NeedTapToFinishCommand
        {
            get
            {
                return false;
            }
        }

        public override void Init()
        {
            // The background starts empty and hidden, so nothing shows before the first background
            // command.
            m_bg.mainTexture = null;
            m_bg.enabled = false;
        }

        public override IEnumerator Execute(ICommand command)
        {
            BgCommand cmd = (BgCommand)command;
            if (cmd.do_fade)
            {
                // The screen turns fully black over FADE_SEC before the swap, so the change of
                // picture happens while it is covered, and then it fades back to clear.
                m_prop.fade.Begin(Color.black, FADE_SEC, 0.0f);
                while (!m_prop.fade.IsDone)
                {
                    yield return null;
                }
            }

            SetBg(cmd);

            if (cmd.do_fade)
            {
                m_prop.fade.Begin(Color.clear, FADE_SEC, 0.0f);
                while (!m_prop.fade.IsDone)
                {
                    yield return null;
                }
            }
        }

        // スキップ動作
        public override bool ExecuteSkip(ICommand command)
        {
            SetBg((BgCommand)command);
            return true;
        }

        private void SetBg(BgCommand cmd)
        {
            // A null name both drops the texture and disables the widget; otherwise the name is
            // looked up in m_prop.textures.
            m_bg.mainTexture = (cmd.BgName != null) ? m_prop.textures[cmd.BgName] : null;
            m_bg.enabled = (cmd.BgName != null);
        }
    }
}
