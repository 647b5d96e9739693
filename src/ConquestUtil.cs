/// <summary>
/// Returns true only while battle start data exists and its battle id marks a conquest battle.
/// </summary>
public class ConquestUtil
{
	public static bool IsConquestBattle()
	{
		return GameWork.s_btl_start_data != null && GameWork.s_btl_start_data.battle_id == BATTLE_ID.CONQUEST;
	}
}
