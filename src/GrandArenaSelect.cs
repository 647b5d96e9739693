/*
 * Static state and helpers for Grand Arena deck editing, working on either the attack decks (key
 * 3) or the defence decks (key 4) in UserDataManager.DeckList. Init reads the per-round ship
 * limits and deep-copies the current decks as a backup. OpenSortieSelectWindow loads one deck into
 * the user ship data through ChangeDeck, rebuilds the pool and selection, and opens the selection
 * window. On cancel, defence edits can be rolled back from the backup, while attack edits are sent
 * to the server. BattleStart sends the decks before starting, and CanStartBattle names the decks
 * that are not ready.
 */
using System;
using System.Collections.Generic;

public class GrandArenaSelect
{
    private const int DECK_TYPE_PVP = 3;           //!< 攻撃編成のデッキ種別
    private const int DECK_TYPE_PVP_DEFENCE = 4;   //!< 防衛編成のデッキ種別

    /// <summary>
    /// SortieSelectWindow.Open receives these list objects themselves, and Selected exposes the
    /// same m_selected instance.
    /// </summary>
    private static List<SvShipAllData> m_ship_pool = new List<SvShipAllData>(); //!< ユーザが所持している/選択対象となる船
    private static List<SvShipAllData> m_selected = new List<SvShipAllData>();  //!< デッキとしてセットされている船
    public static List<SvShipAllData> Selected
    {
        get { return m_selected; }
    }

    /// <summary>
    /// Holds one array per round deck, or null where that deck had no entries. Filled by Init and
    /// replaced only when Init runs again.
    /// </summary>
    private static SvSortieShipData[][] m_backup_deck;           //!< 変更前デッキ保存用
    private static int[] m_deck_max;                            //!< デッキ艦船最大数

    /// <summary>
    /// 艦船編成最大人数
    /// </summary>
	public static int[] DeckMax
    {
        get { return m_deck_max; }
        set { m_deck_max = value; }
    }

    /// <summary>
    /// デッキ変更チェック
    /// </summary>
    private static bool IsDefenseChanged(bool is_defence)
    {
        // Compares each live deck with the backup row at the same index. Any of these counts as a
        // change: one side is null and the other is not, the lengths differ, or a position has a
        // different hero_id, ship_id or sortie_index. Both sides were sorted by sortie_index
        // through GetDecks, so the positions line up. Init must already have filled m_backup_deck.
        List<SvDeckData> decks = GetDecks(is_defence);
        for (int i = 0; i < decks.Count; i++)
        {
            bool l = (decks[i].deck == null);
            bool r = (m_backup_deck[i] == null);
            if (l != r)
            {
                return true;
            }
            if (!l && !r)
            {
                if (decks[i].deck.Length != m_backup_deck[i].Length)
                {
                    return true;
                }
                for (int j = 0; j < decks[i].deck.Length; j++)
                {
                    if (decks[i].deck[j].hero_id != m_backup_deck[i][j].hero_id)
                    {
                        return true;
                    }
                    if (decks[i].deck[j].ship_id != m_backup_deck[i][j].ship_id)
                    {
                        return true;
                    }
                    if (decks[i].deck[j].sortie_index != m_backup_deck[i][j].sortie_index)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Type1～3の編成リストを返します。
    /// 先に呼び出す必要があります。
    /// </summary>
    public static List<SvDeckData> GetDecks(bool is_defence)
    {
        // The deck list for the requested type is created on first use with BtlDef.GA_ROUND_MAX
        // empty decks numbered from 1. It is stored in UserDataManager.DeckList, so later calls
        // work on the same objects.
        List<SvDeckData> decks = null;
        if (is_defence)
        {
            if (!UserDataManager.DeckList.ContainsKey(DECK_TYPE_PVP_DEFENCE))
            {
                UserDataManager.DeckList[DECK_TYPE_PVP_DEFENCE] = new List<SvDeckData>();
                for (int i = 0; i < BtlDef.GA_ROUND_MAX; i++)
                {
                    SvDeckData deck = new SvDeckData();
                    deck.type = DECK_TYPE_PVP_DEFENCE;
                    deck.index = i + 1;
                    UserDataManager.DeckList[DECK_TYPE_PVP_DEFENCE].Add(deck);
                }
            }
            decks = UserDataManager.DeckList[DECK_TYPE_PVP_DEFENCE];
        }
        else
        {
            if (!UserDataManager.DeckList.ContainsKey(DECK_TYPE_PVP))
            {
                UserDataManager.DeckList[DECK_TYPE_PVP] = new List<SvDeckData>();
                for (int i = 0; i < BtlDef.GA_ROUND_MAX; i++)
                {
                    SvDeckData deck = new SvDeckData();
                    deck.type = DECK_TYPE_PVP;
                    deck.index = i + 1;
                    UserDataManager.DeckList[DECK_TYPE_PVP].Add(deck);
                }
            }
            decks = UserDataManager.DeckList[DECK_TYPE_PVP];
        }

        // Every call sorts each non-null deck in place by ascending sortie_index. For example,
        // indices 300, 100, 200 become 100, 200, 300. Position-based comparisons elsewhere depend
        // on this order.
        foreach (var v in decks)
        {
            if (v.deck != null)
            {
                Array.Sort(v.deck, (SvSortieShipData a, SvSortieShipData b) =>
                {
                    return a.sortie_index - b.sortie_index;
                });
            }
        }

        return decks;
    }

    /// <summary>
    /// 編成リストを元に戻す
    /// </summary>
    /// <param name="backup">戻す対象の編成リスト</param>
    private static void RestoreDecks(SvSortieShipData[][] backup, bool is_defence)
    {
        // Puts the backup arrays themselves, not copies, back into the live decks.
        List<SvDeckData> decks = GetDecks(is_defence);
        for (int i = 0; i < decks.Count; i++)
        {
            decks[i].deck = backup[i];
        }
    }

    /// <summary>
    /// Rebuilds the pool and selection from UserDataManager.Ships. ChangeDeck has just loaded one
    /// deck into that data, so m_selected ends up holding that deck's ships, the ones whose
    /// sortie_index is not -1. Level 0 ships and gold or food resource ships are left out of both
    /// lists.
    /// </summary>
    private static void CreateSortieList()
    {
        // クリア
        m_ship_pool.Clear();
        m_selected.Clear();

        // 所有している船を一覧化
        foreach (SvShipAllData data in UserDataManager.Ships.Values)
        {
            if (data.level == 0)
                continue;

            ClShipData cldata = DataTableManager.GetData<ClShipData>(data.ship_id);
            if (cldata.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD ||
                    cldata.ship_type == BTL_SHIP_TYPE.RESOURCE_FOOD)
            { //資源艦は選択リストに表示しない
                continue;
            }
            m_ship_pool.Add(data);
            // 選択されているデータを抽出
            if (data.sortie_index != -1)
            {
                m_selected.Add(data);
            }
        }
    }

    /// <summary>
    /// Overwrites the deck at index with the entries from UserDataManager.CreateSortieShip,
    /// dropping its previous contents, and returns that deck object.
    /// </summary>
    public static SvDeckData CreateDeck(int index, bool is_defence)
    {
        List<SvSortieShipData> sortie_ships = UserDataManager.CreateSortieShip();

        // デッキ情報を強制上書き
        List<SvDeckData> decks = GrandArenaSelect.GetDecks(is_defence);
        decks[index].deck = sortie_ships.ToArray();

        return decks[index];
    }

    /// <summary>
    /// 編成していた内容に、所属艦船情報を付与して送信し、表示を更新。
    /// 結果が成功したらコールバックを呼び出す
    /// 新規に「設定なし」を追加した際にはSV上に記録をするため、攻城戦防衛艦編成時以外はコールバックは初期値がセットされた際には呼び出されないことに注意
    /// </summary>
    /// <param name="callback">通信に成功した際に実行される</param>
    /// <param name="is_defence">攻城戦防衛艦編成時は</param>
    private static void SetUserDeckCommunication(System.Action callback, bool is_defence)
    {
        // Each of the three slots turns one deck into three underscore-joined strings. Example:
        // entries with ship_id 10 and 20, hero_id 5 and an unowned hero, and sortie_index 100 and
        // 300 give 10_20, 5_-1 and 100_300.
        List<SvDeckData> decks = GetDecks(is_defence);
        // 選ばれているのがmother
        string[] newdeckstr = { string.Empty, string.Empty, string.Empty };
        string[] newheromatch = { string.Empty, string.Empty, string.Empty };
        string[] indexstr = { string.Empty, string.Empty, string.Empty };
        for (int i = 0; i < decks.Count; ++i)
        {
            if (decks[i].deck != null)
            {
                bool empty = false;
                foreach (SvSortieShipData s in decks[i].deck)
                {
                    newdeckstr[i] += s.ship_id.ToString() + "_";
                    if (UserDataManager.Heroes.ContainsKey(s.hero_id) == false)
                    {//消えたら外しておく
                        s.hero_id = -1;
                    }
                    newheromatch[i] += s.hero_id.ToString() + "_";
                    indexstr[i] += s.sortie_index.ToString() + "_";

                    // If a deck has no entry whose sortie_index lies between INDEX_SETTING_NULL
                    // and just below INDEX_MOTHERSHIP_RANGE, the callback runs at once and the
                    // method returns. No request is sent and the decks after it are not examined.
                    if (s.sortie_index >= BtlDef.INDEX_SETTING_NULL
                            && s.sortie_index < BtlDef.INDEX_MOTHERSHIP_RANGE)
                    {
                        empty = true;
                    }
                }
                if (empty == false)
                {
                    callback();
                    return;
                }
                // Trailing separators are trimmed only after the whole deck has been processed, so
                // 10_20_ becomes 10_20.
                newdeckstr[i] = newdeckstr[i].TrimEnd('_');
                newheromatch[i] = newheromatch[i].TrimEnd('_');
                indexstr[i] = indexstr[i].TrimEnd('_');
            }
        }
        ConnectBase connect = new ConnectBase();
        connect.Request(GameSetGADeckRequest.Create(
                newdeckstr[0], newdeckstr[1], newdeckstr[2],
                newheromatch[0], newheromatch[1], newheromatch[2],
                indexstr[0], indexstr[1], indexstr[2],
                is_defence ? DECK_TYPE_PVP_DEFENCE : DECK_TYPE_PVP),
            (bool success, ServerWebResponse response) =>
                {
                    // The callback runs whether or not the request succeeded.
                    callback();
                }
        );
    }

    // Grand Arena選択画面
    public static void Init(bool is_defence)
    {
        // Limits are read into slots 0 to 2, one per round deck. These are the same positions used
        // by OpenSortieSelectWindow, CanStartBattle and CanAddShip.
        m_deck_max = new int[3];
        m_deck_max[0] = (int)BaseDataManager.GetDefineData(DefineDataType.GA_DECK1_MAX);
        m_deck_max[1] = (int) BaseDataManager.GetDefineData(DefineDataType.GA_DECK2_MAX);
        m_deck_max[2] = (int)BaseDataManager.GetDefineData(DefineDataType.GA_DECK3_MAX);

        //現在の編成のバックアップを取る

        List<SvDeckData> decks = GetDecks(is_defence);

        m_backup_deck = new SvSortieShipData[3][];
        for (int i = 0; i < decks.Count; i++)
        {
            if (decks[i].deck == null)
            {
                m_backup_deck[i] = null;
            }
            else
            {
                // Each entry is copied into a new object because live entries are edited in place
                // (SetUserDeckCommunication rewrites hero_id). Sharing the objects would make the
                // backup change along with the deck.
                m_backup_deck[i] = new SvSortieShipData[decks[i].deck.Length];
                for (int j = 0; j < m_backup_deck[i].Length; j++)
                {
                    m_backup_deck[i][j] = new SvSortieShipData();
                    m_backup_deck[i][j].hero_id = decks[i].deck[j].hero_id;
                    m_backup_deck[i][j].ship_id = decks[i].deck[j].ship_id;
                    m_backup_deck[i][j].sortie_index = decks[i].deck[j].sortie_index;
                }
            }
        }

    }

    /// <summary>
    /// Passing is_init as false reopens a deck without retaking the backup, so a reopened window is
    /// still compared with the state from before the first opening.
    /// </summary>
    public static void OpenSortieSelectWindow(int index, bool is_defence, bool is_init = true) 
    {
        if (is_init)
        {
            Init(is_defence);
        }
        // Snapshot of the user ship state before ChangeDeck overwrites it with the chosen deck. It
        // is put back after a cancel.
        SvSortieShipData[] backup_sortie = UserDataManager.BackupUserShip().ToArray();
        ChangeDeck(index, is_defence);

        SortieSelectWindow.Open(m_ship_pool,
            m_selected,
            m_deck_max[index],
            (WindowResponse.Reply rep) =>
            {
                if (rep == WindowResponse.Reply.RESPONSE_OK)
                {
                    //編成は戻らない
                    return;
                }
                else
                {
                    // For defence decks, a cancel with no changes returns at once. When there are
                    // changes, a confirmation dialog decides whether to roll them back.
                    if (is_defence) //防衛艦編成に共通
                    {
                        if (IsDefenseChanged(is_defence))
                        {
                            System.Action<WindowResponse.Reply> responce = (WindowResponse.Reply reprep) =>
                            {
                                // The user ship snapshot is restored in both dialog branches.
                                // After that, one branch restores the decks from the backup and
                                // the other reopens the window on the same deck.
                                UserDataManager.SetUserShipFromSortieShipData(backup_sortie);
                                if (reprep == WindowResponse.Reply.RESPONSE_OK)
                                {
                                    RestoreDecks(m_backup_deck, is_defence);
                                }
                                else
                                {
                                    OpenSortieSelectWindow(index, is_defence, false);
                                    return;
                                }
                            };
                            UIDialogData data =
                                    new UIDialogData(Localization.Get("SORTIE_SELECT_CAPTION_SETTING_CANCEL"),
                                    Localization.Get("SORTIE_SELECT_CONFIRM_SETTING_CANCEL"),
                                            DialogBase.Type.NoYes,
                                    Localization.Get("DIALOG_BUTTON_YES"),
                                    Localization.Get("DIALOG_BUTTON_NO"));
                            DialogMessage.Open(data, null, responce);
                        }
                        // Only attack decks get past this return. Their cancel still sends the
                        // decks to the server with a callback that does nothing, then restores the
                        // ship snapshot without waiting for the reply.
                        return;
                    }
                    // 攻城戦防衛艦部隊以外ならサーバに投げて終了
                    SetUserDeckCommunication(() =>
                    {
                        return;
                    }, is_defence);

                    // 確定編成をuser_shipに反映
                    UserDataManager.SetUserShipFromSortieShipData(backup_sortie);
                    return;
                }
            },
            is_defence,
            true,
            index
        );
    }

    ///<summary>
    ///引数のindexを使って編成一時切り替えを行う
    ///サーバには投げず、UserShipの書きかえのみ
    ///</summary>
    public static void ChangeDeck(int index, bool is_defence)
    {
        // Only the local user ship data and the static lists change here; nothing is sent. The
        // deck array at index, which may be null, becomes the user ship state, and
        // CreateSortieList then rebuilds the pool and selection from it.
        List<SvDeckData> decks = GetDecks(is_defence);

        // UserShipを「今から変更する編成」にする
        UserDataManager.SetUserShipFromSortieShipData(decks == null ? null : decks[index].deck);
        CreateSortieList();
    }

    /// <summary>
    /// バトルひな形のセットとバトルを開始する
    /// </summary>
    public static void BattleStart(bool is_defence, System.Action callback)
    {
        // For an attack, the four save dictionaries on the battle start data are reset to empty
        // first. The battle itself starts only from the send callback.
        if (!is_defence)
        {//攻めだった
            
            if(GameWork.s_btl_start_data != null)
            {
                GameWork.s_btl_start_data.save_my_ship = new Dictionary<long, SvSaveShip>();
                GameWork.s_btl_start_data.save_my_hero = new Dictionary<long, SvSaveHero>();
                GameWork.s_btl_start_data.save_enemy_ship = new Dictionary<long, SvSaveShip>();
                GameWork.s_btl_start_data.save_enemy_hero = new Dictionary<long, SvSaveHero>();
            }

            SetUserDeckCommunication(() => //決定時、編成サーバへ投げ、バトル開始
            {
                if(GameWork.s_map_start_data.IsSimulationBattle)
                {
                    BtlStart.StartGASimulationBattle(GameWork.s_btl_start_data.pvp_oponent_param.user_id, callback);
                }
                else
                {
                    // A real battle first goes through the GACost consumption with amount 1 and
                    // starts only if that reports true. A simulation skips the cost.
                    ResourceConsumeManager.PlayInstruction(ConsumeType.GACost, 1,
                              b =>
                              {
                                  if (b)
                                  {
                                      BtlStart.StartGABattle(GameWork.s_btl_start_data.pvp_oponent_param.user_id, callback);
                                  }
                              }
                              );
                }
            }, is_defence);
        }
        else
        {//防衛だった
            // For defence, only the decks are sent, and the callback runs afterwards if one was
            // given.
            SetUserDeckCommunication(() =>
            {
                if (callback != null)
                {
                    callback();
                }
            }, is_defence);
        }
    }

    //出撃可能(3つとも編成設定されている)か判定する.　不可の場合は理由をリストアップ
    public static bool CanStartBattle(bool is_defence, out string reason)
    {
        // Every deck is checked, and all failures are collected. A deck fails if it is null or
        // empty, has an entry whose hero_id is 0 or below or not owned, has no MOTHER ship, or has
        // more entries than m_deck_max allows. Failing decks are numbered from 1, so failures at
        // positions 0 and 2 give the reason 1,3 and a false result.
        List<SvDeckData> decks = GetDecks(is_defence);
        reason = string.Empty;
        bool ret = true;
        for (int i = 0; i < decks.Count; ++i)
        {
            bool ok = true;
            if (decks[i].deck == null)
            {
                ok = false;
            }
            if (decks[i].deck != null && decks[i].deck.Length == 0)
            {//0隻だった
                ok = false;
            }
            bool mother = false;
            if (decks[i].deck != null)
            {
                foreach (var s in decks[i].deck)
                {
                    var data = DataTableManager.GetData<ClShipData>(UserDataManager.Ships[s.ship_id].ship_id);
                    if (data.ship_type == BTL_SHIP_TYPE.MOTHER)
                    {
                        mother = true;
                    }
                    if (s.hero_id <= 0)
                    {//キャラクターが選択されていないものがある
                        ok = false;
                    }
                    if (UserDataManager.Heroes.ContainsKey(s.hero_id) == false)
                    {
                        ok = false;
                    }
                }
                if (mother == false)
                {//母艦がいない
                    ok = false;
                }
                if (decks[i].deck.Length > m_deck_max[i])
                {//最大以上で出撃
                    ok = false;
                }
            }
            if (ok == false)
            {
                if (string.IsNullOrEmpty(reason) == false)
                {
                    reason += ",";
                }
                reason += (string.Empty) + (i + 1).ToString();
                ret = false;
            }
        }
        return ret;
    }

    /// 艦船を編成に追加することが可能か否か
    private static bool CanAddShip(List<SvSortieShipData> sortie_ships, SvShipAllData ship, int index) // index = deckの編成
    {
        // A deck is full once it holds m_deck_max[index] entries. Beyond that, at most six entries
        // may share the new ship's sortie line type. With five matching entries the count stops at
        // 5 and the ship is accepted; with six, the method returns false at the sixth.
        if (sortie_ships.Count >= m_deck_max[index])
        {
            return false;
        }
        ClShipData cldata = DataTableManager.GetData<ClShipData>(ship.ship_id);

        //艦船が持っている「配置可能なライン」と比較し、残数があるかどうか
        int fr_count = 0;
        foreach (var sd in sortie_ships)
        {
            var deck = UserDataManager.Ships[sd.ship_id];
            var data = DataTableManager.GetData<ClShipData>(deck.ship_id);
            if (data.sortie_line_type == cldata.sortie_line_type)
            {
                fr_count++;
                if (fr_count >= 6)
                {
                    return false;
                }
            }
        }

        return true;
    }

    ///戦力に近いHeroIDを探す
    private static int SelectBestHero(List<SvSortieShipData> sortie_ships, List<SvUserHeroData> heroes, SvShipAllData ship)
    {
        // Returns an index into heroes, not a hero id, or -1. The first pass takes the earliest
        // hero whose base color matches the ship's color and whose personal_id is not yet in the
        // deck. If none fits, it takes the earliest hero with an unused personal_id. AutoSelect
        // sorts heroes by level, highest first, so the earliest is the highest level.
        if (heroes.Count <= 0)
        {
            return -1;
        }
        var sv_ship = BaseDataManager.GetSvShipData(ship.ship_id);
        int index = heroes.FindIndex(a =>
        {
            if (BaseDataManager.GetBaseData().heroList[a.hero_id].color == sv_ship.color)
            {//艦船の色と同じ種別が先
                if (HasntSameHero(sortie_ships, a))
                {
                    return true;
                }
            }
            return false;
        });
        if (index >= 0)
        {
            return index;
        }

        index = heroes.FindIndex(a =>
        {
            if (HasntSameHero(sortie_ships, a))
            {
                return true;
            }
            return false;
        });

        return index;
    }

    //そのキャラがその編成の中に今いるか
    private static bool HasntSameHero(List<SvSortieShipData> sortie_ships, SvUserHeroData a)
    {
        // Deck entries hold user hero ids, so each one is mapped through UserDataManager.Heroes to
        // its base hero and compared by personal_id. Two different user heroes with the same
        // personal_id therefore count as the same character.
        int person = BaseDataManager.GetBaseData().heroList[a.hero_id].personal_id;
        foreach (var h in sortie_ships)
        {
            if (BaseDataManager.GetBaseData().heroList[UserDataManager.Heroes[h.hero_id].hero_id].personal_id == person)
            {//同じキャラがいた
                return false;
            }
        }
        return true;
    }

    ///完全自動選択
    private static void AutoSelect(bool is_defence)
    {
        // Builds a set of decks from owned ships and heroes and writes them into the live decks.
        // It then restores the user ship state from this snapshot, so only the decks end up
        // changed.
        var backup = UserDataManager.BackupUserShip().ToArray();
        List<SvDeckData> decks = GrandArenaSelect.GetDecks(is_defence);
        List<SvSortieShipData>[] sortie_ships = new List<SvSortieShipData>[decks.Count];

        for (int i = 0; i < decks.Count; ++i)
        {
            sortie_ships[i] = new List<SvSortieShipData>();
        }

        SvShipAllData mother = null;

        List<SvShipAllData> ships = new List<SvShipAllData>();
        foreach (var s in UserDataManager.Ships.Values)
        {
            var data = DataTableManager.GetData<ClShipData>(s.ship_id);
            if (s.level == 0)
            {
                continue;
            }
            if (data.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD
                || data.ship_type == BTL_SHIP_TYPE.RESOURCE_FOOD)
            {
                continue;
            }
            // Mother ships are kept out of the list. If several exist, the last one seen is used
            // for every deck.
            if (ShipUtil.IsMotherShip(s.ship_id))
            {
                mother = s;
            }
            else
            {
                ships.Add(s);
            }
        }
        ships.Sort((a, b) =>
        {
            return b.level - a.level;
        });

        var heroes = new List<SvUserHeroData>();
        foreach (var h in UserDataManager.Heroes.Values)
        {
            // Heroes that SortieSelect.IsUnableSelectRentalHero rejects for this deck type are
            // skipped. The rest are sorted by level, highest first.
            if (SortieSelect.IsUnableSelectRentalHero(h, is_defence, false, true, false, false))
            {
                continue;
            }
            heroes.Add(h);
        }
        heroes.Sort((a, b) =>
        {
            return b.level - a.level;
        });
        // Each deck needs one hero for its mother ship. With fewer heroes than decks, nothing is
        // changed.
        if (heroes.Count < decks.Count)
        {
            return;
        }

        ///デッキに入れられる枠 - 正規艦以外
        for (int decknum = 0; decknum < decks.Count; decknum++)
        {
            // mother を突っ込む
            SvSortieShipData sortie_data = new SvSortieShipData();
            // Every deck gets the same mother ship at sortie_index 100 and the highest-level
            // remaining hero. That hero is then removed from the list, so no hero is placed twice.
            sortie_data.ship_id = mother.key;
            sortie_data.hero_id = heroes[0].user_hero_id;
            sortie_data.sortie_index = 100;
            heroes.RemoveAt(0);
            sortie_ships[decknum].Add(sortie_data);
        }

        // Middle ships take sortie_index 200, 201 and so on, and front ships take 300, 301 and so
        // on. The counters run across all decks, and a ship with any other line type gets no index
        // set here.
        int middle = 200;
        int front = 300;
        int deck_num = 0;
        foreach (var s in ships)
        {//艦船が無くなるまで繰り返す
            if (CanAddShip(sortie_ships[deck_num], s, deck_num))
            {
                int best = SelectBestHero(sortie_ships[deck_num], heroes, s);
                if (best >= 0)
                {
                    SvSortieShipData sortie_data = new SvSortieShipData();
                    sortie_data.ship_id = s.key;
                    sortie_data.hero_id = heroes[best].user_hero_id;
                    heroes.RemoveAt(best);
                    switch (DataTableManager.GetData<ClShipData>(s.ship_id).sortie_line_type)
                    {
                        case BTL_SORTIE_LINE_TYPE.FRONT:
                            sortie_data.sortie_index = front;
                            front++;
                            break;
                        case BTL_SORTIE_LINE_TYPE.MIDDLE:
                            sortie_data.sortie_index = middle;
                            middle++;
                            break;
                    }
                    sortie_ships[deck_num].Add(sortie_data);
                }
            }
            // Ships, highest level first, are dealt round-robin over the decks. With three decks,
            // the first ship goes to deck 0, the second to deck 1 and the fourth back to deck 0. A
            // ship refused by its deck is not offered to another deck.
            deck_num++; // 次は次のデッキに
            deck_num %= decks.Count;
        }

        // とりあえずの編成を作ってセットする
        for (int i = 0; i < decks.Count; i++)
        {
            // Sorting by sortie_index puts the mother (100) first, then the middle entries (200s),
            // then the front entries (300s).
            sortie_ships[i].Sort((a, b) =>
            {
                return (a.sortie_index - b.sortie_index);
            });
            decks[i].deck = sortie_ships[i].ToArray();
            UserDataManager.SetUserShipFromSortieShipData(decks[i].deck);
        }
        UserDataManager.SetUserShipFromSortieShipData(backup);
    }
}
