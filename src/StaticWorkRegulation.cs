/// <summary>
/// Carries a regulation-battle flag and id between scenes. GameWork resets it with Init and hands
/// out copies through DrawWork. SetThisIsRegulation marks it and rewrites GameWork's shared start
/// data into a PVP battle with no time limit and no victory conditions, with the player attacking.
/// GameWork.s_btl_start_data must be set first, because Clear leaves it null.
/// </summary>
public class StaticWorkRegulation : ISceneDeliverWork
{
	
	public
	StaticWorkRegulation()
	{
	}

	public bool IsRegulationBattle{
		get{ return is_regulated; }
	}

	public int RegulationId{
		get{ return m_regulation_id;}
	}
	
	private	bool	is_regulated;
	private int     m_regulation_id;

	public void CopyFrom(ISceneDeliverWork instance)
	{
		StaticWorkRegulation src = (StaticWorkRegulation)instance;
		is_regulated = src.is_regulated;
		m_regulation_id = src.m_regulation_id;
	}
	
	public void Init()
	{
		is_regulated = false;
		m_regulation_id = 0;
	}

	public void SetThisIsRegulation(int regulation_id)
	{
		is_regulated = true;
		m_regulation_id = regulation_id;

		GameWork.s_map_start_data.ResetBattleType();
		GameWork.s_map_start_data.m_is_pvp_battle = true;
		GameWork.s_btl_start_data.battle_id = BATTLE_ID.PVP;
		GameWork.s_btl_start_data.time_limit = 0;
		GameWork.s_btl_start_data.victory_conditions = null;
		GameWork.s_btl_start_data.is_player_atk = true;
	}

}
