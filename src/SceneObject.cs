/*
 * Base for scene root behaviours: loads count as done at once, and enabled can be toggled.
 */
using UnityEngine;

public abstract class SceneObject : SingletonBase<SceneObject>, ISceneObject
{
	// シーンロードが完了したか
	public virtual bool IsSceneLoadCompleted()
	{
		return true;
	}

	// リブート移動された時
	public virtual void OnRebootTransition()
	{
	}

	public virtual void SetEnableWhenWindowActive( bool enable )
	{
		this.enabled = enable;
	}
}
