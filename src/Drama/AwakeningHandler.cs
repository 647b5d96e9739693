/*
 * Runs the awakening step. It hides the drama buttons, closes every character's balloon and
 * removes each character. It waits for the current fade, then opens HeroAwakeningScene when it is
 * valid and keeps the coroutine alive until that scene's callback fires. When skipping, it halts
 * the skip only if the scene can be shown.
 */
using System.Collections;

namespace Drama
{
    public class AwakeningHandler : CommandHandler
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
            // ドラマで表示している必要はないので削除
            foreach (var v in m_prop.characters)
            {
                v.Value.CloseBalloon();
                // Setting INVALID_CHARA_ID removes the character itself, unlike the join-in step,
                // which only closes balloons.
                v.Value.SetCharacter(DramaDef.INVALID_CHARA_ID);
            }

            // フェード終了まで待つ
            while (!m_prop.fade.IsDone)
            {
                yield return null;
            }

            var start_fadeout = true;
            if (HeroAwakeningScene.IsValid)
            {
                start_fadeout = false;

                // start_fadeout stays false until the Create callback sets it, so the drama does
                // not advance while the awakening scene is open.
                HeroAwakeningScene.Create(() =>
                {
                    start_fadeout = true;
                });
            }

            while (!start_fadeout)
            {
                yield return null;
            }
        }

        // スキップ動作
        public override bool ExecuteSkip(ICommand command)
        {
            // With no valid scene there is nothing to show, so true lets skipping continue.
            if (!HeroAwakeningScene.IsValid)
            {
                return true;
            }

            // A clear fade starts and false is returned, as StopSkipHandler does, so skipping
            // stops at this step.
            m_prop.fade.Begin(UnityEngine.Color.clear, 1.0f, 0.0f);
            return false;
        }


    }

}
