/// <summary>
/// Defines layer index constants in the range 0 to 31 for battle, tap and UI objects.
/// </summary>
public class LayersDefine
{
    // Layer index from 0 (built-in) to 31 most significant.
    public const int DEFAULT = 0;
    public const int BTL_CHARA = 8;
    public const int BTL_SHIP = 9;
    public const int BTL_FLY_OBJ = 10;
    public const int BTL_NO_COLLISION = 11;
    public const int BTL_OCEAN = 12;
    public const int BTL_TAP_AREA = 13;
    public const int BTL_SHIP_HIT_COLLISION = 14;
    public const int BTL_SKILL = 15;
    public const int BTL_SKILL_YAJIRUSI = 16;
    public const int TAP_OBJECT = 17;
    public const int UI_3D = 18;
    public const int BTL_SKILL_GROUND = 19;
    /// <summary>
    /// Indices 20 and 21 are left unassigned between BTL_SKILL_GROUND and UI_DRAMA.
    /// </summary>
    public const int UI_DRAMA = 22;
    public const int UI_SYSTEM = 23;
    public const int UI_DIALOG = 24;
    public const int UI_MAIN = 25;

    /// <summary>
    /// EDIT is at 30, leaving 26 to 29 and 31 without a constant here.
    /// </summary>
    public const int EDIT = 30;
} // class LayersDefine
