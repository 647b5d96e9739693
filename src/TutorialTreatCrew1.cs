/*
 * Runs an in-game tutorial that focuses the camera on the hero-list building, waits for a hero to
 * be selected, and then guides the player through the crew slot and the crew-setting window to set
 * a crew. OnTutorialCommand clears m_done and starts a step in m_proc, which Update runs every
 * frame. Steps chain by installing the next step, and tap callbacks on the shared m_circle and
 * m_arrow move the sequence forward. Within s102, the later window steps retarget the circle and
 * arrow made by Init_tap_empty_slot instead of creating new ones. End requests the follow-up
 * SIM_TreatCrew2 tutorial.
 */
using System;
using UnityEngine;

using Drama;

/// <summary>
/// 宿屋開放直後のチュートリアル1.
/// </summary>
public class TutorialTreatCrew1 : TutorialPhaseSequenceBase
{
    /// <summary>
    /// ドラマファイルのパス.
    /// </summary>
    protected override string DramaFilePath
    {
        get
        {
            return "Tutorial/ingame/sim_01_a";
        }
    }

    /// <summary>
    /// Current step. Update runs it every frame until it is set to null.
    /// </summary>
    private Procedure m_proc = new Procedure();
    private SimMain m_sim_main;
    private FocusCircle m_circle;
    private PointingArrow m_arrow;
    /// <summary>
    /// Set by the final step or callback of each command. Unknown commands leave it false.
    /// </summary>
    private bool m_done;
    private TimeCounter timer;

    /// <summary>
    /// フェイズ番号.
    /// </summary>
    public override int PhaseNumber
    {
        get
        {
            return 5;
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
    /// チュートリアルコマンドを受け取ったときの処理.
    /// </summary>
    /// <param name="param">パラメータ.</param>
    protected override void OnTutorialCommand(string param)
    {
        m_done = false;
        switch (param)
        {
        case "focus":
            this.timer = new TimeCounter(0.2f, true);
            m_proc.FuncExec = Init_focus;
            break;
        case "s100":
            m_proc.FuncExec = Init_tap_inn;
            break;
        case "s101":
            // s101 runs its setup directly. It advances through the hero-selected callback rather
            // than through m_proc.
            Init_tap_hero();
            break;
        case "s102":
            m_proc.FuncExec = Init_tap_empty_slot;
            break;
        default:
            // Unknown commands are only logged; m_done stays false, so the command remains
            // pending.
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
    /// 明示的な終了処理.
    /// </summary>
    public override void End()
    {
        base.End();
        // Requests the second crew tutorial right after the base end processing.
        TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.SIM_TreatCrew2);
    }

    /// <summary>
    /// Retried until the counter is reached, the sim scene object exists and a hero-list building
    /// is found. The camera target is the building pulled back along the view axis by twice the
    /// camera distance; for example, distance 10 gives 20 units.
    /// </summary>
    private void Init_focus()
    {
        if (!timer.IsReached)
            return;

        if (SceneManager.GetSceneObject("sim") == null)
            return;

        m_sim_main = SceneManager.GetSceneObject("sim").GetComponent<SimMain>();
        SimBuilding building = null;
        foreach (var b in SimBuildingManager.m_sim_building)
        {
            if (b.m_sim_building_type == SimBuildingDef.HeroList)
            {
                building = b;
                break;
            }
        }
        if (building == null)
            return;

        var camera = m_sim_main.GetCamera;
        var focus_point = building.transform.position + (-camera.transform.forward * camera.m_camera_distanse * 2);
        camera.MoveHorizontal(
            focus_point,
            camera.transform.rotation,
            camera.m_camera.orthographicSize,
            1, UITweener.Method.EaseOut
        );

        var icon = m_sim_main.GetIconManager.GetIcon(SIM_ICON_TYPE.HERO_LIST);
        m_circle = FocusCircle.Create();
        m_circle.SetTarget_3D(icon.gameObject, 200, 200, Vector3.up * 15, 100, 100);
        // Touch handling is wired here, so tapping the circle during the focus command already
        // opens the list through OnTapSimIcon.
        m_circle.eventTouched = OnTapSimIcon;
        this.timer = new TimeCounter(1, true);
        m_proc.FuncExec = Update_focus;
    }

    /// <summary>
    /// Ends the focus command but leaves the circle on screen for s100.
    /// </summary>
    private void Update_focus()
    {
        if (!timer.IsReached)
            return;

        m_done = true;
        m_proc.Func = null;
    }

    /// <summary>
    /// Adds an arrow above the focus circle. The step ends at once, and the command advances when
    /// the circle is touched.
    /// </summary>
    private void Init_tap_inn()
    {
        m_circle.eventTouched = OnTapSimIcon;
        m_arrow = PointingArrow.Create();
        m_arrow.SetTarget(m_circle, UIAnchor.Side.Top);

        m_proc.Func = null;
    }

    /// <summary>
    /// シムアイコンをタップしたときの反応.
    /// </summary>
    /// <param name="go"></param>
    private void OnTapSimIcon(UnityEngine.GameObject go)
    {
        UnityEngine.GameObject.Destroy(m_circle.gameObject);
        // The arrow is null if the circle is touched before s100 has created it.
        if (m_arrow != null)
            UnityEngine.GameObject.Destroy(m_arrow.gameObject);

        go.SendMessage("OnClick");

        m_proc.FuncExec = Wait_list;
    }

    /// <summary>
    /// Retried every frame until the hero list reports at least one selected hero.
    /// </summary>
    private void Wait_list()
    {
        if (m_sim_main.GetSimUI.m_hero_list.UseHeroList.SelectOpt.m_selected_heros.Count == 0)
            return;

        m_done = true;
        m_proc.Func = null;
    }

    /// <summary>
    /// Disables five buttons (close, picture book, sell, character image and transit) and shows the
    /// selection frame. The callback uses the captured button references to enable those same
    /// buttons again, hides the frame, clears itself so it fires only once, and installs
    /// Init_tap_crew_slot.
    /// </summary>
    private void Init_tap_hero()
    {
        // Clears any running step, such as Wait_list, so only the hero-selected callback can move
        // the command forward.
        m_proc.FuncExec = null;

        UIButton close_button = m_sim_main.GetSimUI.m_hero_list.m_full_window.m_close_button.GetComponent<UIButton>();
        close_button.isEnabled = false;

        UIButton picture_button = m_sim_main.GetSimUI.m_hero_list.HeroInfo.Param.PictureBookButton.GetComponent<UIButton>();
        picture_button.isEnabled = false;

        UIButton sell_button = m_sim_main.GetSimUI.m_hero_list.HeroInfo.Param.SellButton.GetComponent<UIButton>();
        sell_button.isEnabled = false;

        UIButton main_tex_button = m_sim_main.GetSimUI.m_hero_list.HeroInfo.Param.m_chara_tex_button.gameObject.GetComponent<UIButton>();
        main_tex_button.isEnabled = false;

        UIButton tr_button = m_sim_main.GetSimUI.m_hero_list.TransitButton.GetComponent<UIButton>();
        tr_button.isEnabled = false;

        m_sim_main.GetSimUI.m_hero_list.UseHeroList.SelectFrame.SetActive(true);

        m_sim_main.GetSimUI.m_hero_list.m_hero_selected_callback = delegate()
        {
            close_button.isEnabled = true;
            picture_button.isEnabled = true;
            sell_button.isEnabled = true;
            main_tex_button.isEnabled = true;
            tr_button.isEnabled = true;
            m_sim_main.GetSimUI.m_hero_list.UseHeroList.SelectFrame.SetActive(false);
            m_proc.FuncExec = Init_tap_crew_slot;
            m_sim_main.GetSimUI.m_hero_list.m_hero_selected_callback = null;
        };
    }

    /// <summary>
    /// The circle is 2.5 times the box collider size, truncated to int; for example, a 40 by 30 box
    /// gives a 100 by 75 circle.
    /// </summary>
    private void Init_tap_crew_slot()
    {
        var go = m_sim_main.GetSimUI.m_hero_list.HeroInfo.Attachment.CrewSlot.gameObject;
        var box = go.GetComponent<UnityEngine.BoxCollider>();

        m_circle = FocusCircle.Create();
        m_arrow = PointingArrow.Create();
        m_arrow.SetTarget(go, Vector3.zero);
        m_circle.SetTarget(go, (int)(box.size.x * 2.5f), (int)(box.size.y * 2.5f), Vector3.zero, Complete_tap_crew_slot);
        m_proc.Func = null;
    }

    /// <summary>
    /// Sends the click through the slot's UIEventListener, removes the overlay and completes s101.
    /// </summary>
    private void Complete_tap_crew_slot(UnityEngine.GameObject go)
    {
        UIEventListener.Get(go).onClick(go);
        UnityEngine.GameObject.Destroy(m_circle.gameObject);
        UnityEngine.GameObject.Destroy(m_arrow.gameObject);

        m_done = true;
    }

    /// <summary>
    /// Retried until the crew-setting window exists. The circle and arrow are parented under the
    /// window's transform.
    /// </summary>
    private void Init_tap_empty_slot()
    {
        if (CrewSettingWindow.Instance == null)
            return;

        var crew = CrewSettingWindow.Instance.HeroPart.GetTutorialEmptyCrewIcon();
        var go = crew.gameObject;
        var sprite = crew.GetButtonSprite();

        m_circle = FocusCircle.Create();
        m_arrow = PointingArrow.Create();
        m_arrow.SetTarget(sprite, UIAnchor.Side.Center, UnityEngine.Vector3.zero);
        m_circle.SetTarget(go, sprite.width * 2, sprite.height * 2, UnityEngine.Vector3.zero, Complete_tap_empty_slot);

        m_arrow.transform.parent = CrewSettingWindow.Instance.transform;
        m_circle.transform.parent = CrewSettingWindow.Instance.transform;

        m_proc.Func = null;
    }

    /// <summary>
    /// The window steps that follow chain by tap: empty slot, assigned crew, set button, then the
    /// dialog's OK. Each step retargets the same circle and arrow and plays the select sound.
    /// </summary>
    private void Complete_tap_empty_slot(UnityEngine.GameObject go)
    {
        UIEventListener.Get(go).onClick(go);

        // SE
        SeManager.PlaySelect();

        m_proc.FuncExec = Init_tap_unset_crew;
    }

    /// <summary>
    /// Expects the crew-setting window to still exist, and parents the retargeted overlay under it
    /// again.
    /// </summary>
    private void Init_tap_unset_crew()
    {
        var crew = CrewSettingWindow.Instance.CrewPart.GetTutorialCrewIcon();
        var go = crew.gameObject;
        var sprite = crew.GetButtonSprite();

        m_circle.SetTarget(go, sprite.width * 2, sprite.height * 2, UnityEngine.Vector3.zero, Comp_tap_unset_crew);
        m_arrow.SetTarget(sprite, UIAnchor.Side.Center, UnityEngine.Vector3.zero);
        m_arrow.transform.parent = CrewSettingWindow.Instance.transform;
        m_circle.transform.parent = CrewSettingWindow.Instance.transform;

        m_proc.Func = null;
    }

    private void Comp_tap_unset_crew(UnityEngine.GameObject go)
    {
        UIEventListener.Get(go).onClick(go);

        // SE
        SeManager.PlaySelect();

        m_proc.FuncExec = Init_tap_set;
    }

    /// <summary>
    /// Sizes the circle from the first UISprite found on the set button or its children.
    /// </summary>
    private void Init_tap_set()
    {
        var go = CrewSettingWindow.Instance.CrewPart.GetSetButton().gameObject;
        var sprite = go.GetComponentInChildren<UISprite>();

        m_circle.SetTarget(go, sprite.width * 2, sprite.height * 2, UnityEngine.Vector3.zero, Comp_tap_set);
        m_arrow.SetTarget(sprite, UIAnchor.Side.Center, UnityEngine.Vector3.zero);

        m_proc.Func = null;
    }

    private void Comp_tap_set(UnityEngine.GameObject go)
    {
        UIEventListener.Get(go).onClick(go);

        // SE
        SeManager.PlaySelect();

        m_proc.FuncExec = Init_tap_ok;
    }

    private void Init_tap_ok()
    {
        var go = CrewSettingWindow.Instance.Dialog.GetTutorialSetOkBtn();
        var sprite = go.GetComponentInChildren<UISprite>();

        m_circle.SetTarget(go, sprite.width * 2, sprite.height * 2, UnityEngine.Vector3.zero, Comp_tap_ok);
        m_arrow.SetTarget(sprite, UIAnchor.Side.Center, UnityEngine.Vector3.zero);

        m_proc.Func = null;
    }

    /// <summary>
    /// Last tap of s102: the circle and arrow are destroyed only here, and m_done is set.
    /// </summary>
    private void Comp_tap_ok(UnityEngine.GameObject go)
    {
        UIEventListener.Get(go).onClick(go);

        // SE
        SeManager.PlaySelect();

        UnityEngine.GameObject.Destroy(m_circle.gameObject);
        UnityEngine.GameObject.Destroy(m_arrow.gameObject);
        m_proc.Func = null;
        m_done = true;
    }
}
