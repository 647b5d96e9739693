/// <summary>
/// Paths of shared UI prefabs.
/// </summary>
public static class UIPrefabPath
{
	/// <summary>
	/// Full asset paths under Assets/Resources with the .prefab extension, for the common tab list,
	/// log party cell, sortie party preview and arena replay windows.
	/// </summary>
	public const string common_tab_list = "Assets/Resources/Prefabs/Interfaces/Common/common_tab_list.prefab";
	public const string log_party_cell = "Assets/Resources/Prefabs/Interfaces/Common/log_party_cell.prefab";
	public const string sortie_party_preview_window = "Assets/Resources/Prefabs/Interfaces/Common/sortie_party_preview_window.prefab";
	public const string arena_replay_window = "Assets/Resources/Prefabs/Interfaces/Common/arena_replay_window.prefab";
}
