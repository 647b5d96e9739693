/// <summary>
/// フレンド用の便利関数.
/// </summary>
public class FriendUtil
{
	/// <summary>
	/// フレンド申請用ユーティリティの生成
	/// </summary>
	public static RequestFriend CreateRequestFriend( ConnectBase connector, System.Action<bool, ServerWebResponse> callback = null )
	{
		// The helper keeps the connector and callback, so the same instance can send requests
		// through them.
		return new RequestFriend( connector, callback );
	}
	/// <summary>
	/// フレンド申請ユーティリティクラス
	/// </summary>
	public class RequestFriend
	{
		ConnectBase					m_Connector;
		System.Action<bool, ServerWebResponse>	m_Callback;
		public bool					isDone { get; private set; }
		public bool					isSuccess { get; private set; }

		public RequestFriend( ConnectBase connector, System.Action<bool, ServerWebResponse> callback )
		{
			m_Connector		= connector;
			// Without a callback, CallbackRequest records the outcome, so isDone and isSuccess are
			// only updated when no callback was given.
			m_Callback		= ( callback != null )? callback : CallbackRequest;
			isDone			= false;
			isSuccess		= false;
		}

		/// <summary>
		/// フレンド申請を行う
		/// </summary>
		public void SendRequest( int user_id, int req_place )
		{
			SendRequest( user_id, req_place, null, null );
		}
		/// <summary>
		/// フレンド申請を行う
		/// </summary>
		public void SendRequest( int user_id, int req_place, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal )
		{
			// The response goes to m_Callback, which is either the caller's callback or
			// CallbackRequest.
			m_Connector.Request(
				GameRequestFriendRequest.Create( user_id, req_place ),
				m_Callback,
				true,
				true,
				errmsgHandler,
				errmsgHandlerFatal
			);
		}

		/// <summary>
		/// This sets isSuccess before isDone, so a poller that sees isDone also reads the final
		/// result.
		/// </summary>
		void CallbackRequest( bool success, ServerWebResponse response )
		{
			isSuccess		= success;
			isDone			= true;
		}
	}

	/// <summary>
	/// フレンド当て込み通信の実行
	/// </summary>
	public static void VisitFriend( int friend_user_id, string friend_name, int friend_level, ConnectBase connector = null )
	{
		// A new ConnectBase is created when the caller supplies none.
		if( connector == null )
		{ connector = new ConnectBase(); }

		connector.Request(
			GameGetUserDataOthersRequest.Create( friend_user_id ),
			(bool success, ServerWebResponse response) =>
			{
				if( success )
				{
					GameGetUserDataOthersResponse others = response as GameGetUserDataOthersResponse;
					// The stored user data gets a fresh SvUserParam holding only the caller's name
					// and level, set before SetUserData stores it.
					others.user_data.param = new SvUserParam();
					others.user_data.param.name = friend_name;
					others.user_data.param.level = friend_level;
					UserDataManager.SetUserData( others.user_data, true );
					TimeManager.ServerTime = others.server_time;//サーバータイム引継ぎを記録
					// The guild fields keep the values from the last successful visit until the
					// next one.
					VisitFriendGuildID = others.guild_id;
					VisitFriendGuildName = others.guild_name;

					// The scene changes through SimMain when it exists, with the player parameter
					// UI hidden. Otherwise it goes through SceneManager directly.
					if( SimMain.GetSimMain() != null )
					{
						UIPlayerParameter.SetActive( false );
						SimMain.ChangeSceneFromSim( "sim_friend", SceneManager.Type.Object, false );
					}
					else
					{
						SceneManager.ChangeScene( "sim_friend", SceneManager.Type.Object, false );
					}
				}
			},
			false,
			true,
			null,
			null
		);
	}

	/// <summary>
	/// フレンド当て込み通信の実行
	/// </summary>
	public static void VisitFriend( SvFriendProfileData friend_data, ConnectBase connector = null )
	{
		VisitFriend( friend_data.user_id, friend_data.name, friend_data.level, connector );
	}

	/// <summary>
	/// フレンドのシェア船で冒険を遊べるかどうか
	/// </summary>
	public static bool CanPlayShareQuest( SvFriendProfileData friend_data )
	{
		// Both conditions must hold: a share position id above 0, and a limit time still in the
		// future.
		return ( friend_data.share_quest_position_id > 0 )
			&& ( TimeUtil.GetDateTime( friend_data.share_quest_limit_time, true ) > TimeUtil.Now );
	}

	/// <summary>
	/// フレンドのシェア船のあるギルド名
	/// </summary>
	public static int VisitFriendGuildID { get; private set; }
	public static string VisitFriendGuildName { get; private set; }

	/// <summary>
	/// フレンド申請完了ダイアログを開く
	/// </summary>
	public static	DialogBase OpenRequestedCompleteDialog( string friend_name, System.Action opened = null, System.Action<WindowResponse.Reply> closed = null )
	{
		UIDialogData dialog_data = new UIDialogData(
			Localization.Get( "FRIEND_REQUESTED_DIALOG_TITLE" ),
			string.Format( Localization.Get( "FRIEND_REQUESTED_DIALOG_CONTEXT" ), friend_name ),
			DialogBase.Type.Confirm,
			Localization.Get( "FRIEND_RELEASE_DIALOG_OK_BTN" ),
			null
		);
		return DialogMessage.Open( dialog_data, opened, closed );
	}
}
