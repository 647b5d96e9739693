/*
 * Drives an in-game tutorial that goes from the sim scene's training building into the compose
 * screen, has three monkey items chosen as material, and starts the upgrade. OnTutorialCommand
 * clears m_done and installs a first step in m_proc for each drama command. Update runs m_proc
 * every frame, and each step either returns to wait, installs the next step, or sets m_done. Steps
 * share m_circle and m_arrow as the current highlight and pointer, so commands depend on earlier
 * ones: s105 needs the circle made by focus, and s110 needs m_compose_main set by s109.
 */
using System;
using UnityEngine;

using Drama;

/// <summary>
/// 仲間選択機能解放のためのチュートリアル.
/// </summary>
public class TutorialTraining : TutorialPhaseSequenceBase
{
    /// <summary>
    /// ドラマファイルのパス.
    /// </summary>
    protected override string DramaFilePath
    {
        get
        {
            return "Tutorial/ingame/sim_07";
        }
    }
    /// <summary>
    /// Holds the step that Update runs. A step that returns early stays installed and is tried
    /// again on a later frame; assigning null stops it until the next command.
    /// </summary>
    private Procedure m_proc = new Procedure();
    private SimMain m_sim_main;
    private ComposeMain m_compose_main;
    private FocusCircle m_circle;
    private PointingArrow m_arrow;
    /// <summary>
    /// Completion flag for the current drama command, which IsTutorialCommandDone reports. Each
    /// command clears it, and the step or callback that finishes the command sets it.
    /// </summary>
    private bool m_done;
    private int m_count;
    private TimeCounter timer;

    /// <summary>
    /// フェイズ番号.
    /// </summary>
    public override int PhaseNumber
    {
        get
        {
            return 11;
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
        base.Begin(callbackDone);
    }

    /// <summary>
    /// 明示的な終了処理.
    /// </summary>
    public override void End()
    {
        base.End();
    }

    /// <summary>
    /// チュートリアルコマンドを受け取ったときの処理.
    /// </summary>
    /// <param name="param">パラメータ.</param>
    protected override void OnTutorialCommand(string param)
    {
        // Cleared first so the command stays pending; the s113 and unknown cases set it straight
        // back to true.
        m_done = false;
        switch (param)
        {
        case "focus":
            this.timer = new TimeCounter(0.2f, true);
            m_proc.Func = Init_focus;
            break;
        case "s105":
            m_proc.FuncExec = Init_change_scnene;
            break;
        case "s109":
            m_proc.FuncExec = Init_tap_compose;
            break;
        case "s110":
            m_proc.FuncExec = null;
            // s110 installs no step. It disables the compose close button and the list's transit
            // buttons, and the base-selected callback is what ends the command.
            m_compose_main.TopBar.m_close_button.GetComponent<UIButton>().isEnabled = false;
            m_compose_main.Select.m_hero_list.TutorialTransitButtonEnable(false);
            m_compose_main.Select.m_base_selected_callback = delegate()
            {
                m_done = true;
            };
            break;
        case "s111":
            m_proc.FuncExec = Init_append_monkey;
            break;
        case "s112":
            m_proc.FuncExec = Init_start_compose;
            break;
        case "s113":
            // s113 counts as done at once, without waiting for the scene change to finish.
            SceneManager.ChangeScene("sim", SceneManager.Type.Object, true, true, false, true, true);
            m_done = true;
            break;
        default:
            m_done = true;
            TutorialCommandWarning(param);
            break;
        }
    }

    /// <summary>
    /// チュートリアル中に常に呼ばれる更新
    /// </summary>
    public override void Update()
    {
        base.Update();
        // The base update runs before the current step.
        m_proc.Execute();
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
    /// Returns and is retried until the counter is reached, the sim scene object exists and a
    /// training building is found. With no training building, the command stays pending.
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
            if (b.m_sim_building_type == SimBuildingDef.Training)
            {
                building = b;
                break;
            }
        }
        if (building == null)
            return;

        var camera = m_sim_main.GetCamera;
        // The target is the building pulled back along the view axis by twice the camera distance.
        // For example, with m_camera_distanse 10, focus_point lies 20 units from the building
        // along -forward.
        var focus_point = building.transform.position + (-camera.transform.forward * camera.m_camera_distanse * 2);
        camera.MoveHorizontal(
            focus_point,
            camera.transform.rotation,
            camera.m_camera.orthographicSize,
            1, UITweener.Method.EaseOut
        );

        // The circle made here stays on screen after the focus command and is reused by s105.
        var icon = SimMain.GetSimMain().GetIconManager.GetIcon(SIM_ICON_TYPE.TRAINING);
        m_circle = FocusCircle.Create();
        m_circle.SetTarget_3D(icon.gameObject, 200, 200, Vector3.up * 15, 100, 100);
        this.timer = new TimeCounter(1, true);
        m_proc.Func = Update_focus;
    }

    private void Update_focus()
    {
        if (!timer.IsReached)
            return;

        m_done = true;
        m_proc.Func = null;
    }

    /// <summary>
    /// Reuses the focus circle: a touch goes to OnTapSimIcon, and an arrow is placed above the
    /// circle. The step removes itself at once, so completion waits for the tap.
    /// </summary>
    private void Init_change_scnene()
    {
        m_circle.eventTouched = OnTapSimIcon;
        m_arrow = PointingArrow.Create();
        m_arrow.SetTarget(m_circle, UIAnchor.Side.Top);

        m_proc.Func = null;
    }

    /// <summary>
    /// Removes the overlay, then sends OnClick to the touched icon so that the icon's own handler
    /// runs. Completion then waits for SceneManager.IsDone.
    /// </summary>
    private void OnTapSimIcon(UnityEngine.GameObject go)
    {
        UnityEngine.GameObject.Destroy(m_circle.gameObject);
        UnityEngine.GameObject.Destroy(m_arrow.gameObject);

        go.SendMessage("OnClick");

        m_proc.Func = Update_change_scene;
    }

    private void Update_change_scene()
    {
        if (!SceneManager.IsDone)
            return;

        m_done = true;
        m_proc.Func = null;
    }

    /// <summary>
    /// Retried until the compose scene object exists. The circle is twice the button sprite's size,
    /// and the arrow sits to its right.
    /// </summary>
    private void Init_tap_compose()
    {
        if (SceneManager.GetSceneObject("compose") == null)
            return;

        m_compose_main = SceneManager.GetSceneObject("compose").GetComponent<ComposeMain>();

        var go = m_compose_main.Top.m_training_button.gameObject;
        var sprite = go.GetComponent<UISprite>();

        m_circle = FocusCircle.Create();
        m_arrow = PointingArrow.Create();
        m_arrow.SetTarget(sprite, UIAnchor.Side.Right, new Vector3(0, 0, 0));
        m_circle.SetTarget(go, sprite.width * 2, sprite.height * 2, Vector3.zero, Complete_tap_compose);
        m_proc.Func = null;
    }

    /// <summary>
    /// Calls the button's own onClick before removing the overlay, so the game reacts as if the
    /// button had been pressed.
    /// </summary>
    private void Complete_tap_compose(GameObject go)
    {
        m_compose_main.Top.m_training_button.onClick(go);

        UnityEngine.GameObject.Destroy(m_circle.gameObject);
        UnityEngine.GameObject.Destroy(m_arrow.gameObject);

        m_done = true;
        m_proc.Func = null;
    }

    private void Init_append_monkey()
    {
        // Grants three of the monkey item (id 1) as training material. If the player has none,
        // a new record is made. This happens on the client side only; the false flag is passed as
        // is.
        var item = UserDataManager.GetItemData(ItemDef.MONKEY, 1);
        if (item == null)
        {
            item = new SvItemData();
            item.category = ItemDef.MONKEY;
            item.id = 1;
        }
        item.num += 3;
        SvItemData[] items = new SvItemData[1] { item };

        UserDataManager.SetUserItems(items, false);

        // Rebuilds the list in training mode and switches it to material selection, so the added
        // monkeys show up as icons. The compose scene object must already exist here.
        m_compose_main = SceneManager.GetSceneObject("compose").GetComponent<ComposeMain>();
        m_compose_main.Select.m_hero_list.CreateList(ComposeSelectType.Training, null, true);
        m_compose_main.Select.SetMode(ComposeSelectMode.Material, false);

        m_proc.Func = Wait_append_monkey;
    }

    private void Wait_append_monkey()
    {
        // Reset before the first material tap, so each s111 counts its three taps from zero.
        m_count = 0;
        m_proc.FuncExec = Init_select_material;
    }

    /// <summary>
    /// Each pass circles the first icon with monkey category and id 1, then waits. The tap callback
    /// clicks the icon and reinstalls this step until m_count reaches 3; counts 1 and 2 loop back,
    /// and count 3 sets m_done. A new circle and arrow are made on every pass.
    /// </summary>
    private void Init_select_material()
    {
        if (SceneManager.GetSceneObject("compose") == null)
            return;

        m_compose_main = SceneManager.GetSceneObject("compose").GetComponent<ComposeMain>();

        var icons = m_compose_main.Select.m_hero_list.GetItemIcons();
        Compose.ComposeItemIcon target = null;
        // An empty or missing list logs an error and ends the command instead of waiting.
        if (icons == null || icons.Length == 0)
        {
            UnityEngine.Debug.LogError("サルが逃げた！");
            m_done = true;
            m_proc.Func = null;
            return;
        }
        foreach (var icon in icons)
        {
            if (icon.SvData.category == ItemDef.MONKEY && icon.SvData.id == 1)
            {
                target = icon;
                break;
            }
        }

        var go = target.icon.gameObject;
        var sprite = target.icon.GetButtonSprite();

        m_circle = FocusCircle.Create();
        m_arrow = PointingArrow.Create();
        m_arrow.SetTarget(sprite, UIAnchor.Side.Right, new Vector3(0, 0, 0));
        m_circle.SetTarget(go, sprite.width * 2, sprite.height * 2, Vector3.zero, (_go) =>
        {
            _go.SendMessage("OnClick");
            GameObject.Destroy(m_circle.gameObject);
            GameObject.Destroy(m_arrow.gameObject);
            ++m_count;

            if (m_count < 3)
            {
                m_proc.FuncExec = Init_select_material;
                return;
            }

            m_done = true;
            m_proc.Func = null;
        });
        m_proc.Func = null;
    }

    /// <summary>
    /// Points at the upgrade button only when the list has item icons; with none, it logs an error
    /// and ends the command.
    /// </summary>
    private void Init_start_compose()
    {
        if (SceneManager.GetSceneObject("compose") == null)
            return;

        m_compose_main = SceneManager.GetSceneObject("compose").GetComponent<ComposeMain>();

        var icons = m_compose_main.Select.m_hero_list.GetItemIcons();
        if (icons == null || icons.Length == 0)
        {
            UnityEngine.Debug.LogError("サルが逃げた！");
            m_done = true;
            m_proc.Func = null;
            return;
        }

        var go = m_compose_main.Select.m_upgrade_button.gameObject;
        var sprite = m_compose_main.Select.m_upgrade_button.tweenTarget.GetComponent<UISprite>();

        m_circle = FocusCircle.Create();
        m_arrow = PointingArrow.Create();
        m_arrow.SetTarget(sprite, UIAnchor.Side.Right, new Vector3(0, 0, 0));
        m_circle.SetTarget(go, sprite.width * 2, sprite.height * 2, Vector3.zero, Tap_start_compose);
        m_proc.Func = null;
    }

    /// <summary>
    /// s112 stays pending until m_result's finish callback fires, not when the tap happens.
    /// </summary>
    private void Tap_start_compose(UnityEngine.GameObject go)
    {
        m_compose_main.Select.m_upgrade_listener.onClick(go);
        UnityEngine.GameObject.Destroy(m_circle.gameObject);
        UnityEngine.GameObject.Destroy(m_arrow.gameObject);

        m_compose_main.Select.m_result.m_finish_callback += () =>
            {
                m_done = true;
            };
    }

}
