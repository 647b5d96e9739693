/// <summary>
/// 文字列の拡張
/// </summary>
public static class StringExtensions
{
	/// 文字列を数値にする. Text that is not a number gives 0.
	public static int ToInt( this string str )
	{
		int value;
		int.TryParse( str, out value );
		return value;
	}
}
