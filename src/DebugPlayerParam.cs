/*
 * Debug page that lets a tester view and overwrite the current player's numeric parameters. On
 * Begin, ParamWork copies each value from UserDataManager into its own fields. Every OnGUI frame
 * draws one slider row per entry of server_param_name. Each row reads its value from that copy and
 * stores the slider or typed result back into it. A value goes to the server only when that row's
 * Update button is pressed. Reset copies the values again from UserDataManager, dropping unsent
 * edits, and touch input is locked from Begin until End.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DebugPlayerParam : AbstractDebugMenu
{
    /// <summary>
    /// Parameter ids 1 to 17. Each id is a case in all four ParamWork switches and a key in
    /// server_param_name, so a new parameter needs an entry in every one of them.
    /// </summary>
    const int GOLD = 1;
    const int GOLD_MAX = 2;
    const int FOOD = 3;
    const int FOOD_MAX = 4;
    const int STAMINA = 5;
    const int STAMINA_MAX = 6;
    const int PVP_COST = 7;
    const int PVP_COST_MAX = 8;
    const int GA_COST = 9;
    const int GA_COST_MAX = 10;
    const int DECORATION_POINT = 11;
    const int PERIDOT_POINT = 12;
    const int FREE_GACHA_POINT = 13;
    const int TRAVEL_POINT = 14;
    const int EXP = 15;
    const int LEVEL = 16;
    const int CP_FREE = 17;

    /// <summary>
    /// Local editable copy of the player parameters, so slider changes stay inside this menu until
    /// a row is sent; nothing here writes back to UserDataManager.
    /// </summary>
    class ParamWork
    {
        public int gold;
        public int gold_max;
        public int food;
        public int food_max;
        public int stamina;
        public int stamina_max;
        public int pvp_cost;
        public int pvp_cost_max;
        public int ga_cost;
        public int ga_cost_max;
        public int decoration_point;
        public int peridot_point;
        public int gacha_point;
        public int travel_point;
        public int exp;
        public int level;
        /// <summary>
        /// Seeded from UserDataManager.Cp.cp_total, while every other field comes from
        /// UserDataManager.Param.
        /// </summary>
        public int cp;

        /// <summary>
        /// Overwrites every field from the live user data through GetUserParam; it is called on
        /// Begin and by the Reset button.
        /// </summary>
        public void Init()
        {
            gold = GetUserParam(DebugPlayerParam.GOLD);
            food = GetUserParam(DebugPlayerParam.FOOD);
            food_max = GetUserParam(DebugPlayerParam.FOOD_MAX);
            gold_max = GetUserParam(DebugPlayerParam.GOLD_MAX);
            stamina = GetUserParam(DebugPlayerParam.STAMINA);
            stamina_max = GetUserParam(DebugPlayerParam.STAMINA_MAX);
            pvp_cost = GetUserParam(DebugPlayerParam.PVP_COST);
            pvp_cost_max = GetUserParam(DebugPlayerParam.PVP_COST_MAX);
            ga_cost = GetUserParam(DebugPlayerParam.GA_COST);
            ga_cost_max = GetUserParam(DebugPlayerParam.GA_COST_MAX);
            decoration_point = GetUserParam(DebugPlayerParam.DECORATION_POINT);
            peridot_point = GetUserParam(DebugPlayerParam.PERIDOT_POINT);
            gacha_point = GetUserParam(DebugPlayerParam.FREE_GACHA_POINT);
            travel_point = GetUserParam(DebugPlayerParam.TRAVEL_POINT);
            exp = GetUserParam(DebugPlayerParam.EXP);
            level = GetUserParam(DebugPlayerParam.LEVEL);
            cp = GetUserParam(DebugPlayerParam.CP_FREE);
        }

        /// <summary>
        /// Stores val in the field for the id; an id outside 1 to 17 matches no case and is
        /// ignored.
        /// </summary>
        public void SetParam(int server_param_id,int val)
        {
            switch( server_param_id ){
                case DebugPlayerParam.GOLD: gold = val; break;
                case DebugPlayerParam.GOLD_MAX: gold_max = val; break;
                case DebugPlayerParam.FOOD: food = val; break;
                case DebugPlayerParam.FOOD_MAX: food_max = val; break;
                case DebugPlayerParam.STAMINA: stamina = val; break;
                case DebugPlayerParam.STAMINA_MAX: stamina_max = val; break;
                case DebugPlayerParam.PVP_COST: pvp_cost = val; break;
                case DebugPlayerParam.PVP_COST_MAX: pvp_cost_max = val; break;
                case DebugPlayerParam.GA_COST: ga_cost = val; break;
                case DebugPlayerParam.GA_COST_MAX: ga_cost_max = val; break;
                case DebugPlayerParam.DECORATION_POINT: decoration_point = val; break;
                case DebugPlayerParam.FREE_GACHA_POINT: gacha_point = val; break;
                case DebugPlayerParam.TRAVEL_POINT: travel_point = val; break;
                case DebugPlayerParam.PERIDOT_POINT: peridot_point = val; break;
                case DebugPlayerParam.EXP: exp = val; break;
                case DebugPlayerParam.CP_FREE: cp = val; break;
                case DebugPlayerParam.LEVEL: level = val; break;
            }
        }

        /// <summary>
        /// Reads the locally edited value, not the live user data; an id that matches no case
        /// returns 0.
        /// </summary>
        public int GetParam(int server_param_id)
        {
            switch( server_param_id ){
                case DebugPlayerParam.GOLD:return gold;
                case DebugPlayerParam.GOLD_MAX: return gold_max;
                case DebugPlayerParam.FOOD: return food;
                case DebugPlayerParam.FOOD_MAX: return food_max;
                case DebugPlayerParam.STAMINA: return stamina;
                case DebugPlayerParam.STAMINA_MAX: return stamina_max;
                case DebugPlayerParam.PVP_COST: return pvp_cost;
                case DebugPlayerParam.PVP_COST_MAX: return pvp_cost_max;
                case DebugPlayerParam.GA_COST: return ga_cost;
                case DebugPlayerParam.GA_COST_MAX: return ga_cost_max;
                case DebugPlayerParam.DECORATION_POINT: return decoration_point;
                case DebugPlayerParam.FREE_GACHA_POINT: return gacha_point;
                case DebugPlayerParam.TRAVEL_POINT: return travel_point;
                case DebugPlayerParam.PERIDOT_POINT: return peridot_point;
                case DebugPlayerParam.EXP: return exp;
                case DebugPlayerParam.CP_FREE: return cp;
                case DebugPlayerParam.LEVEL: return level;
            }
            return 0;
        }

        /// <summary>
        /// Same id-to-field mapping as GetParam, but it reads the current UserDataManager values,
        /// where some names differ: DECORATION_POINT reads deco_point and FREE_GACHA_POINT reads
        /// free_gacha_point. An unknown id returns 0.
        /// </summary>
        public int GetUserParam(int server_param_id)
        {
            switch (server_param_id)
            {
                case DebugPlayerParam.GOLD: return UserDataManager.Param.gold;
                case DebugPlayerParam.GOLD_MAX: return UserDataManager.Param.gold_max;
                case DebugPlayerParam.FOOD: return UserDataManager.Param.food;
                case DebugPlayerParam.FOOD_MAX: return UserDataManager.Param.food_max;
                case DebugPlayerParam.STAMINA: return UserDataManager.Param.stamina;
                case DebugPlayerParam.STAMINA_MAX: return UserDataManager.Param.stamina_max;
                case DebugPlayerParam.PVP_COST: return UserDataManager.Param.pvp_cost;
                case DebugPlayerParam.PVP_COST_MAX: return UserDataManager.Param.pvp_cost_max;
                case DebugPlayerParam.GA_COST: return UserDataManager.Param.ga_cost;
                case DebugPlayerParam.GA_COST_MAX: return UserDataManager.Param.ga_cost_max;
                case DebugPlayerParam.DECORATION_POINT: return UserDataManager.Param.deco_point;
                case DebugPlayerParam.FREE_GACHA_POINT: return UserDataManager.Param.free_gacha_point;
                case DebugPlayerParam.TRAVEL_POINT: return UserDataManager.Param.travel_point;
                case DebugPlayerParam.PERIDOT_POINT: return UserDataManager.Param.peridot_point;
                case DebugPlayerParam.EXP: return UserDataManager.Param.exp;
                case DebugPlayerParam.CP_FREE: return UserDataManager.Cp.cp_total;
                case DebugPlayerParam.LEVEL: return UserDataManager.Param.level;
            }
            return 0;
        }

        /// <summary>
        /// Upper bound for each slider. Current amounts are capped by the live maximum in
        /// UserDataManager, not by the maximum being edited in this menu. For example, moving the
        /// gold_max slider to 2000000 leaves the gold slider limited to
        /// UserDataManager.Param.gold_max until that stored value changes. The maximums themselves
        /// use fixed numbers, e.g. STAMINA_MAX goes up to 200 and LEVEL up to 60.
        /// </summary>
        public int GetMax(int server_param_id)
        {
            switch (server_param_id)
            {
                case DebugPlayerParam.GOLD: return UserDataManager.Param.gold_max;
                case DebugPlayerParam.GOLD_MAX: return 2500000;
                case DebugPlayerParam.FOOD: return UserDataManager.Param.food_max;
                case DebugPlayerParam.FOOD_MAX: return 2500000;
                case DebugPlayerParam.STAMINA: return UserDataManager.Param.stamina_max;
                case DebugPlayerParam.STAMINA_MAX: return 200;
                case DebugPlayerParam.PVP_COST: return UserDataManager.Param.pvp_cost_max;
                case DebugPlayerParam.PVP_COST_MAX: return DebugPlayerParam.GA_COST_MAX;
                case DebugPlayerParam.GA_COST: return UserDataManager.Param.ga_cost_max;
                case DebugPlayerParam.GA_COST_MAX: return DebugPlayerParam.GA_COST_MAX;
                case DebugPlayerParam.DECORATION_POINT: return 50000;
                case DebugPlayerParam.FREE_GACHA_POINT: return 999999999;
                case DebugPlayerParam.TRAVEL_POINT: return 999999999;
                case DebugPlayerParam.PERIDOT_POINT: return 999999999;
                case DebugPlayerParam.EXP: return 18530818;
                case DebugPlayerParam.CP_FREE: return 999999999;
                case DebugPlayerParam.LEVEL: return 60;
            }
            return 0;
        }
    }

    /// <summary>
    /// Id-to-name table that drives the rows drawn in DrawParamControl. Each name is both the row
    /// label and the name passed to DbgDbgUserDataRequest.Create, so renaming an entry changes what
    /// is sent.
    /// </summary>
    private Dictionary<int,string> server_param_name = new Dictionary<int, string>()
    {
        {EXP, "exp"},
        {LEVEL, "level"},
        {CP_FREE, "cpFree"},
        {GOLD, "gold"},
        {GOLD_MAX, "goldMax"},
        {FOOD, "food"},
        {FOOD_MAX, "foodMax"},
        {STAMINA, "stamina"},
        {STAMINA_MAX, "staminaMax"},
        {PVP_COST, "pvpCost"},
        {PVP_COST_MAX, "pvpCostMax"},
        {GA_COST, "gaCost"},
        {GA_COST_MAX, "gaCostMax"},
        {DECORATION_POINT, "decorationPoint"},
        {PERIDOT_POINT, "peridotPoint"},
        {FREE_GACHA_POINT, "freeGachaPoint"},
        {TRAVEL_POINT, "travelPoint"}
    };

    /// <summary>
    /// Created once per menu instance and refilled by Init, so edited values persist across frames
    /// while the menu is open.
    /// </summary>
    private ParamWork work = new ParamWork();
    /// <summary>
    /// Scroll offset of the parameter list, kept between frames because BeginScrollView returns the
    /// updated position.
    /// </summary>
    private Vector2 scroll_pos = Vector2.zero;

    public DebugPlayerParam()
        : base()
    {
    }

    /// <summary>
    /// Touch is locked before the work copy is filled, and End releases the lock, so Begin and End
    /// must stay paired.
    /// </summary>
    public override void Begin()
    {
        //開始時にUserデータを用意しておく
        UIManager.LockTouch();
        work.Init();
        base.Begin();
    }

    public override void End()
    {
        // Releases the touch lock taken in Begin before handing over to the base class.
        UIManager.UnlockTouch();
        base.End();
    }

    public override void OnGUI()
    {
        //左側WIDTH0.7でいっぱいまで
        GUILayout.BeginHorizontal("box", GUILayout.Width(Screen.width * 0.7f));
        // The button column is drawn first, so it sits to the left of the scrolling parameter list
        // inside the same horizontal box.
        DrawButton();
        DrawParamControl();
        GUILayout.EndHorizontal();
    }

    private void DrawButton()
    {
        GUILayout.BeginVertical();

        // Requests fresh user data from the server. The sliders keep showing the local copy until
        // Reset copies from UserDataManager again.
        bool put_button = GUILayout.Button("GetUesrData", GUILayout.Width(100), GUILayout.Height(50));
        if (put_button == true)
        {
            ConnectBase conn_request = new ConnectBase();
            conn_request.Request(GameGetUserDataRequest.Create(), null);
        }

        bool reset_button = GUILayout.Button("Reset", GUILayout.Width(100), GUILayout.Height(50));
        if (reset_button == true)
        {
            work.Init();
        }

        GUILayout.EndVertical();
    }

    private void DrawParamControl()
    {
        scroll_pos = GUILayout.BeginScrollView(scroll_pos);
        // One row per dictionary entry, every frame. The value is read, passed through DrawSlider
        // and stored back on every frame, so whatever DrawSlider returns becomes the stored value
        // even for rows that were not touched.
        foreach (KeyValuePair<int, string> item in server_param_name)
        {
            GUILayout.BeginHorizontal();
            int param = work.GetParam(item.Key);
            int max = work.GetMax(item.Key);
            GUILayout.FlexibleSpace();
            int new_param = (int)DrawSlider(item.Value, param, max);
            // Only the local copy changes here; the server sees the value only after Update is
            // pressed.
            work.SetParam(item.Key, new_param);

            bool put_update = GUILayout.Button("Update", GUILayout.Width(60), GUILayout.Height(30));
            if (put_update == true)
            {
                ConnectBase conn_request = new ConnectBase();
                // Sends the row's name and this frame's value, with 0 and "update" as the
                // remaining arguments; no callback is given.
                conn_request.Request(DbgDbgUserDataRequest.Create(item.Value, new_param, 0, "update" ), null);
            }
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        }
        GUILayout.EndScrollView();
    }

    /// <summary>
    /// Draws the label, slider and text box for one row and returns the number in the text box. The
    /// slider runs from 1 to max and its float result is truncated, so a drag to 1234.8 gives 1234,
    /// which is written into the box. If the user edits the box instead, that text is parsed and
    /// returned, so a typed number is not held to the slider range in this method.
    /// </summary>
    private float DrawSlider(string name, int value, int max)
    {
        GUILayout.Label(name, GUILayout.Width(100) );
        GUILayout.FlexibleSpace();
        int result = (int)GUILayout.HorizontalSlider((float)value, 1.0f, max, GUILayout.Height(30), GUILayout.Width(300));
        GUILayout.FlexibleSpace();
        GUILayout.Label("値:");
        string text = GUILayout.TextArea(result.ToString(), GUILayout.Width(80) );
        int num = 0;
        // Text that does not parse gives 0, because TryParse sets num to 0 when it fails.
        Int32.TryParse(text, out num);

        return num;
    }

    public override string GetMenuName()
    {
        // Label of this page in the debug menu list.
        return "PlayerParam";
    }

    public override DebugState ThisState()
    {
        return DebugState.PlayerParam;
    }

    public override DebugState PrevState()
    {
        // Going back from this page leads to the Top menu.
        return DebugState.Top;
    }
}
