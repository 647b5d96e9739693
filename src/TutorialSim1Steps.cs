/*
 * Tutorial steps for the sim scene, each a subclass that guides the player through one action by
 * framing a target with a focus circle and pointing arrow, then waiting for a tap. A step's
 * constructor puts its first stage into m_proc.Func. Update runs that stage through
 * m_proc.Execute. A stage moves on by assigning the next stage, or clears Func and lets a tap
 * callback assign the next one. A step signals completion through m_done, which
 * IsTutorialCommandDone exposes. Steps share the scene's SimMain, its fleet ship list and
 * UserDataManager records, and several write those records directly to stand in for real building
 * and upgrading.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public abstract class TutorialSimBase
{
    /// <summary>
    /// Set true when the step's action is finished; TutorialSim1_Null and TutorialSim1_KillTouch
    /// set it in their constructors, so they report done at once.
    /// </summary>
    protected bool m_done = false;
    public bool IsTutorialCommandDone()
    {
        return m_done;
    }

    /// <summary>
    /// Stays null in the base class; GetMotherShip and GetNewBuildShip return null until a subclass
    /// constructor assigns it, and the gacha steps never do.
    /// </summary>
    protected SimMain m_sim_main = null;
    /// <summary>
    /// Runs the current stage; stages chain by reassigning m_proc.Func, either from inside a stage
    /// or from a focus tap callback.
    /// </summary>
    public void Update()
    {
        m_proc.Execute();
    }
    /// <summary>
    /// The focus and arrow are made either together by CreateFocusArrow or one at a time by a step,
    /// such as Pub_1, which creates its arrow only after the camera arrives.
    /// </summary>
    protected FocusCircle m_focus = null;
    protected PointingArrow m_arrow = null;
    protected Procedure m_proc = new Procedure();

    /// <summary>
    /// Returns the first ship in the fleet list's enumeration order, or null when the list is empty
    /// or m_sim_main is unset.
    /// </summary>
    public SimShip GetMotherShip()
    {
        SimShip tutorial_ship = null;
        if (m_sim_main != null)
        {
            foreach (var sim_ship in m_sim_main.GetFleetSetManager.m_ship_list)
            {
                tutorial_ship = sim_ship;
                break;
            }
        }
        return tutorial_ship;
    }
    /// <summary>
    /// Scans the whole list and keeps the highest m_user_ship_id; for ids 3, 9, 5 it returns the
    /// ship with 9, and on equal ids the earlier ship is kept.
    /// </summary>
    public SimShip GetNewBuildShip()
    {
        SimShip new_ship = null;
        if (m_sim_main != null)
        {
            foreach (var sim_ship in m_sim_main.GetFleetSetManager.m_ship_list)
            {
                if (new_ship == null)
                {
                    new_ship = sim_ship;
                }
                else
                if (new_ship.m_user_ship_id < sim_ship.m_user_ship_id)
                {
                    new_ship = sim_ship;
                }
            }
        }
        return new_ship;
    }
    /// <summary>
    /// Overwrites both references; TapMulti calls DestroyFocusArrow first when the old pair has to
    /// go.
    /// </summary>
    public void CreateFocusArrow()
    {
        m_focus = FocusCircle.Create();
        m_arrow = PointingArrow.Create();
    }
    /// <summary>
    /// Destroys the game objects but leaves the references set; GameObject.Destroy takes effect at
    /// the end of the frame, not immediately.
    /// </summary>
    public void DestroyFocusArrow()
    {
        if (m_focus != null)
        {
            GameObject.Destroy(m_focus.gameObject);
        }
        if (m_arrow != null)
        {
            GameObject.Destroy(m_arrow.gameObject);
        }
    }
}

public class TutorialSim1_Null : TutorialSimBase
{
    public TutorialSim1_Null()
    {
        m_done = true;
    }
}

/// <summary>
/// Highlights the build button, opens the ship tab menu on tap and waits for the menu's tween to
/// finish.
/// </summary>
public class TutorialSim1_BuildShip_1 : TutorialSimBase
{
    SelectTabMenu tab = null;
    public TutorialSim1_BuildShip_1()
    {
        m_sim_main = SimMain.GetSimMain();
        CreateFocusArrow();
        m_proc.Func = TapBuild;
    }
    /// <summary>
    /// Guards the tap callback, which stays live on the focus after the first tap, so repeated taps
    /// create only one tab menu.
    /// </summary>
    bool is_tapped = false;
    /// <summary>
    /// Runs once. It frames the build button with a circle twice its collider size and places the
    /// arrow above its sprite, then clears the stage; the tap callback moves on to WaitTween.
    /// </summary>
    void TapBuild()
    {
        GameObject build_target = m_sim_main.GetSimUI.m_sim_main_ui.BuildButton;
        BoxCollider bc = build_target.GetComponent<BoxCollider>();
        UISprite spr = build_target.GetComponentInChildren<UISprite>();
        Action<GameObject> del = (GameObject obj) => 
        {
            if (is_tapped)
            { return; }
            is_tapped = true;
            tab = SelectTabMenu.CreateTabMenu(m_sim_main.GetSimUI.m_sim_main_ui.gameObject, PANEL_TYPE.UI_MAIN);
            tab.SetShipList();
            m_proc.Func = WaitTween;
        };
        // The int cast binds before the multiply, so fractional sizes are truncated first: 40.7
        // becomes 40, giving 80.
        m_focus.SetTarget(build_target, (int)bc.size.x * 2, (int)bc.size.y * 2, new Vector3(), del);
        m_arrow.SetTarget(spr, UIAnchor.Side.Top, new Vector3());
        m_proc.Func = null;
    }

    /// <summary>
    /// Returns every frame while the tab's tween plays, then removes the focus and arrow and
    /// finishes without closing the tab; BuildShip_2 reads the open menu through
    /// SelectTabMenu.s_select_tab_menu.
    /// </summary>
    void WaitTween()
    {
        if (tab.IsTweenPlaying)
        {
            return;
        }
        DestroyFocusArrow();
        m_proc.Func = null;
        m_done = true;
        return;
    }
}

public class TutorialSim1_BuildShip_2 : TutorialSimBase
{
    /// <summary>
    /// Position the new temporary ship is moved to once it has loaded.
    /// </summary>
    static readonly Vector3 BUILD_SHIP_POS = new Vector3(5.0f, 0.0f, -15.0f);
    Drama.TimeCounter timer = null;
    SelectTabMenu tab = null;
    public TutorialSim1_BuildShip_2()
    {
        m_sim_main = SimMain.GetSimMain();
        CreateFocusArrow();
        m_proc.Func = TapShip;
    }
    SvShipAllData ship_all_data = null;
    /// <summary>
    /// Highlights the first item of the open tab list and picks the first user ship record with
    /// level 0, in Values order, as the ship to build; ship_all_data stays null when there is none.
    /// The circle is 2.5 times the collider, cast after the multiply: a 60×40 collider gives
    /// 150×100.
    /// </summary>
    void TapShip()
    {
        tab = SelectTabMenu.s_select_tab_menu;
        GameObject first_item = tab.m_list.m_items[0].icon.gameObject;
        BoxCollider bc = first_item.GetComponentInChildren<BoxCollider>();
        UISprite spr = tab.m_list.m_items[0].icon.BG;
        ship_all_data = null;
        foreach (var tmp in UserDataManager.Ships.Values)
        {
            if (tmp.level == 0)
            {
                ship_all_data = tmp;
                break;
            }
        }
        float move_time = 0.2f;
        // Starts a timer with the same 0.2 s as the camera move, so WaitMoveCamera resumes when
        // the slide ends; the camera goes to a fixed point, keeping its rotation and orthographic
        // size.
        Action<GameObject> del = (GameObject obj) =>
        {
            timer = new Drama.TimeCounter(move_time, true);
            Vector3 pos = new Vector3(-30, 0, -70);
            m_sim_main.GetCamera.MoveHorizontal(pos,
                m_sim_main.GetCamera.gameObject.transform.rotation,
                m_sim_main.GetCamera.GetComponent<Camera>().orthographicSize, move_time,
                UITweener.Method.EaseInOut);
            m_proc.Func = WaitMoveCamera;
        };
        m_focus.SetTarget(first_item, (int)(bc.size.x * 2.5f), (int)(bc.size.y * 2.5f), new Vector3(), del);
        m_arrow.SetTarget(spr, UIAnchor.Side.Top, new Vector3());
        m_proc.Func = null;
    }
    /// <summary>
    /// Once the timer has elapsed, requests a temporary ship for the chosen record's key, then
    /// waits for it to load.
    /// </summary>
    void WaitMoveCamera()
    {
        if (!(timer.IsReached))
        {
            return;
        }
        m_sim_main.GetFleetSetManager.BuildTempUserShip(ship_all_data.key);
        m_proc.Func = WaitShipLoad;
    }
    /// <summary>
    /// Polls until the fleet manager has a selected sim ship and takes that as the built ship; it
    /// is moved to BUILD_SHIP_POS, and the tab and the focus are removed.
    /// </summary>
    void WaitShipLoad()
    {
        FleetSetManager fm = m_sim_main.GetFleetSetManager;
        if (fm.m_selected_sim_ship == null)
        {
            return;
        }
        fm.m_selected_sim_ship.SetShipPos(BUILD_SHIP_POS);
        tab.CloseAndDestroy();
        DestroyFocusArrow();
        m_done = true;
    }
}
/// <summary>
/// Has the player tap the upgrade button to commit the temporary ship as a real, placed level-1
/// ship.
/// </summary>
public class TutorialSim1_BuildShip_3 : TutorialSimBase
{
    public TutorialSim1_BuildShip_3()
    {
        m_sim_main = SimMain.GetSimMain();
        CreateFocusArrow();
        m_proc.Func = TapBuild;
    }
    void TapBuild()
    {
        // The circle is square, sized from the sprite width alone, times two.
        GameObject build_target = m_sim_main.GetSimUI.m_fleet_set_ui.m_upgrade_button.gameObject;
        UISprite spr = build_target.GetComponentInChildren<UISprite>();
        // Uses the first sim ship at level 0 as the temporary ship. It clears the selection,
        // commits the ship's current local position, then writes the user record: level plus one,
        // pos_x from the x position, pos_y from the z position and placement_id 1, before LevelUp.
        // Only the circle graphic is switched off; this step does not destroy the focus or the
        // arrow objects.
        Action<GameObject> del = (GameObject obj) =>
        {
            SimShip sim_ship = null;
            foreach (var tmp in m_sim_main.GetFleetSetManager.m_ship_list)
            {
                if (tmp.m_ship_level == 0)
                {
                    sim_ship = tmp;
                    break;
                }
            }
            m_sim_main.GetSimUI.m_fleet_set_ui.CancellSelectShip();
            m_sim_main.GetSimUI.m_sim_arrow.SetActivePosArrow(false);
            sim_ship.PlayWakeEffect();
            sim_ship.SetShipPos(sim_ship.gameObject.transform.localPosition);
            UserDataManager.Ships[sim_ship.m_user_ship_id].level++;
            UserDataManager.Ships[sim_ship.m_user_ship_id].pos_x = sim_ship.m_ship_pos.x;
            UserDataManager.Ships[sim_ship.m_user_ship_id].pos_y = sim_ship.m_ship_pos.z;
            UserDataManager.Ships[sim_ship.m_user_ship_id].placement_id = 1;
            sim_ship.LevelUp();
            m_sim_main.GetSimUI.m_sim_main_ui.DisableBuildButton();
            m_focus.circle.enabled = false;
            m_done = true;
        };
        m_focus.SetTarget(build_target, spr.width*2, spr.width*2, new Vector3(), del);
        m_arrow.SetTarget(spr, UIAnchor.Side.Top, new Vector3());
        m_proc.Func = null;
    }
}

public class TutorialSim1_Pub_1 : TutorialSimBase
{
    SimIcon m_target_icon = null;
    Drama.TimeCounter timer = null;
    public TutorialSim1_Pub_1()
    {
        m_sim_main = SimMain.GetSimMain();
        m_proc.Func = TapPubIcon;
    }
    /// <summary>
    /// Finds the first active icon of type PUB and frames it with a 3D circle 2.5 times its
    /// collider, raised 15 units, plus a second size pair of twice the collider. The camera then
    /// slides to the icon's m_target_obj over 0.2 s.
    /// </summary>
    void TapPubIcon()
    {
        m_target_icon = null;
        foreach (var icon in m_sim_main.GetIconManager.m_sim_icon_)
        {
            if (icon.gameObject.activeSelf && icon.m_icon_type == SIM_ICON_TYPE.PUB)
            {
                m_target_icon = icon;
                break;
            }
        }
        BoxCollider collider = m_target_icon.gameObject.GetComponent<BoxCollider>();
        m_focus = FocusCircle.Create();
        // A tap made before the timer elapses is ignored, so tapping during the camera slide does
        // nothing; a later tap finishes the step.
        Action<GameObject> del = (GameObject obj) =>
        {
            if (!(timer.IsReached))
            {
                return;
            }
            DestroyFocusArrow();
            m_done = true;
        };
        m_focus.SetTarget_3D(m_target_icon.gameObject, (int)(collider.size.x * 2.5f), (int)(collider.size.y * 2.5f),
            Vector3.up * 15.0f, (int)collider.size.x * 2, (int)collider.size.y * 2, del);
        float move_time = 0.2f;
        Vector3 pos = m_target_icon.m_target_obj.transform.position;
        m_sim_main.GetCamera.MoveHorizontal(pos,
                m_sim_main.GetCamera.gameObject.transform.rotation,
                m_sim_main.GetCamera.GetComponent<Camera>().orthographicSize, move_time,
                UITweener.Method.EaseInOut);
        timer = new Drama.TimeCounter(move_time, true);
        m_proc.Func = WaitMoveCamera;
    }
    /// <summary>
    /// The arrow is created only after the camera settles, anchored below the circle and raised 40
    /// units, so it points at the circle's settled screen position.
    /// </summary>
    void WaitMoveCamera()
    {
        if (!(timer.IsReached))
        {
            return;
        }
        m_arrow = PointingArrow.Create();
        m_arrow.SetTarget(m_focus.circle, UIAnchor.Side.Bottom, new Vector3(0.0f, 40.0f, 0.0f));
        m_proc.Func = null;
    }
}

/// <summary>
/// Works entirely from the constructor: the gacha button's onClick ends the step, and a 640×200
/// circle around the button forwards taps to it.
/// </summary>
public class TutorialSim1_Gacha_1 : TutorialSimBase
{
    GachaMain gacha_main;
    public TutorialSim1_Gacha_1()
    {
        gacha_main = SceneManager.GetSceneObject("gacha").GetComponent<GachaMain>();
        gacha_main.m_ui_main.m_gacha_tutorial.m_gacha_button.onClick += eventDoGacha;
        GameObject go = gacha_main.m_ui_main.m_gacha_tutorial.m_gacha_button.gameObject;

        m_focus = FocusCircle.Create();
        m_focus.SetTarget(go, 640, 200, Vector3.zero, OnButtonClick);

        m_arrow = PointingArrow.Create();
        m_arrow.SetTarget(go.GetComponent<UIWidget>(), UIAnchor.Side.Bottom, -Vector3.up * 10f);
    }

    /// <summary>
    /// SendMessage("OnClick") invokes the OnClick methods on the tapped object, so the framed
    /// button runs its own click handling just as a direct click would.
    /// </summary>
    void OnButtonClick(GameObject go)
    {
        go.SendMessage("OnClick");
    }

    void eventDoGacha(GameObject obj)
    {
        DestroyFocusArrow();
        m_done = true;
    }
}

/// <summary>
/// Completion comes from the gacha tutorial's eventDirectionEnd. Meanwhile, the stage waits for the
/// hero info window and highlights its close button.
/// </summary>
public class TutorialSim1_Gacha_WaitDirection : TutorialSimBase
{
    GachaMain gacha_main;
    public TutorialSim1_Gacha_WaitDirection()
    {
        gacha_main = SceneManager.GetSceneObject("gacha").GetComponent<GachaMain>();
        gacha_main.m_ui_main.m_gacha_tutorial.eventDirectionEnd += eventHeroInfoClosed;

        m_proc.Func = WaitHeroInfo;
    }

    /// <summary>
    /// Polls until HeroInfoWindow.Instance exists, then frames its close button with a 180×180
    /// circle. A tap forwards OnClick to the button and removes the focus, but it does not set
    /// m_done.
    /// </summary>
    void WaitHeroInfo()
    {
        if (HeroInfoWindow.Instance == null)
            return;

        m_focus = FocusCircle.Create();
        m_arrow = PointingArrow.Create();
        GameObject go = HeroInfoWindow.Instance.m_full_window.m_close_button.gameObject;
        m_focus.SetTarget(go, 180, 180, Vector3.zero, delegate(GameObject _go)
        {
            _go.SendMessage("OnClick");
            DestroyFocusArrow();
        });
        m_arrow.SetTarget(go.GetComponentInChildren<UIWidget>(), UIAnchor.Side.Bottom, Vector3.up * -20f);

        m_proc.Func = null;
    }

    void eventHeroInfoClosed()
    {
        m_done = true;
    }
}

/// <summary>
/// Finishes at construction after disabling gesture event 1, when a FingerGestureHandler exists,
/// and unlocking UI touch.
/// </summary>
public class TutorialSim1_KillTouch : TutorialSimBase
{
    public TutorialSim1_KillTouch()
    {
        if (FingerGestureHandler.Instance != null)
        {
            FingerGestureHandler.Events[1].Enabled = false;
        }
        UIManager.UnlockTouch();
        m_done = true;
    }
}


public class TutorialSim1_UpgradeShip_1 : TutorialSimBase
{
    Drama.TimeCounter timer = null;
    SimShip tutorial_ship = null;
    public TutorialSim1_UpgradeShip_1()
    {
        m_sim_main = SimMain.GetSimMain();
        m_proc.Func = SelectShip;
    }
    /// <summary>
    /// Stays null until the camera slide ends, so TapShip ignores taps on the ship during the move.
    /// </summary>
    Action<GameObject> tap_ship_event = null;
    /// <summary>
    /// Takes the mother ship, which is the first fleet entry, and frames it with a 3D circle of
    /// 450×450, raised 10 units, with a second size pair of 300×300. Taps are routed through
    /// TapShip, and the camera slides to the ship over 0.2 s.
    /// </summary>
    void SelectShip()
    {
        tutorial_ship = GetMotherShip();
        float move_time = 0.2f;
        tap_ship_event = null;
        m_focus = FocusCircle.Create();
        m_focus.SetTarget_3D(tutorial_ship.gameObject, 450, 450, Vector3.up * 10f, 300, 300, TapShip);

        Vector3 pos = tutorial_ship.transform.position;
        m_sim_main.GetCamera.MoveHorizontal(pos,
                m_sim_main.GetCamera.gameObject.transform.rotation,
                m_sim_main.GetCamera.GetComponent<Camera>().orthographicSize, move_time,
                UITweener.Method.EaseInOut);

        timer = new Drama.TimeCounter(move_time, true);
        m_proc.Func = WaitMoveCamera;
    }
    void WaitMoveCamera()
    {
        if (!(timer.IsReached))
        {
            return;
        }
        // A tap stands in for a direct tap on the ship through OnTapEvent, then moves on to
        // highlighting the upgrade button.
        tap_ship_event = (GameObject obj) =>
        {
            tutorial_ship.OnTapEvent();
            m_proc.Func = TapUpgradeButton;
        };
        m_arrow = PointingArrow.Create();
        m_arrow.SetTarget(m_focus.circle, UIAnchor.Side.Top, Vector3.down * 40);
        m_proc.Func = null;
    }
    void TapShip(GameObject go)
    {
        if (tap_ship_event != null)
        {
            tap_ship_event(go);
        }
    }
    /// <summary>
    /// user_ship_id is the key of the first non-null record in Ships.Values and stays 0 when there
    /// is none; the circle is square, twice the sprite width.
    /// </summary>
    void TapUpgradeButton()
    {
        GameObject build_target = m_sim_main.GetSimUI.m_fleet_set_ui.m_upgrade_button.gameObject;
        UISprite spr = build_target.GetComponentInChildren<UISprite>();
        long user_ship_id = 0;
        foreach (var ship_data in UserDataManager.Ships.Values)
        {
            if (ship_data != null)
            {
                user_ship_id = ship_data.key;
                break;
            }
        }

        // Opens the upgrade window for that id and finishes; UpgradeShip_2 then polls for
        // ShipUpgradeInfoWindow.Instance.
        System.Action<GameObject> del = (GameObject obj) =>
        {
            ShipUpgradeInfoWindow.Open(user_ship_id, null, null);
            DestroyFocusArrow();
            m_sim_main.GetSimUI.m_fleet_set_ui.CancellSelectShip();
            m_sim_main.GetSimUI.m_sim_arrow.SetActivePosArrow(false);
            m_done = true;
        };
        m_focus.SetTarget(build_target, spr.width * 2, spr.width * 2, new Vector3(), del);
        m_arrow.SetTarget(spr, UIAnchor.Side.Top, new Vector3());
        m_proc.Func = null;
    }
}
public class TutorialSim1_UpgradeShip_2 : TutorialSimBase
{
    ShipUpgradeInfoWindow window = null;
    public TutorialSim1_UpgradeShip_2()
    {
        m_sim_main = SimMain.GetSimMain();
        CreateFocusArrow();
        m_proc.Func = TapUpgradeButton;
    }
    /// <summary>
    /// Returns each frame until the upgrade window exists, then frames its upgrade button at 2.5
    /// times the collider width and 2 times its height; the arrow is raised by half the sprite
    /// height.
    /// </summary>
    void TapUpgradeButton()
    {
        if (ShipUpgradeInfoWindow.Instance == null)
        {
            return;
        }
        window = ShipUpgradeInfoWindow.Instance;
        BoxCollider bc = window.UpgradeButton.GetComponent<BoxCollider>();
        UISprite spr = window.UpgradeButton.GetComponentInChildren<UISprite>();

        // Applies the upgrade locally to the mother ship: the next level's gold is deducted, so
        // 1000 gold with a cost of 300 leaves 700; the record's level is raised and LevelUp runs.
        // The stage then switches to waiting for the window to close.
        Action<GameObject> del = (GameObject obj) =>
        {
            m_focus.circle.enabled = false;
            window.Close();
            SimShip sim_ship = GetMotherShip();
            UserDataManager.Param.gold -= sim_ship.m_sv_ship_level_data_next.gold;
            UserDataManager.Ships[sim_ship.m_user_ship_id].level++;
            sim_ship.LevelUp();
            m_proc.Func = WaitClose;
        };
        m_focus.SetTarget(window.UpgradeButton, (int)(bc.size.x * 2.5f), (int)(bc.size.y * 2.0f) , new Vector3(), del);
        m_arrow.SetTarget(spr, UIAnchor.Side.Top, Vector3.up * (spr.localSize.y / 2));
        m_proc.Func = null;
    }
    /// <summary>
    /// Unity's overloaded null check makes a destroyed window compare as null, which short-circuits
    /// the gameObject access. Once the window is gone, gesture event 1 is disabled and the step
    /// finishes.
    /// </summary>
    void WaitClose()
    {
        if ((window != null) && (window.gameObject != null))
        {
            return;
        }
        if (FingerGestureHandler.Instance != null)
        {
            FingerGestureHandler.Events[1].Enabled = false;
        }
        m_proc.Func = null;
        m_done = true;
    }
}

public class TutorialSim1_MapButton_1 : TutorialSimBase
{
    /// <summary>
    /// With SimUI.IsEnableSimUI2 set, the path goes through the quest button and area window;
    /// otherwise it goes through the map button.
    /// </summary>
    public TutorialSim1_MapButton_1()
    {
        m_sim_main = SimMain.GetSimMain();
        CreateFocusArrow();
        if(SimUI.IsEnableSimUI2)
        {
            m_proc.Func = TapMulti;
        }
        else
        {
            m_proc.Func = TapMap;
        }
    }
    void TapMap()
    {
        GameObject build_target = m_sim_main.GetSimUI.m_sim_main_ui.MapButton;
        BoxCollider bc = build_target.GetComponent<BoxCollider>();
        UISprite spr = build_target.GetComponentInChildren<UISprite>();
        System.Action<GameObject> del = (GameObject obj) =>
        {
            DestroyFocusArrow();
            m_done = true;
        };

        // The circle is twice the sprite width by twice the sprite height; a tap finishes the
        // step.
        m_focus.SetTarget(build_target, spr.width*2, spr.height*2, new Vector3(), del);
        m_arrow.SetTarget(spr, UIAnchor.Side.Top, new Vector3());
        m_proc.Func = null;
    }

    /// <summary>
    /// Reads the window's cell only at the end of the frame in which the window was opened. It
    /// disables the window's Sv, frames GoMapCell, and clears the stage so the opener lambda in
    /// TapMulti does not run again.
    /// </summary>
    IEnumerator TapAreaWindowCell(MapEventAreaSelectWindow window)
    {
        yield return new WaitForEndOfFrame();

        window.Sv.enabled = false;
        MapRegularEventAreaCell cell = window.GoMapCell;
        GameObject cell_go = cell.gameObject;
        BoxCollider cell_bc = cell.GetComponent<BoxCollider>();
        UISprite cell_spr = cell.m_bg;

        System.Action<GameObject> click_cell = (GameObject go) =>
        {
            DestroyFocusArrow();
            m_done = true;
        };

        m_focus.SetTarget(cell_go, cell_spr.width * 2, cell_spr.height * 2, new Vector3(), click_cell);
        m_arrow.SetTarget(cell_spr, UIAnchor.Side.Top, new Vector3());
        m_proc.Func = null;
    }

    /// <summary>
    /// Uses two stages. A tap on the quest button swaps in a fresh focus and arrow, then sets a
    /// stage that force-opens the quest window and starts TapAreaWindowCell on the UI. The
    /// coroutine resumes at the end of that same frame and clears Func, so the opener runs once.
    /// </summary>
    void TapMulti()
    {
        SimMainUI ui = m_sim_main.GetSimUI.m_sim_main_ui;
        GameObject build_target = ui.QuestButton;
        BoxCollider bc = build_target.GetComponent<BoxCollider>();
        UISprite spr = ui.QuestButtonIcon;
        System.Action<GameObject> del = (GameObject obj) =>
        {
            DestroyFocusArrow();
            CreateFocusArrow();
            m_proc.Func = () =>
            {
                var window = ui.ForceOpenQuestButton();
                ui.StartCoroutine(TapAreaWindowCell(window));
            };
        };

        m_focus.SetTarget(build_target, spr.width*2, spr.height*2, new Vector3(), del);
        m_arrow.SetTarget(spr, UIAnchor.Side.Top, new Vector3());
        m_proc.Func = null;
    }

}
