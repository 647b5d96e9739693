/*
 * Overrides setTutorialState so the DebugTutorial singleton's intro takes its debug path, with
 * selected_index set to 16.
 */
using UnityEngine;

public class TestNetWorkAccessor_IngameTutorial : TestNetWorkAccessor
{
    public override void setTutorialState()
    {
        // debug_tutorialを処理を通過させる
        SingletonBase<DebugTutorial>.Instance.intro.do_debug = true;
        SingletonBase<DebugTutorial>.Instance.intro.selected_index = 16;
    }
}
