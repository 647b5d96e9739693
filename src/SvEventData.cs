/*
 * One event definition: type, covered areas and series as id arrays, boss and effect item ids, a
 * term_start to term_end window, and achievement and ranking values.
 */
using System;
using LitJson;

[Serializable]
public class SvEventData
{
    public int id;
    public string name;
    public int event_type;
    public int[] area_ids;
    public int[] series_ids;
    public int boss_id;
    public int effect_item_id;
    public long term_start;
    public long term_end;
    public int event_achievement;
    public int event_ranking;
}
