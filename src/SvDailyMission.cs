/*
 * One daily mission with a val and max_val pair, received, completed and latest flags stored as
 * ints, its reward items and title and explanation texts.
 */
using System;
using LitJson;
using UnityEngine;

[Serializable]
public class SvDailyMission
{
    public int mission_id;
    public int place_id;
    public int max_val;
    public int val;
    public int is_received;
    public int is_completed;
    public int is_latest;
    public SvItemData[] reward_list;
    public string title_text;
    public string explain_text;
}
