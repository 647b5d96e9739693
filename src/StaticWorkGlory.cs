/**
 * G級攻略向け(背水の陣)に使用するデータの管理
 */
public class StaticWorkGlory : ISceneDeliverWork
{
	public
	StaticWorkGlory()
	{
		Init();
	}

	public bool	IsGloryBattleGlory
	{
		get{ return is_glory_battle_glory; }
	}

	public bool	IsFirstClear
	{
		get{ return is_first_clear; }
	}

	public int	BossQuestId
	{
		get{ return boss_quest_id; }
	}

	/// <summary>
	/// is_glory_battle_glory is set only by SetQuest. While it is false, SetSuccess does nothing.
	/// </summary>
	private	bool	is_glory_battle_glory;
	private int 	boss_quest_id;
	private bool	is_first_clear;
	private	bool	is_cleared;

	public void CopyFrom(ISceneDeliverWork instance)
	{
		// Throws InvalidCastException if given another work type.
		StaticWorkGlory src = (StaticWorkGlory)instance;
		is_glory_battle_glory = src.is_glory_battle_glory;
		boss_quest_id		= src.boss_quest_id;
		is_first_clear		= src.is_first_clear;
		is_cleared			= src.is_cleared;
	}

	public void Init()
	{
		is_first_clear		= false;
		is_cleared		= false;
		boss_quest_id 			= 0;
		is_glory_battle_glory 	= false;
	}

	public void SetSuccess(int is_success)
	{
		if(!is_glory_battle_glory) return;

		// First clear is recorded only for a successful battle (1) on a quest the server reported
		// as not yet cleared.
		if(is_success==1 && !is_cleared){
			is_first_clear = true;
		}
	}

	public void SetQuest(SvQuestData base_data, SvQuestAllData user_data)
	{
		is_glory_battle_glory = true;
		is_cleared = user_data.is_cleared == 1;
		// A non-boss quest leaves boss_quest_id unchanged, which is 0 after Init.
		if(base_data.is_boss == 1){
			boss_quest_id = base_data.id;
		}
	}

}
