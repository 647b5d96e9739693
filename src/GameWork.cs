/*
 * Holds static data handed between scenes: battle start and result data, map start data, the
 * battle-end response, and two ISceneDeliverWork objects looked up by type. The singleton's wake
 * step builds type_map and calls Clear, which resets all of them. DrawWork returns a copy of a
 * work and reinitialises the stored one, so its values are read once.
 */
using System;
using System.Collections.Generic;

public class GameWork : SingletonBase<GameWork>
{
	public	static	BtlStartData		s_btl_start_data	= null;
	public	static	BtlResultData		s_btl_result_data	= null;
	public 	static	MapStartData		s_map_start_data	= null;
	
	private	static	ServerWebResponse	s_btl_end_response	= null;
	public	static	ServerWebResponse	BattleEndResponse
	{
		get;
		set;
	}

	// G級用ワーク
	private	static StaticWorkGlory		s_glory_work 	= new StaticWorkGlory();
	private static StaticWorkRegulation s_regulation_work 	= new StaticWorkRegulation();

	/// <summary>
	/// Null until the singleton wakes, so GetWork and DrawWork throw before then.
	/// </summary>
	private	static	Dictionary< Type, ISceneDeliverWork >	type_map	= null;

	protected override void OnSingletonAwake()
	{
		type_map = new Dictionary< Type, ISceneDeliverWork>
		{
			{ typeof(StaticWorkGlory), (ISceneDeliverWork)s_glory_work }
			, {typeof(StaticWorkRegulation), (ISceneDeliverWork)s_regulation_work }
		};

		Clear();
	}
	
	public	void	Clear(){
		s_btl_start_data	= null;
		s_map_start_data 	= new MapStartData();
		s_btl_result_data	= new BtlResultData();
		s_btl_end_response	= null;

		// G級ワークの再設定
		s_glory_work.Init();
		s_regulation_work.Init();

		// 終了したクエスト情報のクリア
		QuestUtil.ClearLastQuest();
		
	}

	public	static	T	DrawWork<T>() where T : ISceneDeliverWork
	{
		T work 		= GetWork<T>();
		T new_work	= Activator.CreateInstance<T>();
		new_work.CopyFrom(work);
		work.Init();
		return new_work;
	}

	public	static	T	GetWork<T>() where T : ISceneDeliverWork
	{
		// A type missing from the map throws KeyNotFoundException.
		ISceneDeliverWork work = type_map[ typeof(T) ];
		return (T)work;
	}
}
