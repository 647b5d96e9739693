/*
 * Holds battle debug toggles and tuning values that can be edited in the Inspector. Awake stores
 * the instance in the static DBGPRM, and other code reads the values through BtlDebugParam.DBGPRM.
 * That handle is null until some instance has run Awake, and if several instances exist, the last
 * one to wake wins.
 */
using UnityEngine;

public class BtlDebugParam : MonoBehaviour
{
	/// <summary>
	/// Fields without an initializer start at 0 or false. Values set in the Inspector on the
	/// component replace every default written here.
	/// </summary>
	public float ADD_CHARA_SCALE;

	/// <summary>
	/// Display and behaviour toggles in this class start switched off.
	/// </summary>
	public bool DEBUG_DRAW_GAME_INFO = false;
	public bool DEBUG_DRAW_PL_INFO = false;
	public bool DEBUG_DRAW_EN_INFO = false;
    public bool DEBUG_DRAW_ENB_INFO = false;
	public int DEBUG_DRAW_EN_INFO_IDX = 0;
	public bool DEBUG_DRAW_MOJI_BOS_AI = false;
	public bool DEBUG_DRAW_CHARA_COLI = false;
	public bool DEBUG_DRAW_ATTACK_COLI = false;
	public bool DEBUG_DRAW_ATTACK_INFO = false;
	public bool DEBUG_DRAW_GIZMO = false;
	public bool DEBUG_DRAW_ATK_RANG = false;
	public bool DEBUG_PL_MUTEKI = false;
	public bool DEBUG_EN_MUTEKI = false;
	public bool DEBUG_PL_DEAD_ATK = false;
	public bool DEBUG_EN_DEAD_ATK = false;
	public bool DEBUG_PL_CHR_COM_OFF = false;
	public bool DEBUG_EN_CHR_COM_OFF = false;
	public bool DEBUG_PL_SHP_COM_OFF = false;
	public bool DEBUG_EN_SHP_COM_OFF = false;
	public int DEBUG_PROFILE_LV = 0;
	public bool DEBUG_CURVE_OFF = false;
    public bool TIME_MUGEN = false;

	/// <summary>
	/// From here through SHAKE_GENSUI, every numeric value starts at zero, whether it is written
	/// explicitly or left to the default.
	/// </summary>
	public float EFFPL_ADD_OFS_X = 0.0f;
	public float EFFPL_ADD_OFS_Y = 0.0f;
	public float EFFPL_ADD_OFS_Z = 0.0f;
	public float EFFPL_ADD_OFS_RX = 0.0f;
	public float EFFPL_ADD_OFS_RY = 0.0f;
	public float EFFPL_ADD_OFS_RZ = 0.0f;
	public float EFFPL_ADD_OFS_SX = 0.0f;
	public float EFFPL_ADD_OFS_SY = 0.0f;
	public float EFFPL_ADD_OFS_SZ = 0.0f;
	public float EFFPL_ADD_START_FRAME = 0.0f;
	public float EFFPL_ADD_END_FRAME = 0.0f;
	public float EFF_ADD_SPEED = 0.0f;
	public float EFF_ADD_SCALE = 0.0f;
	public float EFF_ADD_GLOBAL_Z = 0.0f;
	public float HIT_ADD_OFS_X = 0.0f;
	public float HIT_ADD_OFS_Y = 0.0f;
	public float HIT_ADD_OFS_Z = 0.0f;
	public float HIT_ADD_TATE = 0.0f;
	public float HIT_ADD_YOKO = 0.0f;
	public float HIT_ADD_TAKASA = 0.0f;
	public int HIT_ADD_START_FRAME = 0;
	public int HIT_ADD_END_FRAME = 0;
	public float HIT_ADD_RADIUS = 0.0f;
	public float HIT_ADD_WIDTH = 0.0f;
	public float HIT_ADD_HEIGHT = 0.0f;
	public int HIT_ADD_MOT_STOP = 0;
	public float FLY_ADD_LIFE = 0.0f;
	public int FLY_ADD_WAIT_TIME = 0;
	public float FLY_ADD_EFF_SPEED = 0.0f;
	public float FLY_ADD_ANG = 0.0f;
	public float FLY_ADD_TATE = 0.0f;
	public float FLY_ADD_YOKO = 0.0f;
	public float FLY_ADD_TAKASA = 0.0f;
	public float FLY_ADD_OFS_MX = 0.0f;
	public float FLY_ADD_OFS_MY = 0.0f;
	public float FLY_ADD_OFS_MZ = 0.0f;
	public float FLY_ADD_OFS_PX = 0.0f;
	public float FLY_ADD_OFS_PY = 0.0f;
	public float FLY_ADD_OFS_PZ = 0.0f;
	public float FLY_ADD_OFS_PRX = 0.0f;
	public float FLY_ADD_OFS_PRY = 0.0f;
	public float FLY_ADD_OFS_PRZ = 0.0f;
	public float FLY_ADD_OFS_RX = 0.0f;
	public float FLY_ADD_OFS_RY = 0.0f;
	public float FLY_ADD_OFS_RZ = 0.0f;
	public float FLY_ADD_GX = 0.0f;
	public float FLY_ADD_GY = 0.0f;
	public float FLY_ADD_GZ = 0.0f;
	public float FLY_ADD_MDL_SX = 0.0f;
	public float FLY_ADD_MDL_SY = 0.0f;
	public float FLY_ADD_MDL_SZ = 0.0f;
	public float FLY_ADD_EFF_SX = 0.0f;
	public float FLY_ADD_EFF_SY = 0.0f;
	public float FLY_ADD_EFF_SZ = 0.0f;
	public float FLY_ADD_TGT_X = 0.0f;
	public float FLY_ADD_TGT_Y = 0.0f;
	public float FLY_ADD_TGT_Z = 0.0f;
	public float FLY_ADD_AX = 0.0f;
	public float FLY_ADD_AY = 0.0f;
	public float FLY_ADD_AZ = 0.0f;
	public int FLY_ADD_HO_FRAME;
	public float FLY_ADD_HO_KAKUDO;
	public int FLY_ADD_HO_WAIT;
	public float FLY_ADD_HO_GENSUI;
	public float TEST_PARAM = 0.0f;
	public float TEST_PARAM_I;
	public float SHAKE_BANE_X = 0.0f;
	public float SHAKE_BANE_Z = 0.0f;
	public float SHAKE_GENSUI;

	public bool DEBUG_YURE;
	public float DEBUG_YURE_POW = 0.0f;
	public float DEBUG_YURE_SPEED;
	public float DEBUG_SINK_POWER = 0.0f;

	public bool DEBUG_MAIN_PASS = false;

    /// <summary>
    /// This is the only negative default in the class.
    /// </summary>
    public int  DEBUG_SKILL_CAM_WAIT = -5;

	public int ATTACK_ADD_SE_FRAME_1;
	public int ATTACK_ADD_SE_FRAME_2;
	public int ATTACK_ADD_SE_FRAME_3;
	public int ATTACK_ADD_SE_FRAME_4;
	public int ATTACK_ADD_SE_FRAME_5;

	public bool DEBUG_DRAW_SKILL_INFO;

	/// <summary>
	/// Starts as an empty string rather than null.
	/// </summary>
	public string	TEST_STRING = string.Empty;

    /// <summary>
    /// A shared handle that is only assigned in Awake; nothing in this class clears it.
    /// </summary>
    public static BtlDebugParam DBGPRM;


	/// <summary>
	/// This is the only bool toggle that defaults to true.
	/// </summary>
	public bool DEBUG_DRAW_ITEM_GET_PLAYER	= true;

    /// <summary>
    /// Unity does not fix the Awake order between objects, so code that reads DBGPRM from another
    /// object's Awake may still see null.
    /// </summary>
    public void Awake()
    {
        DBGPRM = this;
    }
}
