/*
 * Per-quest record placing a quest in its area and hub, with is_clear and boss_quest_id held as
 * ints.
 */
using System;

[Serializable]
public class SvGloryUserQuest
{
    // クエストID
    public int quest_id;
    // クエストが属するエリアのID
    public int area_id;
    // クエストが属する広域マップのID
    public int hub_id;
    // おそらく突破済みかどうか
    public int is_clear;
    // ボス戦のクエストかどうか
    public int boss_quest_id;
}
