/*
 * Drives an in-game tutorial integration test. Awake clears PlayerPrefs and sets debug flags.
 * Start selects the tutorial through the DebugTutorial singleton, attaches a
 * TestNetWorkAccessor_Tutorial and polls until it reports ready. It then runs the subclass
 * preparation hook, waits for the tutorial phase, runs PhaseTest and waits for the phase's done
 * event, after which Update reports a pass. Subclasses fill the virtual hooks and reuse the click
 * helpers for dialogs, explanations and battle flow.
 */
using UnityEngine;
using System.Collections;

public class IngameTutorialTestBase : MonoBehaviour
{
    /// <summary>
    /// Stored minus one as a zero-based index in both the debug singleton and PlayerPrefs, so a
    /// value of 3 selects index 2.
    /// </summary>
    public TutorialIngameDef ingame;

    /// <summary>
    /// Read by reflection from TutorialManager's m_current_phase in WaitForPhaseBegin and null
    /// until then, so PhaseTest can rely on it but the preparation hooks cannot.
    /// </summary>
    protected TutorialPhaseBase m_phase = null;

    private bool is_end = false;		//チュートリアルルーチンが終了したら真
    private bool is_test_finish = false;		//テスト終了させるロジックを呼び出す変数
    private int server_index = 0;		//iOSは複数のアクセサがあるので試すユーザデータ作成番号を保存しておく

    //アタッチ時にしか読み込まれない。多分
    //①チュートリアル効果
    public bool isTapFocusCircle = true;

    //呼ばれる順番と回数
    //自クラス Awake
    //継承クラス Prepare_FromLoginToAgito
    //継承クラス Prepare_FromAgitoToIngameTutorial
    //自クラス OnEnable
    //自クラス Start
    //base.Start 他クラスのネットワークアクセサ
    //自クラス OnPhaseEnd
    //継承クラス Main
    void Awake()
    {
        is_test_finish = false;

        // プレフェレンスを削除する
        // ネットワークアクセサからユーザ作成ができなくなるため
        PlayerPrefs.DeleteAll();

        //チュートリアル自体がスキップされないように設定しておく
        PlayerPrefs.SetString("no_tutorial", "false");

        //デバッグ用ユーザデータ作成を許可
        PlayerPrefs.SetString("debug_intro",    "true");

        PlayerPrefs.SetString("debug_ingame",   "true");
    }

    IEnumerator Start()
    {
        //デバッグカスタム用にflagを立てる
        SingletonBase<DebugTutorial>.Instance.intro.do_debug = true;
        SingletonBase<DebugTutorial>.Instance.intro.selected_index = 16;

        //見せたいゲームチュートリアルをデバッグカスタムで選ぶ
        //プレフェレンスを書き換えると戻らず保存されてしまう
        SingletonBase<DebugTutorial>.Instance.ingame.do_debug = true;
        SingletonBase<DebugTutorial>.Instance.ingame.selected_index = (int)ingame -1;

        // ネットワークアクセサのセットアップ対応
        TestNetWorkAccessor_Tutorial tnwa =  this.gameObject.AddComponent<TestNetWorkAccessor_Tutorial>();
        // The accessor receives Prepare_FromLoginToAgito as a delegate, and this class never calls
        // that hook itself. The loop below has no timeout, so Start waits for as long as
        // ReadyToTest stays false.
        tnwa.prepareDelegate = Prepare_FromLoginToAgito;
        while (!TestNetWorkAccessor_Tutorial.ReadyToTest)
        {
            yield return new WaitForSeconds(0.2f);
        }

        //なぜか効かないことがあるので手動で書き込む
        PlayerPrefs.SetInt("ingame_index", (int)ingame - 1);

        //ネットワークアクセサからユーザ作成までの待機時間をます
        yield return new WaitForSeconds(3f);

        //ユーザデータもテキストから再設定
        UserDataManager.SetUserData(null);

        // Each step is awaited in turn, so PhaseTest starts only after m_phase is found, its done
        // event is hooked and drama auto-play is on.
        yield return StartCoroutine(Prepare_FromAgitoToIngameTutorial());

        yield return StartCoroutine(WaitForPhaseBegin());

        yield return StartCoroutine(PhaseTest());

        yield return StartCoroutine(WaitForPhaseEnd());

        is_test_finish = true;
    }

    void Update()
    {
        // The flag is only cleared in Awake, so once it is set, every following frame deletes the
        // preferences and calls Pass again.
        if (is_test_finish)
        {
            //各Reset
            PlayerPrefs.DeleteAll();

            //終了
            IntegrationTest.Pass(this.gameObject);
        }
    }

    /// <summary>
    /// Empty virtual hooks that subclasses override with their own steps.
    /// </summary>
    protected virtual IEnumerator Prepare_FromLoginToAgito()
    {
        yield break;
    }

    protected virtual IEnumerator Prepare_FromAgitoToIngameTutorial()
    {
        yield break;
    }

    protected virtual IEnumerator PhaseTest()
    {
        yield break;
    }

    /// <summary>
    /// OnDisable checks the same flag before removing the handler from the static event, which
    /// keeps subscribe and unsubscribe paired.
    /// </summary>
    void OnEnable()
    {
        if (isTapFocusCircle)
        {
            FocusCircle.eventSet += OnFocusCircleSet;
        }
    }

    void OnDisable()
    {
        if (isTapFocusCircle)
        {
            FocusCircle.eventSet -= OnFocusCircleSet;
        }
    }

    void OnPhaseEnd()
    {
        is_end = true;
    }

    void OnFocusCircleSet()
    {
        StartCoroutine(WaitForTapFocusCircle());
    }

    protected IEnumerator WaitForPhaseBegin()
    {
        // Waits until TutorialManager's static s_waitPhase, read by reflection, equals
        // TutorialIntroDef.None, then polls every frame for a non-null current phase.
        while (
            (int)TestUtil.GetStaticValue<TutorialManager> ("s_waitPhase")
            != (int)TutorialIntroDef.None
        ) {
            yield return null;
        }

        while (true)
        {
            m_phase = (TutorialPhaseBase)TestUtil.GetValue<TutorialManager>
                (SingletonBase<TutorialManager>.Instance, "m_current_phase");
            if (m_phase != null)
            {
                break;
            }
            yield return null;
        }

        // Without this subscription is_end never becomes true and WaitForPhaseEnd never returns.
        m_phase.eventTutorialDone += OnPhaseEnd;

        yield return StartCoroutine(WaitForDramaBegin());
    }

    protected virtual IEnumerator WaitForPhaseEnd()
    {
        while (is_end == false)
        {
            yield return null;
        }
        yield return new WaitForSeconds(3f);
    }

    protected IEnumerator WaitForDramaBegin()
    {
        //ドラマプレイヤが出来る前に押さないようにする
        yield return new WaitForSeconds(2f);

        // If nothing is found after the 2-second wait, the test is failed and the auto flags are
        // left unset.
        DramaPlayer dp = GameObject.FindObjectOfType<DramaPlayer>();

        if(dp == null)
        {
            IntegrationTest.Fail(this.gameObject, "ドラマオブジェクトが見つからなかった");
            yield break;
        }

        dp.auto_click = true;
        dp.auto_select = true;
    }

    protected IEnumerator WaitForTapFocusCircle()
    {
        FocusCircle fc = null;
        fc = GameObject.FindObjectOfType<FocusCircle> ();

        //撃つと即終了するので少し待つ
        if (fc != null) {
            yield return new WaitForSeconds (0.5f);
        }

        fc.circle.gameObject.SendMessage("OnClick");

        yield return new WaitForSeconds(0.5f);
    }

    protected virtual IEnumerator CreateUserData_IngameTutorialState(TutorialIngameDef at)
    {
        yield break;
    }

    protected IEnumerator CloseLoginBouns()
    {
        //テスト用クラスからユーザデータ作成前にボタンを押さないようにする
        yield return new WaitForSeconds(3f);

        // With no DialogInsertionManager instance the loop is skipped. Otherwise it presses both
        // close buttons every 0.8 seconds until no dialog is active.
        if(SingletonBase<DialogInsertionManager>.Instance != null)
        {
            //なぜかloginbounsを見たあとダイアログが増えていく。
            while (SingletonBase<DialogInsertionManager>.Instance.IsAnyDialogActive == true)
            {
                //多数のダイアログが重なっているので逐次閉じさせる
                yield return new WaitForSeconds(0.8f);
                ButtonClickUtil.OnClickFullWindowClose();
                ButtonClickUtil.OnClickDialogClose();
            }
        }
    }

    protected IEnumerator CloseTutorialExplanation()
    {
        // Polls every frame for an object named tutorial_explanation, clicks its close_button
        // child once, then stops.
        while (true)
        {
            GameObject go_explanation = GameObject.Find("tutorial_explanation");
            if (go_explanation == null)
            {
                yield return null;
            }
            else
            {
                GameObject close_butotn = go_explanation.transform.Find("close_button").gameObject;
                close_butotn.gameObject.SendMessage("OnClick");
                break;
            }
        }
    }

    /// <summary>
    /// After reaching the battle, it forces every live defense ship and hero dead, then waits 10
    /// seconds for the battle effects to finish.
    /// </summary>
    protected IEnumerator ExecRtsFromStart_ToRtsResult(
        int    quest_index,
        bool   exist_drama
    )
    {
        yield return StartCoroutine(ExecRtsFromStart_ToRtsStart(
            quest_index,
            exist_drama
        ));

        // 防衛の船を全て撃沈
        foreach (Ship ship in BtlMain.GetBtlMain().GetBtlPlayerAD(AD_TYPE.DEFENSE).m_ship)
        {
            if (ship.IsLive())
            {
                ship.ForceDead();
            }
        }
        // 防衛の海賊の死亡処理を行う。
        foreach (CharaHero hero in BtlMain.GetBtlMain().GetBtlPlayerAD(AD_TYPE.DEFENSE).m_hero)
        {
            if (hero.IsLive())
            {
                hero.SetDead(0.1f);
            }
        }

        // 戦闘演出終了まで待つ
        yield return new WaitForSeconds(10f);
    }

    protected IEnumerator ExecRtsFromStart_ToRtsStart(
        int    quest_index,
        bool   exist_drama
    )
    {
        // Each click waits 1 second before the next, so reaching the battle takes 8 seconds
        // without drama and 11 seconds with it.
        ButtonClickUtil.OnClickQuestDetailStart(quest_index);
        yield return new WaitForSeconds(1);

        ButtonClickUtil.OnClickSortieSelectStart();
        yield return new WaitForSeconds(1);

        ButtonClickUtil.OnClickYesNoDialogYes();
        yield return new WaitForSeconds(1);

        ButtonClickUtil.OnClickSortieSelectFriend();

        // ドラマ再生待ち
        if (exist_drama)
        {
            yield return new WaitForSeconds(3);
            ButtonClickUtil.OnClickDramaSkip();
        }

        // アイテムの取得を待つ
        yield return new WaitForSeconds(5);
    }
}
