/*
 * Fills one row of the helper list with a friend's hero icon, name, level, helper-or-friend label
 * and gacha-point reward. Clicks on either the row or the icon go to the handler passed in by the
 * window.
 */
using UnityEngine;

public class SortieHelperCell : MonoBehaviour
{
    private const string SPRITE_NAME_NORMAL = "icon_bg_02";
    private const string SPRITE_NAME_SELECTED = "icon_bg_03";

    [SerializeField]
    protected Transform m_icon_root;

    [SerializeField]
    protected UILabel m_name;

    [SerializeField]
    protected UILabel m_level;

    [SerializeField]
    protected UIEventListener m_button;

    [SerializeField]
    protected UILabel m_helper_or_friend;

    [SerializeField]
    protected UISprite m_bg = null;

    [SerializeField]
    protected UIButton m_button_bg;

    //■ギルド上陸期間用関連
    [SerializeField]
    protected GameObject m_point_root = null;

    [SerializeField]
    protected UICustomLabel m_gacha_point = null;

    [SerializeField]
    protected GameObject m_event_effect_base = null;

    [SerializeField]
    protected UICustomLabel m_event_effect_label = null;

    /// <summary>
    /// Read back by the window when this row is clicked; m_index is the friend's position in the
    /// array the window received.
    /// </summary>
    public SvFriendProfileData m_friend = null;
    public int m_index = 0;

    public void SetData(SvFriendProfileData friend, int index, bool selected, bool point_enable, UIEventListener.VoidDelegate clicked)
    {
        m_friend = friend;
        m_index = index;

        HeroIcon icon = HeroIcon.Create();

        float offset_x, offset_y, card_size, circle_size;
        // Only the returned value is passed on, as the fourth argument of SetFriendHero; the
        // offset and size outputs are not used.
        float lv = HeroUtil.GetEventEffectValue_Param(out offset_x, out offset_y, out card_size, out circle_size,
                                                        friend.hero_id, HeroUtil.EventEffectValueType.DEFAULT);

        icon.SetFriendHero(friend, friend.hero_event_effect, 0.0f, lv, false);
        icon.SetDepth(1);
        icon.Extend_TouchInfoFrame();
        icon.eventClicked = HeroIconClicked;

        GameObject _icon_obj = icon.gameObject;
        Transform _icon_transform = _icon_obj.transform;
        // Resetting local position, rotation and scale after reparenting seats the icon exactly on
        // m_icon_root.
        _icon_transform.parent = m_icon_root;
        _icon_transform.localPosition = Vector3.zero;
        _icon_transform.localRotation = Quaternion.identity;
        _icon_transform.localScale    = Vector3.one;

        m_name.text = friend.name;
        m_level.text = "Lv." + friend.level;

        // Status 0 labels the row as a helper and any other status as a friend, while the reward
        // below treats only status 3 as a friend. A status of 1 therefore shows the friend label
        // with the helper reward.
        m_helper_or_friend.text = friend.status == 0 ? Localization.Get("BTL_LBL_HELPER") : Localization.Get("BTL_LBL_FRIEND");
        
        m_bg.spriteName = selected ? SPRITE_NAME_SELECTED : SPRITE_NAME_NORMAL;
        m_button_bg.normalSprite = m_bg.spriteName;

        // Adds to onClick rather than replacing it, so each SetData call on the same cell adds one
        // more handler.
        m_button.onClick += clicked;

        //ギルド上陸期間用
        m_point_root.SetActive(point_enable);

        int help_token_value;
        if (friend.status == 3)
        {
            help_token_value = (int)BaseDataManager.GetDefineData(DefineDataType.FP_GET_FRIEND);
        }
        else
        {
            help_token_value = (int)BaseDataManager.GetDefineData(DefineDataType.FP_GET_HELPER);
        }

        string str_token = IconTagDef.Get_20(ItemDef.FREE_GACHA_POINT, 0);
        m_gacha_point.SetTagText(str_token + " " + help_token_value);

        m_event_effect_base.gameObject.SetActive(false);
    }

    private void HeroIconClicked(IconBase icon)
    {
        // Forwards an icon click as a click on this cell's GameObject, so the window's handler
        // finds the SortieHelperCell there.
        m_button.onClick(this.gameObject);
    }
}
