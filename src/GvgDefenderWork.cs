/// <summary>
/// Combines a guild member record and a defender record into one read-only view, exposing the
/// member's name, ids and stamina alongside the defender's location, order, and ship and sink
/// texture names. Each property reads directly from one of the two objects passed to the
/// constructor, with no conversion.
/// </summary>
public class GvgDefenderWork
{
    private SvGvgMember member;
    private SvGvGDefender defender;

    public GvgDefenderWork(SvGvgMember member, SvGvGDefender defender)
    {
        this.member = member;
        this.defender = defender;
    }

    public string Name { get { return member.name; } }
    public int UserId { get { return member.user_id; } }
    public int GuildId { get { return member.guild_id; } }
    public int LocationId { get { return defender.location_id; } }
    public int Order { get { return defender.order; } }
    public string ShipTexture { get { return defender.ship_tex; } }
    public string SinkTextuer { get { return defender.sink_tex; } }

    public int StaminaMax { get { return member.stamina_max; } }
    public int StaminaCrnt { get { return member.stamina_crnt; } }
}
