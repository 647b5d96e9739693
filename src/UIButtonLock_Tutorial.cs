/*
 * Locks a UI button until a given ingame tutorial is done or, optionally, while it is playing.
 * Each instance adds itself to a static list in Awake and removes itself in OnDestroy, so
 * ApplyAllLocks can recompute every enabled lock after tutorial flags change. IsLock decides the
 * state, passes it and a short message to ApplyButonState, and sets the NGUI button states.
 * OnClick shows the full unlock message from the TutorialUnlockCondition record whose id is the
 * trigger's integer value.
 */
using System.Collections.Generic;
using System.IO;

public class UIButtonLock_Tutorial : UIButtonLock
{
    public TutorialIngameDef unlockTrigger;
    public bool unlockWhenIngameTutorialStart;

    /// <summary>
    /// Static, so it spans scenes; it holds instances only between Awake and OnDestroy.
    /// </summary>
    static List<UIButtonLock_Tutorial> s_list = new List<UIButtonLock_Tutorial>();

    /// <summary>
    /// アンロック状態を更新
    /// @note チュートリアルのフラグ変更が反映されたあとに呼ぶ必要がある
    /// </summary>
    public static void ApplyAllLocks()
    {
        // The return value is discarded; only IsLock's side effects on the button matter here.
        foreach (UIButtonLock_Tutorial x in s_list)
        {
            if (x.enabled)
            {
                x.IsLock();
            }
        }
    }
    protected override void Awake()
    {
        base.Awake();
        s_list.Add(this);
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        s_list.Remove(this);
    }
    /// <summary>
    /// MAX means never locked and returns before touching the button. None leaves isUnlocked true.
    /// Otherwise, with unlockWhenIngameTutorialStart set, the button unlocks when the tutorial is
    /// done or playing; without it, only when done. For example, a tutorial that is playing but not
    /// done unlocks with the flag and stays locked without it.
    /// </summary>
    public override bool IsLock()
    {
        if (unlockTrigger == TutorialIngameDef.MAX)
        {
            return false;
        }
        bool isUnlocked = true;
        bool isAllTutorialDone = false;

        if (unlockTrigger == TutorialIngameDef.None)
        {
            isAllTutorialDone = true; //ゲームスタート時からロック可能
        }
        else
        {
            //指定チュートリアル終了後にアンロック
            isAllTutorialDone = TutorialManager.IsIngameTutorialDone(unlockTrigger);

            if (unlockWhenIngameTutorialStart)
            {
                //チュートリアル中盤アンロック
                if (!isAllTutorialDone)
                {
                    isUnlocked = TutorialManager.IsIngameTutorialPlaying(unlockTrigger);
                }
            }
            else
            {
                isUnlocked = isAllTutorialDone;

            }
        }

        // A message is fetched only for a locked button, from the short key of the record matching
        // the trigger.
        string message = string.Empty;
        if (!isUnlocked)
        {
            var data = DataTableManager.GetData<TutorialUnlockCondition>((int)unlockTrigger);
            message = Localization.Get(data.localize_key_short);// ロック解除メッセージ
        }

        //ボタンの表示やメッセージを共通処理
        ApplyButonState(isUnlocked, message);

        //ボタンのインタラクション
        UIButton[] btn = buttonCollider.GetComponents<UIButton>();
        // GetComponents returns an empty array rather than null when there are no UIButtons, so
        // the loop simply does nothing.
        if (btn != null)
        {
            UIButtonColor.State state = (isUnlocked) ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
            for (int i = 0; i < btn.Length; i++)
            {
                btn[i].SetState(state, true);
            }
        }
        return !isUnlocked;
    }

    /// <summary>
    /// Runs whenever the component is enabled, whatever the lock state, and opens a confirm dialog
    /// with the full message; both button labels use the same OK text.
    /// </summary>
    void OnClick()
    {
        if (enabled)
        {
            var data = DataTableManager.GetData<TutorialUnlockCondition>((int)unlockTrigger);

            var dialogData = new UIDialogData(
                Localization.Get("TUTORIAL_LOCK_TITLE"),
                Localization.Get(data.localize_key),
                DialogBase.Type.Confirm,
                Localization.Get("DIALOG_BUTTON_OK"),
                Localization.Get("DIALOG_BUTTON_OK")
                );

            DialogMessage.Open(dialogData,
                (System.Action)null,
                (System.Action<WindowResponse.Reply>)null,
                false,
                UIAnchor.Side.Center,
                PANEL_TYPE.UI_DIALOG,
                true);
        }
    }
}




[System.Serializable]
public class TutorialUnlockCondition : IdRecord
{
    /// <summary>
    /// Full message for the click dialog; localize_key_short is the brief text shown on the button.
    /// </summary>
    public string localize_key;
    public string localize_key_short;

    // NULL コンストラクタ
    public TutorialUnlockCondition() : base(null)
    { }

    public TutorialUnlockCondition(int _id,
                                   string _localize_key,
                                   string _localize_key_short)
        : base(new IdKey(_id))
    {
        localize_key = _localize_key;
        localize_key_short = _localize_key_short;
    }

    /// <summary>
    /// Write order must match TextRead: the base fields, then localize_key, then
    /// localize_key_short; any mismatch swaps or misreads the keys.
    /// </summary>
    public override void TextWrite(TextWriter tw)
    {
        base.TextWrite(tw);
        tw.WriteString(localize_key);
        tw.WriteString(localize_key_short);
    }

    public override void TextRead(TextReader tr)
    {
        base.TextRead(tr);
        localize_key = tr.ReadString();
        localize_key_short = tr.ReadString();
    }
}
