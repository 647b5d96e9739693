/*
 * Drives the quest list for one map hub. SetHub, SetQuestList and SetForceSelect store state, and
 * Open shows a MapQuestListWindow wired to Selected, Opened and Close. Selecting a locked quest
 * routes to the locked-quest handler's unlock dialog. Selecting a playable quest with StartRTS
 * records it as the last quest, consumes stamina and then starts sortie selection. After a
 * successful unlock, the handler's event patches both the stored list and the matching window
 * cells.
 */
using UnityEngine;

public class MapQuestList : MonoBehaviour
{
	private SvQuestAllData[] m_quest_list;		//クエスト一覧
	private bool m_is_force_select;				//全クエスト終了後に、強制的に特定のクエストクリックさする
	private int m_force_select_index;			//強制クエストクリックのインデックス

	public MapMain m_map_main;

	/// <summary>
	/// Guards Open against opening twice. It is reset in Close.
	/// </summary>
	private bool m_is_open;

	public MapQuestListWindow m_quest_list_window;
	
	private SvMapHubData m_map_hub;

	//未開放状態から、遊べる状態にクエストが遷移した場合の後始末はここで
	private MapQuestListLockedQuestHandler m_locked_quest_handler;

	private int m_last_select_quest = -1;

	
	void Awake()
	{
		m_locked_quest_handler = new MapQuestListLockedQuestHandler();
		m_locked_quest_handler.eventOpenLockedQuestSuccessed += RefreshQuestList;
	}
	void Start ()
	{
		m_is_open = false;
	}
	
	void Update ()
	{
	
	}

	public void SetHub(int area_id, int hub_id)
	{
		SvMapHubData hub = BaseDataManager.GetMapHubData(area_id, hub_id);
		
		m_map_hub = hub;		
	}

	/// <summary>
	/// クエスト一覧を渡す
	/// </summary>
	public void SetQuestList(SvQuestAllData[] quest_list)
	{
		m_quest_list = quest_list;
	}
	public void SetForceSelect(bool force_select, int index)
	{
		m_is_force_select = force_select;
		m_force_select_index = index;
	}
	/// <summary>
	/// クエスト一覧を開く
	/// </summary>
	public void Open()
	{
		if (m_is_open == true)
		{
			return;
		}
		m_last_select_quest = -1;
		m_is_open = true;
		m_map_main.m_map_ui.AvoidAreaTitle(true);
		// A hub that was never set gives an empty title.
		string title = m_map_hub != null ? m_map_hub.title_text : string.Empty;
		m_quest_list_window = MapQuestListWindow.Open(title, m_quest_list,
			Selected,
			null,
			Opened,
			Close
			);
	}

	/// <summary>
	/// When force select is set, starts the quest at m_force_select_index as soon as the window
	/// finishes opening.
	/// </summary>
	void Opened()
	{
		if (m_is_force_select)
		{
			Selected(MapQuestWindowResponse.Reply.StartRTS, m_force_select_index);
		}
	}

	/// <summary>
	/// 渡したクエスト一覧の中で選ばれた返答。
	/// 通信する関係上、is_clear_allがfalse ⇒ 通信してクエストエリアを変更してクエスト一覧取り直し。
	/// true ⇒ 一応開いたクエストエリアを閉じて、クエストエリアを抜けて終わり。
	/// </summary>
	public void Selected(MapQuestWindowResponse.Reply rep, int index)
	{

		// index refers to m_quest_list, in the same order the window built its cells.
		if (m_locked_quest_handler.IsLocked(m_quest_list[index].quest_id))
		{
			m_locked_quest_handler.OpenComfirmDialog(m_quest_list[index].quest_id);
		}
		else if (BattleCondition.CanPlayBattle(m_quest_list[index].quest_id, BattleCondition.JudgePhase.QuestSelect))
		{
			m_last_select_quest = index;
			//この時点ではグローバルは変更していない
			if (rep == MapQuestWindowResponse.Reply.StartRTS)
			{
				QuestUtil.SetLastQuest(m_quest_list[m_last_select_quest].quest_id);
				// The stamina cost is the base cost adjusted by the QUEST_REQ_STAMINA_RATE
				// campaign.
				ResourceConsumeManager.PlayInstruction(
					ConsumeType.Stamina,
					CampaignUtil.GetCost(
					QuestUtil.GetLastBaseQuest().stamina_cost
					, CampaignTypeDef.QUEST_REQ_STAMINA_RATE
					, QuestUtil.GetLastAreaId()
					, QuestUtil.GetLastQuestType()
					, QuestUtil.GetLastQuestId()
					),
					(b)=>
					{
						// The window closes whether or not the stamina check passes.
						if (m_quest_list_window) Close(rep);
						// Continues if consumption reported success or current stamina covers the
						// base cost. Otherwise the recorded last quest is cleared.
						if (b || UserDataManager.Param.stamina >= QuestUtil.GetLastBaseQuest().stamina_cost)
						{                 
						//Raidと他クエストの情報が混ざらない様に、
						//ここでフラグをセットするのをやめて、飛んだ先の処理で上書きする。
						GameWork.s_map_start_data.m_is_pvp_battle = false;
						GameWork.s_map_start_data.m_is_ga_battle = false;
						GameWork.s_map_start_data.m_is_gvg_chain_battle = false;
                          
                            TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.MAP_SortieSelect, TutorialIngameDef.MAP_SortieSelect2, TutorialIngameDef.MAP_SortieSelect3);
                          
                          
                          BtlStart.SortieSelect(QuestUtil.GetLastBaseQuest().max_sortie, m_map_main.SetDramaStartBeforeRTS);
						}
						else
						{
							QuestUtil.ClearLastQuest();
						}
					}
				);
			}
		}
	}
	
	//部分的にクエストリストの更新
	void RefreshQuestList(SvQuestAllData[] quests)
	{

		if (m_quest_list != null)
		{
			for (int i = 0; i < quests.Length; i++)
			{
				int quest_id = quests[i].quest_id;
				for (int j = 0; j < m_quest_list.Length; j++)
				{
					if (quest_id == m_quest_list[j].quest_id)
					{
						m_quest_list[j] = quests[i];
						break;
					}
				}
			}
		}

		if (m_quest_list_window)
		{
			for (int i = 0; i < quests.Length; i++)
			{
				int quest_id = quests[i].quest_id;
				for (int j = 0; j < m_quest_list_window.QuestCells.Count; j++)
				{
					if (quest_id == m_quest_list_window.QuestCells[j].QuestID)
					{
						m_quest_list_window.QuestCells[j].Refresh(quests[i]);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public void Close(MapQuestWindowResponse.Reply rep)
	{
		// Aborts any unlock request still in flight. The window is closed explicitly only for
		// StartRTS.
		m_locked_quest_handler.Abort();
		m_map_main.m_map_ui.AvoidAreaTitle(false);
		m_map_main.m_map_camera.RepositPosition();
		UIManager.ClearGroup("map_quest");

		if (rep == MapQuestWindowResponse.Reply.StartRTS)
		{
			if (m_quest_list_window != null)
			{
				m_quest_list_window.Close();
			}
		}

		m_is_open = false;
	}

	/// <summary>
	/// 開いてるかどうか
	/// </summary>
	public bool IsOpen()
	{
		return m_is_open;
	}

}
