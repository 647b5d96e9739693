/*
 * Drives the guild-battle map overlay. Awake localizes the labels and wires every button to raise
 * one Action value through a single callback, so the owner handles all clicks in one place.
 * SetData fills in guild names, the recovery time and the score panel. SetPhase and SwitchGuildTo
 * then show or hide buttons by phase and by viewed map, and SetLeftTime rewrites the countdown
 * label. The enemy-map button and the recovery root can be destroyed rather than hidden, so later
 * calls null-check them.
 */
using UnityEngine;

public class GvGHUD : MonoBehaviour,IGvGMapObserver
{
    [SerializeField] GvGHUD_Progress progressPart;

    [SerializeField] UIButton btnMoveEnemyMap;
    [SerializeField] UILabel labelMoveEnemyMap;
    [SerializeField] UIButton btnMoveMyMap;
    [SerializeField] UILabel labelMoveMyMap;
    [SerializeField] UIButton btnHelp;
    [SerializeField] UILabel labelHelp;
    [SerializeField] UIButton btnAgito;
    [SerializeField] UILabel labelAgito;
    [SerializeField] UIButton btnLog;
    [SerializeField] UILabel labelLog;
    [SerializeField] UIButton btnRanking;
    [SerializeField] UILabel labelRanking;
    [SerializeField] UIButton btnGuild;
    [SerializeField] UILabel labelGuild;
    [SerializeField] UIButton btnChat;
    [SerializeField] UILabel labelChat;

    [SerializeField] UIButton btnUpdate;
    [SerializeField] UILabel labelUpdate;

    [SerializeField] GvGMemberList memberList;

    [SerializeField] UILabel labelGuildName;
    [SerializeField] UILabel labelMyMapGuildName;
    [SerializeField] UILabel labelEnMapGuildName;
    [SerializeField] UILabel labelTime;
    [SerializeField] UIMarqee marqee;
    [SerializeField] UILabel atkRecoverTime;
    [SerializeField] GameObject atkRecoverRoot;
    const string UPDATE_BTN = "main_icon_update";
    const string PLAY_LOG_BTN = "main_icon_history_play";

    public enum Action
    {
        MoveEnemyMap,
        MoveMyMap,
        HelpButton,
        AgitoButton,
        LogButton,
        GuildButton,
        RankingButton,
        ChatButton,
        MapUpdateButton,
        PlayBattleLogButton,
    }

    /// <summary>
    /// Single receiver for all button clicks. Each click handler checks it for null, so clicks
    /// before SetResponseCallback are dropped.
    /// </summary>
    private System.Action<Action> eventAction;

    //start animation
    [SerializeField]
    GameObject[] initAnim;

    private void Awake()
    {
        // progressPart is a plain serializable class, not a component, so Unity never calls its
        // Awake; the HUD forwards the call here.
        progressPart.Awake();

        labelTime.text = string.Empty;

        labelMoveEnemyMap.text = Localization.Get("GVG_MAP_GO_ENEMY_SIDE");
        btnMoveEnemyMap.onClick.Add(new EventDelegate(() =>
        {
            if (eventAction != null)
            {
                eventAction(Action.MoveEnemyMap);
            }
        }));

        labelMoveMyMap.text = Localization.Get("GVG_MAP_GO_MY_SIDE");
        btnMoveMyMap.onClick.Add(new EventDelegate(() =>
        {
            if (eventAction != null)
            {
                eventAction(Action.MoveMyMap);
            }
        }));

        labelHelp.text = Localization.Get("SIM_UI_HELP");
        btnHelp.onClick.Add(new EventDelegate(() =>
        {
            if (eventAction != null)
            {
                eventAction(Action.HelpButton);
            }
        }));

        labelAgito.text = Localization.Get("MAP_UI_TO_HOME_PORT");
        btnAgito.onClick.Add(new EventDelegate(() =>
        {
            if (eventAction != null) eventAction(Action.AgitoButton);
        }));

        labelLog.text = Localization.Get("SIM_UI_LOG");
        btnLog.onClick.Add(new EventDelegate(() =>
        {
            if (eventAction != null) eventAction(Action.LogButton);
        }));

        labelRanking.text = Localization.Get("SIM_UI_RANKING");
        btnRanking.onClick.Add(new EventDelegate(() =>
        {
            if (eventAction != null) eventAction(Action.RankingButton);
        }));

        labelGuild.text = Localization.Get("GUILD_BUTTON_NAME");
        btnGuild.onClick.Add(new EventDelegate(() =>
        {
            if (eventAction != null) eventAction(Action.GuildButton);
        }));

        labelChat.text = Localization.Get("SIM_UI_CHAT");
        btnChat.onClick.Add(new EventDelegate(() =>
        {
            if (eventAction != null) eventAction(Action.ChatButton);
        }));




        labelUpdate.text = Localization.Get("GVG_UPDATE_BTN");
        btnUpdate.onClick.Add(new EventDelegate(() =>
         {
             if (eventAction != null) eventAction(Action.MapUpdateButton);
         }));


        // Stays hidden until SetPhase sees phase 2 with a nonempty recovery time.
        atkRecoverRoot.SetActive(false);

        // Hidden here so that PlayStartAnimation can reveal them with their tweens.
        foreach (GameObject initObj in initAnim)
        {
            initObj.SetActive(false);
        }
    }

    public void SetData(GvGDataWork work)
    {
        // Stored for SetLeftTime, which picks the phase-3 wording from it, so SetData has to run
        // first for that text to be right.
        is_last_term = work.IsLastTerm;

        progressPart.SetProgress(work.MySide, work.EnemySide);

        if (atkRecoverTime != null)
        {
            atkRecoverTime.text = work.RecoverTime;
        }

        // An empty enemy guild name counts as not yet matched. A matching dialog opens, the
        // enemy-map button is destroyed for good, and the enemy half of the score panel is hidden.
        // After that, btnMoveEnemyMap compares equal to null, which is why later code checks it.
        if (string.IsNullOrEmpty(work.EnemySide.GuildName))
        {
            DialogMessage.Open(DIALOG_KIND.GVG_MATCHING, null, null);
            if (btnMoveEnemyMap != null)
            {
                Destroy(btnMoveEnemyMap.gameObject);
            }
            progressPart.DeactivateEnemySide();
        }

        // The map guild names come from the global GvGMain.GvgData, not from the work argument.
        if (GvGMain.GvgData != null)
        {
            if (GvGMain.GvgData.MySide != null)
            {
                labelMyMapGuildName.text = GvGMain.GvgData.MySide.GuildName;
            }
            if (GvGMain.GvgData.EnemySide != null)
            {
                labelEnMapGuildName.text = GvGMain.GvgData.EnemySide.GuildName;
            }
        }
    }

    public void PlayStartAnimation()
    {
        foreach (GameObject initObj in initAnim)
        {
            if (initObj != null)
            {
                initObj.SetActive(true);
                UITweener[] tweeners = initObj.GetComponentsInChildren<UITweener>();
                foreach (UITweener tw in tweeners)
                {
                    tw.PlayForward();
                }
            }
        }
    }

    /// <summary>
    /// Tweens are rewound before the objects are hidden, so the next PlayStartAnimation starts from
    /// the first frame.
    /// </summary>
    public void ResetStartAnimation()
    {
        foreach (GameObject initObj in initAnim)
        {
            if (initObj != null)
            {
                UITweener[] tweeners = initObj.GetComponentsInChildren<UITweener>();
                foreach (UITweener tw in tweeners)
                {
                    tw.ResetToBeginning();
                }
                initObj.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Last second written to the label. It starts at -1 so the first call always writes; the sec
    /// parameter shadows it, hence this.sec.
    /// </summary>
    int sec = -1;
    bool is_last_term = false;
    public void SetLeftTime(int phase_id, int hour, int min, int sec)
    {
        // The text is re-formatted only when the second changes, so a phase change alone waits for
        // the next tick. Example: hour 1, min 5, sec 3 gives "1:05:03", which fills {0} of the
        // phase's localized format.
        if (this.sec != sec)
        {
            string time_text = string.Format("{0}:{1:00}:{2:00}", hour, min, sec);
            string data_format = string.Empty;

            //準備・次戦まで　残り時間
            if (phase_id == 1)
            {
                data_format = Localization.Get("GVG_MAP_TIME_LEFT_PROVISION");
            }
            //戦闘・空白　残り時間
            else if (phase_id == 2)
            {
                data_format = Localization.Get("GVG_MAP_TIME_LEFT_BATTLE");
            }
            else if (phase_id == 3)
            {
                if (is_last_term)
                {
                    //戦果確認・今シーズン終了まで　残り時間
                    data_format = Localization.Get("GVG_MAP_TIME_LEFT_RESULT_LAST");
                }
                else
                {
                    //戦果確認・次戦まで　残り時間
                    data_format = Localization.Get("GVG_MAP_TIME_LEFT_RESULT");
                }
            }

            // For a phase id other than 1 to 3 the format stays empty, so the label is cleared.
            data_format = string.Format(data_format, time_text);

            labelTime.text = data_format;
        }

        this.sec = sec;
    }

    /// <summary>
    /// Replaces rather than adds, so only the last caller receives clicks.
    /// </summary>
    public void SetResponseCallback(System.Action<Action> callback)
    {
        eventAction = callback;
    }

    /// <summary>
    /// Viewing the player's own guild shows only the jump to the enemy map. Viewing any other guild
    /// shows the jump back, plus the update button only while GvGMain.GvgData.PhaseId is 2.
    /// </summary>
    public void SwitchGuildTo(GvGGuildDataWork work)
    {
        if (work.IsPlayersGuild)
        {
            btnMoveMyMap.gameObject.SetActive(false);
            if (btnMoveEnemyMap != null)
            {
                btnMoveEnemyMap.gameObject.SetActive(true);
            }
            btnUpdate.gameObject.SetActive(false);
        }
        else
        {
            btnMoveMyMap.gameObject.SetActive(true);
            if (btnMoveEnemyMap != null)
            {
                btnMoveEnemyMap.gameObject.SetActive(false);
            }

            bool is_show = GvGMain.GvgData.PhaseId == 2;
            btnUpdate.gameObject.SetActive(is_show);
        }

        labelGuildName.text = work.GuildName;
    }

    /// <summary>
    /// Phase 1 is preparation, 2 is battle and 3 is result. The recovery root is destroyed in
    /// phases 1 and 3, and in phase 2 when SetData left the recovery text empty. Once destroyed,
    /// later calls cannot show it again.
    /// </summary>
    public void SetPhase(int phase)
    {
        if (phase == 1)
        {
            marqee.SetText(Localization.Get("GVG_MAP_MARQEE_PROVISION"));
            btnRanking.gameObject.SetActive(false);

            if (atkRecoverRoot != null)
            {
                Destroy(atkRecoverRoot);
            }
        }
        else if (phase == 2)
        {
            marqee.SetText(Localization.Get("GVG_MAP_MARQEE_BATTLE"));
            btnRanking.gameObject.SetActive(false);
            if (string.IsNullOrEmpty(atkRecoverTime.text))
            {
                Destroy(atkRecoverRoot);
            }
            else if (atkRecoverRoot != null)
            {
                atkRecoverRoot.SetActive(true);
            }
        }
        else if (phase == 3)
        {
            marqee.SetText(Localization.Get("GVG_MAP_MARQEE_RESULT"));
            btnRanking.gameObject.SetActive(true);
            if (atkRecoverRoot != null)
            {
                Destroy(atkRecoverRoot);
            }
        }

        progressPart.SetPhase(phase);
    }

    public void NotifyClick_Location(GvGSymbol location)
    {

    }

    public void CloseMemberList()
    {
        memberList.Close();
    }

    public bool IsOpenMemberList()
    {
        return memberList.m_is_open;
    }

    /// <summary>
    /// Instantiates the map UI prefab through UIManager and returns its GvGHUD component, which is
    /// null if the prefab has none.
    /// </summary>
    public static GvGHUD Create()
    {
        var go = UIManager.Create("Assets/Resources/Prefabs/Interfaces/GvG/GvgMapUIRoot.prefab", PANEL_TYPE.UI_MAIN);
        GvGHUD hud = go.GetComponent<GvGHUD>();
        return hud;
    }
}
