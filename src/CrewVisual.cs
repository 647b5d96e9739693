/// <summary>
/// Holds the display data for one crew: its type, base visual id, accessory atlas name and up to
/// three accessory records. Set copies the ids in and looks up the crew and accessory rows in
/// DataTableManager. The getters only return what the last Set call stored, so one instance can be
/// refilled for another crew.
/// </summary>
public class CrewVisual
{
    private int crew_type;
    private int visual_id;

    private CrewAccessoryData accessory_1 = null;
    private CrewAccessoryData accessory_2 = null;
    private CrewAccessoryData accessory_3 = null;

    public CrewVisual()
    {
    }

    public CrewAccessoryData Accessory_1 { get { return accessory_1; } }
    public CrewAccessoryData Accessory_2 { get { return accessory_2; } }
    public CrewAccessoryData Accessory_3 { get { return accessory_3; } }

    public int BaseVisual { get { return visual_id; } }
    public int CrewType { get { return crew_type; } }

    public int CrewId { get; private set; }
    public string AccessoryAtlasName { get; private set; }

    public void Set( SvUserCrewData user_data )
    {
        Set( user_data.crew_id, user_data.crew_type, user_data.skill1_id, user_data.skill2_id, user_data.skill3_id, user_data.visual_id );
    }

    /// <summary>
    /// Each accessory slot is cleared when its skill id is 0, so reusing the object
    /// for another crew shows only that crew's accessories.
    /// </summary>
    public void Set( int crew_id, int crew_type, int skill_id_1, int skill_id_2, int skill_id_3, int visual_id )
    {
        CrewId = crew_id;
        this.crew_type = crew_type;
        // AccessoryAtlasName is only assigned when the crew row is found; otherwise it keeps the
        // value from an earlier Set on this instance.
        ClCrewData crewData = DataTableManager.GetData<ClCrewData>( crew_id );
        if( crewData != null )
        {
            AccessoryAtlasName = crewData.acce_atlas_name;
        }

        // Accessory rows are keyed by crew type plus skill id, so the same skill id can give a
        // different accessory for another crew type.
        accessory_1 = ( skill_id_1 != 0 ) ? DataTableManager.GetData<CrewAccessoryData>( crew_type, skill_id_1 ) : null;
        accessory_2 = ( skill_id_2 != 0 ) ? DataTableManager.GetData<CrewAccessoryData>( crew_type, skill_id_2 ) : null;
        accessory_3 = ( skill_id_3 != 0 ) ? DataTableManager.GetData<CrewAccessoryData>( crew_type, skill_id_3 ) : null;

        this.visual_id = visual_id;
    }

}
