/*
 * Shows the difficulty levels of one raid boss as a scrollable list, lets the player pick one, and
 * then moves on. Create loads the prefab, runs Setup and opens the window. Setup shows the boss
 * image, starts a once-per-second countdown to the boss close time and asks the server for the
 * raid quests. The server response fills m_quests, m_crews and the ID-sorted m_bases, then builds
 * the scroll list, scrolls to the remembered selection and calls SelectCell to draw the detail
 * panel. Cells are filled as they scroll into view and are tracked by index. A click changes
 * m_select_index and redraws the panel.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RaidLvSelectWindow : WindowContentBase
{
	[SerializeField]
    private AsyncTexture m_boss_tex;

    [SerializeField]
    private GameObject m_boss_eff;

    [SerializeField]							// ライドのレベル
    private UILabel m_raid_lv;

    [SerializeField]                            // クエスト開始条件
    private GameObject m_quest_cond_root;

    [SerializeField]                            // クエスト開始条件
    private UILabel m_quest_cond;


    [SerializeField]						    // レベル選択スクロール
    private UIDynamicContent m_scroll;

    [SerializeField]							// 難易度変更時のエフェクト
    private UITweener m_change_eff;

	[SerializeField]							// 参考編成Botton
	private UIButton m_button_recommend;

    [SerializeField]                            // 報酬一覧Botton
    private UIButton m_button_reward;

	[SerializeField]							// 決定Botton
    private UIButton m_button_decide;

	[SerializeField]							// 決定ボタンラベル
    private UILabel m_decide;

	[SerializeField]						    // 報酬
    private MapQuestCellRewardList m_reward_list;

    [SerializeField]						    // 発見率上昇アイテム表示
    private UIGrid m_drop_item_grid;

    /// <summary>
    /// Hidden in Awake and shown again only after a successful response that returns at least one
    /// base quest. This keeps the parts that depend on the data out of sight until the data exists.
    /// </summary>
    [SerializeField]							// 表示を抑制する対象
    private GameObject[] m_start_hide_objs;


    [SerializeField]							// ドロップ金(<font_gold_icon_24>アイコン+ドロップ金)
    private UICustomLabel m_reward_gold;

    [SerializeField]							// ドロップ食料(<font_food_icon_24>アイコン+ドロップ食糧)
    private UICustomLabel m_reward_food;


    [SerializeField]    							// スクロールビュー
    private UIScrollView m_scroll_view;

	[SerializeField]                                // Cellプレハブ
	private GameObject m_cell_prefab;
    

    private SvRaidBoss m_boss;                  // レイドのボス

    /// <summary>
    /// Holds the base quests of the response's area and hub, sorted by ascending id. A position in
    /// this list is the cell index used by scroll events, selection and every button.
    /// </summary>
    private List<SvQuestData> m_bases;          // ボスのクエスト

    /// <summary>
    /// Keyed by quest id. A base quest with no entry here has no player record, so its cell is
    /// shown disabled and the decide button stays off.
    /// </summary>
    private Dictionary<int, SvQuestAllData> m_quests;   // ボスの各クエスト

    /// <summary>
    /// Holds only the cells currently in view. ScrollInEvent adds an entry and ScrollOutEvent
    /// removes it.
    /// </summary>
    private Dictionary<int, RaidLvSelectCell> m_cells;  // ボスの各クエスト

    /// <summary>
    /// Per quest id, the items converted from the response's legend crew reward list. They are
    /// added to the drop display and passed to the reward window.
    /// </summary>
    private Dictionary<int, SvItemData[]> m_crews;      // クルー

    /// <summary>
    /// Set once by the countdown and never cleared, so every later SelectCell keeps the decide
    /// button disabled.
    /// </summary>
    private bool m_time_up;                     // 時間切れ状態

    /// <summary>
    /// Index into m_bases. It stays 0 until the response picks the stored selection, and it changes
    /// only through cell clicks.
    /// </summary>
    private int m_select_index;                 // 選択されているカーソル位置

	public event System.Action eventDecided;    // 決定イベント

	public static RaidLvSelectWindow Create(SvRaidBoss boss)
	{
		string path = "Assets/Resources/Prefabs/Interfaces/Raid/raid_lv_select_window.prefab";
		var winwdow = WindowBase.Create<RaidLvSelectWindow>(path, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);

        // Setup runs before Open, so the server request and the countdown have already started
        // when the window appears.
        winwdow.Setup(boss);

		winwdow.Open();

		return winwdow;
	}

    protected override void Awake()
    {
        base.Awake();

        m_raid_lv.text = string.Empty;

        m_quest_cond.text = string.Empty;

        m_reward_gold.SetTagText(string.Empty);
        m_reward_food.SetTagText(string.Empty);

        m_button_recommend.onClick.Clear();
        m_button_reward.onClick.Clear();
        m_button_decide.onClick.Clear();

        EventDelegate.Add(m_button_recommend.onClick, this.OnClickedRecommend);
        EventDelegate.Add(m_button_reward.onClick, this.OnClickedReward);
        EventDelegate.Add(m_button_decide.onClick, this.OnClickedDecide);

        // The tween is rewound and hidden here, so it plays only when PlayChangeEffect runs on a
        // level change.
        m_change_eff.ResetToBeginning();
        m_change_eff.gameObject.SetActive(false);

        // Both dictionaries are created up front because the response and the scroll callbacks
        // only add to them. m_bases and m_crews are assigned only inside the response.
        m_quests = new Dictionary<int, SvQuestAllData>();
        m_cells = new Dictionary<int, RaidLvSelectCell>();

        if (m_start_hide_objs != null)
        {
            for (int i = 0; i < m_start_hide_objs.Length; ++i)
            {
                m_start_hide_objs[i].SetActive(false);
            }
        }

    }

    public override void Close()
    {
        base.Close();

        // Every close also calls Raid.Abort, including the close that OnClickedDecide performs.
        Raid.Abort();
    }

    protected override void OnClosed()
    {
        base.OnClosed();

        DestroyWindow();
    }

    void OnDestroy()
    {
        // Stops the countdown coroutine so it cannot touch the buttons after the window is
        // destroyed.
        StopAllCoroutines();
    }



    /// <summary>
    /// セットアップ
    /// </summary>
    /// <param name="boss">ライドボス</param>
    public void Setup(SvRaidBoss boss)
    {
        SetTitle(Localization.Get("RAID_LV_SELECT_TITLE"));

        SetBossInfo(boss);

        // The request is asynchronous. Until its callback succeeds there are no cells or detail
        // panel, and a failed request leaves the list empty with the start-hidden objects still
        // hidden.
        GetRaidQuest(boss.id, boss.eid);

        // One WaitForSeconds is created here and reused for every tick of the countdown.
        StartCoroutine(UpdateRemainTime(boss.close_tm, new WaitForSeconds(1f)));
    }

    /// <summary>
    /// ボスの情報設定
    /// </summary>
    private void SetBossInfo(SvRaidBoss boss)
    {
        m_boss = boss;

        // ボスの画像
        m_boss_tex.SetTexture(Raid.Util.GetBossTexturePath(boss.eid));
    }

    /// <summary>
    /// Scroll In
    /// scroll範囲内で表示される場合の処理
    /// </summary>
    private void ScrollInEvent(int index, Transform go)
    {
        // The scroll calls this when row index comes into view. index selects the base quest, and
        // the player's record is looked up by that quest's id and may be absent.
        var cell = go.GetComponent<RaidLvSelectCell>();

        SvQuestData quest_base = m_bases[index];

        int quest_id = quest_base.id;
        SvQuestAllData quest = (m_quests.ContainsKey(quest_id)) ? m_quests[quest_id] : null;

        cell.Setup(index, quest_base, quest, OnClickedCell);

		if (index == m_select_index)
		{
			cell.Select();
		}
		else
		{
			cell.UnSelect();
		}

        // Add throws if index is already present, so each scroll-in needs a matching scroll-out
        // that removes it.
        m_cells.Add(index, cell);
    }

    /// <summary>
    /// Scroll Out
    /// scroll範囲外に行く場合の処理
    /// </summary>
    private void ScrollOutEvent(int index, Transform go)
    {
        var cell = go.GetComponent<RaidLvSelectCell>();

        cell.Dispose();

        m_cells.Remove(index);
    }

    /// <summary>
    /// Searches m_bases in order for the stored quest id. If it is not found, index 0 is returned,
    /// which is the lowest id after sorting.
    /// </summary>
    private int ExtractSelectIndex(List<SvQuestData> bases,int select_quest_id)
    {
        for(int i = 0; i < m_bases.Count; ++i)
        {
            if(m_bases[i].id == select_quest_id)
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// Cellの情報を再表示
    /// </summary>
    private void SelectCell(int index)
    {
        // 基のクエストデータ取得
        SvQuestData quest_base = m_bases[m_select_index];
        // The panel is drawn from m_select_index, so callers set that value before calling.
        int quest_id = quest_base.id;

        // 名前
        m_raid_lv.text = quest_base.title_text;

        // クエスト開始条件
        {
            string cond_text = BattleCondition.GetConditionTexts(quest_id, BattleCondition.JudgePhase.QuestSelect);
			bool hasCond = !string.IsNullOrEmpty(cond_text);
            string cond_text_reduced = string.Empty;
            if (hasCond)
            {
                string[] texts = cond_text.Split('\n');
                for (int i = 0; i < texts.Length; ++i)
                {
                    string text = texts[i];
                    // The condition text is rebuilt only up to the first empty line. For example,
                    // "A\nB\n\nC" is shown as "A\nB". hasCond still follows the raw text.
                    if (string.IsNullOrEmpty(text)) { break; }

                    if (i > 0) { cond_text_reduced += "\n"; }
                    cond_text_reduced += text;
                }
            }
            m_quest_cond.text = cond_text_reduced;
            m_quest_cond_root.SetActive(hasCond);
        }

        // 報酬リスト詳細部
        // type 26の処理移植
        // 不快発見率上昇をイベントで利用する場合は、ゲームサーバを書きかえる必要がある 
        m_reward_list.Clear();
        // The drop grid is hidden while its icons are rebuilt and shown again further down.
        m_drop_item_grid.gameObject.SetActive(false);

        //データ取得
        SvQuestAllData quest = (m_quests.ContainsKey(quest_id)) ? m_quests[quest_id] : null;

        m_reward_list.SetupClearBonus(quest_base, quest);

        //可変ドロップ

        //0:除外アイテムリスト作成
        List<SvItemData> exclude_items = m_reward_list.GetDropItemAll(quest_id);
        SvItemData[] select_items = null;
        if (m_crews.ContainsKey(quest_id)) 
        {
            select_items = m_crews[quest_id];
            //excludeにselect_items.itemidが含まれていたら削除して閾値超え除外
        }
        // Crew items for this quest, or null when there are none, decide which plain drops are
        // filtered out.
        List<SvItemData> exclude = Raid.Sort.CreateExcludeItems(select_items);

        // A drop is removed when an exclude entry matches both its category and its id. For
        // example, a drop with category 5 and id 10 is removed by an exclude entry of 5/10 but
        // kept for 5/11. The crew items are then appended after the remaining drops.
        exclude_items = exclude_items.Where(item => exclude.Any(ex => ex.category == item.category && ex.id == item.id) == false).ToList();

        if (select_items != null)
        {
            exclude_items.AddRange(select_items);
        }

        // 1:アイテムカテゴリ順にソート
        if (exclude_items.Any())
        {
            // After sorting by category, at most DropIconMax icons are placed. cutoff_n counts
            // only icons that were actually created, so a null icon does not use up a slot. For
            // example, with a limit of 4 and six items where the second fails, items 1, 3, 4 and 5
            // are shown.
            exclude_items.Sort(Raid.Sort.CompareItemCategory);

            int cutoff_n = 0;
            int n = m_reward_list.DropIconMax;	// 表示できる上限数
            foreach (var item in exclude_items)
            {
                if (cutoff_n >= n) { break; }   // 表示上限に達したら以降は除外

                int category = item.category;
                IconBase icon = m_reward_list.CreateIcon(item.category, item.id, item.num);
                if (icon != null)
                {
                    m_drop_item_grid.AddChild(icon.transform);
                    icon.transform.localScale = Vector3.one;
                    icon.transform.localPosition = Vector3.zero;
                    //個数を非表示に
                    if (category == ItemDef.HERO_WANTED_POSTER || category == ItemDef.HERO_WANTED_POSTER_LEGEND)
                    {
                        ((ItemIcon)icon).SetNoneNumFlag(true);
                    }

                    ++cutoff_n;
                }
            }

            // Asks the grid to lay out the new icons on its next update.
            m_drop_item_grid.repositionNow = true;
        }

        m_drop_item_grid.gameObject.SetActive(true);


        // ドロップ金
        m_reward_gold.SetTagText("<icon=font_gold_icon_24>" + quest_base.win_gold);
        // ドロップ食料
        m_reward_food.SetTagText("<icon=font_food_icon_24>" + quest_base.win_food);

        // おすすめ編成の表示
        m_button_recommend.isEnabled = !string.IsNullOrEmpty(quest_base.suggest_deck_img);

        // 決定ボタンの表示
        if (m_time_up)
        {
            // After time-up, decide stays disabled for every level. Otherwise it is enabled only
            // when the player has a record for the selected quest.
            m_button_decide.isEnabled = false;
            m_decide.text = Raid.Text.TimeUp();
        }
        else
        {
            m_button_decide.isEnabled = quest != null;
        }

        // 選択モードに変更
        m_cells[m_select_index].Select();
    }

    /// <summary>
    /// Cell切替時のエフェクト再生
    /// </summary>
    private void PlayChangeEffect()
    {
        // Resetting before PlayForward restarts the tween from the beginning, even if an earlier
        // level change is still playing.
        m_change_eff.gameObject.SetActive(true);
        m_change_eff.ResetToBeginning();
        m_change_eff.PlayForward();
    }



    /// <summary>
    /// レイドクエスト取得
    /// APIを使用する
    /// </summary>
    /// <param name="id">レイドボスID</param>
    /// <param name="eid">敵ID</param>
    private void GetRaidQuest(long id, int eid)
    {
        Raid.GetRaidQuest(id, eid,
            delegate (bool success, ServerWebResponse response) {
                if (success)
                {
                    var res = (GameGetRaidQuestResponse)response;

                    SvQuestAllData[] quests = res.quests;
                    if (quests != null && quests.Any())
                    {
                        for (int i = 0; i < quests.Length; ++i)
                        {
                            var quest = quests[i];
                            // Add throws if the response repeats a quest_id.
                            m_quests.Add(quest.quest_id, quest);
                        }
                    }

                    // 報酬データ格納
                    SvRaidItemCrew[] crews = res.legend_crew_reward_list;
                    m_crews = Raid.Util.ConvertRaidCrewToItem(crews);

                    // 表示するボスのクエストを取得
                    m_bases = QuestUtil.GetBaseQuestsByAreaAndHub(res.area_id, res.hub_id);

                    // IDで昇順ソート
                    if (m_bases != null && m_bases.Any())
                    {
                        // Sorting by id fixes the order, so each index maps to the same quest for
                        // cells, selection and buttons.
                        m_bases = m_bases.OrderBy(q => q.id).ToList();

                        // 選択対象のIDを絞り込み
                        m_select_index = ExtractSelectIndex(m_bases, RaidWork.Data.SelectedQuestID);

                        // スクロールViewの設定
                        m_scroll.Initialize(m_bases.Count, ScrollInEvent, ScrollOutEvent);
                        bool scrollable = m_scroll.CanScroll();

                        // 選択したインデックスが下端に表示されるようにスクロール
                        // 選択インデックスの次の行を表示下端にする
                        // 最大端の行に到達するとそれ以上はスクロールしない
                        if ( m_select_index > 0 )
                        {
                            // itemsParLine is the number of cells per row. For example, with 3 per
                            // row and selection 7, the row is 7/3 = 2, and adding one gives 3. A
                            // selection of 0 skips scrolling and keeps the top of the list.
                            int target_index = m_select_index / m_scroll.itemsParLine;

                            // 上記計算で出てきた index は 選択 index の一つ上になるため 1 足す
                            target_index++;

                            // 限界数より小さい場合
                            if (target_index < m_bases.Count)
                            {
                                m_scroll.ScrollToAnyLine(target_index);
                            }
                            else
                            {
                                m_scroll.ScrollToEndLine();
                            }
                        }

                        // Dragging is turned off when all rows fit in the view.
                        m_scroll_view.enabled = scrollable;


                        if (m_start_hide_objs != null)
                        {
                            for (int i = 0; i < m_start_hide_objs.Length; ++i)
                            {
                                // Shows the objects hidden in Awake now that the list has data.
                                m_start_hide_objs[i].SetActive(true);
                            }
                        }

                        // Donut表示更新
                        SelectCell(m_select_index);
                    }
                }
            }
        );
    }

    private void HideBossEffect()
    {
        m_boss_eff.gameObject.SetActive(false);
    }

    private void ShowBossEffect()
    {
        m_boss_eff.gameObject.SetActive(true);
    }

    /// <summary>
	/// 残り時間更新
    /// </summary>
    /// <param name="end">終了時間</param>
    private IEnumerator UpdateRemainTime(long end, WaitForSeconds wait_sec)
    {
        while (true)
        {
            // Compares the boss close time with the current time once per second. When the close
            // time is reached, it disables decide, shows the time-up text and ends. If the time
            // has already passed, this happens at once inside Setup.
            long now = TimeManager.CurrentTime;

            if (end <= now)
            {
				// 時間終了
				m_time_up = true;
                m_button_decide.isEnabled = false;
				m_decide.text = Raid.Text.TimeUp();
                break;
            }

            yield return wait_sec;
        }
    }

    /// <summary>
    /// Recommendボタン押下時のイベント
    /// </summary>
    private void OnClickedRecommend()
    {
        HideBossEffect();

        // The boss effect is hidden while the recommend window is open and turned back on by that
        // window's close delegate.
        var recommend = RecommendDeckWindow.CreateAndOpen(QuestUtil.GetBaseQuestByID(m_bases[m_select_index].id), null);
        recommend.m_window.ClosedDelegate += ShowBossEffect;
    }

    /// <summary>
    /// Rewardボタン押下時のイベント
    /// </summary>
    private void OnClickedReward()
    {
        HideBossEffect();

        // The reward window receives the exclude list built from this quest's crew items. The crew
        // items themselves are listed separately, and the drop grid is re-sorted with the raid
        // comparison.
        int quest_id = m_bases[m_select_index].id;
        SvItemData[] select_items = null;
        if (m_crews.ContainsKey(quest_id))
        {
            select_items = m_crews[quest_id];
        }

        var reward_list = QuestItemListWindow.OpenQuestRewardList(quest_id, Raid.Sort.CreateExcludeItems(select_items));
		reward_list.m_window.ClosedDelegate += ShowBossEffect;
        if(select_items != null)
        {
            reward_list.Listing(select_items, false);
        }

        var grid = reward_list.DropItemGrid;
        grid.sorting = UIGrid.Sorting.Custom;
        grid.onCustomSort = (left, right) => Raid.Sort.CompareQuestItemListCell(left, right);
        grid.Reposition();

    }

    /// <summary>
    /// Deceidボタン押下時のイベント
    /// </summary>
    private void OnClickedDecide()
    {
        // If the pre-battle condition check fails, this returns without raising eventDecided.
        // Otherwise eventDecided fires before the window either closes or changes scene.
        int select_quest_id = m_bases[m_select_index].id;

        //戦闘実行前条件
        if(BattleCondition.CanPlayBattle(select_quest_id,BattleCondition.JudgePhase.QuestSelect) == false)
        {
            return;
        }


        if (eventDecided != null)
        {
            eventDecided();
        }

        //同じクエストを選んでいて、編成が保存されている場合は閉じる
        if(select_quest_id == RaidWork.Data.SelectedQuestID && RaidWork.Data.EnemyDeck.Exist == true)
        {
            // The same quest as the stored one with a saved enemy deck only closes the window. Any
            // other choice loads the raid map for this boss and quest.
            Close();
        }
        else
        {
            Raid.ChangeSceneRaidMap(m_boss.id, select_quest_id, m_boss.eid);
        }
    }

    /// <summary>
    /// Cellボタン押下時のイベント
    /// </summary>
    private void OnClickedCell(int index)
    {
        // Clicking the already selected cell does nothing, so the change effect is not replayed.
        if (m_select_index == index) { return; }

        m_select_index = index;

        PlayChangeEffect();

		// セルのフレーム表示をすべて非表示にしてから選択セルを更新
		foreach (var cell in m_cells.Values) {
			// Unity's object check skips cells that were destroyed but are still in the
			// dictionary.
			if (cell) {
				cell.UnSelect();
			}
		}
        SelectCell(m_select_index);
    }
}
