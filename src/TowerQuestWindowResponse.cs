#region response reply
/// <summary>
/// クエストリストのレスポンス.
/// </summary>
public class TowerQuestWindowResponse
{
	/// <summary>
	/// Defaults are no-op delegates, so the window can invoke them without null checks.
	/// </summary>
	public System.Action eventOpend = ()=>{return;};
	public System.Action<Reply> eventClosed = (Reply rep)=>{return;};
	public enum Reply {
		Close,
		StartRTS,
		ItemDetail,
	}
}
#endregion
