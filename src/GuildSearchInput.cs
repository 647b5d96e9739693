/*
 * Handles the first search state. Awake sets up the name field and the next button, and Start
 * fills four popup lists, each recording its selected index in a field. Pressing next trims the
 * name, passes it with the four indices to GuildSearch.SearchGuild, and advances only when the
 * search succeeds.
 */
using UnityEngine;
using System;

public class GuildSearchInput : GuildSearchState
{
    [SerializeField] UIInput m_input_guild_name;
    [SerializeField] PopupList m_plist_attribute;                 // ギルドの雰囲気筆頭
    [SerializeField] PopupList m_plist_level_condition;           // ギルドのレベル条件
    [SerializeField] PopupList m_plist_rookie_condition;          // 初心者メッセージ
    [SerializeField] PopupList m_plist_approval_condition;        // 参加承認制限
    [SerializeField] UIButton m_button_next;

    /// <summary>
    /// Popup indices, not master keys, are passed to the search. All start at 0, which is also each
    /// popup's initial selection.
    /// </summary>
    private int m_select_attribute = 0;
    private int m_select_level_condition = 0;
    private int m_select_rookie_condition = 0;
    private int m_select_approval_condition = 0;

    void Awake()
    {
        // The name field is limited to 10 characters on one line, matching the limit in the
        // profile editor.
        m_input_guild_name.characterLimit = 10;
        m_input_guild_name.label.maxLineCount = 1;
        m_input_guild_name.label.text = string.Empty;
        m_input_guild_name.onValidate = InputValidator.OnValidate_HasCharacter;

        UIEventListener.Get(m_button_next.gameObject).onClick = OnClickNext;
    }

    /// <summary>
    /// The lists are created in Start, after Awake, and each starts at the stored index.
    /// </summary>
    void Start()
    {
        //ギルド属性リスト作成
        m_plist_attribute.CreateSortList((i) => { m_select_attribute = i; }, GuildDef.ATTRIBUTE_NAMES, m_select_attribute);

        //ギルドレベル条件リスト作成
        m_plist_level_condition.CreateSortList((i) => { m_select_level_condition = i; }, GuildDef.LEVEL_CONDITION_NAMES, m_select_level_condition);

        //初心者歓迎リスト作成
        m_plist_rookie_condition.CreateSortList((i) => { m_select_rookie_condition = i; }, GuildDef.ROOKIE_CONDITION_NAMES, m_select_rookie_condition);
        
        //参加申請の自動承認状態リスト作成
        m_plist_approval_condition.CreateSortList((i) => { m_select_approval_condition = i; }, GuildDef.APPROVAL_STATUS_NAMES, m_select_approval_condition);
    }

    /// <summary>
    /// 次に進むボタン押下
    /// </summary>
    /// <param name="obj"></param>
    void OnClickNext(GameObject obj)
    {
        SeManager.PlaySelect();

        GuildSearch.SearchGuild(m_input_guild_name.value.Trim(), m_select_attribute, m_select_level_condition, m_select_rookie_condition, m_select_approval_condition,
            (success) =>
            {
                // On failure the input state stays put, with no transition.
                if (success)
                {
                    NextState();
                }
            });
    }

    public override void Setup()
    {
        // 次の状態に遷移する時のセットアップ処理無し
    }

    public override void Reflesh()
    {
        // 前の状態にもどってきた時のリフレッシュ処理無し
    }
}
