/*
 * Scene object for the dojo. It starts the dojo BGM on awake, builds the dojo tab UI from a prefab
 * in Start, and reports the scene as loaded once that UI component exists.
 */
using System.Collections;
using UnityEngine;

public class DojoMain : SceneObject
{
	public DojoUI m_ui_main;
  
	/// <summary>
	/// Stays false until Start has created the UI and found its DojoUI component.
	/// </summary>
	public override bool IsSceneLoadCompleted()
	{
		if (m_ui_main != null)
			return true;

		return false;
	}

	protected override void OnSingletonAwake()
	{
        BgmManager.StartScene("dojo");
	}

	/// <summary>
	/// Sound effects stop on teardown. SimGround is marked for destruction on scene change only
	/// when asset bundle caching is off.
	/// </summary>
	protected override void OnSingletonDestroy()
	{
        SeManager.StopSE();
        if (!AssetBundleManager.EnableCache)
		{
			SimGround.EnableDestoryWhenChangeScene();
		}
		base.OnSingletonDestroy();
	}

	public override void OnRebootTransition()
	{
		SimGround.EnableDestoryWhenChangeScene();
	}

    private IEnumerator Start()
    {
        string prefab_path = "Assets/Resources/Prefabs/Interfaces/Dojo/dojo_tab_list.prefab";
        GameObject obj = UIManager.Create(prefab_path);
        m_ui_main = obj.GetComponent<DojoUI>();
        m_ui_main.Setup();
        yield return null;
    }
}
