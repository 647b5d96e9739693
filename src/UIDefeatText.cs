/*
 * Shows one battle message on a label for a fixed time and then plays a tween to dismiss it. The
 * messages cover defeats, stat changes and passive skills. Each public setter builds its text from
 * a localized template and passes it to SetDefeatText. SetDefeatText swaps color placeholders for
 * label color tags, shows the object and sets a 3-second timer. Exec must run every frame to count
 * that timer down and start the tween when it expires. When the tween finishes, OnTweenFinished
 * hides the object and asks the defeat info list to sort its positions, so Init must run first to
 * hook that callback.
 */
using UnityEngine;
using System;

public class UIDefeatText : MonoBehaviour {
	#region Inspaecter

	[SerializeField]
	private UILabel m_label;
	[SerializeField]
	private UITweener m_tween;
	#endregion
	#region Const

	/** インターバルの長さ */
	private const float DEFEAT_TEXT_DRAW_TIME = 3.0f;

	#endregion
	#region ステータス変更ログ
	/** カラーコードの置換キー */
	private static string PL_COL_CODE = "{pl_color}";
	/// <summary>
	/// Each placeholder may appear inside a localized template. SetDefeatText replaces it with the
	/// matching color tag below, and {col_end} becomes "[-]". No placeholder contains another, so
	/// the order of replacement does not change the result.
	/// </summary>
	private static string EN_COL_CODE = "{en_color}";
	private static string DEFEAT_COL_CODE = "{defeat_color}";
	private static string ST_COL_CODE = "{st_color}";
	private static string ST_VAL_UP_COL_CODE = "{st_val_up_color}";
	private static string ST_VAL_DOWN_COL_CODE = "{st_val_down_color}";
	private static string DEAD_COL_CODE = "{dead_color}";
	private static string PSV_COL_CODE = "{psv_color}";
	private static string END_COL_CODE = "{col_end}";

	/** ステータス変更用のカラーコード */
	private static string m_pl_color = "[00adff]";
	/// <summary>
	/// Label color tags, in the bracketed form the label parses. For example,
	/// "{pl_color}Name{col_end}" becomes "[00adff]Name[-]".
	/// </summary>
	private static string m_en_color = "[ff6633]";
	private static string m_defeat_color = "[ffffff]";
	private static string m_dead_color = "[aaaaaa]";
	private static string m_st_color = "[66ff66]";
	private static string m_st_val_up_color = "[ffff00]";
	private static string m_st_val_down_color = "[9393ff]";
	private static string m_psv_color = "[66ff66]";

	#endregion

	#region プロパティ
	/** 表示残り時間 */
	public float m_timer;

	/** 表示中フラグ */
	public bool m_flag;

	/** インデックス */
	public int m_index;
	#endregion

	#region Public 関数
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="idx">インデックス</param>
	public void Init(int idx)
	{
		// Init must run once before any message is set. Without it, the tween would never call
		// OnTweenFinished and the object would not hide itself.
		m_index		= idx;
		m_timer		= 0.0f;
		m_flag		= false;
		m_tween.AddOnFinished(new EventDelegate(OnTweenFinished));
		// The tween is disabled here so it does not start on its own. Exec is the only place that
		// plays it.
		m_tween.enabled = false;
		// The slot index is used as the tween group, which keeps each message slot's tween
		// separate from the others.
		m_tween.tweenGroup = m_index;
		// A higher index gets a higher depth, so it draws above lower slots. For example, index 3
		// gets depth 103.
		m_label.depth = 100 + m_index;
	}

	/// <summary>
	/// テキスト設定
	/// </summary>
	private void SetDefeatText(string str)
	{
		// Every message, including those from SetAnyText, passes through these replacements.
		// Placeholders that are not present are left unchanged.
		str = str.Replace(PL_COL_CODE, m_pl_color);
		str = str.Replace(EN_COL_CODE, m_en_color);
		str = str.Replace(DEFEAT_COL_CODE, m_defeat_color);
		str = str.Replace(DEAD_COL_CODE, m_dead_color);
		str = str.Replace(END_COL_CODE, "[-]");
		str = str.Replace(ST_COL_CODE, m_st_color);
		str = str.Replace(ST_VAL_UP_COL_CODE, m_st_val_up_color);
		str = str.Replace(ST_VAL_DOWN_COL_CODE, m_st_val_down_color);
		str = str.Replace(PSV_COL_CODE, m_psv_color);
	
		// Calling this again while a message is showing replaces the text and restarts the full
		// 3-second countdown.
		m_flag = true;
		m_timer = DEFEAT_TEXT_DRAW_TIME;
		m_label.text = str;
		gameObject.SetActive(true);
		// The tween is rewound to its start state so a dismissal from an earlier message does not
		// carry over. It is then disabled again until Exec plays it.
		m_tween.ResetToBeginning();
		m_tween.enabled = false;
	}
	/// <summary>
	/// Every SetDefeatText* overload works the same way: load a localized template by key, replace
	/// its name placeholders, then pass the result to SetDefeatText for coloring and display.
	/// </summary>
	public void SetDefeatTextEnemyChara(string chara_name_1){
		string str =  Localization.Get("BTL_DEFEAT_TEXT_CHARA_1");
		str = str.Replace("{chara_name_1}", chara_name_1);
		SetDefeatText(str);
	}
	public void SetDefeatTextEnemyChara(string chara_name_1, string chara_name_2)
	{
		string str =  Localization.Get("BTL_DEFEAT_TEXT_CHARA_2");
		str = str.Replace("{chara_name_1}", chara_name_1);
		str = str.Replace("{chara_name_2}", chara_name_2);
		SetDefeatText(str);
	}
	public void SetDefeatTextMyChara(string chara_name_1){
		string str =  Localization.Get("BTL_DEFEAT_TEXT_MY_CHARA");
		str = str.Replace("{chara_name_1}", chara_name_1);
		SetDefeatText(str);
	}
	public void SetDefeatTextMyShip(string ship_name_1){
		string str =  Localization.Get("BTL_DEFEAT_TEXT_MY_SHIP");
		str = str.Replace("{ship_name_1}", ship_name_1);
		SetDefeatText(str);
	}
	public void SetDefeatTextEnemyShip(string ship_name_1){
		string str =  Localization.Get("BTL_DEFEAT_TEXT_ENEMY_SHIP");
		str = str.Replace("{ship_name_1}", ship_name_1);
		SetDefeatText(str);
	}
    /// <summary>
    /// The fort and monster variants fill the same {ship_name_1} placeholder as the ship variant;
    /// only the template key differs.
    /// </summary>
    public void SetDefeatTextEnemyFort(string ship_name_1) {
        string str = Localization.Get("BTL_DEFEAT_TEXT_ENEMY_FORT");
        str = str.Replace("{ship_name_1}", ship_name_1);
        SetDefeatText(str);
    }
    public void SetDefeatTextEnemyMonster(string ship_name_1) {
        string str = Localization.Get("BTL_DEFEAT_TEXT_ENEMY_MONSTER");
        str = str.Replace("{ship_name_1}", ship_name_1);
        SetDefeatText(str);
    }
    public void SetDefeatTextEnemyShipChara(string ship_name_1, string chara_name_1) {
		string str =  Localization.Get("BTL_DEFEAT_TEXT_ENEMY_SHIP_CHARA");
		str = str.Replace("{ship_name_1}", ship_name_1);
		str = str.Replace("{chara_name_1}", chara_name_1);
		SetDefeatText(str);
	}
    public void SetDefeatTextEnemyFortChara(string ship_name_1, string chara_name_1) {
        string str = Localization.Get("BTL_DEFEAT_TEXT_ENEMY_FORT_CHARA");
        str = str.Replace("{ship_name_1}", ship_name_1);
        str = str.Replace("{chara_name_1}", chara_name_1);
        SetDefeatText(str);
    }
    public void SetDefeatTextEnemyMonsterChara(string ship_name_1, string chara_name_1) {
        string str = Localization.Get("BTL_DEFEAT_TEXT_ENEMY_MONSTER_CHARA");
        str = str.Replace("{ship_name_1}", ship_name_1);
        str = str.Replace("{chara_name_1}", chara_name_1);
        SetDefeatText(str);
    }
    /// <summary>
    /// Decides whether a passive stat change should produce a message. The result starts as false,
    /// and only the types listed in the first switch can turn it true. The two later checks can
    /// only turn it back to false.
    /// </summary>
    public static bool IsDrawStatusChangeText(BtlObject btl_obj, PASSIVE_TYPE passive_type, float val)
    {
        bool res = false;
        switch (passive_type)
        {
        case PASSIVE_TYPE.MIKATA_CHARA_HP:
		case PASSIVE_TYPE.MIKATA_COLOR_RED_CHARA_HP:
		case PASSIVE_TYPE.MIKATA_COLOR_BLUE_CHARA_HP:
		case PASSIVE_TYPE.MIKATA_COLOR_GREEN_CHARA_HP:
		case PASSIVE_TYPE.MIKATA_COLOR_WHITE_CHARA_HP:
		case PASSIVE_TYPE.MIKATA_CANNONEER_HP:
		case PASSIVE_TYPE.MIKATA_NOT_CANNONEER_HP:
		case PASSIVE_TYPE.MIKATA_CLOSE_CHARA_HP:
		case PASSIVE_TYPE.MIKATA_LONG_CHARA_HP:
		case PASSIVE_TYPE.TEKI_CHARA_HP:
		case PASSIVE_TYPE.TEKI_COLOR_RED_CHARA_HP:
		case PASSIVE_TYPE.TEKI_COLOR_BLUE_CHARA_HP:
		case PASSIVE_TYPE.TEKI_COLOR_GREEN_CHARA_HP:
		case PASSIVE_TYPE.TEKI_COLOR_WHITE_CHARA_HP:
		case PASSIVE_TYPE.TEKI_CANNONEER_HP:
		case PASSIVE_TYPE.TEKI_NOT_CANNONEER_HP:
		case PASSIVE_TYPE.TEKI_CLOSE_CHARA_HP:
		case PASSIVE_TYPE.TEKI_LONG_CHARA_HP:
        case PASSIVE_TYPE.HEALED_RATE_UP:
        case PASSIVE_TYPE.ATTACK_CHANGE:
        case PASSIVE_TYPE.ATK_SPD_CHANGE:
        case PASSIVE_TYPE.RANGE_CHANGE:
        case PASSIVE_TYPE.HIT_RANGE_CHANGE:
        case PASSIVE_TYPE.SPEED_CHANGE:
        case PASSIVE_TYPE.HP_CHANGE:
        case PASSIVE_TYPE.SKILL_RELOAD:
        case PASSIVE_TYPE.HOUGEKI_TEC_CHANGE:
        case PASSIVE_TYPE.SOUTEN_TEC_CHANGE:
            res = true;
            // Enemy changes with a value of 1.0 or more are not shown, so for these stat types
            // only enemy decreases produce a message.
            if (BtlFunc.GetPlayerType(btl_obj.m_pl_idx) == PLAYER_TYPE.ENEMY && val >= 1.0f)
            {

                res = false;
            }
            break;
        // Guard works the other way round: a value below 1.0 counts as an increase (see
        // SetStatusChangeText), so enemy guard changes below 1.0 are hidden.
        case PASSIVE_TYPE.GUARD_CHANGE:
            res = true;
            if (BtlFunc.GetPlayerType(btl_obj.m_pl_idx) == PLAYER_TYPE.ENEMY && val < 1.0f)
            {

                res = false;
            }
            break;
        }
        
        // A value that truncates to exactly 100% is no visible change and is hidden. For example,
        // 1.004 gives 100 and is hidden, while 0.995 gives 99 and can still be shown.
        int per = (int)(val * 100.0f);
        if (per == 100)
        {
            res = false;
        }
        // Attack, attack speed and range changes are hidden when the object has no weapon. Speed
        // and both technique changes are hidden for any ShipObject.
        bool is_ship_obj_had_weapon = BtlFunc.IsShipObjectHadWeapon(btl_obj);
        switch (passive_type)
        {
		case PASSIVE_TYPE.ATTACK_CHANGE:
			if (!is_ship_obj_had_weapon){
				res = false;
			}
			break;
		case PASSIVE_TYPE.ATK_SPD_CHANGE:
			if (!is_ship_obj_had_weapon){
				res = false;
			}
			break;
		case PASSIVE_TYPE.RANGE_CHANGE:
			if (!is_ship_obj_had_weapon){
				res = false;
			}
			break;
		case PASSIVE_TYPE.HIT_RANGE_CHANGE:
			if (!is_ship_obj_had_weapon){
				res = false;
			}
			break;
		case PASSIVE_TYPE.SPEED_CHANGE:
			if (btl_obj is ShipObject){
				res = false;
			}
			break;
		case PASSIVE_TYPE.HOUGEKI_TEC_CHANGE:
			if (btl_obj is ShipObject){
				res = false;
			}
			break;
		case PASSIVE_TYPE.SOUTEN_TEC_CHANGE:
			if (btl_obj is ShipObject){
				res = false;
			}
			break;
		}
        return res;
    }

	/// <summary>
	/// Same decision for status-change effects. Types not listed in the first switch always return
	/// false.
	/// </summary>
	public static bool IsDrawStatusChangeText(BtlObject btl_obj, STATUS_CHANGE_TYPE st_type, float val){
		bool res = false;
		switch (st_type){
		case STATUS_CHANGE_TYPE.ATK_UP:
		case STATUS_CHANGE_TYPE.ATK_UP_STATIC:
		case STATUS_CHANGE_TYPE.SPD_UP:
		case STATUS_CHANGE_TYPE.SPD_UP_STATIC:
		case STATUS_CHANGE_TYPE.ATK_SPD_UP:
		case STATUS_CHANGE_TYPE.ATK_SPD_UP_STATIC:
		case STATUS_CHANGE_TYPE.ATK_DOWN:
		case STATUS_CHANGE_TYPE.SPD_DOWN:
		case STATUS_CHANGE_TYPE.ATK_SPD_DOWN:
		case STATUS_CHANGE_TYPE.RANGE_CHANGE:
		case STATUS_CHANGE_TYPE.HIT_RANGE_CHANGE:
		case STATUS_CHANGE_TYPE.SKILL_RELOAD_UP:
		case STATUS_CHANGE_TYPE.SKILL_RELOAD_UP_STATIC:
		case STATUS_CHANGE_TYPE.SKILL_RELOAD_DOWN:
		case STATUS_CHANGE_TYPE.HOUGEKI_TEC_UP:
		case STATUS_CHANGE_TYPE.HOUGEKI_TEC_UP_STATIC:
		case STATUS_CHANGE_TYPE.SOUTEN_TEC_UP:
		case STATUS_CHANGE_TYPE.SOUTEN_TEC_UP_STATIC:
		case STATUS_CHANGE_TYPE.HOUGEKI_TEC_DOWN:
		case STATUS_CHANGE_TYPE.SOUTEN_TEC_DOWN:
		case STATUS_CHANGE_TYPE.HEALED_UP:
		case STATUS_CHANGE_TYPE.HEALED_UP_STATIC:
		case STATUS_CHANGE_TYPE.HEALED_DOWN:
		case STATUS_CHANGE_TYPE.BUFF_VALUE_CUT:
			res = true;
			if (BtlFunc.GetPlayerType(btl_obj.m_pl_idx) == PLAYER_TYPE.ENEMY && val >= 1.0f){
				res = false;
			}
			break;
		case STATUS_CHANGE_TYPE.GUARD_UP:
		case STATUS_CHANGE_TYPE.GUARD_UP_STATIC:
		case STATUS_CHANGE_TYPE.GUARD_DOWN:
			res = true;
			if (BtlFunc.GetPlayerType(btl_obj.m_pl_idx) == PLAYER_TYPE.ENEMY && val < 1.0f){
				res = false;
			}
			break;
		// STAGE_BUFF_UP returns early, so the 100% and weapon checks do not apply to it. It is
		// hidden for enemies and whenever the value is exactly 0.
		case STATUS_CHANGE_TYPE.STAGE_BUFF_UP:
			res = true;
			if (BtlFunc.GetPlayerType(btl_obj.m_pl_idx) == PLAYER_TYPE.ENEMY){
				res = false;
			}
			if (val == 0){
				res = false;
			}
			return res;
		}
		// Truncated percentage check, the same as in the passive version. For example, a value of
		// 1.0 gives 100 and suppresses the message.
		int per = (int)(val * 100.0f);
		if (per == 100)
        {
            res = false;
        }
        // Weapon and ship filters: attack and range types require a weapon, and speed and
        // technique types are hidden on ships.
        bool is_ship_obj_had_weapon = BtlFunc.IsShipObjectHadWeapon(btl_obj);
		switch (st_type)
		{
		case STATUS_CHANGE_TYPE.ATK_UP:
		case STATUS_CHANGE_TYPE.ATK_UP_STATIC:
			if (!is_ship_obj_had_weapon){
				res = false;
			}
			break;
		case STATUS_CHANGE_TYPE.SPD_UP:
		case STATUS_CHANGE_TYPE.SPD_UP_STATIC:
			if (btl_obj is ShipObject){
				res = false;
			}
			break;
		case STATUS_CHANGE_TYPE.ATK_SPD_UP:
		case STATUS_CHANGE_TYPE.ATK_SPD_UP_STATIC:
			if (!is_ship_obj_had_weapon){
				res = false;
			}
			break;
		case STATUS_CHANGE_TYPE.RANGE_CHANGE:
			if (!is_ship_obj_had_weapon){
				res = false;
			}
			break;
		case STATUS_CHANGE_TYPE.HIT_RANGE_CHANGE:
			if (!is_ship_obj_had_weapon){
				res = false;
			}
			break;
		case STATUS_CHANGE_TYPE.HOUGEKI_TEC_UP:
		case STATUS_CHANGE_TYPE.HOUGEKI_TEC_UP_STATIC:
			if (btl_obj is ShipObject){
				res = false;
			}
			break;
		case STATUS_CHANGE_TYPE.SOUTEN_TEC_UP:
		case STATUS_CHANGE_TYPE.SOUTEN_TEC_UP_STATIC:
			if (btl_obj is ShipObject){
				res = false;
			}
			break;
		case STATUS_CHANGE_TYPE.ATK_DOWN:
			if (!is_ship_obj_had_weapon){
				res = false;
			}
			break;
		case STATUS_CHANGE_TYPE.SPD_DOWN:
			if (btl_obj is ShipObject){
				res = false;
			}
			break;
		case STATUS_CHANGE_TYPE.ATK_SPD_DOWN:
			if (!is_ship_obj_had_weapon){
				res = false;
			}
			break;
		case STATUS_CHANGE_TYPE.HOUGEKI_TEC_DOWN:
			if (btl_obj is ShipObject){
				res = false;
			}
			break;
		case STATUS_CHANGE_TYPE.SOUTEN_TEC_DOWN:
			if (btl_obj is ShipObject){
				res = false;
			}
			break;
		}
		return res;
    }
	/// <summary>
	/// Builds an up or down stat message from a passive effect. It chooses the stat name, the
	/// direction and the magnitude, then fills the side-specific template.
	/// </summary>
	public void SetStatusChangeText(PLAYER_TYPE pl_type, string name, PASSIVE_TYPE passive_type, float val, float coef)
    {
        string s = string.Empty;
        string param_name = string.Empty;
		bool up_flag = false;
		// The percentage comes from BtlFunc.ToPercentage. Each case then turns it into a
		// difference from 100. Types not listed keep the raw value, an empty parameter name and
		// the down direction.
		int per = BtlFunc.ToPercentage(val, coef);
        switch (passive_type)
        {
			case PASSIVE_TYPE.ATTACK_CHANGE:
				param_name = Localization.Get("BTL_ST_LOG_ATK");
				up_flag = (val >= 1.0f);
				// For example, if ToPercentage gives 120, per becomes 20 and up_flag is true, so
				// the message reads as a 20-point increase.
				per -= 100;
				break;
			case PASSIVE_TYPE.ATK_SPD_CHANGE:
				param_name = Localization.Get("BTL_ST_LOG_ATK_SPD");
				up_flag = (val >= 1.0f);
				per -= 100;
				break;
			case PASSIVE_TYPE.RANGE_CHANGE:
				param_name = Localization.Get("BTL_ST_LOG_RANGE");
				up_flag = (val >= 1.0f);
				per -= 100;
				break;
			case PASSIVE_TYPE.HIT_RANGE_CHANGE:
				param_name = Localization.Get("BTL_ST_LOG_HIT_RANGE");
				up_flag = (val >= 1.0f);
				per -= 100;
				break;
			case PASSIVE_TYPE.SPEED_CHANGE:
				param_name = Localization.Get("BTL_ST_LOG_SPD");
				up_flag = (val >= 1.0f);
				per -= 100;
				break;
			case PASSIVE_TYPE.GUARD_CHANGE:
				param_name = Localization.Get("BTL_ST_LOG_GUARD");
				up_flag = (val < 1.0f);
				// Guard is inverted. If ToPercentage gives 80, per becomes 20 and up_flag is true,
				// because a guard value below 1.0 is treated as an increase.
				per = 100 - per;
				break;
			case PASSIVE_TYPE.HP_CHANGE:
				param_name = Localization.Get("BTL_ST_LOG_HP");
				up_flag = (val >= 1.0f);
				per -= 100;
				break;
			case PASSIVE_TYPE.SKILL_RELOAD:
				param_name = Localization.Get("BTL_ST_LOG_SKILL_RELOAD");
				up_flag = (val >= 1.0f);
				per -= 100;
				break;
			case PASSIVE_TYPE.HOUGEKI_TEC_CHANGE:
				param_name = Localization.Get("BTL_ST_LOG_HOUGEKI_TEC");
				up_flag = (val >= 1.0f);
				per -= 100;
				break;
			case PASSIVE_TYPE.SOUTEN_TEC_CHANGE:
				param_name = Localization.Get("BTL_ST_LOG_SOUTEN_TEC");
				up_flag = (val >= 1.0f);
				per -= 100;
				break;
            case PASSIVE_TYPE.MIKATA_CHARA_HP:
	        case PASSIVE_TYPE.MIKATA_COLOR_RED_CHARA_HP:
	        case PASSIVE_TYPE.MIKATA_COLOR_BLUE_CHARA_HP:
	        case PASSIVE_TYPE.MIKATA_COLOR_GREEN_CHARA_HP:
	        case PASSIVE_TYPE.MIKATA_COLOR_WHITE_CHARA_HP:
	        case PASSIVE_TYPE.MIKATA_CANNONEER_HP:
	        case PASSIVE_TYPE.MIKATA_NOT_CANNONEER_HP:
	        case PASSIVE_TYPE.MIKATA_CLOSE_CHARA_HP:
	        case PASSIVE_TYPE.MIKATA_LONG_CHARA_HP:
	        case PASSIVE_TYPE.TEKI_CHARA_HP:
	        case PASSIVE_TYPE.TEKI_COLOR_RED_CHARA_HP:
	        case PASSIVE_TYPE.TEKI_COLOR_BLUE_CHARA_HP:
	        case PASSIVE_TYPE.TEKI_COLOR_GREEN_CHARA_HP:
	        case PASSIVE_TYPE.TEKI_COLOR_WHITE_CHARA_HP:
	        case PASSIVE_TYPE.TEKI_CANNONEER_HP:
	        case PASSIVE_TYPE.TEKI_NOT_CANNONEER_HP:
	        case PASSIVE_TYPE.TEKI_CLOSE_CHARA_HP:
	        case PASSIVE_TYPE.TEKI_LONG_CHARA_HP:
				param_name = Localization.Get("BTL_ST_LOG_HP");
				up_flag = (val >= 1.0f);
				per -= 100;
                break;
	        case PASSIVE_TYPE.HEALED_RATE_UP:
				param_name = Localization.Get("BTL_ST_LOG_HEALED");
				up_flag = (val >= 1.0f);
				per -= 100;
				break;
        }
		// A down change such as 85 gives -15 after the subtraction. The absolute value turns it
		// into 15, and the direction comes only from the template.
		per = BtlFunc.BtlAbsI(per);
		string pl_str = string.Empty;
		// Any side other than PLAYER uses the "EN" templates.
		if (pl_type == PLAYER_TYPE.PLAYER){
			pl_str = "PL";
		}else{
			pl_str = "EN";
		}
        // The template key is made from the direction plus the side, for example
        // BTL_STATUS_TEXT_UP_PL.
        if (up_flag) {
			s = Localization.Get("BTL_STATUS_TEXT_UP_" + pl_str);
		} else {
			s = Localization.Get("BTL_STATUS_TEXT_DOWN_" + pl_str);
		}
        // The template fills in the object name, the localized stat name and the magnitude.
        // SetDefeatText then resolves any color placeholders.
        s = s.Replace("{name}", name);
        s = s.Replace("{param}", param_name);
        s = s.Replace("{val}", per.ToString());
        SetDefeatText(s);
    }
	/// <summary>
	/// Status-change version of the builder. UP and DOWN types share the same calculation, and
	/// direction always comes from the value, not from the type name.
	/// </summary>
	public void SetStatusChangeText(PLAYER_TYPE pl_type, string name, STATUS_CHANGE_TYPE st_type, float val, float coef){
		string s = string.Empty;
        string param_name = string.Empty;
		bool up_flag = false;
		int per = BtlFunc.ToPercentage(val, coef);
		switch (st_type){
		case STATUS_CHANGE_TYPE.ATK_UP:
		case STATUS_CHANGE_TYPE.ATK_UP_STATIC:
			param_name = Localization.Get("BTL_ST_LOG_ATK");
			up_flag = (val >= 1.0f);
			per -= 100;
			break;
		case STATUS_CHANGE_TYPE.SPD_UP:
		case STATUS_CHANGE_TYPE.SPD_UP_STATIC:
			param_name = Localization.Get("BTL_ST_LOG_SPD");
			up_flag = (val >= 1.0f);
			per -= 100;
			break;
		case STATUS_CHANGE_TYPE.ATK_SPD_UP:
		case STATUS_CHANGE_TYPE.ATK_SPD_UP_STATIC:
			param_name = Localization.Get("BTL_ST_LOG_ATK_SPD");
			up_flag = (val >= 1.0f);
			per -= 100;
			break;
		case STATUS_CHANGE_TYPE.GUARD_UP:
		case STATUS_CHANGE_TYPE.GUARD_UP_STATIC:
			param_name = Localization.Get("BTL_ST_LOG_GUARD");
			up_flag = (val < 1.0f);
			per = 100 - per;
			break;
		case STATUS_CHANGE_TYPE.RANGE_CHANGE:
			param_name = Localization.Get("BTL_ST_LOG_RANGE");
			up_flag = (val >= 1.0f);
			per -= 100;
			break;
		case STATUS_CHANGE_TYPE.HIT_RANGE_CHANGE:
			param_name = Localization.Get("BTL_ST_LOG_HIT_RANGE");
			up_flag = (val >= 1.0f);
			per -= 100;
			break;
		case STATUS_CHANGE_TYPE.SKILL_RELOAD_UP:
		case STATUS_CHANGE_TYPE.SKILL_RELOAD_UP_STATIC:
			param_name = Localization.Get("BTL_ST_LOG_SKILL_RELOAD");
			up_flag = (val >= 1.0f);
			per -= 100;
			break;
		case STATUS_CHANGE_TYPE.HOUGEKI_TEC_UP:
		case STATUS_CHANGE_TYPE.HOUGEKI_TEC_UP_STATIC:
			param_name = Localization.Get("BTL_ST_LOG_HOUGEKI_TEC");
			up_flag = (val >= 1.0f);
			per -= 100;
			break;
		case STATUS_CHANGE_TYPE.SOUTEN_TEC_UP:
		case STATUS_CHANGE_TYPE.SOUTEN_TEC_UP_STATIC:
			param_name = Localization.Get("BTL_ST_LOG_SOUTEN_TEC");
			up_flag = (val >= 1.0f);
			per -= 100;
			break;
		case STATUS_CHANGE_TYPE.ATK_DOWN:
			param_name = Localization.Get("BTL_ST_LOG_ATK");
			up_flag = (val >= 1.0f);
			per -= 100;
			break;
		case STATUS_CHANGE_TYPE.SPD_DOWN:
			param_name = Localization.Get("BTL_ST_LOG_SPD");
			up_flag = (val >= 1.0f);
			per -= 100;
			break;
		case STATUS_CHANGE_TYPE.ATK_SPD_DOWN:
			param_name = Localization.Get("BTL_ST_LOG_ATK_SPD");
			up_flag = (val >= 1.0f);
			per -= 100;
			break;
		case STATUS_CHANGE_TYPE.GUARD_DOWN:
			param_name = Localization.Get("BTL_ST_LOG_GUARD");
			up_flag = (val < 1.0f);
			per = 100 - per;
			break;
		case STATUS_CHANGE_TYPE.SKILL_RELOAD_DOWN:
			param_name = Localization.Get("BTL_ST_LOG_SKILL_RELOAD");
			up_flag = (val >= 1.0f);
			per -= 100;
			break;
		case STATUS_CHANGE_TYPE.HOUGEKI_TEC_DOWN:
			param_name = Localization.Get("BTL_ST_LOG_HOUGEKI_TEC");
			up_flag = (val >= 1.0f);
			per -= 100;
			break;
		case STATUS_CHANGE_TYPE.SOUTEN_TEC_DOWN:
			param_name = Localization.Get("BTL_ST_LOG_SOUTEN_TEC");
			up_flag = (val >= 1.0f);
			per -= 100;
			break;
		case STATUS_CHANGE_TYPE.BUFF_VALUE_CUT:
			param_name = Localization.Get("BTL_ST_LOG_BUFF_DOWN");
			up_flag = (val >= 1.0f);
			per -= 100;
			break;
        case STATUS_CHANGE_TYPE.HEALED_UP:
        case STATUS_CHANGE_TYPE.HEALED_UP_STATIC:
            param_name = Localization.Get("BTL_ST_LOG_HEALED");
            up_flag = (val >= 1.0f);
            per -= 100;
            break;
        case STATUS_CHANGE_TYPE.HEALED_DOWN:
			param_name = Localization.Get("BTL_ST_LOG_HEALED");
			up_flag = (val >= 1.0f);
			per -= 100;
			break;
        // Stage buff keeps the raw percentage with no 100 offset. It counts as up whenever the
        // value is above 0.
        case STATUS_CHANGE_TYPE.STAGE_BUFF_UP:
			param_name = Localization.Get("BTL_ST_LOG_STAGE_BUFF_UP");
			up_flag = (val > 0.0f);
			break;
		}
		per = BtlFunc.BtlAbsI(per);
		string pl_str = string.Empty;
		if (pl_type == PLAYER_TYPE.PLAYER){
			pl_str = "PL";
		}else{
			pl_str = "EN";
		}
		if (up_flag) {
			s = Localization.Get("BTL_STATUS_TEXT_UP_" + pl_str);
		} else {
			s = Localization.Get("BTL_STATUS_TEXT_DOWN_" + pl_str);
		}
		s = s.Replace("{name}", name);
		s = s.Replace("{param}", param_name);
		s = s.Replace("{val}", per.ToString());
		SetDefeatText(s);
	}
	#endregion
	/// <summary>
	/// Must be called once per frame. The countdown runs only while a message is showing.
	/// </summary>
	public void Exec(){
		if (m_timer > 0f){
			// The elapsed frame time comes from BtlFunc.GetFrameTime.
			m_timer -= BtlFunc.GetFrameTime(false);
			if(m_timer <= 0f){
				// The timer is clamped to 0 so this branch runs only once per message. The tween
				// is then played from its start, and its finish triggers OnTweenFinished.
				m_timer =0.0f;
				m_tween.ResetToBeginning();
				m_tween.PlayForward();

			}
		}
	}
	#region 終了
	/// <summary>
	/// 終了
	/// </summary>
	public void OnTweenFinished()
	{

		// Runs when the dismiss tween finishes, through the callback registered in Init. It marks
		// the slot free, clears the text and hides the object.
		m_flag = false;
		m_timer = 0.0f;
		m_label.text = string.Empty;
	    gameObject.SetActive(false);
        // After this slot is hidden, the shared defeat info list is re-sorted so the remaining
        // messages change position.
        BtlUI.Instance.defeatInfo.SortDefeatPosition();
	}
	/// <summary>
	/// テキスト設定
	/// </summary>
	/// <param name="pl_idx">プレイヤーインデックス</param>
	public void SetPassiveSkillText(int pl_idx, string chara_name, string skill_name){
		// Shows a passive-skill activation message. The player template uses {0} for the character
		// name and {1} for the skill name.
		PLAYER_TYPE pl_type = BtlFunc.GetPlayerType(pl_idx);
		string str = string.Empty;
		if (pl_type == PLAYER_TYPE.PLAYER){
			
			str = Localization.Get("BTL_ST_LOG_PSV_SKILL_PL");
		}else{
			str = Localization.Get("BTL_ST_LOG_PSV_SKILL_EN");
			// For a non-player side, the template is loaded but the method returns before anything
			// is shown.
			return;
		}
		str = str.Replace("{0}", chara_name);
		str = str.Replace("{1}", skill_name);

		SetDefeatText(str);
	}

	#endregion
	#region 敗北情報
	/// <summary>
	/// 敗北情報設定
	/// </summary>
	/// <param name="text">表示テキスト</param>
    public void SetAnyText(string text)
    {
		// Shows caller-supplied text as is, apart from color placeholder replacement, with the
		// same timer and tween.
		SetDefeatText(text);
    }

	#endregion
}
