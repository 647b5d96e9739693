/*
 * Score panel embedded in GvGHUD as a serialized field and driven by it. Awake blanks the labels.
 * SetProgress writes both guilds' names, points and summed stamina, and SetPhase sets the phase
 * caption and background sprite.
 */
using UnityEngine;

[System.Serializable]
public class GvGHUD_Progress
{
    [SerializeField] UILabel myPoint;
    [SerializeField] UILabel enemyPoint;
    [SerializeField] UILabel myGuildName;
    [SerializeField] UILabel enemyGuildName;
    [SerializeField] UICustomLabel myDeckNum;
    [SerializeField] UICustomLabel enemyDeckNum;
    [SerializeField] UILabel phaseLabel;
    [SerializeField] UISprite phaseBg;
    [SerializeField] Transform enemySide;

    public void Awake()
    {
        myPoint.text = string.Empty;
        myDeckNum.text = string.Empty;
        myGuildName.text = string.Empty;

        enemyPoint.text = string.Empty;
        enemyGuildName.text = string.Empty;
        enemyDeckNum.text = string.Empty;

        phaseLabel.text = string.Empty;
    }

    /// <summary>
    /// An unknown phase clears the caption but keeps the previous background sprite.
    /// </summary>
    public void SetPhase(int phase)
    {
        string phase_text = string.Empty;
        switch (phase)
        {
            case 1:
                phase_text = Localization.Get("GVG_PHASE_PROVISION");
                phaseBg.spriteName = "gvg_phase_txt_bg_01";
                break;
            case 2:
                phase_text = Localization.Get("GVG_PHASE_BATTLE");
                phaseBg.spriteName = "gvg_phase_txt_bg_02";
                break;
            case 3:
                phase_text = Localization.Get("GVG_PHASE_RESULT");
                phaseBg.spriteName = "gvg_phase_txt_bg_03";
                break;
            default:
                break;
        }

        phaseLabel.text = phase_text;
    }

    /// <summary>
    /// Points are shown as the raw PointNumerator values. The ship-left text sums stamina over
    /// members: members at 2 of 3 and 1 of 3 give current 3 as {0} and max 6 as {1} in the
    /// localized format.
    /// </summary>
    public void SetProgress(GvGGuildDataWork my_guild, GvGGuildDataWork enemy_guild)
    {

        myGuildName.text = my_guild.GuildName;
        enemyGuildName.text = enemy_guild.GuildName;

        int my_point = my_guild.PointNumerator;
        string my_point_str = my_point.ToString();
        myPoint.text = string.Format("{0}", my_point_str);


        int enemy_point = enemy_guild.PointNumerator;
        string enemy_point_str = enemy_point.ToString();
        enemyPoint.text = string.Format("{0}", enemy_point_str);

        int current_max_num;
        int current_crnt_num;

        GetAttackNum(my_guild.members, out current_max_num, out current_crnt_num);
        myDeckNum.SetTagText(string.Format(Localization.Get("GVG_MAP_SHIP_LEFT"), current_crnt_num, current_max_num));

        GetAttackNum(enemy_guild.members, out current_max_num, out current_crnt_num);
        enemyDeckNum.SetTagText(string.Format(Localization.Get("GVG_MAP_SHIP_LEFT"), current_crnt_num, current_max_num));
    }

    /// <summary>
    /// Sums point_max and point_robbed over the locations; a null array yields 0 and 0.
    /// </summary>
    private void GetTreasurePoint(SvGvGLocation[] locations, out int max, out int robbed)
    {
        max = 0;
        robbed = 0;

        if (locations != null)
        {
            foreach (SvGvGLocation location in locations)
            {
                max += location.point_max;
                robbed += location.point_robbed;
            }
        }
    }

    /// <summary>
    /// Sums stamina_max and stamina_crnt over all members; a null array yields 0 of 0, shown as
    /// such.
    /// </summary>
    private void GetAttackNum(SvGvgMember[] members, out int max, out int current)
    {
        max = 0;
        current = 0;

        if (members != null)
        {
            foreach (SvGvgMember member in members)
            {
                max += member.stamina_max;
                current += member.stamina_crnt;
            }
        }
    }

    public void DeactivateEnemySide()
    {
        enemySide.gameObject.SetActive(false);
    }

}
