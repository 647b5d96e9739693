/*
 * Keeps the player's guild state in static fields filled from the server and routes the player
 * into the guild scene, the join window or back out of the guild. Check requests guild data. A
 * response with a non-zero guild id stores the cached fields, drops cached shop commands, syncs
 * the user's guild info and changes scene. Any other successful response clears the guild data,
 * zeroes the local guild id and opens the join window. RefreshGuildData reloads part of the same
 * data and raises IsRefreshing meanwhile. GuildErrorHandler maps guild and GvG result codes to
 * confirm dialogs whose close callbacks choose the next scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ギルドデータ管理.
/// </summary>
public class Guild
{
	/// <summary>
	/// Guild data from the last successful fetch with a non-zero guild id; a fetch that reports no
	/// guild sets it back to null.
	/// </summary>
	static SvGuildData s_guild_data = null;
	static SvGuildShopItem[] s_guild_shop_items = null;
	/// <summary>
	/// Set to null on each successful Check fetch. Outside this class it is filled only through the
	/// ShopCommandData setter, with the time they were got kept separately in
	/// s_guild_shop_command_gottime.
	/// </summary>
	static SvGuildShopCommand[] s_guild_shop_commands = null;
	static DateTime s_guild_shop_command_gottime;
	static SvGuildCampagin[] s_active_commands = null;
	static SvCampaignData[] s_event_campaign = null;
	static SvRankingRewardInfo s_guild_chain_reward = null;
	static SvGvGTermResult s_gvg_term_result = null;
	static SvGvGSeasonResult s_gvg_season_result = null;
	/// <summary>
	/// GvG phase from the last Check fetch; RefreshGuildData leaves it and both GvG results
	/// untouched.
	/// </summary>
	static int s_gvg_phase;

	/// <summary>
	/// One connector shared by every request this class sends: Check, RefreshGuildData and
	/// BackScene.
	/// </summary>
	private static ConnectBase	m_Connector = new ConnectBase();
	/// <summary>
	/// True from the start of RefreshGuildData until its callback runs.
	/// </summary>
	private static bool			m_is_refresh = false;

	public static SvGuildData GuildData { get{ return s_guild_data; } }
	public static SvGuildShopItem[] ShopItemData { get{ return s_guild_shop_items; } }
	public static SvGuildShopCommand[] ShopCommandData { get{ return s_guild_shop_commands; } set{ s_guild_shop_commands = value; } }
	public static DateTime ShopCommandGotTime { get{ return s_guild_shop_command_gottime; } set{ s_guild_shop_command_gottime = value; } }
	public static SvGuildCampagin[] ActiveCommands { get{ return s_active_commands; } set{ s_active_commands = value; } }
	/// <summary>
	/// Scans the cached member list on every read for the entry whose user_id matches the logged-in
	/// user; null when there is no guild data or no member matches.
	/// </summary>
	public static SvGuildMember MyGuildMemberData
	{
		get
		{
			if(GuildData != null)
			{
				foreach(var guild_member in GuildData.guild_member)
				{
					if(guild_member.user_id == UserDataManager.UserID)
					{
						return guild_member;
					}
				}
			}
			return null;
		}
	}
	public static SvCampaignData[] EventCampaignData{ get{ return s_event_campaign; } }
	public static SvRankingRewardInfo GuildChainRewardData{ get{ return s_guild_chain_reward; } }
	public static SvGvGTermResult GvGTermResultData { get{ return s_gvg_term_result; } set{ s_gvg_term_result = value; } }
	public static SvGvGSeasonResult GvgSeasonResultData { get{ return s_gvg_season_result; } set{ s_gvg_season_result = value; } }
	public static int GvGPhase { get{ return s_gvg_phase; } }

	/// <summary>
	/// Drops the chain reward so it reads as null until a later fetch stores a new one.
	/// </summary>
	public static void ClearGuildChainRewardData()
	{
		s_guild_chain_reward = null;
	}

	/// <summary>
	/// ギルドの状態を取得する.
	/// </summary>
	public static void Check()
	{
		//遷移演出の判定
		if(IsCheck())
		{
			//ギルドアップデート
			m_Connector.Request(GameGuildGetDataRequest.Create(),
			                    (success, response) => {
				// An unsuccessful request changes no state and opens nothing from this callback.
				if(success)
				{
					GameGuildGetDataResponse data = (GameGuildGetDataResponse)response;
					
					//ギルド情報の取得
					if (data.guild_data != null && data.guild_data.guild_id != 0)
					{
						// Reached only with a guild_id other than 0; missing guild_data or an id
						// of 0 takes the else branch as having no guild.
						s_guild_data = data.guild_data;
						s_guild_shop_items = data.guild_shop_items;
						s_event_campaign = data.guild_event;
						s_guild_chain_reward = data.guild_chain_reward;

						s_gvg_term_result = data.gvg_term_result;
						s_gvg_season_result = data.gvg_season_result;
						s_gvg_phase = data.guild_gvg_phase;

						// Earlier shop commands are dropped on every successful fetch, so they
						// have to be set again through ShopCommandData.
						s_guild_shop_commands = null;
						
						//ユーザーデータのギルド情報を更新
						UserDataManager.SetUserGuildData (MyGuildMemberData, s_guild_data.guild_profile.guild_name, s_guild_data.guild_header.last_guild_invite_time);

						//開始
						StartGuild();
					}
					else
					{
						//保持正情報を削除
						s_guild_data = null;
						
						// Zeroes the local guild id before the join window opens; it does nothing
						// when the id is already 0.
						SetInvalidGuildID();

						//ギルドに属していない
						FormationGuild();
					}
				}
			},
			false,
			true);
		}
		else
		{
			if(s_guild_data == null)
			{
				//ギルドに属していない
				FormationGuild();
			}
			else
			{
				//開始
				StartGuild();
			}
		}
	}

	/// <summary>
	/// チェックの有無
	/// </summary>
	/// <returns><c>true</c>, if check was ised, <c>false</c> otherwise.</returns>
	static bool IsCheck()
	{
		return true;
	}

	/// <summary>
	/// ギルドを開始
	/// </summary>
	static void StartGuild()
	{
		//シーン移動
		SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.guild));
	}

	/// <summary>
	/// ギルドの結成
	/// </summary>
	static void FormationGuild()
	{
		//結成ダイアログへ遷移
		GuildJoinWindow.CreateAndOpen ();
	}

	/// <summary>
	/// ギルド関連のエラーハンドラ.
	/// </summary>
	/// <returns></returns>
	/// <param name="response"></param>
	public static bool GuildErrorHandler(ServerWebResponse response)
	{
		// Returns true when the code is one listed here and a dialog has been opened for it; false
		// leaves the code to the caller.
		switch(response.res_code)
		{
		// The permission error clears the local guild id and, once the dialog closes, reloads user
		// data and leaves the guild scenes.
		case ResCode.GUILD_PERMISSION_DENIED:
			// ギルド未参加ではないので、ギルド関連の情報をクリア.
			RemoveGuild(response.exception.Message);
			return true;

		// These codes send the player back to the guild top tab, or through Check when no guild UI
		// exists.
		case ResCode.GVG_EVENT_NOT_FOUND:
		case ResCode.GVG_PERMISSION_DENIED:
		case ResCode.GVG_GUILD_NOT_FOUND:
		case ResCode.GVG_PHASE_PERMISSION_DENIED:
		case ResCode.GUILD_REQUEST_OFF:
		case ResCode.GUILD_ALREADY_JOINED:
		case ResCode.GUILD_ALREADY_LEFT:
		case ResCode.GUILD_DUPLICATE_CREATION:
			// ギルドTOPへ戻る.
			TransitionGuildTop(response.exception.Message);
			return true;

		// ILLEGAL_ARGUMENT is grouped with the chain codes, so it also leads back to the event
		// map.
		case ResCode.GUILD_CHAIN_MULTIPLE_SORTIE:
		case ResCode.GUILD_CHAIN_STATUS_CHANGED:
		case ResCode.GUILD_CHAIN_TIME_OVER:
		case ResCode.GUILD_CHAIN_NOT_FOUND:
		case ResCode.GUILD_CHAIN_ALL_END:
		case ResCode.GUILD_CHAIN_GUILD_NOT_FOUND:
		case ResCode.ILLEGAL_ARGUMENT:
			GuildChainStartError(response.exception.Message);
			return true;

		// GvG sortie errors return the player to the gvg scene.
		case ResCode.GVG_MULTIPLE_SORTIE:
		case ResCode.GVG_STATUS_CHANGED:
		case ResCode.GVG_TIME_OVER:
		case ResCode.GVG_ALL_END:
		case ResCode.GVG_BATTLE_PHASE_END:
			GvGStartError(response.exception.Message);
			return true;
		}
		return false;
	}

	public static void TransitionGuildTop(string context)
	{
		UIDialogData data = new UIDialogData(string.Empty, context,
		                                     DialogBase.Type.Confirm,
		                                     "DIALOG_BUTTON_YES", "DIALOG_BUTTON_YES");
		// The reply is ignored: with a guild UI open, the top tab is selected; otherwise Check
		// reruns the whole entry flow, which may end in the join window.
		Action<WindowResponse.Reply> callback = (obj) => {
			if(GuildUI.Instance != null)
			{
				GuildUI.Instance.TabList.SelectButtonType(GuildUI.GuildContentType.Top);
			}
			else
			{
				Guild.Check();
			}
		};
		DialogMessage.Open(data, null, callback);
	}

	private static void RemoveGuild(string context)
	{
		// ギルドに所属していないので、ギルド情報をクリア.
		SetInvalidGuildID();

		// The local guild id is already 0 before the dialog appears, whatever the player then does
		// with it.
		UIDialogData data = new UIDialogData(string.Empty, context,
		                                     DialogBase.Type.Confirm,
		                                     "DIALOG_BUTTON_YES", "DIALOG_BUTTON_YES");
		Action<WindowResponse.Reply> onClosed = delegate (WindowResponse.Reply reply) {
			BackScene(true);
		};

		DialogMessage.Open(data, null, onClosed);
	}

	/// <summary>
	/// ギルド前のシーンへ戻る
	/// </summary>
	public static void BackScene(bool update_user_data)
	{
		// Fetches user data first and changes scene only on success; a failed request leaves the
		// player on the current scene.
		m_Connector.Request(GameGetUserDataRequest.Create(),
                            (success, response) => {
			if(success)
			{
				UserDataManager.SetUserData (response.user_data);
				_BackScene();
			}
		});
	}
	private static void _BackScene()
	{
		// Leaving from the gvg scene goes to sim instead of popping the scene stack.
		if(SceneManager.PrevScene.name == Scene.gvg.ToString())
		{
			SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.sim));
		}
		else
		{
			SceneManager.BackScene(true, false);
		}
	}

	/// <summary>
	/// ギルド連鎖用のイベント失敗ダイアログ.
	/// </summary>
	/// <param name="context">Context.</param>
	private static void GuildChainStartError(string context)
	{
		UIDialogData data = new UIDialogData(string.Empty, context,
		                                     DialogBase.Type.Confirm,
		                                     "DIALOG_BUTTON_YES", "DIALOG_BUTTON_YES");
		// On the event map itself only the sortie window closes; elsewhere the event map is loaded
		// from its change parameters, with the third argument forced to true.
		Action<WindowResponse.Reply> callback = delegate(WindowResponse.Reply reply) {
			//戻るボタンアクションと同じ.

			if( SceneManager.CurrentScene.name == Scene.event_map.ToString() )
			{
				SortieSelectWindow.CloseWindow();
			}
			else
			{
				ChangeSceneParam p = SceneUtil.GetSceneChangeParam(Scene.event_map);
				SceneManager.ChangeScene(p.scene, p.type, true, p.stack, p.use_loading, p.fadein, p.fadeout, p.args);
			}
		};
		
		DialogMessage.Open (data, null, callback);
	}

	/// <summary>
	/// GvGスタート時のエラーダイアログ.
	/// </summary>
	/// <param name="context">Context.</param>
	private static void GvGStartError(string context)
	{
		UIDialogData data = new UIDialogData(string.Empty, context,
		                                     DialogBase.Type.Confirm,
		                                     "DIALOG_BUTTON_YES", "DIALOG_BUTTON_YES");
		Action<WindowResponse.Reply> callback = delegate(WindowResponse.Reply reply) {
			//戻るボタンアクションと同じ.
			if(SceneManager.CurrentScene.name != Scene.gvg.ToString())
			{
				SceneManager.ChangeScene(Scene.gvg.ToString(), SceneManager.Type.Object);
			}
		};
		
		DialogMessage.Open (data, null, callback);
	}

	public static bool IsRefreshing {
		get {
			return m_is_refresh;
		}
	}

	public static void RefreshGuildData()
	{
		// Set before the request so IsRefreshing reports true until the callback runs.
		m_is_refresh				= true;

		// ギルドデータのリロード.
		m_Connector.Request(
			GameGuildGetDataRequest.Create(),
			(bool success, ServerWebResponse response) => {
				if (success)
				{
					// Unlike Check, only guild data, shop items, event campaigns and the chain
					// reward are replaced. Shop commands, GvG results, the phase and the user's
					// guild data stay as they were, and a response without a guild changes
					// nothing.
					GameGuildGetDataResponse data = response as GameGuildGetDataResponse;

					if (data.guild_data != null && data.guild_data.guild_id != 0)
					{
						s_guild_data				= data.guild_data;
						s_guild_shop_items			= data.guild_shop_items;
						s_event_campaign			= data.guild_event;
						s_guild_chain_reward		= data.guild_chain_reward;
					}
				}

				// Cleared whether or not the request succeeded.
				m_is_refresh		= false;
			}, 
			false,
			true,
			GuildErrorHandler
		);
	}

	public static void SetInvalidGuildID()
	{
		// 有効なギルドIDを持っている場合のみ処理する.
		if(UserDataManager.GuildID != 0)
		{
			// ローカルのギルドIDを無効にする.
			SvGuildMember data = UserDataManager.UserGuildData;
			// UserGuildData is given a guild_id of 0 and stored back with an empty guild name,
			// keeping the last invite time.
			data.guild_id = 0;
			UserDataManager.SetUserGuildData (data, string.Empty, UserDataManager.LastGuildInviteTime);
		}
	}

	/// <summary>
	/// Get the asset path.
	/// </summary>
	/// <returns>The asset path.</returns>
	public static List<string> GetAssetPath()
	{
		// A new list is built on each call, so callers can change it without touching
		// GvGTermResultProduct.SDPathList.
		List<string> lists = new List<string>();
		foreach(var sdPath in GvGTermResultProduct.SDPathList)
		{
			lists.Add(sdPath);
		}
		return lists;
	}
}
