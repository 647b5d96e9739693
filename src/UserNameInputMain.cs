/*
 * A scene object that, on singleton awake, resets isDone, starts the DRM_03 BGM and opens the user
 * name input window. isDone becomes true when the window raises eventFinished, and the scene
 * reports itself loaded immediately.
 */
using UnityEngine;

public class UserNameInputMain : SceneObject
{
    #region public
    public bool isDone { get; private set; }

    #endregion
    
    #region protected
    protected override void OnSingletonAwake()
    {
        // 状態初期化 @note : Scene Additiveで呼ぶときは要注意
        isDone = false;

        // BGM.
        BgmManager.StartBGM("DRM_03");

		OpenUserNameInputWindow();
    }
    public override bool IsSceneLoadCompleted()
    {
        return true;
    }

	void OpenUserNameInputWindow()
	{
		UserNameInputWindow window = UserNameInputWindow.CreateAndOpen();
		window.eventFinished += () =>
		{
			isDone = true;
		};
	}

	void SendMessageBack()
	{
		ApplicationQuitConfirmDialog.Open();
	}


  #endregion
}
