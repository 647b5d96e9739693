/**
 * ベースデータ： 派生クラス
 */
public abstract class BaseDataBase
{
	/// <summary>
	/// Derived types write their own contents into the given BinaryData.
	/// </summary>
	public abstract void ConvertBaseDataToBinaryData( BinaryData bd );
}
