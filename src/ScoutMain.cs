/**
	酒場(スカウト)画面
	s_shoptype is set by the caller before the scene change.
*/
public class ScoutMain : SceneObject
{
	public enum ShopType
	{
		Scout,
		DecoPointShop,
	}

	/// <summary>
	/// This is static, so the value survives the scene change; it is not reset here after use.
	/// </summary>
	public static ShopType s_shoptype = ShopType.Scout;
}
