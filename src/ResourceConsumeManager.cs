/*
 * Creates and tracks one consumer per request and holds the shared helpers those consumers use.
 * Consume and PlayInstruction purge finished entries from s_consumes, build a consumer for the
 * ConsumeType, configure it and start it. Initialize must run first to create that list. Subtract
 * lowers the locally held amounts, HasEnough and IsUnderCapacity check them, PlayConsumeSe picks a
 * sound per type, and the exchange methods turn a resource amount into a gem count from base-data
 * tables.
 */
using System;
using System.Collections.Generic;

public class ResourceConsumeManager
{
    /// <summary>
    /// A read-once handoff slot. The getter returns the stored object and clears it, so after
    /// setting X the first read gives X and a second read gives null.
    /// </summary>
    public static object Data { 
        get{ object d = data; data = null; return d; } 
        set{data = value;} 
    }
    /// <summary>
    /// Backing field for Data. Null means nothing is waiting.
    /// </summary>
    private static object data = null;

    /// <summary>
    /// Holds consumers that were started. A consumer stays here until a later Consume or
    /// PlayInstruction call sees it as finished and removes it.
    /// </summary>
    private static List<ResourceConsumeBase> s_consumes;


    /// <summary>
    /// 初期化.
    /// </summary>
    public static void Initialize()
    {
        // Repeated calls keep the existing list and its entries.
        if (s_consumes == null)
        {
            s_consumes = new List<ResourceConsumeBase>();
        }

    }

    /// <summary>
    /// Maps a type to a new consumer. Any type without a case, such as CONQUEST_REWARD_POINT, gets
    /// null, so Consume and PlayInstruction need a listed type.
    /// </summary>
    private static ResourceConsumeBase Create(ConsumeType type)
    {
        switch (type)
        {
            // Each call makes a fresh instance, so no consumer state carries over between
            // requests.
            case ConsumeType.Gold: return new GoldConsume();
            case ConsumeType.Food: return new FoodConsume();
            case ConsumeType.CP: return new CpConsume();
            case ConsumeType.BUY_CP: return new BuyCpConsume();
            case ConsumeType.Time: return new TimeConsume();
            case ConsumeType.Stamina: return new StaminaConsume();
            case ConsumeType.PvPCost: return new PvPCostConsume();
            case ConsumeType.GACost: return new GACostConsume();
            case ConsumeType.GachaPoint: return new GachaPointConsume();
            case ConsumeType.DecoPoint: return new DecoPointConsume();
            case ConsumeType.PeridotPoint: return new PeridotPointConsume();
            case ConsumeType.TravelPoint: return new TravelPointConsume();
            case ConsumeType.CommonGuildPoint: return new CommonGuildPointConsume();
            case ConsumeType.PlayerGuildPoint: return new PlayerGuildPointConsume();
            case ConsumeType.DockyardPoint: return new DockyardPointConsume();
            case ConsumeType.CREW_LIMIT_BREAK_FOOD : return new CrewLimitBreakFoodConsume();
            default: return null;
        }
    }

    /// <summary>
    /// 要求.
    /// </summary>
    /// <param name="type">消費するリソースの種類.</param>
    /// <param name="value">値.</param>
    /// <param name="sequence_finished">終了時のメソッドを格納するデリゲート.</param>
    /// <param name="sync_connection">データ送信時に通信中アイコン表示.</param>
    /// <param name="shortage_dialog">資源不足の時のダイアログコンテキスト.</param>
    /// <param name="request">リクエスト削除するデリゲート.</param>
    /// <param name="responce">通信レスポンス書き換えに使うデリゲート.</param>
    /// <param name="err_handler">システムメッセージのハンドラ.</param>
    public static void Consume(ConsumeType type, int value, System.Action<bool> sequence_finished, bool sync_connection, ServerWebRequestFunctions request, System.Action<bool, ServerWebResponse> responce = null, UIDialogData shortage_dialog = null, ServerWebAccessManager.ErrorMessageHandler err_handler = null)
    {
        //終了したものは削除しておく
        s_consumes.RemoveAll(i => { return i == null || i.IsFinished; });
        // The consumer is added to the list before it starts. The connection, shortage dialog and
        // error handler are set before Consume so they are in place when the sequence begins.
        ResourceConsumeBase consume = Create(type);
        s_consumes.Add(consume);
        consume.SetConnection(request, responce, sync_connection);
        consume.SetDialogContexts(shortage_dialog);
        consume.SetErrorHandler(err_handler);
        consume.Consume(value, sequence_finished);
    }

    /// <summary>
    /// 演奏する.
    /// </summary>
    /// <param name="type">消費するリソースの種類.</param>
    /// <param name="value">値.</param>
    /// <param name="sequence_finished">終了時のメソッドを格納するデリゲート.</param>
    /// <param name="shortage_dialog">資源不足の時のダイアログコンテキスト.</param>
    public static void PlayInstruction(ConsumeType type, int value, System.Action<bool> sequence_finished = null, UIDialogData shortage_dialog = null)
    {
        //終了したものは削除しておく
        s_consumes.RemoveAll(i => { return i.IsFinished; });
        // Unlike Consume, this sets no connection or error handler, only the shortage dialog.
        ResourceConsumeBase consume = Create(type);
        s_consumes.Add(consume);
        // s_auto_subtract is a shared static and is not restored here. It stays false for later
        // consumers until other code sets it again.
        ResourceConsumeOption.s_auto_subtract = false;  //外部から引数でもらった値は、外部で減算する前提
        consume.SetDialogContexts(shortage_dialog);
        consume.Consume(value, sequence_finished);
    }

    /// <summary>
    /// ユーザ所持資源の減算.
    /// </summary>
    public static void Subtract(ConsumeType resource, int value)
    {
        // Nothing is changed while user data is not ready.
        if (!UserDataManager.IsReady) return;

        //資源を減算する
        switch (resource)
        {
            // Each case subtracts and then clamps at zero. For example, gold 30 minus value 50
            // gives -20, which is stored as 0.
            case ConsumeType.Gold:
                UserDataManager.Param.gold -= value;
                if (UserDataManager.Param.gold < 0) UserDataManager.Param.gold = 0;
                break;
            case ConsumeType.Food:
                UserDataManager.Param.food -= value;
                if (UserDataManager.Param.food < 0) UserDataManager.Param.food = 0;
                break;
            case ConsumeType.CP:
                UserDataManager.Cp.cp_total -= value;
                if (UserDataManager.Cp.cp_total < 0) UserDataManager.Cp.cp_total = 0;
                break;
            case ConsumeType.BUY_CP:
                UserDataManager.Cp.cp_buy -= value;
                if (UserDataManager.Cp.cp_buy < 0) UserDataManager.Cp.cp_buy = 0;
                break;
            case ConsumeType.Stamina:
                UserDataManager.Param.stamina -= value;
                if (UserDataManager.Param.stamina < 0) UserDataManager.Param.stamina = 0;
                break;
            case ConsumeType.PvPCost:
                UserDataManager.Param.pvp_cost -= value;
                if (UserDataManager.Param.pvp_cost < 0) UserDataManager.Param.pvp_cost = 0;
                break;
            case ConsumeType.GACost:
                UserDataManager.Param.ga_cost -= value;
                if (UserDataManager.Param.ga_cost < 0) UserDataManager.Param.ga_cost = 0;
                break;
            case ConsumeType.GachaPoint:
                UserDataManager.Param.free_gacha_point -= value;
                if (UserDataManager.Param.free_gacha_point < 0) UserDataManager.Param.free_gacha_point = 0;
                break;
            case ConsumeType.DecoPoint:
                UserDataManager.Param.deco_point -= value;
                if (UserDataManager.Param.deco_point < 0) UserDataManager.Param.deco_point = 0;
                break;
            case ConsumeType.PeridotPoint:
                UserDataManager.Param.peridot_point -= value;
                if (UserDataManager.Param.peridot_point < 0) UserDataManager.Param.peridot_point = 0;
                break;
            case ConsumeType.TravelPoint:
                UserDataManager.Param.travel_point -= value;
                if (UserDataManager.Param.travel_point < 0) UserDataManager.Param.travel_point = 0;
                break;
            // Guild points live on guild data. When that data is null, the subtraction is skipped.
            case ConsumeType.CommonGuildPoint:
                if (Guild.GuildData != null)
                {
                    Guild.GuildData.guild_header.guild_point -= value;
                    if (Guild.GuildData.guild_header.guild_point < 0) Guild.GuildData.guild_header.guild_point = 0;
                }
                break;
            case ConsumeType.PlayerGuildPoint:
                if (Guild.MyGuildMemberData != null)
                {
                    Guild.MyGuildMemberData.guild_point -= value;
                    if (Guild.MyGuildMemberData.guild_point < 0) Guild.MyGuildMemberData.guild_point = 0;
                }
                break;
            case ConsumeType.DockyardPoint:
                UserDataManager.Param.dockyard_point -= value;
                if (UserDataManager.Param.dockyard_point < 0) UserDataManager.Param.dockyard_point = 0;
                break;
            case ConsumeType.CREW_LIMIT_BREAK_FOOD:
                // Missing item data is skipped.
                var item_data = UserDataManager.GetItemData(ItemDef.CREW_LIMIT_BREAK_FOOD,0);
                if (item_data != null)
                {
                    item_data.num -= value;
                    if (0 > item_data.num) item_data.num = 0;
                } 
                break;
			case ConsumeType.CONQUEST_REWARD_POINT:
				UserDataManager.Param.conquest_reward_point -= value;
				if (UserDataManager.Param.conquest_reward_point < 0) UserDataManager.Param.conquest_reward_point = 0;
				break;
            // Time and any type without a case leave every amount unchanged.
            case ConsumeType.Time:
            default:
                break;
        }
    }

    /// <summary>
    /// 消費の演奏をする.
    /// </summary>
    public static void PlayConsumeSe(int item_type)
    {
        // Unknown item defs come back as Gold, so they play the gold sound.
        ConsumeType type = ConvertConsumeTypeFromItemDef(item_type);
        PlayConsumeSe(type);
    }

    /// <summary>
    /// 消費の演奏をする.
    /// </summary>
    public static void PlayConsumeSe(ConsumeType type)
    {
        // With the shared s_play_se flag off, no type plays a sound.
        if (!ResourceConsumeOption.s_play_se) return;

        // Gems use the gem sound, gold and both guild point types share SIM_01, food uses SIM_02,
        // and all other types are silent.
        switch (type)
        {
            case ConsumeType.CP:
            case ConsumeType.BUY_CP:
                SeManager.PlayUseGem();
                break;
            case ConsumeType.Gold:
            case ConsumeType.CommonGuildPoint:
            case ConsumeType.PlayerGuildPoint:
                SeManager.PlaySE("SIM_01");
                break;
            case ConsumeType.Food:
                SeManager.PlaySE("SIM_02");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 十分に足りるか.
    /// </summary>
    public static bool HasEnough(ConsumeType resource, int value)
    {
        // Each case compares with <=, so a value equal to the holding, such as 100 of 100, counts
        // as enough. Missing guild or item data gives false.
        switch (resource)
        {
            case ConsumeType.Gold: return value <= UserDataManager.Param.gold;
            case ConsumeType.Food: return value <= UserDataManager.Param.food;
            case ConsumeType.CP: return value <= UserDataManager.Cp.cp_total;
            case ConsumeType.BUY_CP: return value <= UserDataManager.Cp.cp_buy;
            case ConsumeType.Stamina: return value <= UserDataManager.Param.stamina;
            case ConsumeType.PvPCost: return value <= UserDataManager.Param.pvp_cost;
            case ConsumeType.GACost: return value <= UserDataManager.Param.ga_cost;
            case ConsumeType.GachaPoint: return value <= UserDataManager.Param.free_gacha_point;
            case ConsumeType.DecoPoint: return value <= UserDataManager.Param.deco_point;
            case ConsumeType.PeridotPoint: return value <= UserDataManager.Param.peridot_point;
            case ConsumeType.TravelPoint: return value <= UserDataManager.Param.travel_point;
            case ConsumeType.CommonGuildPoint: return Guild.GuildData != null ? value <= Guild.GuildData.guild_header.guild_point : false;
            case ConsumeType.PlayerGuildPoint: return Guild.MyGuildMemberData != null ? value <= Guild.MyGuildMemberData.guild_point : false;
            case ConsumeType.DockyardPoint: return value <= UserDataManager.Param.dockyard_point;
            case ConsumeType.CREW_LIMIT_BREAK_FOOD:
                // Crew limit break food is an item, so its count in item data is what gets
                // compared.
                var item_data = UserDataManager.GetItemData(ItemDef.CREW_LIMIT_BREAK_FOOD, 0);
                return item_data != null ? value <= item_data.num : false;
			case ConsumeType.CONQUEST_REWARD_POINT: return value <= UserDataManager.Param.conquest_reward_point;
            case ConsumeType.Time:
            default:
                //ここでは判断してはいけない
                return false;
        }
    }

    /// <summary>
    /// キャパシティ以内か
    /// </summary>
    public static bool IsUnderCapacity(ConsumeType resource, int value)
    {
        // Only Gold and Food are checked against their maxima. For example, value 5000 with
        // gold_max 4000 gives false. Every other type returns true.
        switch (resource)
        {
            case ConsumeType.Gold: return value <= UserDataManager.Param.gold_max;
            case ConsumeType.Food: return value <= UserDataManager.Param.food_max;
            case ConsumeType.CP:
            case ConsumeType.BUY_CP:
            case ConsumeType.Stamina:
            case ConsumeType.Time:
            case ConsumeType.PvPCost:
            case ConsumeType.GACost:
            case ConsumeType.GachaPoint:
            case ConsumeType.DecoPoint:
            case ConsumeType.PeridotPoint:
            case ConsumeType.TravelPoint:
            case ConsumeType.CommonGuildPoint: 
            case ConsumeType.PlayerGuildPoint:
            case ConsumeType.DockyardPoint:
            case ConsumeType.CREW_LIMIT_BREAK_FOOD:
            default:
                //ここでは判断しない
                return true;
        }
    }

    /// <summary>
    /// ItemDefをConsumeTypeに変換.
    /// </summary>
    public static ConsumeType ConvertConsumeTypeFromItemDef(int item_def)
    {
        // Item defs without a case fall back to ConsumeType.Gold, so the result alone cannot tell
        // an unknown def from gold. CanConvertConsumeTypeFromItemDef lists the defs it accepts.
        switch (item_def)
        {
        case ItemDef.FREE_GACHA_POINT: return ConsumeType.GachaPoint;
        case ItemDef.DECORATION_POINT: return ConsumeType.DecoPoint;
        case ItemDef.PERIDOT_POINT : return ConsumeType.PeridotPoint;
        case ItemDef.TRAVEL_POINT: return ConsumeType.TravelPoint;
        case ItemDef.GUILD_POINT: return ConsumeType.CommonGuildPoint;
        case ItemDef.MY_GUILD_POINT: return ConsumeType.PlayerGuildPoint;
        case ItemDef.DOCKYARD_POINT: return ConsumeType.DockyardPoint;
        case ItemDef.CREW_LIMIT_BREAK_FOOD: return ConsumeType.CREW_LIMIT_BREAK_FOOD;
        case ItemDef.GOLD: return ConsumeType.Gold;
        case ItemDef.FOOD: return ConsumeType.Food;
        case ItemDef.CP: return ConsumeType.CP;
        case ItemDef.BUY_CP: return ConsumeType.BUY_CP;
        default:return ConsumeType.Gold;
            
        }
    }
    /// <summary>
    /// ItemDefがConvert可能か
    /// </summary>
    public static bool CanConvertConsumeTypeFromItemDef(int item_def)
    {
        // Accepts ten item defs. DOCKYARD_POINT and CREW_LIMIT_BREAK_FOOD are mapped by
        // ConvertConsumeTypeFromItemDef but are not among them, so they return false here.
        switch (item_def)
        {
            case ItemDef.FREE_GACHA_POINT:
            case ItemDef.DECORATION_POINT:
            case ItemDef.PERIDOT_POINT:
            case ItemDef.TRAVEL_POINT:
            case ItemDef.GUILD_POINT:
            case ItemDef.MY_GUILD_POINT:
            case ItemDef.GOLD:
            case ItemDef.FOOD:
            case ItemDef.CP:
            case ItemDef.BUY_CP:
                return true;
            default: return false;
        }
    }

    /// <summary>
    /// 交換額を取得.
    /// </summary>
    public static int GetExchangeResult(ExchangeType type, double convertAmount)
    {
        int result =0;
        // Gold and food use the stepped rate table, time uses a single linear rate, and any other
        // type leaves result at 0.
        switch (type)
        {
        case ExchangeType.GOLD:
        case ExchangeType.FOOD:
            result = GetExchangeCpByRate(convertAmount);
            break;
        case ExchangeType.TIME:
            result = GetExchangeCpByLinear(type, convertAmount);
            break;
        default:
            //データがツールから取得できない場合は、変換不可能
            //ハードコードせずに、処理側にReturnやエラー表示を行う
            break;
        }
        return result;
    }

    /// <summary>
    /// 交換CP計算.
    /// </summary>
    static int GetExchangeCpByLinear(ExchangeType type, double convertAmount)
    {
        // The type's integer value is the key used to look up the exchange data row.
        SvResourceExchangeData exchangeData = BaseDataManager.GetResourceExchangeData((int)type);
        int rate = exchangeData.rate;
        return CalcExchangeCpByLinear(convertAmount, rate);
    }

    /// <summary>
    /// 交換CP計算.
    /// </summary>
    static int CalcExchangeCpByLinear(double convertAmount, int rate)
    {
        // Rounds up so a partial gem counts as a whole one. For example, amount 250 at rate 100
        // gives 2.5, which is returned as 3.
        double tempCp = convertAmount / (double)rate;
        return (int)Math.Ceiling(tempCp);
    }


    /// <summary>
    /// 交換CP計算.
    /// </summary>
    static int GetExchangeCpByRate(double convertAmount)
    {
        // The stepped table comes from base data and is passed unchanged to CalcExchangeCpByRate.
        SvResourceCpRateData[] rcrbList = BaseDataManager.GetResourceCpRateData();
        return CalcExchangeCpByRate(convertAmount, rcrbList);
    }

    /// <summary>
    /// 交換CP計算.
    /// </summary>
    static int CalcExchangeCpByRate(double convertAmount, SvResourceCpRateData[] rcrbList)
    {
        // Zero or negative amounts cost nothing. The table must have at least one row and be
        // sorted by resource ascending, because the first row acts as the lower bound and the last
        // row as the cap.
        if (convertAmount <= 0){ return 0;}
        //入力値が最大値より大きければ最大値をCPにする
        int indexCount = rcrbList.Length - 1;
        // Starts at the last row's gems. That value stays the result when the amount is above the
        // last row's resource.
        int resultCp = rcrbList[indexCount].cp; //result default value set max value
        //入力値が最小値より小さければ最小値をCPにする
        if (convertAmount <= rcrbList[0].resource) { return rcrbList[0].cp; }
        //上記のケース以外であれば間の値でCPを求め
        for (int dataIndex = indexCount; 0 <= dataIndex; --dataIndex)
        {
            // Walks down from the last row to find the highest row whose resource is below the
            // amount.
            var rcrb = rcrbList[dataIndex];
            if (rcrb.resource < convertAmount)
            {
                // Between two rows, the gems are interpolated and rounded up. For example, rows
                // (100 resource, 1 gem) and (1000, 10) with amount 550 give 900/9 = 100 resource
                // per gem, then (550-100)/100 + 1 = 5.5, which is returned as 6.
                if (dataIndex != indexCount)
                {
                    var nextRcrb = rcrbList[dataIndex + 1];
                    double resourceAmount = nextRcrb.resource - rcrb.resource;
                    int cpAmount = nextRcrb.cp - rcrb.cp;
                    double resourceCp = resourceAmount / cpAmount;
                    double convertedResource = convertAmount - rcrb.resource;
                    double exchangedCp = convertedResource / resourceCp + rcrb.cp;
                    resultCp = (int)Math.Ceiling(exchangedCp);
                }
                // When the match is the last row, the cap value is kept. In either case the search
                // stops at the first match.
                break;
            }
        }
        // Amounts at or below the first row return the first row's gems.
        return resultCp;
    }
}
