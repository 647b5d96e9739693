/*
 * Starts a gacha draw for a pack and routes the response to a direction player. DoGacha sends the
 * request through an item, CP or plain connection, chosen by the pack's primary state point_type.
 * OnServerResponse syncs the item count, plays the free or premium direction by direction_type and
 * raises eventGachaConnection. OnDirectionEnd raises eventGachaDirection with the kept response
 * and pack, then clears both. IsExecuting blocks a new draw while a request or either direction is
 * running.
 */
using System;
using System.Diagnostics;

using LinqWrapper;

public class GachaExecutor {
	public Action< SvGachaPack[] >				eventGachaConnection;
	public Action< GameGachaExecResponse, SvGachaPack >	eventGachaDirection;

	private GachaDirectionPlayer_Premium	dir_p;
	private GachaDirectionPlayer_Free		dir_f;

	private SvGachaPack		crntPack;
	private SvGachaState	crntState;
	private bool			is_connecting;

	public bool				is_debug		= false;

	private GameGachaExecResponse	res;

	public GachaExecutor( GachaDirectionPlayer_Premium dir_p, GachaDirectionPlayer_Free dir_f )
	{
		this.dir_p		= dir_p;
		this.dir_f		= dir_f;
	}

	public bool	IsExecuting
	{
		get{ return is_connecting || IsDirPlaying; }
	}

	public bool	IsDirPlaying
	{
		get
		{
			bool is_playing	= false;
			// A null player counts as not playing.
			if( null != dir_p )is_playing |= dir_p.IsPlaying;
			if( null != dir_f )is_playing |= dir_f.IsPlaying;
			return	is_playing;
		}
	}

	public void	DoGacha( SvGachaPack pack, int count )
	{
		if(IsExecuting)return;

		crntPack	= pack;

		// Debug mode stores the pack and returns before locking the back key or connecting.
		if(is_debug)
		{
			return;
		}

		StaticManager.LockBackKey();

		int discounted	= pack.state_1.discounted_point;

		is_connecting		= true;
		crntState			= GachaUtil.GetPrimaryState_BetweenG1G2( pack );
		var ws	= GameGachaExecRequest.Create(pack.id, count);
		// point_type 5 spends items, 3 spends CP through the consume manager at the discounted
		// point cost, and any other value uses a plain request.
		if( 5 == crntState.point_type )
		{	//消費「アイテム」
			new ConnectBase().Request(ws, OnServerResponse, true, true);
		}
		else if( 3 == crntState.point_type )
		{	//消費「クリアーポイント」
			
			ResourceConsumeOption.s_userdata_pool	= true;
			ResourceConsumeOption.s_ask_use_cp		= false;
			ResourceConsumeManager.Consume(ConsumeType.CP, discounted, null, true, ws, OnServerResponse);
		}
		else
		{
			new ConnectBase().Request(ws, OnServerResponse, false, true);
		}
	}
	private void OnServerResponse(bool success, ServerWebResponse responce)
	{
		// Unlocked on success and failure alike, pairing with the lock in DoGacha.
		StaticManager.UnlockBackKey();

		res		= (GameGachaExecResponse)responce;
		
		if(success)
		{
			if (5 == crntState.point_type)
			{
				// The local item count is overwritten with the remaining number the server
				// reports.
				var data		= UserDataManager.GetItemData(crntState.item_category, crntState.item_id);
				data.num		= res.used_item.num;
			}
			
			// direction_type 0 or 2 uses the free player and 1 the premium player; any other value
			// logs a warning and pauses the editor.
			if( 0 == crntPack.direction_type || 2 == crntPack.direction_type )
			{
				dir_f.Play(res, (GachaDirectionDef)crntPack.direction_type);
				dir_f.SetEndEvent(OnDirectionEnd);
			}
			else if(1 == crntPack.direction_type)
			{
				dir_p.Play(res, (GachaDirectionDef)crntPack.direction_type);
				dir_p.SetEndEvent(OnDirectionEnd);
			}
			else
			{
				UnityEngine.Debug.LogWarning(string.Format("無効なガチャ演出が設定されています. direction_type:{0}", crntPack.direction_type));
				UnityEngine.Debug.Break();
			}
			
			ChatUtil.SubmitTimeLine_HeroRare(res.heroes);
			
			if(null != eventGachaConnection)eventGachaConnection(res.packs);
		}
		// Also cleared after a failure, so a new draw can start.
		is_connecting		= false;
	}
	
	/// <summary>
	/// Calls to this compile only in editor builds. It builds a response from owned items or heroes
	/// in hash-code order instead of contacting the server.
	/// </summary>
	[Conditional("UNITY_EDITOR")]
	private void DebugPlay(SvGachaPack pack, int count)
	{
		if(2 == pack.gacha_type)
		{
			var items	= new System.Collections.Generic.List<SvItemData>();
			foreach(var itemlist in
				UserDataManager.Items.Values.Select(i=>i.Values).Select(i=>i.ToArray()))
			{
				items.AddRange(itemlist);
			}
			
			var orderd	= items.OrderBy(i=>i.GetHashCode()).Take(count).ToArray();
			
			var res		= new GameGachaExecResponse();
			res.items	= orderd;
			
			dir_f.Play(res, (GachaDirectionDef)pack.direction_type);
		}
		else
		{
			// Packs that are not matome draw pack.num heroes, overriding count.
			if( !GachaUtil.IsMatomeGacha(pack) )count	= pack.num;
			var orderd	= UserDataManager.Heroes.Values.OrderBy(i=>i.GetHashCode()).Take(count).ToArray();
			var res		= new GameGachaExecResponse();
			res.heroes	= orderd;
			
			dir_p.Play(res, (GachaDirectionDef)pack.direction_type);
		}
	}

	public void SetConnectionEndEvent(Action< SvGachaPack[] > callbacks)
	{
		eventGachaConnection	= callbacks;
	}
	public void SetDirectionEndEvent(Action< GameGachaExecResponse, SvGachaPack > callback)
	{
		eventGachaDirection	= callback;
	}
	
	
	private void OnDirectionEnd()
	{
		// The kept response and pack are cleared only after the callback has used them.
		if(null != eventGachaDirection)eventGachaDirection(res, crntPack);
		
		res			= null;
		crntPack	= null;
	}
}
