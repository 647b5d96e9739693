/*
 * Runs a follow-up crew tutorial that drives the UI itself to reach the crew-setting window, then
 * guides taps on an upgradable crew, the reinforce button and its OK button. Its one command,
 * s103, installs Check_crew_set in m_proc, which Update runs every frame. When the window is
 * closed, the steps open the hero list, choose a hero and open the crew slot on their own, pausing
 * on a shared 0.5 counter before each check. Both routes end at Init_tap_crew, and the OK tap sets
 * m_done. Begin locks the window's buttons, Check_crew_set releases them, and End clears the
 * list's rental flag.
 */
using System;
using UnityEngine;

using Drama;

/// <summary>
/// 宿屋開放直後のチュートリアル2.
/// </summary>
public class TutorialTreatCrew2 : TutorialPhaseSequenceBase
{
    /// <summary>
    /// ドラマファイルのパス.
    /// </summary>
    protected override string DramaFilePath
    {
        get
        {
            return "Tutorial/ingame/sim_01_b";
        }
    }

    private Procedure m_proc = new Procedure();
    private SimMain m_sim_main;
    private FocusCircle m_circle;
    private PointingArrow m_arrow;
    /// <summary>
    /// Set only by Comp_tap_ok. Unknown commands leave it false, so they stay pending.
    /// </summary>
    private bool m_done;
    /// <summary>
    /// Pause counter, restarted at 0.5 before each wait on the auto-open route.
    /// </summary>
    private TimeCounter timer;

    /// <summary>
    /// フェイズ番号.
    /// </summary>
    public override int PhaseNumber
    {
        get
        {
            return 37;
        }
    }

    /// <summary>
    /// チュートリアルの種別.
    /// </summary>
    public override TutorialType TutorialType
    {
        get
        {
            return TutorialType.Ingame;
        }
    }

    /// <summary>
    /// チュートリアルのフェイズを開始.
    /// </summary>
    /// <param name="callbackDone">完了時に実行されるコールバック.</param>
    public override void Begin(Action callbackDone)
    {
        // バグ報告 #16366
        // 育てるが押せる場合があったことがあるためロックしておく
        if (CrewSettingWindow.Instance != null)
        {
            // Only applies when the window is already open as the phase begins. Check_crew_set
            // releases the lock on s103.
            CrewSettingWindow.Instance.TutorialSealedButtons();
        }

        base.Begin(callbackDone);
    }

    /// <summary>
    /// チュートリアルコマンドを受け取ったときの処理.
    /// </summary>
    /// <param name="param">パラメータ.</param>
    protected override void OnTutorialCommand(string param)
    {
        m_done = false;
        switch (param)
        {
        case "s103":
            m_proc.Func = Check_crew_set;
            break;
        default:
            TutorialCommandWarning(param);
            break;
        }
    }

    /// <summary>
    /// チュートリアルコマンドが完了しているかどうかの判定.
    /// </summary>
    /// <returns>trueで完了しているとみなし、異なればfalse.</returns>
    protected override bool IsTutorialCommandDone()
    {
        return m_done;
    }

    /// <summary>
    /// チュートリアル中に常に呼ばれる更新
    /// </summary>
    public override void Update()
    {
        base.Update();
        m_proc.Execute();
    }

    /// <summary>
    /// Picks the route: with no crew-setting window it opens the hero list itself, otherwise it
    /// goes straight to the crew tap. The sim scene object must exist here.
    /// </summary>
    private void Check_crew_set()
    {
        if (CrewSettingWindow.Instance != null)
        {
            CrewSettingWindow.Instance.TutorialReleaseButtons();
        }

        m_sim_main = SceneManager.GetSceneObject("sim").GetComponent<SimMain>();

        if (CrewSettingWindow.Instance == null)
        {
            m_proc.FuncExec = Open_hero_list;
        }
        else
        {
            // 画面が開いていれば、ここへ
            m_proc.FuncExec = Init_tap_crew;
        }
    }

    private void Open_hero_list()
    {
        // The list's open state only decides whether to click the hero-list icon.
        var window = m_sim_main.GetSimUI.m_hero_list.m_full_window;
        // The timer is set in both cases, so Wait_hero_list always has a timer to read.
        if (window.gameObject.activeSelf)
        {
            // すでに開いている
            timer = new TimeCounter(0.5f, true);
        }
        else
        {
            var icon = m_sim_main.GetIconManager.GetIcon(SIM_ICON_TYPE.HERO_LIST);
            icon.gameObject.SendMessage("OnClick");
            timer = new TimeCounter(0.5f, true);
        }

        m_proc.FuncExec = Wait_hero_list;
    }

    /// <summary>
    /// Continues only after the pause and once the hero list has a selection, then restarts the
    /// counter for Select_hero.
    /// </summary>
    private void Wait_hero_list()
    {
        if (!timer.IsReached)
            return;

        if (m_sim_main.GetSimUI.m_hero_list.UseHeroList.SelectOpt.m_selected_heros.Count == 0)
            return;

        timer = new TimeCounter(0.5f, true);

        m_proc.FuncExec = Select_hero;
    }

    /// <summary>
    /// Looks for a non-rental hero with a crew below CrewUtil.GetCrewMaxLevel(1). The break leaves
    /// only the crew loop, so the hero loop continues and the last matching hero is chosen.
    /// </summary>
    private void Select_hero()
    {
        if (!timer.IsReached)
            return;

        HeroList.HeroListIcon ic = null;
        var icons = m_sim_main.GetSimUI.m_hero_list.UseHeroList.SelectOpt.m_heros;
        foreach (var icon in icons)
        {
            if (HeroUtil.IsRental(icon.UserData) == true)
                continue;

            var svData = UserDataManager.Soldiers[icon.UserData.user_hero_id];
            if (svData != null)
            {
                if (svData.crew_list != null && svData.crew_list.Length > 0)
                {
                    foreach (var c in svData.crew_list)
                    {
                        if (c.level < CrewUtil.GetCrewMaxLevel(1))
                        {
                            ic = icon;
                            break;
                        }
                    }
                }
            }
        }

        // Clicks the chosen hero only if it is not already selected.
        if (m_sim_main.GetSimUI.m_hero_list.UseHeroList.SelectOpt.m_selected_heros.Contains(ic) == false)
            ic.eventClicked(ic);

        m_proc.FuncExec = Open_crew_set;
    }

    /// <summary>
    /// Opens the crew-setting window by calling the crew slot's listener directly. Wait_crew_set
    /// then waits for the pause and for the window instance.
    /// </summary>
    private void Open_crew_set()
    {
        var go = m_sim_main.GetSimUI.m_hero_list.HeroInfo.Attachment.CrewSlot.gameObject;
        UIEventListener.Get(go).onClick(go);
        timer = new TimeCounter(0.5f, true);

        m_proc.FuncExec = Wait_crew_set;
    }

    private void Wait_crew_set()
    {
        if (!timer.IsReached)
            return;

        if (CrewSettingWindow.Instance == null)
            return;

        m_proc.FuncExec = Init_tap_crew;
    }

    /// <summary>
    /// Both routes meet here. The overlay made here is parented under the window, and the later
    /// steps only retarget it.
    /// </summary>
    private void Init_tap_crew()
    {
        var crew = CrewSettingWindow.Instance.HeroPart.GetTutorialUpgradableCrewIcon();
        var go = crew.gameObject;
        var sprite = crew.GetButtonSprite();

        m_circle = FocusCircle.Create();
        m_arrow = PointingArrow.Create();
        m_arrow.SetTarget(go, Vector3.zero);
        m_circle.SetTarget(go, sprite.width * 2, sprite.height * 2, UnityEngine.Vector3.zero, Comp_tap_crew);

        m_arrow.transform.parent = CrewSettingWindow.Instance.transform;
        m_circle.transform.parent = CrewSettingWindow.Instance.transform;

        m_proc.Func = null;
    }

    private void Comp_tap_crew(UnityEngine.GameObject go)
    {
        UIEventListener.Get(go).onClick(go);

        // SE
        SeManager.PlaySelect();

        m_proc.FuncExec = Init_tap_reinforce;
    }

    /// <summary>
    /// Sizes the circle from the first sprite in the reinforce button's hierarchy.
    /// </summary>
    private void Init_tap_reinforce()
    {
        var go = CrewSettingWindow.Instance.HeroPart.GetTutorialReinforceButton();
        var sprite = go.GetComponentInChildren<UISprite>();
        m_arrow.SetTarget(go, Vector3.zero);
        m_circle.SetTarget(go, sprite.width * 2, sprite.height * 2, UnityEngine.Vector3.zero, Comp_tap_reinforce);

        m_proc.Func = null;
    }

    private void Comp_tap_reinforce(UnityEngine.GameObject go)
    {
        UIEventListener.Get(go).onClick(go);

        // SE
        SeManager.PlaySelect();

        m_proc.FuncExec = Init_tap_ok;
    }

    private void Init_tap_ok()
    {
        var go = CrewSettingWindow.Instance.Dialog.GetTutorialReinforceOkBtn();
        var sprite = go.GetComponentInChildren<UISprite>();

        m_arrow.SetTarget(go, Vector3.zero);
        m_circle.SetTarget(go, sprite.width * 2, sprite.height * 2, UnityEngine.Vector3.zero, Comp_tap_ok);

        m_proc.Func = null;
    }

    /// <summary>
    /// Ends s103 and destroys the overlay; Init_tap_ok has already cleared m_proc.
    /// </summary>
    private void Comp_tap_ok(UnityEngine.GameObject go)
    {
        UIEventListener.Get(go).onClick(go);

        UnityEngine.GameObject.Destroy(m_circle.gameObject);
        UnityEngine.GameObject.Destroy(m_arrow.gameObject);

        m_done = true;
    }

    /// <summary>
    /// 明示的な終了処理.
    /// </summary>
    public override void End()
    {
        // The lines after the base end processing need m_sim_main, which only Check_crew_set
        // assigns.
        base.End();
        // 宿舎一覧を利用不可にする設定を解除
        m_sim_main.GetSimUI.m_hero_list.UseHeroList.UnableSelectRentalHero = false;
        m_sim_main.GetSimUI.m_hero_list.UseHeroList.Reset(true);

    }
}
