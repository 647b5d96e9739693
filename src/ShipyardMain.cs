/*
 * A ship dock scene object. Its Start coroutine waits for data tables to finish loading, builds
 * the shipbuild UI inside a UI group and then pushes its game object onto StaticManager, which
 * OnSingletonDestroy pops. A back request opens a quit dialog during the tutorial and otherwise
 * leaves the scene through the UI.
 */
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// 船ドック
/// </summary>
public class ShipyardMain : SceneObject
{
    private ShipyardUI m_shipyard_ui;
    
    public ShipyardUI UI
    {
        get { return m_shipyard_ui; }
    }
    
	/// <summary>
	/// スタート
	/// </summary>
	private IEnumerator Start()
	{
		// The UI is created only after the data tables have finished loading.
		while(DataTableManager.IsLoading())
        {
            yield return null;
		}

        UIManager.BeginGroup("shipyard");
        string prefab_name = "Assets/Resources/Prefabs/Interfaces/Dockyard/shipbuild.prefab";
        GameObject obj = UIManager.Create(prefab_name);
        m_shipyard_ui = obj.GetComponent<ShipyardUI>();
        m_shipyard_ui.Setup();
        UIManager.EndGroup();

        // This push is matched by the Pop in OnSingletonDestroy.
        StaticManager.Push(this.gameObject);
	}

	/// <summary>
	/// シングルトン：破棄
	/// </summary>
	protected override void OnSingletonDestroy()
	{
		// 基底クラスの処理
		base.OnSingletonDestroy();
		StaticManager.Pop(this.gameObject);
	}

	/// <summary>
	/// 再起動前処理
	/// </summary>
	public override void OnRebootTransition()
	{
		SimGround.EnableDestoryWhenChangeScene();
		base.OnRebootTransition();
	}
	private void SendMessageBack()
	{
		if (TutorialManager.IsTutorial)
		{
			// During the tutorial, going back asks whether to quit instead of leaving the scene.
			ApplicationQuitConfirmDialog.Open();
		}
		else
		{
			m_shipyard_ui.OnClicked_BackScene(this.gameObject);
		}
	}
}
