/**
 * @file SimCommunication.cs
 * @brief シム通信
 * @date 2014/09/02
 * @version 1.0
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// シム通信クラス
/// </summary>
public class SimCommunication : SingletonBase<SimCommunication>
{
	/// <summary>
	/// Every server request in this class goes through this connector. OnSingletonDestroy aborts it
	/// if a request is still in flight and then drops it.
	/// </summary>
	private ConnectBase m_Connector = new ConnectBase();
	/// <summary>
	/// Update calls m_Proc.Execute once per frame. Request methods and successful callbacks clear
	/// its Func, and OnSingletonAwake clears FuncExec before any request is made.
	/// </summary>
	private Procedure m_Proc = new Procedure();
	
	/// <summary>
	/// Each request method sets this to false, and its callback sets it to true only when the
	/// request succeeds; the ship move callback sets it either way. After other failed requests it
	/// stays false, so a coroutine polling isDone keeps waiting.
	/// </summary>
	private bool m_Done = false;
	
	
	
	
	// 船一覧
	public List<ShipAllDataList> ships;
	
	
	
	// リソース収集リスト
	private List<long> m_resource_product_ids = new List<long>();
	/// <summary>
	/// Parallel to m_resource_product_ids: entry i here is the amount for product id i.
	/// CollectResource appends to both lists together, and CollectResources clears both together
	/// after sending them.
	/// </summary>
	private List<int> m_resource_values = new List<int>();
	
	
// サーバ結果処理----------------------
		public class ShipAllDataList
		{
			/// <summary>
			/// Set by AddUserShip, either from the given ship id or from the server record's key.
			/// </summary>
			public long key;
			public SvShipAllData   ship_all_data;			// 船  
			/// <summary>
			/// Holds copies made by AddUserShipObj, so editing them leaves the server response
			/// objects untouched.
			/// </summary>
			public List<SvShipObjectOne> objdata;			// 船オブジェクトリスト
		}
//-------------------------------------


	#region プロパティ
	/** 
	 * @fn		isDone
	 * @brief	処理が完了しているかを取得する
	 * @return	処理の完了状態を返す
	 */
	public bool isDone
	{
		get { return m_Done; }
	}
	
	
	
	
	
	public int ShipCount
	{
		// ships has no initializer and is only created in OnSingletonAwake, so this getter needs
		// the singleton to have woken first.
		get { return ships.Count; }
	}

	/// <summary>
	/// Public, so a direct write skips the range check that SetShipIndex does. GetShipObjects reads
	/// ships at this index.
	/// </summary>
	public int  m_ship_index; 

	public List<SvShipObjectOne>  GetShipObjects()
	{
		// Returns the entry's own list, not a copy, so changes a caller makes show up in ships.
		// Needs ships to hold an entry at m_ship_index, which is only true after
		// CallbackGetUserShip has filled the list.
		return ships[m_ship_index].objdata;
	}

	
	
	#endregion
	


	


	#region MonoBehaviourイベント
	/** 
	 * @fn		Start
	 * @brief	初回のみ呼び出される
	 */
	void Start()
	{

	}

	
	/** 
	 * @fn		Update
	 * @brief	毎フレーム呼び出される
	 */
	void Update()
	{
		m_Proc.Execute();
	}
	#endregion




	#region callbackイベント
	
		private static System.Action<bool, ServerWebResponse> drc;
	
		private static System.Action<bool, ServerWebResponse> drd;
		
		private static System.Action<bool, ServerWebResponse> dre;
		
		private static System.Action<bool, ServerWebResponse> drf;
		
		
	
	#endregion








	/** 
	 * @fn		OnSingletonAwake
	 * @brief	シングルトンの初期化を行う
	 */
	protected override void OnSingletonAwake()
	{
		// Creating the list here lets CallbackGetUserShip clear and refill it, and lets ShipCount
		// read it, without null checks.
		ships = new List<SimCommunication.ShipAllDataList>();
	
			m_Proc.FuncExec =null;
	}

	/** 
	 * @fn		OnSingletonDestroy
	 * @brief	通信切断
	 */
	protected override void OnSingletonDestroy()
	{
		
		m_Proc     = null;
		// The in-flight request is aborted before the connector reference is dropped, so its
		// callback cannot run against a half torn-down singleton.
		if (null != m_Connector && m_Connector.IsConnecting)
		{
			m_Connector.Abort();
		}
		m_Connector = null;
	}
	








	/** 
	 * @fn		GetUserShip
	 * @brief	ゲームのユーザー船情報を取得する
	 */
	public void GetUserShip(string user_id = "", long user_ship_id = 0)
	{
		// With no server URL this returns before m_Done is reset, so a caller polling isDone sees
		// whatever value the last request left.
		if (NetworkContext.commonURL == string.Empty) { return; }
		
		// isDone now reads false until CallbackGetUserShip succeeds. On failure it stays false.
		m_Done = false;
		
		// Here the two positional flags are false and true. The named calls elsewhere use the same
		// order as userdata_pool, indicator.
		m_Connector.Request(GameGetUserShipRequest.Create( user_id, user_ship_id ),
			                        new System.Action<bool, ServerWebResponse>(CallbackGetUserShip), 
										false, 
										true);
			
		
		m_Proc.Func =  null;
	}
	/// <summary>
	/// Sends only the ship id with an empty user id. CallBackGetUserShipOne merges the result into
	/// UserDataManager.Ships, not into ships.
	/// </summary>
	public void GetUserShipOne(long user_ship_id)
	{
		if (NetworkContext.commonURL == string.Empty) { return; }
		
		m_Done = false;

		m_Connector.Request( GameGetUserShipRequest.Create( string.Empty, user_ship_id),
			                          new System.Action<bool, ServerWebResponse>(CallBackGetUserShipOne));

		m_Proc.Func = null;
	}

	/** 
	 * @fn		SetShipIndex
	 * @brief	参照する船のインデックスを設定する
	 */
	public void	SetShipIndex( int index)
	{
		// Falls back to 0 unless index is below ships.Count. With three ships, index 5 gives 0 and
		// index 2 gives 2.
		m_ship_index = 0;
		if( ships != null && index < ships.Count)
			m_ship_index = index;
	}


	/** 
	 * @fn		UpgradeUserShip
	 * @brief	ユーザーの船をアップグレードする
	 */
	public void UpgradeUserShip(long user_ship_id, int pos_x, int pos_y, int placement_id, int ship_level)
	{
		if (NetworkContext.commonURL == string.Empty) { return; }
		
		m_Done = false;

		// On success CallBackUpgradeUserShip writes the returned ship into UserDataManager and
		// then starts MoveAllUserShip.
		m_Connector.Request( GameUpgradeUserShipRequest.Create(user_ship_id ,  pos_x ,  pos_y,  placement_id,  ship_level),
							                dlgt: CallBackUpgradeUserShip, 
											userdata_pool: false, 
											indicator: true);
											

		
		m_Proc.Func = null;
	}
	
			
	/** 
	 * @fn		CancelUserShip
	 * @brief	ユーザーの船建築をキャンセルする
	 */
	public void CancelUserShip(long user_ship_id)
	{
		if (NetworkContext.commonURL == string.Empty) { return; }
		
		m_Done = false;

		// On success CallbackCancelUserShip starts MoveAllUserShip, just as the upgrade callback
		// does.
		m_Connector.Request( GameCancelUserShipRequest.Create( user_ship_id , 0,0 ),dlgt:  CallbackCancelUserShip);
		
		m_Proc.Func = null;
	}




	/** 
	 * @fn		MoveAllUserShip
	 * @brief	ユーザーの船が作られているならば全ての船を移動させる
	 */
	public IEnumerator MoveAllUserShip()
	{
		// Only entries 0 to 3 of this list are read below, so a non-null list must hold at least
		// four entries.
		var ship_id_list = SimMain.GetSimMain().GetFleetSetManager.GetMovedShipList();
		
		if (ship_id_list != null)
		{

			
			// The URL check runs only after a move list was found. With no URL the coroutine ends
			// without touching m_Done.
			if (NetworkContext.commonURL == string.Empty) { yield break; }
			
			m_Done = false;
			
			// The four list entries go to the request in order as its four arguments.
			m_Connector.Request( GameMoveUserShipRequest.Create( 
																ship_id_list[0],
																ship_id_list[1],
																ship_id_list[2],
																ship_id_list[3]),dlgt:  CallbackMoveUserShip);
														
			// This loop ends when CallbackMoveUserShip answers, whether the move succeeded or
			// failed.
			while (isDone == false)
			{
				yield return null;
			}
		}
		yield break;
	}



	/** 
	 * @fn		CollectResources
	 * @brief	リソースをまとめて取得(定期処理用)
	 */
	public void CollectResources()
	{
		// Sends every queued pair in one request. Ids and values are each joined by
		// GetUnderScoreString and sent with the resource ship campaign id. The lambda sets m_Done
		// only on success and leaves m_Proc alone. This method does no URL check and does not
		// reset m_Done; CollectResourcesNow does that.
		if (m_resource_product_ids.Count > 0)
		{
			m_Connector.Request(GameCollectResourcesRequest.Create( m_Connector.GetUnderScoreString<long>(m_resource_product_ids.ToArray()),
													m_Connector.GetUnderScoreString<int>(m_resource_values.ToArray()),
													CampaignUtil.GetCampaignID(CampaignTypeDef.SIM_RESOURCE_SHIP_RATE)),
									                dlgt: (bool success, ServerWebResponse response) =>
									                                        {if(success){m_Done   =  true;}}
						              );
												                            
			
			
			
			// Both lists are cleared as soon as the request is issued, not in its callback. Pairs
			// queued while it is in flight go into the next batch.
			m_resource_product_ids.Clear();
			m_resource_values.Clear();
		}
		else
		{
			// Nothing is queued, so the call counts as done at once and a waiting
			// CollectResourcesNow ends on its next frame.
			m_Done   =  true;
		}
	}
	/** 
	 * @fn		CollectResource
	 * @brief	リソースを取得(即時取得用)
	 */
	public void CollectResource(long user_product_id, int value)
	{
		// Queues one pair and flushes at once. Every flush empties both lists, so the request
		// normally carries only this pair.
		m_resource_product_ids.Add(user_product_id);
		m_resource_values.Add(value);
		CollectResources();
	}
	/** 
	 * @fn		CollectResourcesNow
	 * @brief	リソースを完了するまで待つ
	 */
	public IEnumerator CollectResourcesNow()
	{
		// Reset before flushing so the loop below waits for this batch. A failed batch leaves
		// m_Done false and the loop keeps waiting.
		m_Done = false;
		CollectResources();
		

		while (isDone == false)
		{
			yield return null;
		}
	}








	/** 
	 * @fn		PutUserCrew
	 * @brief	ユーザーの船員を配置する
	 */
	public void PutUserCrew(long user_hero_id, long[] user_crew_ids)
	{
		if (NetworkContext.commonURL == string.Empty) { return; }
		
		// Unlike the ship requests, this does not reset m_Done first. CallBackPutUserCrew still
		// sets it to true on success.
		m_Connector.Request( GamePutUserCrewsRequest.Create(user_hero_id, user_crew_ids) , dlgt: CallBackPutUserCrew);
	}
	
	
	/** 
	 * @fn		UpgradeUserCrew
	 * @brief	ユーザーの船員をアップグレードする
	 */
	public void UpgradeUserCrew(long user_crew_id)
	{
		if (NetworkContext.commonURL == string.Empty) { return; }
		
		// The crew level-up discount campaign id is sent with the request; the trailing 0 is
		// passed as given.
		int campaign_id = CampaignUtil.GetCampaignID(CampaignTypeDef.CREW_LEVELUP_DISCOUNT_RATE);
		
		m_Connector.Request( GameUpgradeUserCrewRequest.Create( user_crew_id, campaign_id, 0),dlgt: CallBackUpgradeUserCrew);
	}
	
	
	/** 
	 * @fn		FireUserCrew
	 * @brief	ユーザーの船員を解雇する
	 */
	public void FireUserCrew(long[] user_crew_id)
	{
		if (NetworkContext.commonURL == string.Empty) { return; }
		
		m_Connector.Request( GameFireUserCrewsRequest.Create(user_crew_id) , dlgt:  CallBackFireUserCrew);
	}


	/** 
	 * @fn		OpenDramaEncount
	 * @brief	ドラマエンカウントを開探する
	 */
	public void OpenDramaEncount(int hero_id)
	{
		// No URL check, and the callback ignores both the outcome and the response.
		m_Connector.Request(GameOpenDramaEncountRequest.Create(hero_id),( bool success, ServerWebResponse resp)=>{});
	}



	/** 
	 * @fn		OpenAwakeningQuest
	 * @brief	覚醒クエストを開探する
	 */
	public void OpenAwakeningQuest(int hero_id)
	{
		m_Connector.Request(GameOpenAwakeningQuestRequest.Create( hero_id),dlgt:  OnOpenAwakeningQuestOpened, indicator: true);
	}
	void OnOpenAwakeningQuestOpened(bool success, ServerWebResponse response)
	{
		if (success)
		{
			// The cast assumes a successful response for this request is a
			// GameOpenAwakeningQuestResponse. Its quest_id must exist in the base quest list,
			// since the indexer is used without a check.
			GameOpenAwakeningQuestResponse resp = (GameOpenAwakeningQuestResponse)response;
			SvQuestData quest = BaseDataManager.GetBaseData().questList[resp.quest_id];
			
			MapArea area_data = DataTableManager.GetData<MapArea>(quest.area_id);
			
			// A playable quest gets a No/Yes dialog that can jump to the map; otherwise a
			// confirm-only dialog names the area.
			if (QuestUtil.CanPlayQuest(resp.quest_id) == true)
			{
				string message = Localization.Get("AWAKENING_QUEST_CONTEXT");
				UIDialogData data = new UIDialogData(Localization.Get("AWAKENING_QUEST_TITLE"),
													 string.Format(message, area_data.GetTitle()),
													 DialogBase.Type.NoYes,
													 Localization.Get("AWAKENING_QUEST_OK"),
													 Localization.Get("AWAKENING_QUEST_NO"));
				DialogMessage.Open(data, null, (WindowResponse.Reply rep)=>{
					// Only a positive reply jumps to the quest map. Any other reply just closes
					// the dialog.
					if (rep == WindowResponse.Reply.PositiveReply)
					{
						QuestUtil.JumpQuestMap(resp.quest_id);
					}
				});
			}
			else
			{
				string message = Localization.Get("AWAKENING_QUEST_UNREACH_CONTEXT");
				UIDialogData data = new UIDialogData(Localization.Get("AWAKENING_QUEST_UNREACH_TITLE"),
													 string.Format(message, area_data.GetTitle()),
													 DialogBase.Type.Confirm,
													 Localization.Get("AWAKENING_QUEST_UNREACH_OK"),
													 Localization.Get("AWAKENING_QUEST_UNREACH_OK"));
				DialogMessage.Open(data);
			}
		}
	}

	/** 
	 * @fn		OpenSpecialQuest
	 * @brief	スペシャルクエストを開探する
	 */
	public void OpenSpecialQuest(int sp_quest_id)
	{
		// Works like OpenAwakeningQuest but has a third case: a playable event quest gets its own
		// dialog titled with the area's event.
		m_Connector.Request( GameOpenSpecialQuestRequest.Create(sp_quest_id),
			dlgt:  
			(bool success, ServerWebResponse response) => 
			{
				if (success)
				{
					GameOpenSpecialQuestResponse resp = (GameOpenSpecialQuestResponse)response;
					SvQuestData quest = BaseDataManager.GetBaseData().questList[resp.quest_id];
					
					MapArea area_data = DataTableManager.GetData<MapArea>(quest.area_id);
					
					if (QuestUtil.CanPlayQuest(resp.quest_id) == true)
					{
						if (QuestUtil.IsEventQuest(resp.quest_id) == true)
						{
							string message = Localization.Get("EVENT_QUEST_CONTEXT");
							// The dialog uses the name of the first event found for the quest's
							// area. If the area has no events, no dialog opens.
							List<SvEventData> event_data_list = BaseDataManager.GetEventDataByAreaId(quest.area_id);
							if (0 < event_data_list.Count)
							{
								UIDialogData data = new UIDialogData(Localization.Get("EVENT_QUEST_TITLE"),
																	 string.Format(message, event_data_list[0].name),
																	 DialogBase.Type.NoYes,
																	 Localization.Get("EVENT_QUEST_OK"),
																	 Localization.Get("EVENT_QUEST_NO"));
								DialogMessage.Open(data, null, (WindowResponse.Reply rep)=>{
									if (rep == WindowResponse.Reply.PositiveReply)
									{
										QuestUtil.JumpQuestMap(resp.quest_id);
									}
								});
							}
						}
						else
						{
							string message = Localization.Get("SP_QUEST_CONTEXT");
							UIDialogData data = new UIDialogData(Localization.Get("SP_QUEST_TITLE"),
																 string.Format(message, area_data.GetTitle()),
																 DialogBase.Type.NoYes,
																 Localization.Get("SP_QUEST_OK"),
																 Localization.Get("SP_QUEST_NO"));
							DialogMessage.Open(data, null, (WindowResponse.Reply rep)=>{
								if (rep == WindowResponse.Reply.PositiveReply)
								{
									QuestUtil.JumpQuestMap(resp.quest_id);
								}
							});
						}
					}
					else
					{
						string message = Localization.Get("SP_QUEST_UNREACH_CONTEXT");
						UIDialogData data = new UIDialogData(Localization.Get("SP_QUEST_UNREACH_TITLE"),
															 string.Format(message, area_data.GetTitle()),
															 DialogBase.Type.Confirm,
															 Localization.Get("SP_QUEST_UNREACH_OK"),
															 Localization.Get("SP_QUEST_UNREACH_OK"));
						DialogMessage.Open(data);
					}
				}
			},
			indicator: true );
		
		
		
	}


	/** 
	 * @fn		OpenUnitCommunication
	 * @brief	ユニット通信を開探する
	 */
	public void OpenUnitCommunication(long user_hero_id, int unit_commu_id)
	{
		// The request takes unit_commu_id before user_hero_id, the reverse of this method's
		// parameter order.
		m_Connector.Request( GameOpenUnitCommunicationRequest.Create(unit_commu_id,user_hero_id),
			dlgt: 
			(bool success, ServerWebResponse resp) => 
			{
				if (success)
				{
					GameOpenUnitCommunicationResponse response = (GameOpenUnitCommunicationResponse)resp;
					// On success the hero is updated in UserDataManager under the ship id carried
					// by the returned hero.
					UserDataManager.UpdateHero(response.hero, response.hero.user_ship_id);
				}
		} );
	}

	/** 
	 * @fn		OpenDramaRental
	 * @brief	ドラマレンタルを開探する
	 */
	public void OpenDramaRental(long user_hero_id)
	{
		m_Connector.Request(GameOpenDramaRentalRequest.Create( user_hero_id), ( bool success, ServerWebResponse resp) =>{ });
	}


	/** 
	 * @fn		CancelUserLandmark
	 * @brief	ユーザー灯台の建設をキャンセルする
	 */
	public void CancelUserLandmark(long user_landmark_id)
	{
		// No delegate is passed, so nothing here reacts to the result.
		m_Connector.Request( GameCancelUserLandmarkRequest.Create(user_landmark_id),dlgt:null, indicator: true );
										
	}






	
	
		/// <summary>
		/// Entry with only the key and an empty object list; ship_all_data stays null. It is
		/// appended to ships and its key is logged.
		/// </summary>
		private ShipAllDataList AddUserShip(long ship_id)
		{
			ShipAllDataList temp = new ShipAllDataList();
		
			temp.key  = ship_id;
		
			temp.objdata = new List<SvShipObjectOne>();
			


		
			ships.Add(temp);
		
			print( "key=" +temp.key);

			
			return  temp;
		}

		/// <summary>
		/// Keeps a reference to the server record itself in ship_all_data. Only its objects are
		/// copied, by the caller through AddUserShipObj.
		/// </summary>
		private ShipAllDataList AddUserShip(SvShipAllData ship_all_data)
		{
			ShipAllDataList temp = new ShipAllDataList();
			

			temp.key  = ship_all_data.key;
			temp.objdata = new List<SvShipObjectOne>();
			
			temp.ship_all_data = ship_all_data;
			
			ships.Add(temp);
			
			print( "key=" +temp.key);
			
			return  temp;
		}

		private void  AddUserShipObj( ShipAllDataList ship_list, SvShipObjectOne one)
		{
			// Only user_ship_obj_id, index, level and obj_id are copied. Every other field of the
			// copy keeps its default value.
			SvShipObjectOne  temp = new SvShipObjectOne();
			
			
			temp.user_ship_obj_id  = one.user_ship_obj_id;
			temp.index             = one.index;
			temp.level             = one.level;
			temp.obj_id            = one.obj_id;
			
			
			
			ship_list.objdata.Add(temp);

			print( "user_ship_obj_id=" +temp.user_ship_obj_id);
			print( "index=" +temp.index);
			print( "level=" +temp.level);
			print( "obj_id=" +temp.obj_id); 

		
		}








	/** 
	 * @fn		CallbackGetUserShip
	 * @brief	GetUserShipのコールバック
	 */
	void CallbackGetUserShip(bool success, ServerWebResponse response)
	{
		if (success)
		{
			// The as cast yields null for any other response type.
			GameGetUserShipResponse resp = response as GameGetUserShipResponse;
			
			// The ship list is cleared and rebuilt from the results on each call.
			ships.Clear();
			// Each server ship becomes one entry, and each of its objects becomes a copied entry
			// in that entry's objdata.
			if (resp.ships.Length != 0)
			{
						foreach( SvShipAllData one in resp.ships)
						{
							ShipAllDataList data = AddUserShip(one);
				
							foreach( SvShipObjectOne objone in   one.objdata)
							{
								AddUserShipObj( data, objone);
							}
						}
			}
			
			
			// Set only after the rebuild, so a caller polling isDone never sees a half-built list.
			m_Done = true;
			m_Proc.Func = null;
		}
	}
	/** 
	 * @fn		CallBackGetUserShipOne
	 * @brief	GetUserShipOneのコールバック
	 */
	void CallBackGetUserShipOne(bool success, ServerWebResponse response)
	{
		if (success)
		{
			GameGetUserShipResponse resp = (GameGetUserShipResponse)response;

			// Only the first returned ship is used. Its key must already be in
			// UserDataManager.Ships, because the indexer is used without a check.
			SvShipAllData one = resp.ships[0];
			
			if (one != null)
			{
				SvShipAllData ship = UserDataManager.Ships[one.key];
				ship.level = one.level;
				ship.last_build_start_time = one.last_build_start_time;
				ship.last_build_end_time   = one.last_build_end_time;
				ship.is_building           = one.is_building;
				// This assigns the array reference, so the stored ship shares objdata with the
				// response. Fields not listed, such as pos_x, keep their old values.
				ship.objdata               = one.objdata;

			}
			
			m_Done = true;
			m_Proc.Func = null;
		}
	}
	/** 
	 * @fn		CallBackImmediateBuildUserShip
	 * @brief	CallBackImmediateBuildUserShipのコールバック
	 */
	void CallBackImmediateBuildUserShip(bool success, ServerWebResponse response)
	{
		if (success)
		{
			m_Done = true;
			m_Proc.Func = null;
		}
	}
	/** 
	 * @fn		CallBackUpgradeUserShip
	 * @brief	CallBackUpgradeUserShipのコールバック
	 */
	void CallBackUpgradeUserShip(bool success, ServerWebResponse response)
	{
		if (success)
		{
			GameUpgradeUserShipResponse resp = response as GameUpgradeUserShipResponse;
			
			// Only the first returned ship is handed to UserDataManager.UpdateShip.
			SvShipAllData one = resp.ships[0];
			
			if (one != null)
			{
				UserDataManager.UpdateShip(one);
			}
			
			m_Done = true;
			m_Proc.Func = null;
			
			
			
			
			// m_Done was just set to true, but if MoveAllUserShip finds a move list it resets
			// m_Done to false. isDone then reads false again until CallbackMoveUserShip answers.
			StartCoroutine(MoveAllUserShip());
		}
	}
	/** 
	 * @fn		CallbackCancelUserShip
	 * @brief	CancelUserShipのコールバック
	 */
	void CallbackCancelUserShip(bool success, ServerWebResponse response)
	{
		if (success)
		{
			m_Done = true;
			m_Proc.Func = null;
				
			
			// Same follow-up move as after an upgrade, with the same effect on isDone.
			StartCoroutine(MoveAllUserShip());
			
			
		}
	}
	/** 
	 * @fn		CallbackMoveUserShip
	 * @brief	CallbackMoveUserShipのコールバック
	 */
	void CallbackMoveUserShip(bool success, ServerWebResponse response)
	{
		// Set whatever the outcome so the wait loop in MoveAllUserShip ends even on failure.
		// m_Proc.Func is cleared only on success.
		m_Done = true;
		if (success)
		{
			m_Proc.Func = null;
		}
	}
	/** 
	 * @fn		CallBackCollectResource
	 * @brief	CallBackCollectResourceのコールバック
	 */
	void CallBackCollectResource(bool success, ServerWebResponse response)
	{
		if (success)
		{
			m_Done = true;
			m_Proc.Func = null;
		}
	}
	/** 
	 * @fn		CallBackUpgradeUserShipObj
	 * @brief	CallBackUpgradeUserShipObjのコールバック
	 */
	void CallBackUpgradeUserShipObj(bool success, ServerWebResponse response)
	{
		if (success)
		{
			m_Done = true;
			m_Proc.Func = null;
		}
	}














	/** 
	 * @fn		CallBackPutUserHero
	 * @brief	PutUserHeroのコールバック
	 */
	void CallBackPutUserHero(bool success, ServerWebResponse response)
	{
//こっちは使わない
		
		if (success)
		{
			m_Done = true;
			m_Proc.Func = null;
		}
	}
	/** 
	 * @fn		CallBackPutUserCrew
	 * @brief	PutUserCrewのコールバック
	 */
	void CallBackPutUserCrew(bool success, ServerWebResponse response)
	{
		if (success)
		{
			// Each crew callback signals done and clears m_Proc.Func only on success. After a
			// failure m_Done keeps its earlier value.
			m_Done = true;
			m_Proc.Func = null;
		}
	}
	/** 
	 * @fn		CallBackUpgradeUserCrew
	 * @brief	UpgradeUserCrewのコールバック
	 */
	void CallBackUpgradeUserCrew(bool success, ServerWebResponse response)
	{
		if (success)
		{
			m_Done = true;
			m_Proc.Func = null;
		}
	}
	/** 
	 * @fn		CallBackFireUserCrew
	 * @brief	FireUserCrewのコールバック
	 */
	void CallBackFireUserCrew(bool success, ServerWebResponse response)
	{
		if (success)
		{
			m_Done = true;
			m_Proc.Func = null;
		}
	}
}
