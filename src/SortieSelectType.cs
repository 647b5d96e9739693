/// <summary>
/// Static helpers for deck editing screen types: current_type holds the screen being entered, and
/// the helpers decide whether a type is a defence deck, give its deck number and give its round
/// count.
/// </summary>
public class SortieSelectType
{
	public enum TYPE
	{
		LEGACY								= 0,	// 旧デック編成画面

		REGULATION_PVP_ATTACK				= 8,	// PvP攻撃デック
		REGULATION_PVP_DEFENCE				= 9,	// PvP防衛デック
		REGULATION_GA_ATTACK				= 10,	// GA攻撃デック
		REGULATION_GA_DEFENCE				= 11	// GA防衛デック
	}


	public static TYPE	current_type = TYPE.LEGACY;						// 現在の遷移デック編成画面


	public static bool isDefense(SortieSelectType.TYPE type)
	{
		switch (type)
		{
		case TYPE.REGULATION_PVP_DEFENCE:
		case TYPE.REGULATION_GA_DEFENCE:
			return true;

		default:
			break;
		}
		return false;
	}

	public static int GetDeckType(SortieSelectType.TYPE type)
	{
		// The deck number is the enum value itself, for example REGULATION_GA_ATTACK gives 10.
		return (int)type;
	}

	public static int GetMaxRound(SortieSelectType.TYPE type)
	{
		switch (type)
		{
		case TYPE.REGULATION_GA_ATTACK:
		case TYPE.REGULATION_GA_DEFENCE:
			return BtlDef.GA_ROUND_MAX;

		default:
			break;
		}
		// Every non-GA type, LEGACY included, has one round.
		return 1;
	}
};
