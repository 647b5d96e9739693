/// <summary>
/// Selects a simple info window's mode: default or sortie selection.
/// </summary>
public enum SimpleInfoWindowType
{
	Default,
	SortieSelect,
}
