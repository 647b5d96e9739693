/*
 * On click, once the scene manager is done and a change parameter exists, switches to the
 * configured scene, releasing ground objects before gacha.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class UIChangeSceneButton : MonoBehaviour
{
	public Scene changeTo;

	private void OnClick()
	{
		if ( SceneManager.IsDone ) 
		{
			ChangeSceneParam param	= SceneUtil.GetSceneChangeParam( changeTo );
			if ( param == null ) return;
			if ( changeTo == Scene.gacha ) SimGround.UnmanageObject();
			SceneManager.ChangeScene( param );
		}
	}
}
