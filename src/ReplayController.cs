/*
 * Records replay commands into a buffer of COMMAND_COUNT slots while no replay mode is set, and
 * reads them back during playback. Load allocates the buffer and Init clears it, so both must run
 * before SetCommand or any search. A recorded buffer can be saved per round into a static work
 * area made by CreateReplayCommandWork and loaded back before replaying, or turned into a
 * comma-separated string and parsed back. Commands keep the order they were set in, and the scans
 * stop at the first slot still holding the empty marker.
 */
using UnityEngine;
using System;
using System.Globalization;

/*!
 * @brief	戦闘リプレイ再生クラス
 */
public class ReplayController : MonoBehaviour
{
    //-------------------------------------------------------------------------
    // ワーク領域から読み込んで再生するためのワーク.
    //-------------------------------------------------------------------------
    [SerializeField]
    private ReplayCommand[] m_command;  //再生するコマンド.
    /// <summary>
    /// Number of filled slots from the start of m_command; SetCommand writes at this index and the
    /// string functions use it as the length.
    /// </summary>
    [SerializeField]
    private int m_count;                //再生するコマンドの数
    [SerializeField]
    private REPLAY_MODE m_mode;         //リプレイモード

    //-------------------------------------------------------------------------
    // 全コマンドデータを格納しているワーク.
    //-------------------------------------------------------------------------
    private static ReplayCommand[][] s_command_work;


    //-------------------------------------------------------------------------
    // ReplayCommand
    //-------------------------------------------------------------------------
    public const int COMMAND_COUNT = 100;               //コマンドの最大数
    [SerializeField]
    private int m_round;


    //-----------------------------------------------------------------------------
    // 全種のコマンドワーク領域の作成
    //-----------------------------------------------------------------------------
    public static void CreateReplayCommandWork(int max_round)
    {
        // Indexed as [round][slot], and each round gets its own COMMAND_COUNT objects, so saved
        // rounds never share instances with the playback buffer; calling it again throws away
        // every saved round.
        s_command_work = new ReplayCommand[max_round][];
        for (int round = 0; round < max_round; ++round)
        {
            s_command_work[round] = new ReplayCommand[COMMAND_COUNT];
            for (int com = 0; com < COMMAND_COUNT; ++com)
            {
                s_command_work[round][com] = new ReplayCommand();
            }
        }
    }

    /// @brief	ロード.
    public void Load()
    {
        // 再生用のワーク領域作成.
        m_command = new ReplayCommand[COMMAND_COUNT];
        // New records have frame 0 and type RAND_SEED until Init writes the empty marker the scans
        // rely on.
        for (int i = 0; i < m_command.Length; ++i)
        {
            m_command[i] = new ReplayCommand();
        }
    }

    // 初期化.
    public void Init()
    {
        // Clears the count and mode and puts the end marker (frame -1, NONE) in every slot.
        m_count = 0;
        m_mode = REPLAY_MODE.NONE;
        for (int i = 0; i < m_command.Length; ++i)
        {
            m_command[i].Init();
        }
    }

    //-----------------------------------------------------------------------------
    /*!
     *  @brief  コマンド情報を登録.
     *  @param[in] frame    コマンドが発動するフレーム数.
     *  @param[in] cmd_type コマンドタイプ.
     *  @param[in] idxs     情報として持つインデックスを格納した配列.
     *                      インデックスの数はコマンドによって違う. それぞれのコマンドコメ
     *                      ント内にインデックスの数や意味を明記すること.
     *  @param[in] pos      情報として持つ座標.
     */
    public void SetCommand( int frame, REPLAY_CMD_TYPE cmd_type, int[] idxs, Vector3 pos )
    {
        // A full buffer causes a debug break and drops the command; in any replay mode nothing is
        // recorded, so loaded playback data is not overwritten.
        if (m_count >= COMMAND_COUNT) { BtlFunc.DEBUG_BREAK(); return; }
        if (m_mode != REPLAY_MODE.NONE) { return; }         // リプレイモード時は格納しない.
        m_command[m_count].frame    = frame;
        m_command[m_count].cmd_type = cmd_type;
        m_command[m_count].tmp_pos  = pos;
        // Exactly three values are read from idxs, so it needs at least TMP_IDX_MAX elements; this
        // overload does not set tmp_pos_2, which keeps whatever the slot held before.
        for (int i = 0; i < ReplayCommand.TMP_IDX_MAX; ++i)
        {
            m_command[m_count].tmp_idx[i] = idxs[i];
        }
        m_count++;
    }

    /*!
     * @brief  コマンドを登録.
     * @param[in] cmd システムが保管しているコマンド.
     */
    public void SetCommand( ReplayCommand command )
    {
        if ( m_count >= COMMAND_COUNT ) { BtlFunc.DEBUG_BREAK(); return; }
        if ( m_mode != REPLAY_MODE.NONE ) { return; }         // リプレイモード時は格納しない.
        // Copy takes every field, tmp_pos_2 included, unlike the overload above.
        m_command[m_count].Copy( command );
        m_count++;
    }

    /*!
     *  @brief  リプレイモードを設定する.
     *  @param[in] mode リプレイモード.
     */
    public void SetReplayMode( REPLAY_MODE mode ) { m_mode = mode; }

    /*!
     *  @brief  リプレイモードを取得する.
     *   @return モード.
     */
    public REPLAY_MODE GetReplayMode() { return m_mode; }

    //-----------------------------------------------------------------------------
    // 現在のワーク領域（再生用の領域）の情報を、指定のコンボワーク領域にコピーしておく.
    //-----------------------------------------------------------------------------
    public void SaveReplayWork( int round )
    {
        // Each command is copied into the round's own objects, so later recording leaves it intact.
        for (int i = 0; i < m_command.Length; ++i)
        {
            // All slots are copied, not only the first m_count, and m_count itself is neither
            // saved here nor restored by LoadReplayWork.
            s_command_work[round][i].Copy( m_command[i] );
        }
    }

    //-----------------------------------------------------------------------------
    // 指定コンボのコマンドワーク領域から現在の再生用のワーク領域に情報をコピーする.
    //-----------------------------------------------------------------------------
    public void LoadReplayWork( int round )
    {
        // Copies values into the playback objects, so the round's saved data stays separate.
        for (int i = 0; i < s_command_work[round].Length; ++i)
        {
            // Throws if round is outside the range given to CreateReplayCommandWork.
            m_command[i].Copy( s_command_work[round][i] );
        }
    }


    //-----------------------------------------------------------------------------
    /*!
     *  @brief  指定の条件でコマンド情報を探す.
     *  @param[in] frame    コマンドが登録された時のフレーム数.
     *  @param[in] cmd_type コマンドタイプ.
     *   @return コマンドデータ.
     *    @note 見つからない場合は null.
     */
    public ReplayCommand SearchCommand( int frame, REPLAY_CMD_TYPE cmd_type )
    {
        for (int i = 0; i < COMMAND_COUNT; ++i)
        {
            // Scans in stored order and stops at the first empty slot, so a command placed after
            // one is never found; when two commands share frame and type, the first one is
            // returned.
            if (m_command[i].frame == -1 && m_command[i].cmd_type == REPLAY_CMD_TYPE.NONE) { break; }
            if (m_command[i].frame == frame && m_command[i].cmd_type == cmd_type) { return m_command[i]; }
        }
        return null;        // 見つからなかった.
    }


    //-----------------------------------------------------------------------------
    /*!
     * @brief  乱数シードのコマンドデータを作る.
     * @param[in] command   コマンドを格納する参照渡し:in.
     * @param[in] frame     コマンド発動フレーム数:in.
     * @param[in] rand_seed 乱数シード値:in.
     */
    public void SetCommandRandSeed( ref ReplayCommand command, int frame, int rand_seed )
    {
        // These builders only write into the given record and store nothing; other fields keep
        // their earlier values, e.g. here only tmp_idx[0] changes, and the record is recorded by
        // passing it to SetCommand.
        command.frame = frame;
        command.cmd_type = REPLAY_CMD_TYPE.RAND_SEED;
        command.tmp_idx[0] = rand_seed;            // 戦闘に登録されている乱数シードを登録.
    }

    /*!
     * @brief  船搭載砲撃コマンドデータを作る.
     * @param[in] command       コマンドを格納する参照渡し:in.
     * @param[in] frame         コマンド発動フレーム.
     * @param[in] cannon_idx    砲台のインデックス番号.必要な処理の対象がどの砲台かを示すために必要.
     * @param[in] ship_pl_idx   船のプレイヤーインデックス.
     * @param[in] ship_idx      船のインデックス番号.
     * @param[in] tgt_pos       対象位置.
     * @param[in] mark_pos      レーダー位置.
     */
    public void SetCommandShipCannon(   ref ReplayCommand   command, 
                                        int                 frame,
                                        int                 cannon_idx,
                                        int                 ship_pl_idx,
                                        int                 ship_idx,
                                        Vector3             tgt_pos,
                                        Vector3             mark_pos )
    {
        command.frame = frame;
        command.cmd_type = REPLAY_CMD_TYPE.SHIP_CANNON;
        // The slot order is player, ship, cannon, which differs from the parameter order.
        command.tmp_idx[0] = ship_pl_idx;
        command.tmp_idx[1] = ship_idx;
        command.tmp_idx[2] = cannon_idx;
        command.tmp_pos = tgt_pos;
        command.tmp_pos_2 = mark_pos;
    }

    /*!
     * @brief  キャラクタースキルコマンドデータを作る.
     * @param[in] command       コマンドを格納する参照渡し:in.
     * @param[in] frame         コマンド発動フレーム.
     * @param[in] pl_idx        プレイヤーインデックス.
     * @param[in] chara_idx     キャラクターインデックス.
     * @param[in] rot_y         キャラクター回転角（マップ戦闘用スキルに使用）
     * @param[in] recalc        キャラクターレベル再計算するか.
     */
    public void SetCommandCharaSkill( ref ReplayCommand command, int frame, int pl_idx, int chara_idx, float rot_y, bool recalc )
    {
        command.frame = frame;
        command.cmd_type = REPLAY_CMD_TYPE.CHARA_SKILL;
        command.tmp_idx[0] = pl_idx;
        command.tmp_idx[1] = chara_idx;
        command.tmp_pos = Vector3.zero;
        // The rotation and the recalc flag travel in tmp_pos as floats, recalc as 1 or 0;
        // tmp_idx[2] and tmp_pos_2 keep their earlier values.
        command.tmp_pos.x = rot_y;
        command.tmp_pos.y = recalc ? 1 : 0;
    }

    /*!
     * @brief  キャラクタースキルコマンドデータを作る（戦闘外）.
     * @param[in] command       コマンドを格納する参照渡し:in.
     * @param[in] frame         コマンド発動フレーム.
     * @param[in] tgt_pl_idx    キャラクタースキルターゲットのプレイヤーインデックス.
     * @param[in] tgt_ship_idx  キャラクタースキルターゲットの船インデックス.
     * @param[in] tgt_idx       キャラクタースキルターゲットのインデックス.
     */
    public void SetCommandCharaSkillExt( ref ReplayCommand command, int frame, int tgt_pl_idx, int tgt_ship_idx, int tgt_idx )
    {
        command.frame = frame;
        command.cmd_type = REPLAY_CMD_TYPE.CHARA_SKILL_EXT;
        command.tmp_idx[0] = tgt_pl_idx;
        command.tmp_idx[1] = tgt_ship_idx;
        command.tmp_idx[2] = tgt_idx;
        // tmp_pos is zeroed, while tmp_pos_2 keeps its earlier value.
        command.tmp_pos = Vector3.zero;
    }

    /*!
     * @brief  戦闘開始コマンドデータを作る.
     * @param[in] command       コマンドを格納する参照渡し:in.
     * @param[in] frame         コマンド発動フレーム.
     */
    public void SetCommandBattleStart( ref ReplayCommand command, int frame )
    {
        command.frame = frame;
        // Only frame and type are set; the data fields keep their earlier values.
        command.cmd_type = REPLAY_CMD_TYPE.BATTLE_START;
    }

    /*!
     * @brief  戦闘終了コマンドデータを作る.
     * @param[in] command       コマンドを格納する参照渡し:in.
     * @param[in] frame         コマンド発動フレーム.
     */
    public void SetCommandBattleEnd( ref ReplayCommand command, int frame )
    {
        command.frame = frame;
        command.cmd_type = REPLAY_CMD_TYPE.BATTLE_END;
    }

    //-----------------------------------------------------------------------------
    /*!
     * @brief  リプレイデータの取得.
     * @param[out] rand_seed  乱数シード値.
     * @param[out] start_frame 戦闘開始フレーム.
     * @param[out] end_frame  戦闘終了フレーム.
     */ 
    public void GetReplayData( out int rand_seed, out int start_frame, out int end_frame )
    {
        // Defaults apply when a command is absent: seed 0, start frame 0, end frame -1; a later
        // command of the same type overwrites an earlier one, so the last one before the end
        // marker wins.
        rand_seed = 0;
        start_frame = 0;
        end_frame = -1;
        for ( int i = 0; i < COMMAND_COUNT; ++i )
        {
            if ( m_command[i].frame == -1 && m_command[i].cmd_type == REPLAY_CMD_TYPE.NONE ) { break; }
            if ( m_command[i].cmd_type == REPLAY_CMD_TYPE.RAND_SEED )
            {
                rand_seed = m_command[i].tmp_idx[0];
            }
            else if ( m_command[i].cmd_type == REPLAY_CMD_TYPE.BATTLE_START )
            {
                start_frame = m_command[i].frame;
            }
            else if ( m_command[i].cmd_type == REPLAY_CMD_TYPE.BATTLE_END )
            {
                end_frame = m_command[i].frame;
            }
        }
    }

    /*!
     * @brief  リプレイコマンドを文字列化.
     */
    public string CreateReplayCommandString()
    {
        string text = string.Empty;
        // The layout is the count, then for each command its frame, type, three indices and six
        // floats, each followed by a comma; e.g. one command gives 12 values and a trailing comma,
        // so Split later yields one extra empty element, which the parser never reads.
        text += m_count;
        text += ",";
        for (int i = 0; i < m_count; ++i)
        {
            ReplayCommand com = m_command[i];
            int cmd = (int)com.cmd_type;
            text += com.frame;
            text += ",";
            text += cmd;
            text += ",";
            for (int j = 0; j < ReplayCommand.TMP_IDX_MAX; ++j)
            {
                text += com.tmp_idx[j];
                text += ",";
            }
            // Floats are written with the invariant culture, and SetReplayCommandString parses them
            // with the invariant culture too.
            text += com.tmp_pos.x.ToString(CultureInfo.InvariantCulture);
            text += ",";
            text += com.tmp_pos.y.ToString(CultureInfo.InvariantCulture);
            text += ",";
            text += com.tmp_pos.z.ToString(CultureInfo.InvariantCulture);
            text += ",";
            text += com.tmp_pos_2.x.ToString(CultureInfo.InvariantCulture);
            text += ",";
            text += com.tmp_pos_2.y.ToString(CultureInfo.InvariantCulture);
            text += ",";
            text += com.tmp_pos_2.z.ToString(CultureInfo.InvariantCulture);
            text += ",";
        }
        return text;
    }

    /// リプレイコマンドを文字列から取得.
    public void SetReplayCommandString( string command_str )
    {
        // Only an exactly empty string is rejected; a null string reaches Split and throws there.
        if (command_str == string.Empty)
        {
            Debug.LogError("リプレイコマンドデータが空です。");
            return;
        }
        string[] split = command_str.Split(new char[] { ','});
        int offset = 0;
        // The leading count sets m_count directly, and a count above COMMAND_COUNT or fewer fields
        // than it implies makes the indexing throw; slots are overwritten in place, so those past
        // the count keep their earlier contents, and the replay mode is not checked.
        m_count = int.Parse(split[offset]);
        ++offset;
        for (int i = 0; i < m_count; ++i)
        {
            ReplayCommand com = m_command[i];
            com.frame = int.Parse(split[offset]);
            ++offset;
            // The type is cast without checking that the number is a defined REPLAY_CMD_TYPE.
            com.cmd_type = (REPLAY_CMD_TYPE)(int.Parse(split[offset]));
            ++offset;
            for (int j = 0; j < ReplayCommand.TMP_IDX_MAX; ++j)
            {
                com.tmp_idx[j] = int.Parse(split[offset]);
                ++offset;
            }
            com.tmp_pos.x = float.Parse(split[offset], CultureInfo.InvariantCulture);
            ++offset;
            com.tmp_pos.y = float.Parse(split[offset], CultureInfo.InvariantCulture);
            ++offset;
            com.tmp_pos.z = float.Parse(split[offset], CultureInfo.InvariantCulture);
            ++offset;
            com.tmp_pos_2.x = float.Parse(split[offset], CultureInfo.InvariantCulture);
            ++offset;
            com.tmp_pos_2.y = float.Parse(split[offset], CultureInfo.InvariantCulture);
            ++offset;
            com.tmp_pos_2.z = float.Parse(split[offset], CultureInfo.InvariantCulture);
            ++offset;
        }
    }
}
