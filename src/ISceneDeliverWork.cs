/// <summary>
/// Declares CopyFrom, taking another ISceneDeliverWork, and a parameterless Init method.
/// </summary>
public interface ISceneDeliverWork
{
	void CopyFrom(ISceneDeliverWork instance);

	void Init();
}
