/*
 * Runs the hero join-in step. It hides the drama buttons, closes character balloons and waits for
 * the current fade. If a join-in is pending, it opens a centred no-cancel dialog naming the hero
 * and blocks until that dialog is answered. The dialog text comes from localized strings, with a
 * highlighted mailbox note appended when the inbox flag is set. That flag is cleared once the note
 * is used.
 */
using System.Collections;
using UnityEngine;


namespace Drama
{

    public class HeroJoinInHandler : CommandHandler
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
            // ドラマボタンを非表示にする
            m_prop.buttons.SetActive(false);
            foreach (var v in m_prop.characters)
            {
                // Only balloons are closed; characters stay set, unlike the awakening step.
                v.Value.CloseBalloon();
            }

            // フェード終了まで待つ
            while (!m_prop.fade.IsDone)
            {
                yield return null;
            }

            var start_fadeout = true;

            // 文言表示
            if (DramaDataManager.IsJoinInValid)
            {
                start_fadeout = false;

                var hero_name = HeroUtil.GetName(DramaDataManager.s_joinin_hero_id);
                var context = Localization.Get("JOIN_CONTEXT");
                // The localized JOIN_CONTEXT text is used as a format string whose first argument
                // receives the hero name.
                context = string.Format(context, hero_name);

                if (DramaDataManager.s_joinin_sent_inbox)
                {
                    var over_str = Localization.Get("DIALOG_SENT_MAILBOX_CONTEXT");
                    over_str = "<color=emph>" + over_str + "</color>";

                    // The mailbox note is separated from the main text by a blank line.
                    context += "\n\n" + over_str;

                    // Cleared here, so the mailbox note appears only once.
                    DramaDataManager.s_joinin_sent_inbox = false;
                }

                DialogMessage.Open(
                        new UIDialogData(Localization.Get("JOIN_TITLE"), context, DialogBase.Type.NoCancel, Localization.Get("JOIN_OK"), string.Empty)
                        {
                            alignment = NGUIText.Alignment.Center
                        }
                    , null, (WindowResponse.Reply rep) => {
                        // Any reply ends the wait loop below.
                        start_fadeout = true;
                    }, true, UIAnchor.Side.Center, PANEL_TYPE.UI_DRAMA, true);
            }

            while (!start_fadeout)
            {
                yield return null;
            }
        }

        // スキップ動作
        public override bool ExecuteSkip(ICommand command)
        {
            // With no pending join-in, no dialog will appear, so skipping may continue.
            if (!DramaDataManager.IsJoinInValid)
            {
                return true;
            }

            // A clear fade starts and false stops skipping, so the pending dialog is still shown.
            m_prop.fade.Begin(UnityEngine.Color.clear, 1.0f, 0.0f);
            return false;
        }


    }

}
