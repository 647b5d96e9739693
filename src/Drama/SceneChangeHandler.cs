/*
 * Closes the left and right talkers' balloons. Then, when a SceneManager exists, it parses the
 * scene name, builds the change parameters, starts the change and waits until it is done. When
 * skipping, it returns false, so a scene change is not passed over.
 */
using System.Collections;
using System.Collections.Generic;


namespace Drama
{

    public class SceneChangeHandler : CommandHandler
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
            foreach(var element in m_prop.talkers)
            {
                if(element.Key == TALKER.LEFT || element.Key == TALKER.RIGHT)
                {
                    // The cast expects the LEFT and RIGHT talkers to be TalkerCharacter; any other
                    // type throws InvalidCastException.
                    TalkerCharacter tc = (TalkerCharacter)element.Value;
                    tc.CloseBalloon();
                }
            }

            // 相方用
            if (SceneManager.Instance == null)
            {
                // Without a SceneManager, the step ends after closing balloons.
                yield break;
            }


            SceneChangeCommand cmd = (SceneChangeCommand)command;

            // Enum.Parse throws if scene_name is not a Scene name or number.
            Scene scene_enum = (Scene)System.Enum.Parse(typeof(Scene), cmd.scene_name);

            ChangeSceneParam param_scene = SceneUtil.GetSceneChangeParam(scene_enum);

            SceneManager.ChangeScene(param_scene);

            while (!SceneManager.IsDone)
            {
                yield return null;
            }
        }

        // スキップ動作
        public override bool ExecuteSkip(ICommand command)
        {
            // シーン遷移を延々発生させるのはおかしいのでスキップしない
            return false;
        }


    }

}
