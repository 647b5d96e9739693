/*
 * Shows the tower event screen. Load sends a tower quest request, and on success Setup fills in
 * the header, boss info, banner and ranking, groups the quests by level and builds a scrolling
 * list of level buttons. The list's scroll-in and scroll-out callbacks create, lock and track
 * those buttons in m_btns. Tapping a level opens a quest list window and highlights that button;
 * closing the window clears every highlight. OpenLevel reopens the level that holds the last
 * played quest. OnDestroy stops loading and unloads the banner bundle.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TowerUI : MonoBehaviour {
	/// <summary>
	/// {0} is filled with the reward pack id.
	/// </summary>
	private const string IMG_PATH = "Assets/Download/Textures/Tower/event_tex_{0}.png";

	[SerializeField]
	private UIDynamicContent m_btn_list;
	[SerializeField]
	private UIScrollView m_scroll_view;
	[SerializeField]
	private UILabel m_title;
	[SerializeField]
	private HeroPictureBookButton m_hero_info_button;
	[SerializeField]
	private AsyncTexture m_reward_tex;
	[SerializeField]
	private UILabel m_reward_title;
	[SerializeField]
	private UILabel m_reward_name;
	[SerializeField]
	private UIEventListener m_ranking_button;
	[SerializeField]
	private GameObject[] m_start_hide_objs;
	[SerializeField]
	private UIScrollBar m_scroll_bar;
    [SerializeField]
    private ScrollArrow m_scroll_arrow;

	[SerializeField]
	private UILabel m_my_rank;
	[SerializeField]
	private UILabel m_my_level;
	[SerializeField]
	private UILabel m_my_point;

	private FullWindow bar_top;
	private ConnectBase m_Connector = new ConnectBase();

	private bool m_loaded = false;
	/// <summary>
	/// Keyed by level group. A button index is a position in Values order, read with
	/// ElementAt(btn_index)[0], so each list needs at least one quest.
	/// </summary>
	private Dictionary<int, List<SvQuestData>> m_level_data;
	/// <summary>
	/// Holds only the buttons between their ScrollInEvent and ScrollOutEvent, keyed by button
	/// index.
	/// </summary>
	private Dictionary<int, TowerLvButton> m_btns;
    private int m_select_index = 0;
    /// <summary>
    /// The server's quest list, read as the set of unlocked quest ids.
    /// </summary>
    private SvQuestAllData[] m_quest_all_data;
    private int m_last_quest_id = 0;
    /// <summary>
    /// The last quest's position inside its level group, handed to the quest list window.
    /// ResetButtons sets it back to 0.
    /// </summary>
    private int m_last_quest_index = 0;

    private System.Action m_callback;

    /// <summary>
    /// Set when the banner load starts. OnDestroy unloads it only if it is non-empty.
    /// </summary>
    private string m_path;

	#region Init
	private void Awake() {
		m_title.text = string.Empty;
		m_reward_title.text = string.Empty;
		m_reward_name.text = string.Empty;
		m_my_rank.text = string.Empty;
		m_my_level.text = string.Empty;
		m_my_point.text = string.Empty;
        m_btns = new Dictionary<int, TowerLvButton>();
        // Pushed here and popped in OnDestroy.
        StaticManager.Push(gameObject);

		StartCoroutine(InitLevelButton());
	}
	#endregion

	private void SetObjectVisibility(bool is_visible) {
		if (m_start_hide_objs != null) {
			for (int i = 0; i < m_start_hide_objs.Length; i++) {
				m_start_hide_objs[i].SetActive(is_visible);
			}
		}
	}

	private IEnumerator InitLevelButton() {
        // Shows the scroll bar and refreshes the arrows half a second after Awake.
        yield return new WaitForSeconds(0.5f);
		m_scroll_bar.alpha = 1.0f;
		m_scroll_arrow.OnChangeScroll();
	}

	private void OnDestroy() {
		// Stops a banner load that is still running, so it cannot set the texture after teardown.
		StopAllCoroutines();
        if (!string.IsNullOrEmpty(m_path))
        {
            AssetBundleManager.UnloadFile(m_path);
        }
		AssetBundleManager.UnloadExec();
        StaticManager.Pop(gameObject);
	}

    public bool IsLoadFinished() {
		return m_loaded;
	}

	#region Reqest
    /// <summary>
    /// If the request fails, m_loaded stays false and the callback is never called.
    /// </summary>
    public void Load(int event_id, int last_quest_id, System.Action callback = null) {
        m_callback = callback;
        m_loaded = false;

        m_last_quest_id = last_quest_id;

		GameGetTowerQuestRequest req = GameGetTowerQuestRequest.Create(event_id);
		m_Connector.Request(req, (bool success, ServerWebResponse response) => {
			if(success) {
				GameGetTowerQuestResponse res = (GameGetTowerQuestResponse)response;
				Setup(res);
				// This is set even when Setup returned early on empty data. In that case the
				// callback was not called.
				m_loaded = true;
			}
        });
	}
	#endregion

	#region Response
	private void Setup(GameGetTowerQuestResponse response) {
		// Empty quests or rewards show the time-over dialog, which goes back to the sim scene.
		// Nothing else is filled in.
		if(response == null ||
			response.quests == null || response.quests.Length <= 0 ||
			response.display_reward == null || response.display_reward.Length <= 0
        ) {
            TowerUtil.OpenTimeOverWindow((WindowResponse.Reply rep) => {
                TowerUtil.CloseWindow();
            });
			return;
		}
        m_quest_all_data = response.quests;

		// Builds the shared full-window header under this screen; its close button leaves the
		// tower screen.
		GameObject full_window_go = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Common/common_full_window.prefab", this.transform, "bar_top");
		bar_top = full_window_go.GetComponent<FullWindow>();
		bar_top.BgVisible = false;
		bar_top.CloseButtonDelegate = new System.Action<GameObject>( OnClick_BackScene );
		bar_top.m_hint_button.SetPlaceID(HintPlacementDef.ABYSS_TOP);

        // レベルグループでデータ分ける
        m_level_data = QuestUtil.GetQuestLevelDataByAreaId(response.area_id);
        int item_count = m_level_data.Keys.Count;
		// One list line per level group. For example, three groups give three lines.
		m_btn_list.itemLines = item_count;
		m_btn_list.Initialize(item_count, ScrollInEvent, ScrollOutEvent);
		var canScroll = m_btn_list.CanScroll();

		m_scroll_view.ResetPosition();

		// 01: ボス情報
		m_reward_title.text = Localization.Get("TOWER_UI_BOSS_INFO");
		// Only the first display_reward entry is used, for both the boss hero id and the banner's
		// pack id.
		int boss_reward_id = response.display_reward[0].reward_item_id;
		m_reward_name.text = HeroUtil.GetName(boss_reward_id);
		m_hero_info_button.SetData(boss_reward_id);

		// ランキングボタン
		m_ranking_button.onClick = OnRankingButton;

		// バナー
		int reward_pack_id = response.display_reward[0].reward_pack_id;
        StartCoroutine(LoadAndSetImg(reward_pack_id));

		// A rank of -1 shows the out-of-ranking texts. Otherwise my_point[0] is shown as the level
		// and my_point[1] as the points. For example, rank 12 shows 12 followed by the localized
		// rank suffix.
		if(response.ranking_info[0].my_rank == -1) {
			m_my_rank.text = Localization.Get("TOWER_UI_RANK_OUTSIDE");
			m_my_level.text = Localization.Get("TOWER_UI_LEVEL_OUTSIDE");
			m_my_point.text = Localization.Get("TOWER_UI_POINT_OUTSIDE");
		}
		else {
			m_my_rank.text = response.ranking_info[0].my_rank.ToString() + Localization.Get("TOWER_UI_RANK");
			m_my_level.text = Localization.Get("TOWER_UI_LEVEL") + response.ranking_info[0].my_point[0].ToString();
			m_my_point.text = response.ranking_info[0].my_point[1].ToString() + Localization.Get("TOWER_UI_POINT");
		}

		// タイトル
		var event_datas = EventUtil.GetCurrentEventData_ByEvenType(GameDef.EVENT_TYPE_TOWER);
		// The title comes from the event whose id equals the reward pack id; if several match, the
		// last one wins.
		foreach(var event_data in event_datas) {
			if(event_data.id == reward_pack_id) {
				m_title.text = event_data.name;
			}
		}

        // コールバック
        if (m_callback != null)
        {
            // Runs only after a full setup, never on the early-return path.
            m_callback.Invoke();
        }
	}

	private IEnumerator ShowHiddenObjects() {
        yield return new WaitForSeconds(0.5f);
		SetObjectVisibility(true);
	}

    // ラストクエストIDから走査してレベルまでをオープンする.
    public void OpenLevel() {
        // 最後に遊んだクエストIDが無効値ならスルー
        if(m_last_quest_id != 0) {
            // btn_index counts keys in the same order as Values, so it matches the ElementAt index
            // that OnClickButton uses. For example, if the last quest is the fifth quest of the
            // second group, the index is set to 4 and button 1 is opened.
            int btn_index = 0;
            foreach (var key in m_level_data.Keys) {
                int i = 0;
                foreach(var quest in m_level_data[key]) {
                    if(quest.id == m_last_quest_id) {
                        m_last_quest_index = i;
                        OnClickButton(btn_index);
                    }
                    i++;
                }
                btn_index++;
            }
        }
    }

    /// <summary>
    /// Steps the bundle wait one MoveNext per frame, then waits until the data tables finish
    /// loading, and only then loads the texture.
    /// </summary>
    private IEnumerator LoadAndSetImg(int event_id) {
        m_path = GetRewardTexturePath(event_id);
        IEnumerator itr = AssetBundleManager.WaitForLoad(m_path);
		while (itr.MoveNext()) {
			yield return null;
		}
		while (DataTableManager.IsLoading()) {
			yield return null;
		}

		Texture2D tex = (Texture2D)ResourceLoader.Load(m_path);
        m_reward_tex.mainTexture = tex;
    }

	private string GetRewardTexturePath(int id) {
		return string.Format(IMG_PATH, id);
	}

    #endregion

    #region callback
    private void OnClick_BackScene(GameObject btn) {
        TowerUtil.CloseWindow();
    }

	private void OnRankingButton(GameObject go) {
		RankingWindow.OpenPlayerRanking(RankingCountTypeDef.TOWER_EVNET_POINT);
	}

    // クエストボタンを押した時の処理.
    private void OnClickButton(int btn_index) {
        // The first quest of the group supplies the base quest whose status text becomes the
        // window title.
        var area_data = QuestUtil.GetBaseQuestByID(m_level_data.Values.ElementAt(btn_index)[0].id);

        string titleText = area_data.status_rate_text;
        // Looks the list up again by that quest's level_group, which only works if the dictionary
        // key equals it.
        var list = m_level_data[m_level_data.Values.ElementAt(btn_index)[0].level_group];
        
		// m_last_quest_index tells the window which quest to start on. The Close callback later
		// resets the buttons.
		TowerQuestListWindow window = TowerQuestListWindow.Open(titleText, list.ToArray(), Selected, null, Opened, Close, m_last_quest_index);
        window.Open();

        // クエストリスト展開中はマルチボタンを閉じておく
        if (MultiButtonManager.Instance != null) {
            MultiButtonManager.Instance.CloseAll();
        }

        // 特定のクエストボタンのみ押下状態に遷移させる
        foreach(var pair in m_btns) {
            if(pair.Key == btn_index) {
                pair.Value.Select();
            } else {
                pair.Value.Unselect();
            }
        }
    }
    private void Opened() {
	}
    private void Selected(TowerQuestWindowResponse.Reply rep, int index) {
    }
    private void Close(TowerQuestWindowResponse.Reply rep) {
        this.ResetButtons();
    }

    // 絞ってるレベル帯のリストが閉じられたらクエストボタンを開放
    private void ResetButtons() {
        foreach (var btn in m_btns.Values) {
            btn.Unselect();
        }
		m_last_quest_index = 0;
    }
    #endregion

    #region UIScrollList
    /// <summary>
    /// The button is unlocked only if a server quest id matches the first quest of its group.
    /// </summary>
    private void ScrollInEvent(int btn_index, Transform go) {
		// ボタンの中身にクエスト情報を渡す
		TowerLvButton btn = go.GetComponent<TowerLvButton>();
        SvQuestData data = m_level_data.Values.ElementAt(btn_index)[0];
        btn.Setup(btn_index, data, OnClickButton);

        bool isOpen = false;
        foreach(var open_quest in m_quest_all_data) {
            if(open_quest.quest_id == m_level_data.Values.ElementAt(btn_index)[0].id) {
                isOpen = true;
            }
        }

        if(isOpen) {
            btn.Unlock();
        }else {
            btn.Lock();
        }

		// リストを保持しておく
		m_btns.Add(btn_index, btn);
	}

	private void ScrollOutEvent(int index, Transform go) {
		TowerLvButton btn = go.GetComponent<TowerLvButton>();
		// Disposes the button and drops it from m_btns, so only visible buttons stay tracked.
		btn.Dispose();
		m_btns.Remove(index);
	}
    #endregion
}
