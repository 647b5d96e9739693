/*
 * Serves as the base for the guild profile menus. Awake fills localized section titles on
 * whichever labels are assigned and hides the guild title label. TweensIn and TweensOut expose the
 * serialized tween arrays to whoever plays the open and close animations. Setup is empty here, and
 * the leader and member menus override it, calling it first.
 */
using UnityEngine;

/// <summary>
/// 編集メニューの母体クラス
/// </summary>
public class GuildProfileMenu_base : MonoBehaviour
{
    [SerializeField]
    UITweener[] m_tweens_in;

    [SerializeField]
    UITweener[] m_tweens_out;

    [SerializeField]
    UILabel m_name_title;

    [SerializeField]
    UILabel m_guild_title;

    [SerializeField]
    UILabel m_mood_title; //雰囲気のタイトル

    [SerializeField]
    UILabel m_condition_title; //条件のタイトル

    [SerializeField]
    UILabel m_biginer_welcome_title; //初心者歓迎のタイトル

    [SerializeField]
    UILabel m_auto_agree_title; //自動承認のタイトル

    [SerializeField]
    UILabel m_guild_message_title; //メッセージのタイトル

    /// <summary>
    /// インメニュー時のアニメーション
    /// </summary>
    public UITweener[] TweensIn
    {
        get
        { 
            return m_tweens_in;
        }
    }

    /// <summary>
    /// アウトメニュー時のアニメーション
    /// </summary>
    public UITweener[] TweensOut
    {
        get
        { 
            return m_tweens_out;
        }
    }

    void Awake()
    {
        // Each label is null-checked, so a prefab without that label simply skips it.
        if (m_name_title != null)
        {
            m_name_title.text = Localization.Get("GUILD_INFO_NAME_TITLE");
        }
        
        if (m_guild_title != null)
        {
           // This label's object is switched off rather than given text.
           m_guild_title.gameObject.SetActive(false);
        }

        if (m_mood_title != null)
        {
            m_mood_title.text = Localization.Get("GUILD_ATTRIBUTE");
        }

        if (m_condition_title != null)
        {
            m_condition_title.text = Localization.Get("GUILD_LEVEL_CONDITION");
        }

        if (m_biginer_welcome_title != null)
        {
            m_biginer_welcome_title.text = Localization.Get("GUILD_ROOKIE_CONDITION");
        }

        if (m_auto_agree_title != null)
        {
            m_auto_agree_title.text = Localization.Get("GUILD_APPROVE_STATUS");
        }

        if (m_guild_message_title != null)
        {
            m_guild_message_title.text = Localization.Get("GUILD_INFO_GUILD_MESSAGE_TITLE");
        }
    }

    /// <summary>
    /// Does nothing here; derived menus call it from their own Setup before their work.
    /// </summary>
    public virtual void Setup() {}
}
