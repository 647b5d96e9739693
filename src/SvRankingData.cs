/*
 * Ranking entry: id, name, a ct_type and ct_id pair and start and end values.
 */
using System;
using LitJson;

[Serializable]
public class SvRankingData
{
    public int id;
    public string name;
    public int ct_type;
    public int ct_id;
    public long start; // 未使用
    public long end; // 未使用
}
