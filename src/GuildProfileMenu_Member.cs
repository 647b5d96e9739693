/*
 * Builds the member's profile screen: Create instantiates the member prefab, and Setup runs the
 * base setup, then fills the GuildProfile from Guild.GuildData.
 */
using UnityEngine;

/// <summary>
/// メンバー用プロフィールメニュー.
/// </summary>
public class GuildProfileMenu_Member : GuildProfileMenu_base
{
    [SerializeField]
    GuildProfile m_profile;

    public static GuildProfileMenu_base Create()
    {
        GameObject prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Guild/guild_profile_member.prefab") as GameObject;
        GameObject go = GameObject.Instantiate(prefab);
        GuildProfileMenu_base ret = go.GetComponent<GuildProfileMenu_base>();

        return ret;
    }

    public override void Setup()
    {
        base.Setup();
        m_profile.SetGuildData(Guild.GuildData);
    }
}
