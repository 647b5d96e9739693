/*
 * Sets up the shipbuilding dock screen once data tables finish loading, waiting one frame at a
 * time. It creates the dock UI and a header bar inside a UIManager group and wires the header's
 * close button to go back one scene. It pushes its object onto StaticManager, and
 * OnSingletonDestroy pops it.
 */
using UnityEngine;
using System.Collections;

/**
	造船ドック画面
*/
public class DockyardMain : SceneObject
{
	private FullWindow	bar_top;
	private DockyardUI	m_dockyard_ui;

	public DockyardUI UI{ get{ return m_dockyard_ui;}}

	private IEnumerator Start()
	{
		while( DataTableManager.IsLoading() == true)
		{
			yield return null;
		}

		UIManager.BeginGroup( "dockyard");

		string	name = "Assets/Resources/Prefabs/Interfaces/Dockyard/DockyardUIRoot.prefab";
		GameObject	obj = UIManager.Create( name);
		m_dockyard_ui = obj.GetComponent<DockyardUI>();

		// ヘッダバー
		GameObject go = UIManager.Create( "Assets/Resources/Prefabs/Interfaces/Common/common_full_window.prefab", null, "bar_top");
		bar_top = go.GetComponent<FullWindow>();
		bar_top.BgVisible = false;
		bar_top.CloseButtonDelegate = OnClicked_BackScene;

		UIManager.EndGroup();

		// 静的クリアは各SceneObjectにて行う
		StaticManager.Push( this.gameObject);
	}

	protected override void OnSingletonDestroy()
	{
		base.OnSingletonDestroy();
		// 静的クリア
		StaticManager.Pop( this.gameObject);
	}

	public override void OnRebootTransition()
	{
		// The flag is set before the base reboot transition runs.
		SimGround.EnableDestoryWhenChangeScene();
		base.OnRebootTransition();
	}
	
	private void OnClicked_BackScene(GameObject btn)
	{
		SceneManager.BackScene();
	}

	private void SendMessageBack()
	{
		// During the tutorial, going back opens the quit confirmation instead of leaving the
		// screen.
		if(TutorialManager.IsTutorial) {
			ApplicationQuitConfirmDialog.Open();
		}
		else
			OnClicked_BackScene(this.gameObject);
	}
}
