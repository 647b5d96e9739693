/// <summary>
/// 通常のExceptionを継承する保険クラス
/// </summary>
public class GeneralException : System.Exception 
{
	/// <summary>
	/// Both constructors only forward to System.Exception and add no state.
	/// </summary>
	public GeneralException() : base() { }
    public GeneralException(string message) : base(message) { }
}
