/*
 * Drives a slide-out menu tab that opens and closes by tapping or dragging its tab button. LoadTab
 * must run first: it connects each menu button to its handler, sets its localized label and adds
 * fade tweens to the children of the m_tween_alpha objects. Opening and closing play the Animation
 * clips on m_tab_obj and fade those objects in or out. While open, the tab is pushed on
 * StaticManager and becomes UICamera.fallThrough; closing pops it and restores the object given to
 * LoadTab. The friend, option, mail and item box buttons close the tab before opening their
 * window, and PlayTween closes the tab at once before moving the whole tab with a TweenPosition.
 */
using UnityEngine;

public class SimMainUITab : MonoBehaviour
{
    [SerializeField]
    private UIEventListener m_tab_button;

    [SerializeField]
    private GameObject m_tab_obj;

    [SerializeField]
    private UIEventListener m_friend_button;

    [SerializeField]
    private UILabel m_friend_label;

    [SerializeField]
    private UIEventListener m_option_button;

    [SerializeField]
    private UILabel m_option_label;

    [SerializeField]
    private UIEventListener m_mail_button;

    [SerializeField]
    private UILabel m_mail_label;

    [SerializeField]
    private UIEventListener m_item_box_button;

    [SerializeField]
    private UILabel m_item_box_label;

    [SerializeField]
    private UIEventListener m_picture_book_button;

    [SerializeField]
    private UILabel m_picture_bool_label;

    [SerializeField]
    private UIEventListener m_help_button;

    [SerializeField]
    private UILabel m_help_label;

    [SerializeField]
    private UIEventListener m_ranking_button;

    [SerializeField]
    private UIEventListener m_drama_collection_button;

    [SerializeField]
    private UIEventListener m_exchange_store_button;

    [SerializeField]
    private UILabel m_exchange_store_label;

    [SerializeField]
    private AnimationClip m_open_anim;

    [SerializeField]
    private AnimationClip m_close_anim;

    [SerializeField]
    private TweenPosition m_tween;

    /// <summary>
    /// Objects that fade with the tab. SetupTweenAlpha adds a TweenAlpha to their child sprites and
    /// labels and hides them, and they stay hidden while the tab is closed.
    /// </summary>
    [SerializeField]
    private GameObject[] m_tween_alpha;

    /// <summary>
    /// Group id stamped on the tweens added here; PlayAlphaTween plays only tweens with this id, so
    /// other TweenAlpha components on the same children are not affected.
    /// </summary>
    [SerializeField]
    private int m_tween_alpha_group;

    /// <summary>
    /// Length in seconds of each fade, copied to every added tween.
    /// </summary>
    [SerializeField]
    private float m_tween_alpha_duration = 0.3f;

    /// <summary>
    /// True from the moment the open clip starts until a close takes effect; PlayAnim compares
    /// requests against it.
    /// </summary>
    public bool m_is_open;
    /// <summary>
    /// Fall-through target restored whenever the tab closes; set by LoadTab.
    /// </summary>
    private GameObject m_closed_fall_through;

    public GameObject TabButton { get { return m_tab_button.gameObject; } }

    /// <summary>
    /// The help and exchange store buttons are optional and are skipped when unassigned. The other
    /// button and label fields are used without a null check.
    /// </summary>
    public virtual void LoadTab(GameObject closed_fall_through)
    {
        m_closed_fall_through = closed_fall_through;
        LoadFriendButton();
        LoadOptionButton();
        LoadMailButton();
        LoadItemBoxButton();
        LoadPictureBookButton();
        LoadHelpButton();
        LoadExchangeStoreButton();
        SetupTweenAlpha();

        m_ranking_button.onClick = OnClickRanking;
        m_drama_collection_button.onClick = OnClickDramaCollection;
        m_tab_button.onClick = OnClickTabButton;
        m_tab_button.onDrag = OnDragTabButton;
    }

    protected virtual void LoadFriendButton()
    {
        m_friend_button.onClick = OnClickFriendButton;
        m_friend_label.text = Localization.Get("SIM_UI_FRIEND");
    }

    protected virtual void LoadOptionButton()
    {
        m_option_button.onClick = OnClickOptionButton;
        m_option_label.text = Localization.Get("SIM_UI_OPTION");
    }

    protected virtual void LoadMailButton()
    {
        m_mail_button.onClick = OnClickMailButton;
        m_mail_label.text = Localization.Get("SIM_UI_MAIL_BOX");
    }

    protected virtual void LoadItemBoxButton()
    {
        m_item_box_button.onClick = OnClickItemBoxButton;
        m_item_box_label.text = Localization.Get("SIM_UI_ITEM_BOX");
    }

    protected virtual void LoadPictureBookButton()
    {
        m_picture_book_button.onClick = OnClickPicturebookButton;
        m_picture_bool_label.text = Localization.Get("SIM_UI_PICTURE_BOOK");
    }

    protected virtual void LoadHelpButton()
    {
        // A tab without a help button or label keeps working; the help entry is simply not wired.
        if (m_help_button == null || m_help_label == null)
        {
            return;
        }

        m_help_button.onClick = OnClickHelpButton;
        m_help_label.text = Localization.Get("SIM_UI_HELP");
    }

    private void LoadExchangeStoreButton()
    {
        if (m_exchange_store_button == null || m_exchange_store_label == null)
        {
            return;
        }

        m_exchange_store_button.onClick = OnClickExchangeStoreButton;
        m_exchange_store_label.text = Localization.Get("SIM_UI_EXCHANGE_STORE");
    }

    /// <summary>
    /// A request that matches the current state does nothing, so a drag that keeps reporting deltas
    /// past the threshold does not restart the clip.
    /// </summary>
    public void PlayAnim(bool open)
    {
        if (m_is_open != open)
        {
            if (open)
            {
                OpenTab();
            }
            else
            {
                CloseTab();
            }
        }
    }

    /// <summary>
    /// Push and the fall-through change happen only when the open clip actually starts, together
    /// with m_is_open. A click during the close animation is therefore ignored.
    /// </summary>
    private void OpenTab()
    {
        if (!m_tab_obj.GetComponent<Animation>().isPlaying)
        {
            StaticManager.Push(gameObject);
            m_tab_obj.GetComponent<Animation>().Play(m_open_anim.name);
            PlayAlphaTween(true);
            m_is_open = true;
            UICamera.fallThrough = gameObject;
        }

    }

    /// <summary>
    /// Unlike OpenTab, the pop and the fall-through restore run even while an animation is still
    /// playing. Only the close clip, the fade and the m_is_open change wait for the animation to
    /// stop, so a close during the open clip leaves m_is_open true.
    /// </summary>
    public void CloseTab()
    {
        StaticManager.Pop(gameObject);
        if (!m_tab_obj.GetComponent<Animation>().isPlaying)
        {
            m_tab_obj.GetComponent<Animation>().Play(m_close_anim.name);
            PlayAlphaTween(false);
            m_is_open = false;
        }
        UICamera.fallThrough = m_closed_fall_through;
    }

    /// <summary>
    /// If the tab is open it closes at once without the close clip: it pops, hides the faded
    /// objects immediately and restores the fall-through only if this object still holds it, so a
    /// target set by someone else is kept. The position tween then plays with the given delay.
    /// </summary>
    public void PlayTween(bool forward, float delay)
    {
        if (m_is_open)
        {
            StaticManager.Pop(gameObject);
            OnAlphaTweenFinished();
            if (UICamera.fallThrough == gameObject)
            {
                UICamera.fallThrough = m_closed_fall_through;
            }
            m_is_open = false;
        }

        m_tween.delay = delay;
        m_tween.Play(forward);
    }

    private void OnClickTabButton(GameObject go)
    {
        PlayAnim(!m_is_open);
    }

    /// <summary>
    /// Only horizontal movement beyond 10 within one drag event counts. For example, a delta of
    /// (12, 40) opens the tab, (-15, 0) closes it, and (5, 30) is ignored.
    /// </summary>
    private void OnDragTabButton(GameObject go, Vector2 delta)
    {
        if (delta.x > 10)
        {
            PlayAnim(true);
        }
        else if (delta.x < -10)
        {
            PlayAnim(false);
        }
    }

    private void OnClickFriendButton(GameObject go)
    {
        CloseTab();
        FriendWindow.CreateAndOpen();
    }

    private void OnClickOptionButton(GameObject go)
    {
        CloseTab();
        OptionWindow.CreateAndOpen();
    }

    private void OnClickMailButton(GameObject go)
    {
        CloseTab();
        PresentBoxWindow.CreateAndOpen();
    }

    private void OnClickItemBoxButton(GameObject go)
    {
        CloseTab();
        ItemBoxWindow.CreateAndOpen();
    }

    /// <summary>
    /// The window is created between BeginGroup and EndGroup under the name picture_book, and that
    /// same name is cleared when the web view raises eventClose. The tab itself stays open here.
    /// </summary>
    private void OnClickPicturebookButton(GameObject go)
    {
        UIManager.BeginGroup("picture_book");

        GameObject window = UIManager.Create(
            "Assets/Resources/Prefabs/Interfaces/Common/picture_book.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);

        UIManager.EndGroup();

        PictureBookWebView picture_book_web_view = window.GetComponent<PictureBookWebView>();
        picture_book_web_view.eventClose = () =>
        {
            UIManager.ClearGroup("picture_book");
        };
    }

    /// <summary>
    /// Same pattern as the picture book, using the group name help.
    /// </summary>
    private void OnClickHelpButton(GameObject go)
    {
        UIManager.BeginGroup("help");

        GameObject window = UIManager.Create(
            "Assets/Resources/Prefabs/Interfaces/Common/help.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);

        UIManager.EndGroup();

        HelpWebView help_web_view = window.GetComponent<HelpWebView>();
        help_web_view.eventClose = () =>
        {
            UIManager.ClearGroup("help");
        };
    }

    private void OnClickRanking(GameObject go)
    {
        RankingWindow.OpenPlayerRanking(RankingCountTypeDef.NONE, 0);
    }

    private void OnClickDramaCollection(GameObject go)
    {
        DramaCollectionWindow.Create();
    }
 
    private void OnClickExchangeStoreButton(GameObject go)
    {
        ExchangeStoreUtil.ChangeScene(ExchangeStoreUI.Tab.NOMAL);
    }

    /// <summary>
    /// While this object is UICamera.fallThrough, NGUI sends unhandled clicks to it by message
    /// name, so a tap outside the menu closes the tab.
    /// </summary>
    private void OnClick()
    {
        CloseTab();
    }

    /// <summary>
    /// Has the same effect as OnClick.
    /// </summary>
    private void SendMessageBack()
    {
        CloseTab();
    }

    /// <summary>
    /// GetComponentsInChildren without the includeInactive flag collects only active sprites and
    /// labels, so inactive children get no tween. Each tween fades from 0 to 1, and the object is
    /// hidden afterwards so the tab starts closed.
    /// </summary>
    private void SetupTweenAlpha()
    {
        for (int i = 0; i < m_tween_alpha.Length; i++)
        {
            TweenAlpha tween = null;
            // UISprite
            UISprite[] sprites = m_tween_alpha[i].GetComponentsInChildren<UISprite>();
            for (int j = 0; j < sprites.Length; j++)
            {
                tween = sprites[j].gameObject.AddComponent<TweenAlpha>();
                tween.duration = m_tween_alpha_duration;
                tween.from = 0;
                tween.to = 1;
                tween.tweenGroup = m_tween_alpha_group;
            }
            // UILabel
            UILabel[] labels = m_tween_alpha[i].GetComponentsInChildren<UILabel>();
            for (int j = 0; j < labels.Length; j++)
            {
                tween = labels[j].gameObject.AddComponent<TweenAlpha>();
                tween.duration = m_tween_alpha_duration;
                tween.from = 0;
                tween.to = 1;
                tween.tweenGroup = m_tween_alpha_group;
            }
            m_tween_alpha[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// For a forward fade the objects are activated first so the fade is visible. For a reverse
    /// fade they stay active until the fade ends. Inactive children are searched too, because the
    /// objects are hidden between fades.
    /// </summary>
    private void PlayAlphaTween(bool forward)
    {
        bool set_finished = false;
        for (int i = 0; i < m_tween_alpha.Length; i++)
        {
            if (forward)
            {
                m_tween_alpha[i].SetActive(true);
            }

            TweenAlpha[] child_tweens = m_tween_alpha[i].GetComponentsInChildren<TweenAlpha>(true);
            for (int j = 0; j < child_tweens.Length; j++)
            {
                if (child_tweens[j].tweenGroup == m_tween_alpha_group)
                {
                    // Only the first matching tween of a reverse fade gets the finish delegate.
                    // All tweens share one duration, so its end stands for all of them, and
                    // OnAlphaTweenFinished hides every object once.
                    if (!forward && !set_finished)
                    {
                        set_finished = true;

                        EventDelegate finish_delegate = new EventDelegate();
                        finish_delegate.oneShot = true;
                        // The target is resolved by method name, so OnAlphaTweenFinished must keep
                        // that name. SetOnFinished replaces any finish delegates already on that
                        // tween.
                        finish_delegate.Set(this, "OnAlphaTweenFinished");
                        child_tweens[j].SetOnFinished(finish_delegate);
                    }

                    child_tweens[j].Play(forward);
                }
            }
        }
    }

    /// <summary>
    /// Runs at the end of a reverse fade and directly from PlayTween; it deactivates every faded
    /// object.
    /// </summary>
    public void OnAlphaTweenFinished()
    {
        for (int i = 0; i < m_tween_alpha.Length; i++)
        {
            m_tween_alpha[i].gameObject.SetActive(false);
        }
    }
}
