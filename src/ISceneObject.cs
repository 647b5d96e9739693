/// <summary>
/// Declares a load-completion query, a reboot-transition hook and a window-active enable toggle.
/// </summary>
public interface ISceneObject
{
	bool IsSceneLoadCompleted();

	void OnRebootTransition();

	void SetEnableWhenWindowActive(bool enable);
}
