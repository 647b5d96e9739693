/// <summary>
/// 文字列の拡張
/// </summary>
public static class StringExtensions
{
	/// 文字列を数値にする. Text that is not a number gives def.
	public static int ToInt( this string str, int def = 0 )
	{
		int value;
		return int.TryParse( str, out value ) ? value : def;
	}
}
