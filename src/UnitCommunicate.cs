using UnityEngine;

/// <summary>
/// Carries hero, user hero and crew ids, progress, type, line data, a drama name and an optional
/// quest id.
/// </summary>
public class UnitCommunicate 
{
    public int     hero_id;
    public long user_hero_id;    
    public long  user_crew_id;
    public int crnt_progress;
    public UNIT_COMMU_TYPE type;
    public SvUnitCommuData serif;
    public string drama_name;
    /// <summary>
    /// Nullable, so a null value means no quest is attached.
    /// </summary>
    public int? quest_id;
}
