/*
 * Shows a confirmation window for crew operations (release, release all, reinforce, fire, evolve,
 * reset, assign, sell info) and runs the chosen operation once OK is pressed. Each public Open*
 * method first calls Open, which activates the object, clears highlights and plays the entry
 * animation. It then fills the title, text and button label through one *Content method and stores
 * the action to run in OKButtonEvent. OnOK closes the window before invoking that action, and the
 * action sends a server request and refreshes CrewSettingWindow. Update drives m_Proc, which holds
 * one pending per-frame step: a one-shot scroll reset or the wait for the close animation.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CrewSettingConfirmDialog : MonoBehaviour
{
    #region 定数
    /// <summary>
    /// Colour tag placed in front of every body text by SetText; the matching "[-]" there closes
    /// it.
    /// </summary>
    private const string NORMAL_COLOR_CODE = "[282828]";
    #endregion

    #region SerializeField
    [SerializeField]
    private GameObject m_window_obj;			    // ウィンドウ全体
    [SerializeField]
    private UISprite m_window_bg;				    // ウィンドウ本体の背景
    [SerializeField]
    private UILabel m_title_label;				    // 確認ウィンドウのタイトル
	[SerializeField]
    private UICustomLabel m_text_label;				// 確認ウィンドウのテキスト
    [SerializeField]
    private UICustomLabel m_ok_label;				// 確認ウィンドウのOKボタンのラベル
    [SerializeField]
    private UIPanel m_content_panel;                // 詳細テキストに絡むパネル
    [SerializeField]
    private UISprite m_content_bg;                  // 詳細テキストに絡む背景
    [SerializeField]
    private Transform m_content_root;               // 詳細テキストの親No
	[SerializeField]
	private UIScrollView m_content_scroll;          // 詳細テキストをスクロールさせるスクロールビュー
    [SerializeField]
	private float m_content_height_dif = 100f;      // 子分一覧表示の際のサイズ差分
	[SerializeField]
    private UIEventListener m_close_button;			// Close
    [SerializeField]
    private UIEventListener m_back_button;			// Back
    [SerializeField]
    private UIEventListener m_ok_button;			// OK
    [SerializeField]
    private AnimationClip m_right_enter;		    // アニメーション右から入ってくる
    [SerializeField]
    private AnimationClip m_left_enter;			    // アニメーション左から入ってくる
    [SerializeField]
    private AnimationClip m_center_enter;           // アニメーション消費表示ありの際入ってくるアニメ
    [SerializeField]
    private CampaignPartsPercent m_campaign_parts; //コスト消費表示
    #endregion

    #region メンバ変数
    /// <summary>
    /// Holds a single per-frame step in Func. Assigning a new step replaces any pending one, so
    /// Close replaces a scroll reset that has not run yet.
    /// </summary>
    private Procedure m_Proc = new Procedure();
    /// <summary>
    /// Base sizes captured in Awake. SetContentArea always starts from these values, so repeated
    /// calls never add up the height difference.
    /// </summary>
    private float m_init_content_panel_height;
    private float m_init_content_bg_height;
    private float m_init_content_root_offset;
    private ConnectBase m_Connector = new ConnectBase();
    /// <summary>
    /// CLOSE means hidden or closing. Close uses this value to ignore repeated calls, and
    /// GetAnimName reads it to choose a clip.
    /// </summary>
    private OpenType m_now_open_type = OpenType.CLOSE;
    /// <summary>
    /// The single action run by OnOK. Each Open* method overwrites it, and each handler sets it
    /// back to null after running.
    /// </summary>
    private Action OKButtonEvent = null;
    public Action CloseEvent = null;// 閉じた瞬間に1回呼び出されるイベント
    /// <summary>
    /// Carries the ids from OpenReleaseAll to OnReleaseAll. ReleaseAllCrew clears it after issuing
    /// the request.
    /// </summary>
    private long[] release_crew_ids;
    #endregion

    #region デバッグ
    /// <summary>
    /// Selects the side-entry clips when true and the centre clip when false (see GetAnimName).
    /// </summary>
    public static bool debug_mode = true;
    private static Action<bool> dls;
    #endregion

    #region MonoBehaviour関数
    /// <summary>
    /// Caches the content panel, background and root sizes before any dialog changes them.
    /// SetContentArea depends on these values.
    /// </summary>
    void Awake()
    {
        m_back_button.gameObject.SetActive(false);
        // CloseボタンにOnClickをセット
        m_close_button.onClick = OnClose;
        // OKボタンにOnClickをセット
        m_ok_button.onClick = OnOK;
        m_init_content_panel_height = m_content_panel.height;
        m_init_content_bg_height = m_content_bg.height;
        m_init_content_root_offset = m_content_root.localPosition.y;
    }

    void Update()
    {
        // Runs whatever step m_Proc currently holds, either ResetPos or WaitCloseAnimEnd.
        m_Proc.Execute();
    }
    #endregion

    #region 初期化
    //画面を最初に開いた時に一回だけ呼ばれる
    public void Initialize()
    {
        // 非アクティブ化するのは自分自身
        gameObject.SetActive(false);
    }
    #endregion

    #region 開く処理
    public void OpenReleaseCrew(long user_crew_id)//解除画面
    {
		// Open comes first because its DisableLeadingEffect clears the selection frames that some
		// of the Open* methods set afterwards.
		Open (OpenType.RIGHT);
        ReleaseContent(user_crew_id);
		OKButtonEvent = OnReleaseCrew;
    }

    public void OpenReleaseAll(long[] user_crew_ids)//一括解除
    {
        Open(OpenType.RIGHT);
        // Stored so OnReleaseAll can read the same ids later, because OKButtonEvent takes no
        // arguments.
        release_crew_ids = user_crew_ids;
        ReleaseAllContent(user_crew_ids);
        OKButtonEvent = OnReleaseAll;
    }

    public void OpenReinforceFreeCrew(long user_crew_id)
    {
		//武将一覧の子分
		Open(OpenType.LEFT);
		ReinforceContent(user_crew_id);
		OKButtonEvent = OnReinforceFreeCrew;
		// Set after Open, since Open clears all selection frames; the highlight would be lost if
		// this ran first.
		CrewSettingWindow.Instance.CrewPart.SetSelectFrameCrew(user_crew_id);
    }

    public void OpenFireCrew(long user_crew_id)
    {
        //武将一覧の子分
        Open(OpenType.LEFT);
        FireContent(user_crew_id);
        OKButtonEvent = OnFireCrew;
        CrewSettingWindow.Instance.CrewPart.SetSelectFrameCrew(user_crew_id);
    }

    public void OpenEvolveFreeCrew(long user_crew_id)
    {
        //武将一覧の子分
        Open(OpenType.LEFT);
        EvolveContent(user_crew_id);
        OKButtonEvent = OnEvolveFreeCrew;
        CrewSettingWindow.Instance.CrewPart.SetSelectFrameCrew(user_crew_id);
    }

    public void OpenResetCrewInfoFreeCrew(long user_crew_id)
    {
        Open(OpenType.LEFT);
        ResetCrewInfoContent(user_crew_id);
        OKButtonEvent = OnResetCrewInfoFreeCrew;
        CrewSettingWindow.Instance.CrewPart.SetSelectFrameCrew(user_crew_id);
    }

	public void OpenReinforceHeroesCrew(long user_crew_id)
    {
        Open(OpenType.RIGHT);
        ReinforceContent(user_crew_id);
        OKButtonEvent = OnReinforceHeroesCrew;
        // The hero-side paths highlight the selected slot with a flag, while the crew-list paths
        // pass the crew id.
        CrewSettingWindow.Instance.HeroPart.SetSelectFrameCrew(true);
    }

    public void OpenEvolveHeroesCrew(long user_crew_id)
    {
        Open(OpenType.RIGHT);
        EvolveContent(user_crew_id);
        OKButtonEvent = OnEvolveHeroesCrew;
        CrewSettingWindow.Instance.HeroPart.SetSelectFrameCrew(true);
    }

    public void OpenResetCrewInfoHeroesCrew(long user_crew_id)
    {
        Open(OpenType.RIGHT);
        ResetCrewInfoContent(user_crew_id);
        OKButtonEvent = OnResetCrewInfoHeroesCrew;
        CrewSettingWindow.Instance.HeroPart.SetSelectFrameCrew(true);
    }

	public void OpenSetCrew(long user_crew_id)
	{
		Open(OpenType.RIGHT);
		// If the hero slot currently selected already holds a known crew, the dialog asks to
		// overwrite it. Otherwise it asks to add the crew to an empty slot.
		if (UserDataManager.Crews.ContainsKey(CrewSettingWindow.Instance.HeroPart.SelectedUserCrewID) == true)//空きがない
		{
			OverWriteCrewContent(user_crew_id);
			OKButtonEvent = OnOverWrite;
		}
		else
		{
			AddCrewContent(user_crew_id);
			OKButtonEvent = OnPutCrew;
		}
		CrewSettingWindow.Instance.HeroPart.SetSelectFrameCrew(true);
	}

    public void OpenSellCrewInfo(long user_crew_id)
    {
        // Opens only when hidden, so choosing another sale target while the window is shown only
        // replaces the content and does not replay the entry animation.
        if (!gameObject.activeSelf)
        {
            Open(OpenType.LEFT);
        }

        // Large mode enlarges the scroll area and hides the close and OK buttons, so this view has
        // no OK action.
        SetContentArea(true);

        //売却武将の名称
        string name = UserDataManager.Crews[user_crew_id].name;
        SetTitle(name);
        //売却武将のスキル表示
        string text = GetCrewBonusStr(user_crew_id);
        SetText(text);
    }
    #endregion

    #region 表示の為の文字列取得
    /// <summary>
    /// Builds one line per non-zero stat and per set skill id, in a fixed order: hp, atk, cannon
    /// skill, cannon interval, skill1, skill2, skill3, ex skill. Indention puts a newline only
    /// between entries. For example, a crew with hp 100, atk 0, cannon_skill 5 and no skills gives
    /// the hp text, a newline, then the cannon skill text. A crew id not in Crews gives an empty
    /// string.
    /// </summary>
    private string GetCrewBonusStr(long user_crew_id)
    {
        string text = string.Empty;
        if (UserDataManager.Crews.ContainsKey(user_crew_id))
        {
            SvUserCrewData user_crew_data = UserDataManager.Crews[user_crew_id];

            if (user_crew_data.hp > 0)
            {
                var hp = CrewUtil.GetHpString(user_crew_data.hp);
                text += hp;
            }
            if (user_crew_data.atk > 0)
            {
                var atk = CrewUtil.GetAtkString(user_crew_data.atk);
                Indention(ref text);
                text += atk;
            }
            if (user_crew_data.cannon_skill > 0)
            {
                var cannon_skill = CrewUtil.GetCannonSkillPlusString(user_crew_data.cannon_skill);
                Indention(ref text);
                text += cannon_skill;
            }
            if (user_crew_data.cannon_interval > 0)
            {
                var cannon_interval = CrewUtil.GetCannonIntervalPlusString(user_crew_data.cannon_interval);
                Indention(ref text);
                text += cannon_interval;
            }
            // Skill texts are built with the selected hero's personal_id; it stays 0 when no hero
            // is selected or found.
            int personal_id = 0;
            if (UserDataManager.Heroes.ContainsKey(CrewSettingWindow.Instance.SelectedUserHeroID))
            {
				personal_id = UserDataManager.Heroes[CrewSettingWindow.Instance.SelectedUserHeroID].personal_id;
            }
            if (user_crew_data.skill1_id != 0)
            {
                var skill1_id = CrewUtil.GetCrewSkillAndExplainText(user_crew_data.skill1_id, true, personal_id);
                Indention(ref text);
                text += skill1_id;
            }
            if (user_crew_data.skill2_id != 0)
            {
                var skill2_id = CrewUtil.GetCrewSkillAndExplainText(user_crew_data.skill2_id, true, personal_id);
                Indention(ref text);
                text += skill2_id;
            }
            if (user_crew_data.skill3_id != 0)
            {
                var skill3_id = CrewUtil.GetCrewSkillAndExplainText(user_crew_data.skill3_id, true, personal_id);
                Indention(ref text);
                text += skill3_id;
            }
            if (user_crew_data.skillex_id != 0)
            {
                // The extra true argument is passed only for the ex skill.
                var skillex_id = CrewUtil.GetCrewSkillAndExplainText(user_crew_data.skillex_id, true, personal_id, true);
                Indention(ref text);
                text += skillex_id;
            }
        }
        return text;
    }

    /// <summary>
    /// Appends a newline only when some text already exists, so the first entry never starts with a
    /// blank line.
    /// </summary>
    static void Indention(ref string text)
    {
        if (text != string.Empty)
        {
            text += '\n';
        }
    }
    #endregion

    #region コンテンツ表示
    private void ReleaseContent(long user_crew_id)
	{
		SetTitle(Localization.Get("CREW_SET_REMOVE_CONFIRM"));
        SetContentArea(false);
		string text = Localization.Get("CREW_SET_REMOVE_CONFIRM_TEXT");
		// When the crew is unknown, the title is set but the body text and button label keep
		// whatever the previous dialog left in them.
		if (UserDataManager.Crews.ContainsKey(user_crew_id))
		{
			string user_crew_name = UserDataManager.Crews[user_crew_id].name;
			string user_hero_name = HeroUtil.GetName(CrewSettingWindow.Instance.SelectedUserHeroID);
			string tmp_text = string.Format(text, user_crew_name, user_hero_name);
			SetText(tmp_text);

			// The reinforce cost template is reused here with the release food cost formatted into
			// it.
			string btn_text = Localization.Get("CREW_SET_REINFORCE_COST");//食料表示のために流用
			int food = CrewUtil.GetReleaseCost(user_crew_id);
            string str = SimFunc.GetResourcesStr(food);
            // During the free-removal campaign, the cost string keeps its value but is recoloured
            // with the campaign colour.
            if (CampaignUtil.IsCampaignValid(CampaignTypeDef.CREW_REMOVE_FREE))
            {
                str = ColorCode.GetTextColorCode(str, ColorType.CampaignNo);
            }

            string tmp_btn_text = string.Format(btn_text, str);
            m_campaign_parts.gameObject.SetActive(false);
			SetButtonTitle(tmp_btn_text);
		}
	}

    /// <summary>
    /// Sums the release cost of every id into a single label. An empty array gives a cost of 0. The
    /// campaign check used for single releases is not applied here.
    /// </summary>
    private void ReleaseAllContent(long[] user_crew_ids)
    {
        // The title and body here are literal strings, not Localization keys.
        SetTitle("$一括設定解除");
        SetContentArea(false);
        string text = "$子分をすべて外します";
        SetText(text);
        string btn_text = Localization.Get("CREW_SET_REINFORCE_COST");//食料表示のために流用
        int food = 0;
        foreach(long user_crew_id in user_crew_ids)
        {
            int tmp_food = CrewUtil.GetReleaseCost(user_crew_id);
            food += tmp_food;
        }
        string str = SimFunc.GetResourcesStr(food);

        string tmp_btn_text = string.Format(btn_text, str);
        m_campaign_parts.gameObject.SetActive(false);
        SetButtonTitle(tmp_btn_text);
    }

    private void ReinforceContent(long user_crew_id)
    {
        CrewWork work = new CrewWork(user_crew_id);

        SetTitle(Localization.Get("CREW_SET_REINFORCE_CONFIRM"));
        SetContentArea(false);
		string text = Localization.Get("CREW_SET_REINFORCE_TEXT");
        string tmp_text = string.Format(text, work.Name);
        SetText(tmp_text);

        string btn_text = Localization.Get("CREW_SET_REINFORCE_COST");
        int food = CrewUtil.GetUpgradeCost(user_crew_id);
        m_campaign_parts.gameObject.SetActive(true);
        // The reinforce cost is shown through the campaign percentage part instead of the OK
        // label, so the OK label is not updated on this path.
        m_campaign_parts.SetNumber(btn_text, food);
    }

    private void FireContent(long user_crew_id)
    {
        SetTitle(Localization.Get("CREW_SET_FIRE_CONFIRM"));
        SetContentArea(false);
        string text = Localization.Get("CREW_SET_FIRE_CONFIRM_TEXT");
        if (UserDataManager.Crews.ContainsKey(user_crew_id))
        {
            string crew_name = UserDataManager.Crews[user_crew_id].name;
            string tmp_text = string.Format(text, crew_name);
            SetText(tmp_text);
        }

        m_campaign_parts.gameObject.SetActive(false);
        SetButtonTitle(Localization.Get("DIALOG_BUTTON_OK"));
    }

    private void EvolveContent(long user_crew_id)
    {
        CrewWork work = new CrewWork(user_crew_id);

        SetTitle(Localization.Get("CREW_SET_EVOLVE_CONFIRM"));
        SetContentArea(false);
        string text = Localization.Get("CREW_SET_EVOLVE_TEXT");
        string tmp_text = string.Format(text, work.Name);
        SetText(tmp_text);

        string btn_text = Localization.Get("CREW_SET_EVOLVE_COST");//食料表示のために流用
        // Stays -1 when no rarity data is found, and that -1 is then formatted into the label.
        int cost = -1;
        SvCrewRarityData rdata = CrewUtil.GetCrewRarityData(user_crew_id);
        if (rdata != null)
        {
            cost = rdata.limitbreak_cost;
        }

        int item_num = 0;
        SvItemData item = UserDataManager.GetItemData(ItemDef.CREW_LIMIT_BREAK_FOOD, 0);
        if (item != null)
        {
            item_num = item.num;
            // Caps the owned count at 999 for display only; for example, 1500 items is shown as
            // 999.
            if(item_num > 999)
            {
                item_num = 999;
            }
        }

        // The label is the owned item count followed by the cost, both formatted with
        // SimFunc.GetResourcesStr.
        btn_text = string.Format(Localization.Get("CREW_SET_EVOLVE_ITEM_NUM"), SimFunc.GetResourcesStr(item_num))
            + string.Format(btn_text, SimFunc.GetResourcesStr(cost));

        m_campaign_parts.gameObject.SetActive(false);
        SetButtonTitle(btn_text);
    }

    private void ResetCrewInfoContent(long user_crew_id)
    {
        CrewWork work = new CrewWork(user_crew_id);

        SetTitle(Localization.Get("CREW_SET_RESET_CREW_CONFIRM"));
        SetContentArea(false);
        string text = Localization.Get("CREW_SET_RESET_CREW_TEXT_1");
        string tmp_text = string.Format(text, work.Name);
        SetText(tmp_text);

        m_campaign_parts.gameObject.SetActive(false);
        SetButtonTitle(Localization.Get("DIALOG_BUTTON_OK"));
    }

	private void OverWriteCrewContent(long user_crew_id)//上書き確認
	{
		SetTitle(Localization.Get("CREW_SET_CONFIRM"));
        SetContentArea(false);
		if (UserDataManager.Crews.ContainsKey(user_crew_id))
		{
			string text = Localization.Get("CREW_SET_CONFIRM_TEXT");
			string add_crew_name = UserDataManager.Crews[user_crew_id].name;//武将一覧から
			// Reads the crew in the selected hero slot without a check. OpenSetCrew calls this
			// only after confirming that id is in Crews.
			string remove_crew_name = UserDataManager.Crews[CrewSettingWindow.Instance.HeroPart.SelectedUserCrewID].name;//あげられちゃう人
			string user_hero_name = HeroUtil.GetName(CrewSettingWindow.Instance.SelectedUserHeroID);
			// Format arguments in order: the incoming crew, the crew being replaced, and the
			// hero's name.
			string tmp_text = string.Format(text, add_crew_name, remove_crew_name, user_hero_name);
			SetText(tmp_text);
		}

        m_campaign_parts.gameObject.SetActive(false);
        SetButtonTitle(Localization.Get("DIALOG_BUTTON_OK"));
	}

	private void AddCrewContent(long user_crew_id)//装備確認
	{
		SetTitle(Localization.Get("CREW_SET_CONFIRM"));
        SetContentArea(false);
		if (UserDataManager.Crews.ContainsKey(user_crew_id))
		{
			string text = Localization.Get("CREW_SET_ADD");
			string add_crew_name = UserDataManager.Crews[user_crew_id].name;
			string user_hero_name = HeroUtil.GetName(CrewSettingWindow.Instance.SelectedUserHeroID);
			string tmp_text = string.Format(text, add_crew_name, user_hero_name);
			SetText(tmp_text);
		}

        m_campaign_parts.gameObject.SetActive(false);
        SetButtonTitle(Localization.Get("DIALOG_BUTTON_OK"));
	}
    #endregion

    #region 共通描画設定
    /// <summary>
    /// Always starts from the sizes cached in Awake. With the default difference of 100, large mode
    /// gives the panel and background 100 more height, moves the root 50 lower, and pins the scroll
    /// content to the top; normal mode restores the cached values with a centre pivot. The scroll
    /// reset is handed to m_Proc so it runs on a later Update, after the new rect is applied.
    /// </summary>
    private void SetContentArea(bool large = false)
    {
        var contentAreaHeight = m_init_content_panel_height;
        var contentBgHeight = m_init_content_bg_height;
        var contentRootOffset = m_init_content_root_offset;
        UIWidget.Pivot pivot = UIWidget.Pivot.Center;
        if (large == true)
        {
            contentAreaHeight += m_content_height_dif;
            contentBgHeight += m_content_height_dif;
            contentRootOffset += -(m_content_height_dif / 2f);
            pivot = UIWidget.Pivot.Top;
        }
		// Keeps the current clip-region y and width and changes only the height, with x fixed at
		// 0.
		m_content_panel.SetRect(0f, m_content_panel.baseClipRegion.y, m_content_panel.width, contentAreaHeight);
        m_content_bg.height = (int)contentBgHeight;
        m_content_root.localPosition = new Vector3(0f, contentRootOffset, 0f);
        m_content_scroll.contentPivot = pivot;
        m_close_button.gameObject.SetActive(!large);
        m_ok_button.gameObject.SetActive(!large);

        m_Proc.Func = ResetPos;
    }

    /// <summary>
    /// Runs once: it clears m_Proc.Func right after resetting the scroll position.
    /// </summary>
    private void ResetPos()
    {
        m_content_scroll.ResetPosition();
        m_Proc.Func = null;
    }

    private void SetTitle(string title)
    {
		m_title_label.text = title;
    }


	/// <summary>
	/// 可変タグ
	/// red,blue の指定が可能
	/// </summary>
    private void SetText(string tag_text)
    {
        // Wraps the text in the default colour so that any tags inside it can still override the
        // colour locally.
        m_text_label.SetTagText(NORMAL_COLOR_CODE + tag_text + "[-]");
    }

    private void SetButtonTitle(string tag_text)
    {
        m_ok_label.SetTagText(tag_text);
    }

    /// <summary>
    /// Disables the sell part's multi-select and auto-select buttons while the dialog is shown;
    /// Close enables them again. The type is stored before GetAnimName, because that method reads
    /// the field and not its argument. The window and background positions are reset to zero before
    /// the clip plays forward from its start.
    /// </summary>
    private void Open(OpenType type)
    {
        gameObject.SetActive(true);
        DisableLeadingEffect();
        SetEnabledSellButton(false);

        m_now_open_type = type;
        m_window_obj.transform.localPosition = Vector3.zero;
        m_window_bg.transform.localPosition = Vector3.zero;
        string anim_name = GetAnimName(type);
        // ウィンドウオープンアニメをセットしてウィンドウを開く
        GetComponent<Animation>()[anim_name].time = 0.0f;
        GetComponent<Animation>()[anim_name].speed = 1.0f;
        GetComponent<Animation>().Play(anim_name);
    }

	private enum OpenType
	{
		CLOSE = 0,
		RIGHT = 1,
		LEFT = 2,
	}

    /// <summary>
    /// Does nothing while already closed, so a second call cannot fire CloseEvent twice or replay
    /// the animation. The clip name is read before m_now_open_type is set to CLOSE, since
    /// GetAnimName would return an empty name after that.
    /// </summary>
    public void Close()
    {
        // 閉じる
        if (m_now_open_type != OpenType.CLOSE)
        {
            if (CloseEvent != null)
            {
                // CloseEvent is cleared after it runs, so it fires for one close only and must be
                // set again for the next one.
                CloseEvent();
                CloseEvent = null;
            }

            DisableLeadingEffect();
            SetEnabledSellButton(true);

            string anim_name = GetAnimName(m_now_open_type);

            if (anim_name != string.Empty)
            {
                // Reverse playback starts from the clip length read from m_window_obj's Animation,
                // and runs at speed -1.
                GetComponent<Animation>()[anim_name].time = m_window_obj.GetComponent<Animation>()[anim_name].length;
                GetComponent<Animation>()[anim_name].speed = -1.0f;
                GetComponent<Animation>().Play(anim_name);
            }

            m_now_open_type = OpenType.CLOSE;

            // The object is deactivated only after the reverse animation stops (see
            // WaitCloseAnimEnd).
            m_Proc.Func = WaitCloseAnimEnd;
        }
    }

    /// <summary>
    /// Polled every frame through m_Proc. Once the animation stops, it clears the step and hides
    /// the whole object.
    /// </summary>
    void WaitCloseAnimEnd()
    {
        if (GetComponent<Animation>().isPlaying)
        {
            return;
        }

        m_Proc.Func = null;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears selection frames and effects on both the crew list and the hero part. It is called on
    /// open and on close.
    /// </summary>
    void DisableLeadingEffect()
    {
        CrewSettingWindow.Instance.CrewPart.SetSelectFrame(false);
        CrewSettingWindow.Instance.CrewPart.SetSelectFrameCrew(-1L);
        CrewSettingWindow.Instance.HeroPart.SetSelectFrameCrew(false);

        CrewSettingWindow.Instance.CrewPart.SetEff(false);
        CrewSettingWindow.Instance.HeroPart.SetEff(false);
    }

    void SetEnabledSellButton(bool is_enabled)
    {
        var multi = CrewSettingWindow.Instance.CrewPart.SellPart.MultiSelectButton.GetComponent<UIButton>();
        multi.isEnabled = is_enabled;
        var auto = CrewSettingWindow.Instance.CrewPart.SellPart.AutoSelectButton.GetComponent<UIButton>();
        auto.isEnabled = is_enabled;
    }

    /// <summary>
    /// Switches on m_now_open_type rather than the type argument. It returns an empty name when the
    /// state is CLOSE, and Close checks for that before playing.
    /// </summary>
    string GetAnimName(OpenType type)
    {
        string anim_name = string.Empty;

        switch (m_now_open_type)
        {
            case OpenType.RIGHT:
                if (debug_mode == true)
                {
                    anim_name = m_right_enter.name;
                }
                else
                {
                    anim_name = m_center_enter.name;
                }
                break;
            case OpenType.LEFT:
                if (debug_mode == true)
                {
                    anim_name = m_left_enter.name;
                }
                else
                {
                    anim_name = m_center_enter.name;
                }
                break;
            default:
                break;
        }
        return anim_name;
    }
    #endregion

    #region リスナ
    /// <summary>
    /// 閉じる
    /// </summary>
    /// <param name="go"></param>
    private void OnClose(GameObject go)
    {
        // Cancelのサウンド再生
        SeManager.PlayCancel();

        // Any pending OKButtonEvent is left in place; the next Open* call overwrites it.
        Close();
    }

    /// <summary>
    /// OKボタン
    /// </summary>
    /// <param name="go"></param>
    private void OnOK(GameObject go)
    {
        // Selectのサウンド再生
        SeManager.PlaySelect();

        // Closing runs before the action, so CloseEvent and DisableLeadingEffect happen first. The
        // action then reads the current selection from CrewSettingWindow.
        Close();

        if(OKButtonEvent != null)
        {
			OKButtonEvent ();
		}
	}
    
	private void OnReleaseCrew()
	{
        //武将の設定をはずす
		SeManager.PlaySelect();
        // Releases the crew in the hero part's selected slot, not the id that was passed to
        // OpenReleaseCrew.
        ReleaseUserCrew(CrewSettingWindow.Instance.HeroPart.SelectedUserCrewID);
		OKButtonEvent = null;
    }

    private void OnReleaseAll()
    {
        SeManager.PlaySelect();
        ReleaseAllCrew(release_crew_ids);
        OKButtonEvent = null;
    }

    private void OnReinforceFreeCrew()
	{
        SeManager.PlaySelect();
        // Crew-list handlers read CrewPart's selection, while the hero-side handlers read
        // HeroPart's selected slot.
        Reinforce(CrewSettingWindow.Instance.CrewPart.SelectedUserCrewID);
        OKButtonEvent = null;
    }

    private void OnFireCrew()
    {
        // Selectのサウンド再生
        SeManager.PlaySelect();
        FireUserCrews(CrewSettingWindow.Instance.CrewPart.SelectedUserCrewID);
        OKButtonEvent = null;
    }

    private void OnEvolveFreeCrew()
    {
        SeManager.PlaySelect();
        Evolve(CrewSettingWindow.Instance.CrewPart.SelectedUserCrewID);
        OKButtonEvent = null;
    }

    private void OnResetCrewInfoFreeCrew()
    {
        SeManager.PlaySelect();
        ResetCrewInfo(CrewSettingWindow.Instance.CrewPart.SelectedUserCrewID);
        OKButtonEvent = null;
    }

    private void OnReinforceHeroesCrew()
    {
        SeManager.PlaySelect();
        Reinforce(CrewSettingWindow.Instance.HeroPart.SelectedUserCrewID);
        OKButtonEvent = null;
    }

    private void OnEvolveHeroesCrew()
    {
        SeManager.PlaySelect();
        Evolve(CrewSettingWindow.Instance.HeroPart.SelectedUserCrewID);
        OKButtonEvent = null;
    }

    private void OnResetCrewInfoHeroesCrew()
    {
        SeManager.PlaySelect();
        ResetCrewInfo(CrewSettingWindow.Instance.HeroPart.SelectedUserCrewID);
        OKButtonEvent = null;
    }

	private void OnPutCrew()
	{
		SeManager.PlaySelect();
		PutUserCrew(CrewSettingWindow.Instance.SelectedUserHeroID, CrewSettingWindow.Instance.CrewPart.SelectedUserCrewID, CrewSettingWindow.Instance.HeroPart.SelectedUserCrewID);
		OKButtonEvent = null;
	}

	private void OnOverWrite()
	{
		SeManager.PlaySelect();
		// Asks a second time before overwriting; only a Yes reply performs the placement.
		UIDialogData dialog_data = new UIDialogData(Localization.Get("CREW_SET_OVERWRITE_CONFIRM"), Localization.Get("CREW_SET_OVERWRITE_TEXT"), DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK"));
		Action<WindowResponse.Reply> closeCb = (rep) =>
		{
			if(rep == WindowResponse.Reply.Yes)
			{
				PutUserCrew(CrewSettingWindow.Instance.SelectedUserHeroID, CrewSettingWindow.Instance.CrewPart.SelectedUserCrewID, CrewSettingWindow.Instance.HeroPart.SelectedUserCrewID);
            }
        };

        DialogMessage.Open(dialog_data, null, closeCb);
		OKButtonEvent = null;
	}

    private void OnReleaseAndSet()
    {
        SeManager.PlaySelect();
        // Reopens this dialog in assignment mode using the crew list's current selection.
        OpenSetCrew(CrewSettingWindow.Instance.CrewPart.SelectedUserCrewID);
    }
    #endregion

    #region リクエスト
    /// <summary>
    /// Does nothing for an unknown id. The campaign id is sent only when the free-removal campaign
    /// is both valid and found; otherwise it is 0.
    /// </summary>
    private void ReleaseUserCrew(long user_crew_id)
    {
        if (UserDataManager.Crews.ContainsKey(user_crew_id))
        {
            int campaign_id = 0;
            SvCampaignData campaign_data;
            if (CampaignUtil.IsCampaignValid(CampaignTypeDef.CREW_REMOVE_FREE) &&
                CampaignUtil.HasCampaign(out campaign_data, CampaignTypeDef.CREW_REMOVE_FREE))
            {
                campaign_id = campaign_data.campaign_id;
            }

            var food = CrewUtil.GetReleaseCost(user_crew_id);
            // ResourceConsumeManager receives the food amount, the success callback and the
            // release request together. The local crew is changed only when is_success is true.
            ResourceConsumeManager.Consume(
                ConsumeType.Food,
                food,
                (bool is_success) =>
                {
                    if (is_success)
                    {
                        var user_crew = UserDataManager.Crews[user_crew_id];
                        // Setting user_hero_id to 0 detaches the crew locally; UpdateCrew receives
                        // the selected hero id along with it.
                        user_crew.user_hero_id = 0;

                        UserDataManager.UpdateCrew(user_crew, CrewSettingWindow.Instance.SelectedUserHeroID);

                        CrewSettingWindow.Instance.ResetCrews();
                    }
                },
                false,
                GameReleaseUserCrewsRequest.Create(new long[] { user_crew_id }, campaign_id));
        }
    }

    private void ReleaseAllCrew(long[] user_crew_ids)
    {
        int food = 0;
        foreach(long user_crew_id in user_crew_ids)
        {
            var cost = CrewUtil.GetReleaseCost(user_crew_id);
            food += cost;
        }

        // The callback uses the user_crew_ids parameter, not the field, so clearing
        // release_crew_ids right after this call does not affect it. The total is the sum of each
        // crew's release cost.
        ResourceConsumeManager.Consume(ConsumeType.Food, food, (bool is_success) =>
        {
            if (is_success)
            {
                foreach (long user_crew_id in user_crew_ids)
                {
                    // Reads each id with the indexer, so an id missing from Crews throws inside
                    // the callback.
                    SvUserCrewData user_crew = UserDataManager.Crews[user_crew_id];
                    user_crew.user_hero_id = 0;

                    UserDataManager.UpdateCrew(user_crew, CrewSettingWindow.Instance.SelectedUserHeroID);
                }

                CrewSettingWindow.Instance.ResetCrews();
            }

        }, false, GameReleaseUserCrewsRequest.Create(user_crew_ids, 0));

        release_crew_ids = null;
    }

    /// <summary>
    /// 武将の数値強化
    /// </summary>
    void Reinforce(long user_crew_id)
    {
        if (UserDataManager.Crews.ContainsKey(user_crew_id))
        {
            int campaign_id = CampaignUtil.GetCampaignID(CampaignTypeDef.CREW_LEVELUP_DISCOUNT_RATE);
            int food = CrewUtil.GetUpgradeCost(user_crew_id);

            // The food amount sent is the upgrade cost after CampaignUtil.GetCost applies the
            // level-up discount campaign; the campaign id is also sent with the request.
            ResourceConsumeManager.Consume(ConsumeType.Food, CampaignUtil.GetCost(food, CampaignTypeDef.CREW_LEVELUP_DISCOUNT_RATE),
                (bool is_success) =>
                {
                    if (is_success)
                    {
                        // Effects and the completion message run on consume success. The crew data
                        // itself is updated later by CallbackReinforce.
                        CrewSettingWindow.Instance.HeroPart.SetEff(true);
                        CrewSettingWindow.Instance.CrewPart.SetEff(true);

                        string text = Localization.Get("CREW_SET_REINFORCE_COMPLETE");
                        SingletonBase<UIInstantMessage>.Instance.Add(string.Format(text, UserDataManager.Crews[user_crew_id].name), ColorType.InstMessage_Accept);
                    }
                },
                true,
                GameUpgradeUserCrewRequest.Create(user_crew_id, campaign_id),
                CallbackReinforce);
        }
    }
	
	/// <summary>
	/// 数値強化指定するコールバック
	/// </summary>
	/// <param name="success">成功=true</param>
	/// <param name="response">レスポンス</param>
	void CallbackReinforce(bool success, ServerWebResponse response)
	{
		// Stores the crew returned by the server and its hero link. The window is refreshed
		// whether or not the request succeeded.
		if (success)
		{
			GameUpgradeUserCrewResponse crewResponse = response as GameUpgradeUserCrewResponse;
			UserDataManager.UpdateCrew(crewResponse.crew, crewResponse.crew.user_hero_id);
		}
		CrewSettingWindow.Instance.ResetCrews();
	}

	/// <summary>
	/// 武将の解雇
	/// </summary>
	private void FireUserCrews(long user_crew_id)
	{
        long[] user_crew_ids = {user_crew_id};

		// The request has no callback. The crew is deleted locally and the window refreshed right
		// away, without waiting for the response.
		m_Connector.Request(GameFireUserCrewsRequest.Create(user_crew_ids), null);

		// Uses the indexer, so an id missing from Crews throws before the refresh.
		UserDataManager.DeleteCrew(UserDataManager.Crews[user_crew_id]);

		CrewSettingWindow.Instance.ResetCrews();
	}

    /// <summary>
    /// 武将の覚醒
    /// </summary>
    void Evolve(long user_crew_id)
    {
        if (UserDataManager.Crews.ContainsKey(user_crew_id))
        {
            SvCrewRarityData rdata = CrewUtil.GetCrewRarityData(user_crew_id);
            // Without rarity data no cost is known, so nothing is sent.
            if (rdata == null)
            {
                return;
            }
            int food = rdata.limitbreak_cost;
            // Evolution uses the limit-break item instead of food, at the rarity's
            // limitbreak_cost.
            ResourceConsumeManager.Consume(ConsumeType.CREW_LIMIT_BREAK_FOOD, food,
                (bool is_success) =>
                {
                    if (is_success)
                    {
                        CrewSettingWindow.Instance.HeroPart.SetEff(true);
                        CrewSettingWindow.Instance.CrewPart.SetEff(true);
                    }
                },
                true,
                GameLimitBreakUserCrewRequest.Create(user_crew_id),
                CallbackEvolve);
        }
    }

    /// <summary>
    /// 覚醒時
    /// </summary>
    /// <param name="success">成功=true</param>
    /// <param name="response">レスポンス</param>
    void CallbackEvolve(bool success, ServerWebResponse response)
    {
        if (success)
        {
            GameLimitBreakUserCrewResponse crewResponse = response as GameLimitBreakUserCrewResponse;
            UserDataManager.UpdateCrew(crewResponse.crew, crewResponse.crew.user_hero_id);
            string text = Localization.Get("CREW_SET_EVOLVE_COMPLETE");

            string tmp = string.Empty;
            // When skill data exists, the message uses the skill text with its effect parameter;
            // otherwise it uses only the skill name.
            SvCrewSkillData skill_data = BaseDataManager.GetCrewSkillData(crewResponse.crew.skillex_id);
            if (skill_data != null)
            {
                tmp = CrewUtil.GetCrewSkillAndExplainText(crewResponse.crew.skillex_id, skill_data.effect_param);
            }
            else
            {
                tmp = CrewUtil.GetCrewSkillName(crewResponse.crew.skillex_id);
            }
            string str = string.Format(text, tmp);

            UIDialogData dialog_data = new UIDialogData(Localization.Get("CREW_SET_EVOLVE_CONFIRM"), str, DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK"));
            DialogBase dialog = DialogMessage.Open(dialog_data);

            SvCrewRarityData rdata = CrewUtil.GetCrewRarityData(crewResponse.crew.user_crew_id);

            // Returning here also skips the ResetCrews call at the end.
            if (rdata == null)
            {
                return;
            }

            // After a successful response, the limit-break cost is subtracted locally, looked up
            // again from the returned crew's rarity.
            ResourceConsumeManager.Subtract(ConsumeType.CREW_LIMIT_BREAK_FOOD, rdata.limitbreak_cost);
        }
        CrewSettingWindow.Instance.ResetCrews();
    }

    /// <summary>
    /// 武将情報のリセット
    /// </summary>
    void ResetCrewInfo(long user_crew_id)
    {
        // Asks for a second confirmation; only a Yes reply sends the reset request.
        var dialog_data = new UIDialogData(Localization.Get("CREW_SET_RESET_CREW_CONFIRM"), Localization.Get("CREW_SET_RESET_CREW_TEXT_2"), DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK"));
        Action<WindowResponse.Reply> closeCb = (Reply) =>
        {
            if(Reply == WindowResponse.Reply.Yes)
            {
                m_Connector.Request(GameResetUserCrewRequest.Create(user_crew_id),
                    CallbackResetCrewInfo,
                    true, true);
            }
        };
        DialogBase dialog = DialogMessage.Open(dialog_data, null, closeCb);
    }

    void CallbackResetCrewInfo(bool success, ServerWebResponse response)
    {
        // On success, stores the returned crew and shows a completion dialog. The window is
        // refreshed in every case.
        if (success)
        {
            GameResetUserCrewResponse crewResponse = response as GameResetUserCrewResponse;
            UserDataManager.UpdateCrew(crewResponse.crew, crewResponse.crew.user_hero_id);
            var dialog_data = new UIDialogData(string.Empty, Localization.Get("CREW_SET_RESET_CREW_COMPLETE"), DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK"));
            DialogBase dialog = DialogMessage.Open(dialog_data);
        }
        CrewSettingWindow.Instance.ResetCrews();
    }

	/// <summary>
	/// 武将の再配置
	/// </summary>
	/// <param name="user_hero_id"></param>
	/// <param name="add_crew_id"></param>
	/// <param name="remove_crew_id"></param>
	private void PutUserCrew(long user_hero_id, long add_crew_id, long remove_crew_id = 0)
	{
		//リクエストをデータ的に作る
		List<long> new_user_crew_ids = new List<long>();
		// Builds the full crew list the hero will have: the current crews without remove_crew_id,
		// then add_crew_id at the end. For example, crews 11, 12, 13 with remove 12 and add 20
		// give 11, 13, 20. Because remove_crew_id defaults to 0, nothing is filtered out when it
		// is omitted, as long as no crew has id 0.
		foreach (SvUserCrewData crew in UserDataManager.Soldiers[user_hero_id].crew_list)
		{
			if (crew.user_crew_id != remove_crew_id)
			{
				new_user_crew_ids.Add(crew.user_crew_id);
			}
		}
		new_user_crew_ids.Add(add_crew_id);

		//サーバー側処理
		m_Connector.Request(GamePutUserCrewsRequest.Create(user_hero_id, new_user_crew_ids.ToArray()),
							(bool success, ServerWebResponse response) =>
		{
			//クライアント側処理
			if (success)
			{
				// Local data is changed only after the server confirms. The refresh below runs in
				// every case.
				UpdateCrewData(user_hero_id, add_crew_id, remove_crew_id);
				SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("CREW_SET_CONPLETE"), ColorType.InstMessage_Accept);
			}
			CrewSettingWindow.Instance.ResetCrews();
		}, false, true);

		// These effects start as soon as the request is issued, before the response arrives.
		CrewSettingWindow.Instance.HeroPart.SetEff(true);
		CrewSettingWindow.Instance.CrewPart.SetEff(true);
	}

	/// <summary>
	/// クライアント側データ更新処理
	/// </summary>
	private void UpdateCrewData(long hero_id, long add_crew_id, long remove_crew_id)
	{
		//はずされる武将処理（ない場合あり）

		if (UserDataManager.Crews.ContainsKey(remove_crew_id))
		{
			SvUserCrewData remove_crew_data = UserDataManager.Crews[remove_crew_id];
			// The replaced crew is deleted from local data, not just detached from the hero.
			UserDataManager.DeleteCrew(remove_crew_data);
		}

		//上書きされる武将処理

		if (UserDataManager.Crews.ContainsKey(add_crew_id))
		{
			SvUserCrewData add_crew_data = UserDataManager.Crews[add_crew_id];
			long old_user_hero_id = 0;
			// The previous hero id is passed on only if that hero still exists; otherwise 0 is
			// used.
			if (UserDataManager.Heroes.ContainsKey(add_crew_data.user_hero_id))
			{
				old_user_hero_id = add_crew_data.user_hero_id;
			}
			add_crew_data.user_hero_id = hero_id;			//新しいhero_id
			UserDataManager.UpdateCrew(add_crew_data, old_user_hero_id);	//関連性も込みでアップデート(新しいhero_idを事前に入れておく必要があるためその処理）
		}
    }

    #region チュートリアル
    public GameObject GetTutorialSetOkBtn()
    {
        return m_ok_button.gameObject;
    }

    /// <summary>
    /// Replaces the pending OK action with the tutorial upgrade, so pressing OK performs the
    /// tutorial reinforcement.
    /// </summary>
    public GameObject GetTutorialReinforceOkBtn()
    {
        OKButtonEvent = TutorialCrewUpgrade;
        return m_ok_button.gameObject;
    }

    void TutorialCrewUpgrade()
    {
        // Reinforces the hero part's selected slot; a consume amount of 0 is requested.
        long user_crew_id = CrewSettingWindow.Instance.HeroPart.SelectedUserCrewID;
        if (UserDataManager.Crews.ContainsKey(user_crew_id))
        {
            int campaign_id = CampaignUtil.GetCampaignID(CampaignTypeDef.CREW_LEVELUP_DISCOUNT_RATE);
            ResourceConsumeManager.Consume(ConsumeType.Food, 0,
                (bool is_success) =>
                {
                    if (is_success)
                    {
                        CrewSettingWindow.Instance.HeroPart.SetEff(true);
                        CrewSettingWindow.Instance.CrewPart.SetEff(true);

                        string text = Localization.Get("CREW_SET_REINFORCE_COMPLETE");
                        SingletonBase<UIInstantMessage>.Instance.Add(string.Format(text, UserDataManager.Crews[user_crew_id].name), ColorType.InstMessage_Accept);
                    }
                },
                true,
                GameUpgradeUserCrewRequest.Create(user_crew_id, campaign_id),
                CallbackReinforce);
        }
        OKButtonEvent = null;
    }

    /// <summary>
    /// The content is filled before Open, and OKButtonEvent is set afterwards to the normal
    /// hero-side reinforce. GetTutorialReinforceOkBtn can later replace it with
    /// TutorialCrewUpgrade.
    /// </summary>
    public void OpenReinforceTutorial(long user_crew_id)
    {
        ReinforceContentTutorial(user_crew_id);
        Open(OpenType.RIGHT);
        OKButtonEvent = OnReinforceHeroesCrew;
        CrewSettingWindow.Instance.HeroPart.SetSelectFrameCrew(true);
    }

    /// <summary>
    /// Does not call SetContentArea, so the content area keeps its previous layout. The label shows
    /// a cost of 0 formatted straight into the template, without SimFunc.GetResourcesStr.
    /// </summary>
    private void ReinforceContentTutorial(long user_crew_id)
    {
        CrewWork work = new CrewWork(user_crew_id);

        SetTitle(Localization.Get("CREW_SET_REINFORCE_CONFIRM"));
        string text = Localization.Get("CREW_SET_REINFORCE_TEXT");
        string tmp_text = string.Format(text, work.Name);
        SetText(tmp_text);

        string btn_text = Localization.Get("CREW_SET_REINFORCE_COST");
        int food = 0;
        string tmp_btn_text = string.Format(btn_text, food);
        m_campaign_parts.gameObject.SetActive(false);
        SetButtonTitle(tmp_btn_text);
    }
    #endregion
    #endregion
}
