/*
 * A static list of raid bosses shared by friends. Add accepts bosses only during the raid period
 * and only those that pass IsValidRaidBoss, without checking for duplicates. Reflesh replaces the
 * list with its still-valid entries, and Enemies exposes the live list itself.
 */
using LinqWrapper;
using System.Collections.Generic;

public class RaidBossFriendShareData
{
    private static List<SvRaidBoss> s_enemies = new List<SvRaidBoss>();
    public static List<SvRaidBoss> Enemies
    {
        get
        {
            return s_enemies;
        }
    }

    public static void Add(params SvRaidBoss[] enemies)
    {
        // A null array is ignored, and outside the raid period nothing is added.
        if(enemies == null) return;
        if(Raid.Util.IsRaidPeriod() == false) return;

        for(int i = 0; i < enemies.Length; i++)
        {
            SvRaidBoss boss = enemies[i];
            if(Raid.Util.IsValidRaidBoss(boss) == false) continue;

            s_enemies.Add(enemies[i]);
        }
    }

    public static bool Exist()
    {
        return (s_enemies.Count > 0);
    }


    /// <summary>
    /// 更新する
    /// </summary>
    public static void Reflesh()
    {
        s_enemies = s_enemies
                .Where(boss => Raid.Util.IsValidRaidBoss(boss))
                .ToList()
        ;
    }

}
