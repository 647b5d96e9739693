/// <summary>
/// シムの船の配置先 (SvShipAllData.placement_id).
/// </summary>
public class SimSupport
{
	public const int	PLACEMENT_HARBOR_ID		= 0;	// 未配置 (港)
	public const int	PLACEMENT_CITY_ID		= 1;	// 艦隊
}
