/// <summary>
/// シムの建物の種類 (SvLandmarkData.type). 値はGameDef.LANDMARKTYPE_*.
/// </summary>
public class SimBuildingDef
{
	public const int	Pub						= GameDef.LANDMARKTYPE_PUB;					// 酒場
	public const int	HeroList				= GameDef.LANDMARKTYPE_INN;					// 名簿 (宿屋)
	public const int	Training				= GameDef.LANDMARKTYPE_TRAININGCAMP;		// 修行所
	public const int	SilverResource			= GameDef.LANDMARKTYPE_GOLDSHIP;			// 銀貨の資源船
	public const int	GoldResource			= GameDef.LANDMARKTYPE_FOODSHIP;			// 金貨の資源船
	public const int	StrangeResource			= GameDef.LANDMARKTYPE_MARKET;				// PT
	public const int	StrangePointResource	= GameDef.LANDMARKTYPE_JEWELRY_STORE;		// StPt
	public const int	PointResource			= StrangeResource;
	public const int	PlayerPointResource		= StrangePointResource;
	public const int	Vortex					= GameDef.LANDMARKTYPE_JOBCHANGE_VORTEX;	// 渦
	public const int	Dockyard				= GameDef.LANDMARKTYPE_DOCKYARD;			// 造船所
	public const int	InformationCenter		= GameDef.LANDMARKTYPE_INFORMATION_BOARD;	// 案内所
	public const int	RestHouse				= GameDef.LANDMARKTYPE_REST_HOUSE;			// 待機所
	public const int	Investigator			= GameDef.LANDMARKTYPE_GUILLOTINE;			// ギルティン
	public const int	CharacterRanking		= GameDef.LANDMARKTYPE_RANKING_BOARD;		// 依頼人
	public const int	ExchangeStore			= GameDef.LANDMARKTYPE_CLEARING_HOUSE;		// 交換所
}

/// <summary>
/// 資源の種類 (SvProductAllData.type, UserDataManager.Productsのキー).
/// </summary>
public enum ResourceType
{
	BRONZE				= 1,	// 銀貨 (gold)
	SILVER				= 2,	// 金貨 (food)
	RECYCLE_MATERIAL	= 3,	// PT
	PLAYER_PT			= 4,	// StPt
}
