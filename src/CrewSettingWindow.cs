/*
 * Runs a single full-screen window for setting a hero's crew, and hands the work to a hero part, a
 * crew part and a confirm dialog. OpenWindow records the chosen hero id, opens the window and sets
 * up the three parts. It then hides every other FullWindow in the scene by setting its UIPanel
 * alpha to 0. The close button puts that alpha back to 1, unless the hero preview is still fading.
 * The caller's closed callback gets the hero id current at close time, which ResetWindow may have
 * changed since opening.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CrewSettingWindow : FullWindowBase
{
    /// <summary>
    /// Awake sets this only when it is empty, and any later copy destroys its own GameObject.
    /// OnDestroy clears it only when this object is the stored one, so a destroyed copy never
    /// clears the live window.
    /// </summary>
    private static CrewSettingWindow instance;
    public static CrewSettingWindow Instance{
        get{ return instance; }
    }

    [SerializeField]
    private CrewSettingHeroPart m_hero_part = null;

    [SerializeField]
    private CrewSettingCrewPart m_crew_part = null;

    [SerializeField]
    private CrewSettingConfirmDialog m_confirm_dialog = null;

    public CrewSettingConfirmDialog Dialog{
        get{ return m_confirm_dialog; }
    }


    /// <summary>
    /// SearchOtherFullWindow fills this during OpenWindow, and the close handler loops over it, so
    /// OpenWindow must run before the close button is used.
    /// </summary>
    private List<FullWindow> m_other_full_window = null;
    /// <summary>
    /// OpenWindow and ResetWindow write this; ResetCrews and the closed callback read it.
    /// </summary>
    private long m_selected_user_hero_id = 0L;

    public CrewSettingHeroPart HeroPart{
        get{ return m_hero_part; }
    }

    public CrewSettingCrewPart CrewPart{
        get{ return m_crew_part; }
    }
    public long SelectedUserHeroID{
        get{ return m_selected_user_hero_id; }
        set{ m_selected_user_hero_id = value; }
    }


    protected override void Awake() {
        base.Awake();

        if(instance == null) {
            instance = this;
        }
        else {
            Destroy(gameObject);
        }
    }

    protected override void OnDestroy() {
        if(instance == this) {
            instance = null;
        }
        base.OnDestroy();
    }

    protected override void OnFullWindowCloseButton(GameObject go)
    {
        // もし、Previewシーンが遷移中なら、戻れない。
        if(m_hero_part.Preview.IsFading){
            // Nothing is closed or restored here, so the other windows stay hidden until a later
            // close attempt succeeds.
            return;
        }

        // Undoes the alpha 0 set in OpenWindow before the base close runs.
        foreach (var item in m_other_full_window) {
            UIPanel panel = item.GetComponent<UIPanel>();
            if(panel != null){
                panel.alpha = 1f;
            }
        }
        
        base.OnFullWindowCloseButton(go);
    }

    protected override void OnClosed()
    {
        base.OnClosed();

        m_hero_part.OnClosed();

        DestroyFullWindow();
    }

    public static CrewSettingWindow Create()
    {
        CrewSettingWindow window = (CrewSettingWindow)CreateContentAndFullWindow(
            "Assets/Resources/Prefabs/Interfaces/Sim/crew_setting.prefab",
            PANEL_TYPE.UI_DIALOG);

        // During a tutorial the back key shows the quit confirmation instead of closing. Otherwise
        // it calls the close button's onClick with the button's own GameObject, as a tap would.
        window.AndroidBackKeyDelegate = ()=>{
            if(TutorialManager.IsTutorial){
                ApplicationQuitConfirmDialog.Open();
            }
            else{
                window.m_full_window.m_close_button.onClick(window.m_full_window.m_close_button.gameObject);
            }
        };

        return window;
    }

    public void OpenWindow(long user_hero_id, Action<long> closed = null)
    {
        SelectedUserHeroID = user_hero_id;
        SetActiveFullWindow(true);
        SetDelegate();
        m_full_window.m_hint_button.SetPlaceID(HintPlacementDef.HERO_LIST);

        Open();

        // The wrapper reads SelectedUserHeroID when the window closes, not user_hero_id. For
        // example, open with 10, then ResetWindow(25), then close: the callback gets 25.
        if(closed != null){
            Action act = ()=>{
                closed(SelectedUserHeroID);
            };
            ClosedDelegate += act;
        }

        m_hero_part.Setup(user_hero_id);
        m_crew_part.Setup();
        m_confirm_dialog.Initialize();

        // Runs after Open. The window's own m_full_window is skipped by reference, so only the
        // other windows are hidden.
        SearchOtherFullWindow();

        foreach (var item in m_other_full_window) {

            UIPanel panel = item.GetComponent<UIPanel>();

            if(panel != null){
                panel.alpha = 0f;
            }
        }
    }

    /// <summary>
    /// Closes the confirm dialog first, then resets both parts for the hero currently selected.
    /// </summary>
    public void ResetCrews(){
        m_confirm_dialog.Close();
        m_hero_part.Reset(SelectedUserHeroID);
        m_crew_part.Reset();
    }

    /// <summary>
    /// Switches to another hero without reopening. The crew part only closes its info view and is
    /// not set up again.
    /// </summary>
    public void ResetWindow(long user_hero_id){
        SelectedUserHeroID = user_hero_id;
        m_hero_part.Setup(user_hero_id);
        m_crew_part.CloseCrewInfo();

        m_confirm_dialog.Close();
    }
    // 他のFullWindowを探す
    private void SearchOtherFullWindow()
    {
        m_other_full_window = new List<FullWindow>();
        // Unity's FindObjectsOfType returns only active objects, so windows that are inactive now
        // are not hidden and not restored later.
        FullWindow[] full_windows = FindObjectsOfType<FullWindow>();

        foreach (var item in full_windows) {

            if(item != m_full_window){
                m_other_full_window.Add(item);
            }
        }
    }

    public void TutorialSealedButtons(){
        // Turning off the close button's Collider stops it from getting taps.
        // TutorialReleaseButtons turns it back on.
        m_full_window.m_close_button.gameObject.GetComponent<Collider>().enabled = false;
        m_hero_part.TutorialSealedButtons();
        m_crew_part.TutorialSealedButtons();
    }

    public void TutorialReleaseButtons(){
        m_full_window.m_close_button.gameObject.GetComponent<Collider>().enabled = true;
        m_hero_part.TutorialReleaseButtons();
        m_crew_part.TutorialReleaseButtons();
    }
}
