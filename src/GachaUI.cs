/*
 * Runs the summon screen. Awake builds a GachaExecutor from the two direction players, registers
 * its connection and direction callbacks, and hides every page and tab. Start builds the top bar
 * and buttons, and in the new-window style it waits for the first pack list before sliding the
 * content in. LoadContents splits each pack list by tab_type, sorts each group by priority and
 * then id, and rebuilds every page. After a draw, OnGachaDirection applies the pooled user data
 * and starts a coroutine. That coroutine shows each result window in turn and waits for it to
 * close. The static fields are set from outside through the static setters and are shared by every
 * instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LinqWrapper;

//===================================================================
// Summon gacha UI
//===================================================================
public class GachaUI : MonoBehaviour
{
    //-------------------------------------------
    public static bool isGachaDebug = false;
    public bool develop = false;

    // UI Objects
    [SerializeField] private Transform m_gacha_top;     // 最上位GO
    public UITexture m_gacha_bg;                 // 背景
    [SerializeField] private GachaPage_Premium m_gacha_premium;   // プレミアガチャ
    [SerializeField] private GachaPage_Free    m_gacha_free;      // フリーガチャ
    [SerializeField] private GachaPage_Free    m_gacha_free_item; // フリーガチャ(消費アイテム無料)
    [SerializeField] private GachaPage_Ticket  m_gacha_ticket;    // チケットガチャ
	public GachaPage_Tutorial  m_gacha_tutorial;  // チュートリアルガチャ
	[SerializeField] private GachaDirectionPlayer_Premium  m_gacha_dir_premium;   // プレミアガチャ演出用
    [SerializeField] private GachaDirectionPlayer_Free     m_gacha_dir_free;      // フリーガチャ演出用

    public UIEventListener   m_btn_scout;         // スカウトショートカットボタン
    [SerializeField] private UIEventListener   m_btn_shop;          // SHOPボタン
    [SerializeField] private UIEventListener   m_btn_Noah;          // Noahボタン
    [SerializeField] private UITexture         m_character;         // ナビキャラ
    [SerializeField] private Transform         m_buttons;           // 下のボタン配置
    [SerializeField] private Transform         m_tab;               // タブボタン

    [SerializeField] private UIToggle          m_premium_tab;       // プレミアガチャタブ
    [SerializeField] private UIToggle          m_free_tab;          // フリーガチャタブ
    [SerializeField] private UIToggle          m_free_item_tab;     // フリーガチャ(消費アイテム無料)タブ
	[SerializeField] private UIToggle          m_ticket_tab;        // チケットガチャタブ

    [SerializeField] private Transform         m_spinner;           // gachaデータ取得 Spinnerアニメ

    [SerializeField] private GameObject        m_arrow;             // 矢印
    [SerializeField] private GameObject        m_root_panel;        // Panelオブジェクト
	[SerializeField] private GameObject        m_scroll_part = null;// スクロール

    /// <summary>
    /// Created under m_gacha_top in Start, so it stays null until Start has run.
    /// </summary>
    [HideInInspector] public FullWindow bar_top = null;

    //-------------------------------------------
    protected GachaExecutor m_exec = null;
    /// <summary>
    /// Character id that Start passes to HeroUtil.GetTexturePath to build m_bartender_path.
    /// </summary>
    public int id_bartender_chara = 11;
    /// <summary>
    /// Static, so it outlives this screen. It runs only when the bonus dialog that offers one more
    /// draw is answered with Deny.
    /// </summary>
    private static System.Action onemoreAction = null;
    /// <summary>
    /// Static. When this object is set and active, the bonus dialog offers one more draw; otherwise
    /// the plain bonus dialog opens.
    /// </summary>
    private static GameObject parentButtonGO;

    //-------------------------------------------
    string m_bartender_path = null;

    // フラグ類
    bool m_finished_loading = false;  // Gachaデータが初期化されてリストが組み始めたらTrueにする

    // -------------------------------------------
    // シーンダイレクト用パラメータ
    // GachaSceneDirectionJumpParameter
    private static SvGachaPack[] newPacks = null;

    //--------------------------------------
    public static bool isNewWindow { get { return TutorialManager.IsIntroDone && ! isGachaDebug; } }
    //-------------------------------------------
    // Desertiopn
    // Develop version or not.
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public void DevelopMode()
    {
        // Needs m_exec, so call it only after Awake. Because of the Conditional attribute, calls
        // to it are dropped from builds outside the editor.
        m_exec.is_debug = true;
    }

    //-------------------------------------------
    // Desertiopn
    // 初期化
    private void Awake()
    {
        // Gacha情報取得完了時コールバック登録
        m_exec = new GachaExecutor(m_gacha_dir_premium, m_gacha_dir_free);
        // A finished connection reloads the lists through OnGachaConnection without resetting the
        // scroll view.
        m_exec.SetConnectionEndEvent(OnGachaConnection);
        // A finished draw direction leads to OnGachaDirection, which shows the results.
        m_exec.SetDirectionEndEvent(OnGachaDirection);

		//中身のオブジェクトを殺しておく
        m_gacha_premium.gameObject.SetActive(false);
		m_gacha_tutorial.gameObject.SetActive(false);
        m_gacha_free.gameObject.SetActive(false);
        // The free-item page is optional, and every use of it in this class checks it for null
        // first.
        if(m_gacha_free_item != null)
            m_gacha_free_item.gameObject.SetActive(false);
        m_gacha_ticket.gameObject.SetActive(false);
		//タブも
        m_premium_tab.startsActive = false;
        m_free_tab.startsActive = false;
        if(m_free_item_tab != null)
            m_free_item_tab.startsActive = false;
        m_ticket_tab.startsActive = false;

		//レバー処理
		if(m_root_panel != null)
			m_root_panel.GetComponent<UIScrollView>().onDragFinished = new UIScrollView.OnDragFinished(OnFinished_Scroll);


		// During the tutorial the spinner and Noah button are hidden. Before the intro is done,
		// the bottom buttons and tabs are hidden and only the tutorial page shows, driven by the
		// premium direction player. After the intro, only the navigation character is hidden.
		if(TutorialManager.IsTutorial)
		{
	        m_spinner.gameObject.SetActive(false);
	        m_btn_Noah.gameObject.SetActive(false);

            if (!TutorialManager.IsIntroDone)
            {
                m_buttons.gameObject.SetActive(false);
                m_tab.gameObject.SetActive(false);
                m_gacha_tutorial.gameObject.SetActive(true);
                m_gacha_tutorial.SetDirection(m_gacha_dir_premium);
            }
            else if (m_character != null)
            {
                m_character.gameObject.SetActive(false);
            }
        }

        // Paired with the Pop in OnDestroy.
        StaticManager.Push(gameObject);
    }


	// ガチャスクロール後にコールするかも
	public static void SetGachaOneMoreAction(System.Action onAction)
	{
		onemoreAction = onAction;
	}
	public static void SetParentButton(GameObject go)
	{
		parentButtonGO = go;
	}
	public static void SetNewPacks(SvGachaPack[] packs)
	{
		newPacks = packs;
	}

    //-------------------------------------------
    // 廃棄
    private void OnDestroy()
    {
        StaticManager.Pop(gameObject);
        // Releases the bundle behind the bartender texture that Start began loading, along with
        // the objects loaded from it.
        AssetBundleData.Unload(m_bartender_path, /* unload_objects = */ true);
    }

    //-------------------------------------------
    // Desertiopn
    // 開始処理
    private IEnumerator Start()
    {
        // Passing true only offsets the scroll part and selects the premium tab, with no tween, so
        // the content waits out of place until loading ends.
        SlideInContent(true);

        // キャラ画像
        m_bartender_path = HeroUtil.GetTexturePath(id_bartender_chara, CharacterData.CHARA_TEX_SIZE.L_SIZE,
                                                   HeroAwakeningTypeDef.Normal);
        // The character texture loads only outside test mode and only when the widget exists.
        if( !TestDefine.TEST_MODE && m_character != null )
        {
            StartCoroutine(LoadAndSetTexture(m_character, m_bartender_path));
        }

        // カートトップ部分生成
        GameObject go = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Common/common_full_window.prefab", m_gacha_top, "bar_top");
        bar_top = go.GetComponent<FullWindow>();
        bar_top.BgVisible = false;
        // The full window's close button behaves like going back a scene.
        bar_top.CloseButtonDelegate = OnClicked_BackScene;

        // Onボタンイベント付与
        m_btn_scout.onClick = OnClicked_GoScout;
        m_btn_shop.onClick = OnClicked_Shop;
		// Outside the tutorial, after 0.4 s, one of three voice lines plays. The integer
		// Random.Range excludes its upper bound, so rand is 0, 1 or 2 and every case is covered.
		if(!TutorialManager.IsTutorial)
		{
			yield return new WaitForSeconds(0.4f);
			
	        // ハルホのセリフ
	        int rand = UnityEngine.Random.Range(0, 3);
	        switch (rand)
	        {
	            // あたし、なんで呼ばれてるのかな〜。
	            case 0: SeManager.PlaySE("VO_011_S01"); break;
	            // はいはーい、なんでしょ？
	            case 1: SeManager.PlaySE("VO_011_S02"); break;
	            // またアンタ？暇人かい。
	            case 2: SeManager.PlaySE("VO_011_S03"); break;
	        }
		}

        // Same guard as SlideInContent. Without the new-window style or a scroll part, there is no
        // slide-in, no character fade and no arrow.
        if (!isNewWindow || m_scroll_part == null) yield break;
        yield return new WaitForSeconds(0.4f);

        // Polls once per frame. Only SetGachaList sets m_finished_loading, so packs arriving
        // through OnGachaConnection do not end this wait.
        while (!m_finished_loading)
            yield return null;

        // Tweens the scroll part from its offset back to zero.
        SlideInContent(false);

        yield return new WaitForSeconds(0.7f);
        // The character fades 0.7 s after the slide starts, and then the scroll arrow appears.
        ExitCharacter();

        m_arrow.gameObject.SetActive(true);
    }

    /// <summary>
    /// Loads the first list with the scroll reset flag set to true. It then hides the spinner,
    /// releases the wait in Start and selects the premium tab.
    /// </summary>
    public void SetGachaList(SvGachaPack[] gacha_list)
    {
        LoadContents(gacha_list, true);

        m_spinner.gameObject.SetActive(false);
        m_finished_loading = true;

        // 全部揃ったところで初期タブを表示
        m_premium_tab.value = true;
    }

    private void OnGachaConnection(SvGachaPack[] gacha_list)
    {
        // A null list from the executor is ignored, and the pages keep their current contents.
        if(gacha_list == null) return;

        LoadContents(gacha_list);
    }

    /// <summary>
    /// tab_type 1 goes to premium, 2 to free and 3 to ticket, and any other value appears on no
    /// page. For example, tab types [1,2,2,3,5], where one tab-2 pack passes IsPileageGacha, give
    /// one pack each to premium, free, free_item and ticket, and the type-5 pack is dropped.
    /// </summary>
    private void LoadContents(SvGachaPack[] gacha_list, bool reset_scrollveiw = false)
    {
        SvGachaPack[] premium = null;
        SvGachaPack[] free = null;
        SvGachaPack[] free_item = null;
        SvGachaPack[] ticket = null;

        premium = System.Array.FindAll(gacha_list, i => (i.tab_type == 1));
        if(m_gacha_free_item == null)
        {
            free = System.Array.FindAll(gacha_list, i => (i.tab_type == 2));
        }
        else
        {
            // 消費アイテムのないガチャ→free
            free = System.Array.FindAll(gacha_list, i => (i.tab_type == 2 && !IsPileageGacha(i)));
            // 消費アイテムのあるガチャ→free_item
            free_item = System.Array.FindAll(gacha_list, i => (i.tab_type == 2 && IsPileageGacha(i)));
        }
        ticket = System.Array.FindAll(gacha_list, i => (i.tab_type == 3));

        // 消費アイテムガチャがない場合はタブ非表示
        if (free_item != null && m_free_item_tab != null)
        {
            // The free-item tab shows only when at least one pack is in that group. When free_item
            // is null, its visibility is left as it was.
            if(0<free_item.Length)
                m_free_item_tab.gameObject.SetActive(true);
            else
                m_free_item_tab.gameObject.SetActive(false);
        }

        // sort
        SortListByPriorityAndId(ref premium);
        SortListByPriorityAndId(ref free);
        if(free_item != null)
            SortListByPriorityAndId(ref free_item);
        SortListByPriorityAndId(ref ticket);

        // リビルド
        m_gacha_premium.RebuildGacha(premium, m_exec, reset_scrollveiw);
        m_gacha_free.RebuildGacha(free, m_exec, reset_scrollveiw);
        if (m_gacha_free_item != null)
            m_gacha_free_item.RebuildGacha(free_item, m_exec, reset_scrollveiw);
        m_gacha_ticket.RebuildGacha(ticket, m_exec, reset_scrollveiw);
        // バッジ数計算
        m_gacha_free.CalcBadgeNum();
        if (m_gacha_free_item != null)
            m_gacha_free_item.CalcBadgeNum();
        m_gacha_ticket.CalcBadgeNum();
    }

    /// <summary>
    /// All three conditions are tested on state_1 only; state_2 plays no part.
    /// </summary>
    private bool IsPileageGacha(SvGachaPack i)
    {
        // 消費アイテム無料ガチャはタブ2、state_1.item_categoryがpoint_type == 5を検査する
        // 定数も他で取れず、ハードコードしているが、使いまわしの多いイベントガチャなので特に問題視しない
        return i.state_1.point_type == 5 && i.state_1.item_category == ItemDef.GACHA_TICKET && i.state_1.item_id == 600;
    }

    // 結果演出
    private void OnGachaDirection(GameGachaExecResponse res, SvGachaPack pack)
    {
        List<UserData> user_data_list = UserDataManager.GetUserDataPool();
        SvUnlockData[] new_flags = null;
        // With a null or empty pool, new_flags stays null. The unlocks are read before
        // ApplyUserDataPool runs.
        if (user_data_list != null && 0 < user_data_list.Count)
        {
            // ユーザーデータは新規取得データが入っているが、unlocksは旧データで管理しておく（オフラインでガチャを引いた際に新規unlockが入っているかもしれないため）
            new_flags = user_data_list[0].unlocks;
        }
        UserDataManager.ApplyUserDataPool();

        // Runs on this component, so the sequence stops if this object is disabled or destroyed
        // partway through.
        StartCoroutine(OnGachaDirection_Coroutine(res, pack, new_flags));
    }

    /** @note オフラインガチャ対応。new_flagsはオンライン時はサーバから取得した新データ、オフライン時はexec.icsvから取得した旧データが返る */
    IEnumerator OnGachaDirection_Coroutine(GameGachaExecResponse res, SvGachaPack pack, SvUnlockData[] new_flags)
    {
        // A null response shows nothing at all.
        if (null == res)
        {
            yield break;
        }

        // The reset notice runs only for Box-type packs that have a non-empty reset message, and
        // the hero window waits until it finishes.
        bool is_box_reset = !string.IsNullOrEmpty(res.auto_box_reset_msg) && pack.gacha_type == (int)GachaTypeDef.Box;  // ハーレムガチャがリセットされた場合
        if (is_box_reset)
        {
            yield return StartCoroutine(OpenBoxGachaAutoResetEvent(pack, res.packs, res.auto_box_reset_msg, res.auto_box_reset_detail));
        }
        // 取得アイテム表示
        if (res.heroes != null && res.heroes.Length > 0)
        {
            // Set by the hero window's close callback; the loop below holds the sequence until
            // then.
            bool hasCheckedHeroes = false;
            GachaHeroesWindow.CreateAndOpen(res.heroes, new_flags,
                                            () => { hasCheckedHeroes = true; });
            // キャラ演出ウィンドウの制御
            while (!hasCheckedHeroes) yield return null;

        }

        // ボーナスアイテム演出
        if (null != res.bonus_items && 0 < res.bonus_items.Length)
        {
            bool is_open = true;
            string item_names = string.Empty;
            // Each bonus item becomes one line: icon tag, name and "x" with the count. For
            // example, items with counts 3 and 1 give "…x3\n…x1" once the trailing newline is
            // trimmed.
            foreach (SvItemData item in res.bonus_items)
            {
                item_names += IconTagDef.Get_24(item.category, item.id);
                item_names += ItemUtil.GetItemName(item.category, item.id);
                item_names += string.Format("x{0}", item.num);
                item_names += "\n";
            }

            // 最後の改行
            item_names = item_names.TrimEnd('\n');
            // Hands the text to the dialog's context format before the dialog opens.
            DialogBase.SetContextFormatStrings(item_names);


			// おだんごくん用判定　ガチャスクロールで押された場合とそうでない場合でダイアログを切り替え
			if(parentButtonGO != null && parentButtonGO.activeSelf)
			{
				// これもってたらチュートリアルでないはず。(´・ω・｀)
				DialogMessage.Open(DIALOG_KIND.GACHA_BONUS_DIALOG, null, (rep) =>
				{
					// Cleared on any reply. On Deny, the one-more action also runs.
					is_open = false;
					if(rep == WindowResponse.Reply.Deny)
	                {
						if(onemoreAction != null)
							onemoreAction();
	                }
				});
			}
			else
			{
				DialogMessage.Open(DIALOG_KIND.GACHA_BONUS_DIALOG_WITHOUT_ONEMORE, null, (rep) =>
				{
					is_open = false;
				});
			}
			// UIの制御
			while (is_open) yield return null;
        }

        // Asks the insertion manager for the two after-gacha dialog types and waits until none is
        // active. Only then does the poster opening and review check run.
        SingletonBase<DialogInsertionManager>.Instance.EvalInsertion(InsertionPlaceDef.AFTER_GACHA, new InsertionDialogType[] { InsertionDialogType.CpShopOffer, InsertionDialogType.TodaysNews });
        while (SingletonBase<DialogInsertionManager>.Instance.IsAnyDialogActive) yield return null;

        // 伝説ポスター開封
        ItemUtil.EvalOpenLegendWantedPosterFull(res.items);

        // Noahレビュー 対象ユーザ:一番最初にレアリティが[★5]が出たユーザ
        if(res.heroes != null) NoahReview(res.heroes);
    }

    /** @brief ハーレムガチャのリセット通知。ガチャ実行後呼ばれるOnGachaDirectionで、resがあるときに呼び出される。 */
    IEnumerator OpenBoxGachaAutoResetEvent(SvGachaPack exec_pack, SvGachaPack[] recent_packs, string auto_box_reset_msg, string auto_box_reset_detail)
    {
        // ガチャ実行後は既存枠と新枠が混ざっているので、実行ガチャと同じIDのものを抜き出す
        List<SvGachaPack> box_gacha_packs = recent_packs.Where(delegate(SvGachaPack pack) { return pack.id == exec_pack.id || pack.id == exec_pack.group_gacha_id; }).ToList();  // IDが変化する可能性のあるものは廃止されidがマイナスになる・group_gacha_idでのみ返ってくるの2パターンあるっぽい
        // Keeps packs whose id equals either the executed pack's id or its group_gacha_id. If none
        // match, nothing is shown and the coroutine ends at once.
        if (null != box_gacha_packs && box_gacha_packs.Any())
        {
            // Ascending id, so the lineup window gets the lowest id. For example, ids 12 and 7
            // give 7.
            box_gacha_packs.Sort((a, b) => a.id - b.id);
            
            bool is_open = true;
            DialogMessage.Open(DialogBase.Type.Confirm, auto_box_reset_msg, string.Empty, Localization.Get("DIALOG_BUTTON_OK"), string.Empty, null, (replay) =>
            {
                // The lineup opens only after the confirm dialog is answered. is_open clears only
                // when the lineup window closes, so the wait covers both windows.
                GachaBoxLineupWindow win = GachaBoxLineupWindow.Create(box_gacha_packs.First(), GachaBoxLineupWindow.Situation.RESET_AUTO, auto_box_reset_detail);
                win.m_window.ClosedDelegate = () => { is_open = false; };
            });
            while (is_open) yield return null;
        }
    }

    private void NoahReview(SvUserHeroData[] heroes)
    {
        // チュートリアル中はチュートリアルダイアログを優先し、レビューダイアログは表示しない
        if(TutorialManager.IsTutorial) return;

        // 初回の★5ガチャ後だけなのでPlayerPrefsに記録する
        int flag = PlayerPrefs.GetInt("NOAH_REVIEW_GACHA", 0);
        // The check runs only while the saved value is 0. A draw without a rarity-5 hero leaves it
        // at 0, so a later draw is checked again.
        if(flag == 0)
        {
            SvUserHeroData h = heroes.Where(i => 5 <= i.rarity).FirstOrDefault();

            if (h != null && NoahHandler.Instance.enabled)
            {
                if (NoahUnity.Noah.Instance.GetReviewFlag())
                {
                    NoahUnity.Noah.Instance.Review("gacha", null);
                }
                // Set to 1 whenever a rarity-5 hero was found and the handler is enabled, even if
                // the review flag was false, so this check can pass only once per device.
                PlayerPrefs.SetInt("NOAH_REVIEW_GACHA", 1);
            }
        }
    }

    private void SortListByPriorityAndId(ref SvGachaPack[] gacha_list)
    {
        // Sorts in place: ascending priority, then ascending id. For example, (priority 2, id 5),
        // (1, 9), (1, 3) becomes (1, 3), (1, 9), (2, 5).
        Array.Sort(gacha_list, (a, b)=>{
            if (a.priority < b.priority) return -1;
            else if( a.priority > b.priority ) return 1;
            else return a.id - b.id;
        });
    }

    private IEnumerator LoadAndSetTexture(UIWidget widet, string asset_path)
    {
        var itr = AssetBundleManager.LoadAsset<Texture2D>(asset_path, true);
        // Steps the loader by hand once per frame. Its last Current is the loaded texture.
        while (itr.MoveNext()) { yield return null; }

        // If the load produced nothing, the widget keeps its existing texture.
        if (itr.Current != null)
        {
            widet.mainTexture = itr.Current;
        }
    }


	// スクロール終了時処理
	private void OnFinished_Scroll()
	{
		// Runs when a drag ends, the same check InitializeArrow runs.
		CheckArrowActivation();
	}
	//アローはスクロールがリセットされても動かないのでここで処理を呼んでもらう
	public void InitializeArrow()
	{
		CheckArrowActivation();
	}
	private void CheckArrowActivation()
	{
		// Counts the cells on the premium, free and ticket pages minus one, and multiplies by the
		// premium grid's cell width; the free-item page's cells are added at that same width. For
		// example, 3+2+1 cells at width 200 give 1000.
		float root_width = (( m_gacha_premium.m_grid.GetChildList().size +
		              m_gacha_free.m_grid.GetChildList().size +
		              m_gacha_ticket.m_grid.GetChildList().size -1) * m_gacha_premium.m_grid.cellWidth);
		if ( m_gacha_free_item != null )
			root_width += (m_gacha_free_item.m_grid.GetChildList().size * m_gacha_premium.m_grid.cellWidth);
		// A tenth of a cell, taken off both ends as margin. In the 1000 example this gives 1000 -
		// 2×20 = 960.
		float cell_width = (m_gacha_premium.m_grid.cellWidth * 1.0f / 10.0f);	//端さの余裕を見る

		float content_width = root_width - (cell_width * 2);
		
		// The arrow hides once the panel has scrolled left past the content width. With 960, x =
		// -1000 hides it and x = -500 shows it.
		if( content_width < -(m_root_panel.transform.localPosition.x))
			m_arrow.gameObject.SetActive(false);
		else
			m_arrow.gameObject.SetActive(true);
	}



    //-------------------------------------------
    // Desertiopn
    // 戻るボタン押下
    private void OnClicked_BackScene(GameObject btn)
    {
        SceneManager.BackScene();
    }

    //-------------------------------------------
    // Desertiopn
    // スカウトボタン押下
    private void OnClicked_GoScout(GameObject btn)
    {
        ChangeSceneParam param = SceneUtil.GetSceneChangeParam(Scene.scout);
        SceneManager.ChangeScene(param);
    }

    //-------------------------------------------
    // Desertiopn
    // SHOPボタン押下
    private void OnClicked_Shop(GameObject btn)
    {
        // Opens the shop with a reply callback that does nothing.
        ShopWindow.Open(null, (rep) => { });
    }

    //-------------------------------------------
    // Desertiopn
    // NavigationManagerからバックボタン処理前に呼び出される関数
    private void SendMessageBack()
    {
        // チュートリアル時
        if (TutorialManager.IsTutorial)
        {
            // ガチャハブチュートリアルの、ガチャをキャンセルしたときの挙動は確認出来てないがとりあえずチュートリアル部分並列して実装。
            //ダイアログ生成
            ApplicationQuitConfirmDialog.Open();
        }
        else
        {
            // Outside the tutorial, the back key works like the close button. In the tutorial it
            // asks whether to quit the app instead.
            OnClicked_BackScene(gameObject);
        }
    }

    //---------------------- 演出 --------------
    //---------------Content----------------
    private void SlideInContent(bool is_waiting = false)
    {
        // The same guard as the second half of Start, so the offset and the tween happen only in
        // the new-window style.
        if (!isNewWindow || m_scroll_part == null) return;

        m_premium_tab.value = true;

        // Translate without a Space argument moves along the local x axis, 10 units.
        m_scroll_part.transform.Translate(new Vector3(10.0f, 0.0f, 0.0f));
        if (!is_waiting)
        {
            // Tweens from the current offset to world-space zero over 1 s with ease-out. This
            // happens only on the second, non-waiting call.
            TweenPosition tw = TweenPosition.Begin(m_scroll_part, 1.0f, Vector3.zero);
            tw.worldSpace = true;
            tw.SetStartToCurrentValue();
            tw.method = UITweener.Method.EaseOut;
        }
    }


    //------------------Character--------------------
    private void ExitCharacter()
    {
        // Fades the navigation character to zero alpha over 0.2 s.
        TweenAlpha alpha = TweenAlpha.Begin(m_character.gameObject, 0.2f, 0.0f);
    }

}
