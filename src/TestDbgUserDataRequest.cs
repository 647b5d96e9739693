/// <summary>
/// テスト用のユーザーデータ書き換え: 列を enum で選んで DbgDbgUserData ("update") を作る.
/// </summary>
public static class TestDbgUserDataRequest
{
	/// <summary>
	/// 書き換える列 (名前がそのままサーバーの列名)
	/// </summary>
	public enum col_type
	{
		food,
		foodMax,
		gold,
		goldMax,
		decorationPoint,
		stamina,
		staminaMax,
		pvpCost,
		pvpCostMax,
		heroMax,
		crewMax,
		level,
	}

	public static DbgDbgUserDataRequest TestCreate(col_type col, int val)
	{
		return DbgDbgUserDataRequest.Create(col.ToString(), val, 0, "update");
	}
}
