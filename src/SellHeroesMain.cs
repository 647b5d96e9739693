/*
 * Scene entry point for selling heroes. It waits for the data tables to finish loading, then
 * builds the sell window in the "sell_heroes" UI group. The close button changes to the sim scene
 * after registering the hero-list-open event. The scene object is pushed onto StaticManager at
 * startup and popped again when the singleton is destroyed.
 */
using System.Collections;
using UnityEngine;

public class SellHeroesMain : SceneObject
{
    private SellHeroesListWindow sellHeroesListWindow = null;
    private IEnumerator Start()
    {
        // Polls once per frame until loading finishes, because the window reads table data.
        while (DataTableManager.IsLoading())
        {
            yield return null;
        }

        UIManager.BeginGroup("sell_heroes");

        sellHeroesListWindow = SellHeroesListWindow.Create();
        sellHeroesListWindow.SetActiveFullWindow(true);
        sellHeroesListWindow.OpenWindow();
        // Replaces the close handler that the window had, so closing leaves the scene instead.
        sellHeroesListWindow.m_full_window.m_close_button.onClick = OnClickBackButton;

        // Runs after OpenWindow, which set the hint placement, so the hint button stays hidden.
        sellHeroesListWindow.m_full_window.m_hint_button.gameObject.SetActive(false);
        UIManager.EndGroup();
        StaticManager.Push(gameObject);
    }

    private void OnClickBackButton(GameObject go)
    {
        // Registered before the scene change so that the hero list window opens on arrival.
        HeroListEvent.Event.Regist_OpenHeroListWindow();
        SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.sim));
    }

    protected override void OnSingletonDestroy()
    {
        base.OnSingletonDestroy();
        StaticManager.Pop(gameObject);
    }

    public override void OnRebootTransition()
    {
        // Runs before the base transition.
        SimGround.EnableDestoryWhenChangeScene();
        base.OnRebootTransition();
    }

    private void OnClicked_BackScene(GameObject btn)
    {
        SceneManager.BackScene(true, false);
    }

    private void SendMessageBack()
    {
        if (TutorialManager.IsTutorial)
        {
            ApplicationQuitConfirmDialog.Open();
        }
        else
        {
            OnClicked_BackScene(gameObject);
        }
    }
}
