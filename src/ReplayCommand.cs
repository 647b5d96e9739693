/*
 * Defines the replay command kinds and a fixed-shape record holding the frame it fires on, its
 * kind, integer slots and two positions whose meaning depends on the kind. Init resets a record to
 * the empty marker of frame -1 and NONE, which ReplayController's scans treat as the end of data.
 * Copy, TextWrite and TextRead move a record to another instance or through a writer and reader in
 * one fixed field order.
 */
using UnityEngine;
using System;

//-----------------------------------------------------------------------------
// リプレイコマンドタイプ
//-----------------------------------------------------------------------------
public enum REPLAY_CMD_TYPE
{
    /// <summary>
    /// Set to -1 so the real commands start at 0; NONE together with frame -1 marks an unused slot.
    /// </summary>
    NONE    = -1,           //無し.
    RAND_SEED = 0,          //乱数シード値.
    SHIP_CANNON,            //船の大砲.
    CHARA_SKILL,            //キャラのスキル（戦闘用）.
    CHARA_SKILL_EXT,        //キャラのスキル（戦闘外用）.
    BATTLE_START,           //戦闘開始.
    BATTLE_END,             //戦闘終了.

    //キー入力は戦闘中&リザルトで出来るので、再生中もキー情報を記録しておくようにする
    KEY_DOWN,               //キーが押された瞬間.
    KEY_PRESS,              //キーが押され続けている.
    KEY_UP,                 //キーが離された瞬間.
}

[Serializable]
public class ReplayCommand
{
    public const int TMP_IDX_MAX = 3;   //一時的に使うインデックスの最大数
    public int frame;                   //コマンド登録フレーム
    public REPLAY_CMD_TYPE cmd_type;    //コマンドタイプ
    public int[] tmp_idx;               //コマンド用のインデックス（内容はコマンドによって違う）
    public Vector3 tmp_pos;             //コマンド用の座標（内容はコマンドによって違う）
    public Vector3 tmp_pos_2;           //コマンド用の座標（内容はコマンドによって違う）

    /// コンストラクタ.
    public ReplayCommand()
    {
        // A fresh instance holds frame 0 and cmd_type 0, which is RAND_SEED, not NONE, until Init
        // sets the empty marker and fills the three slots with -1.
        tmp_idx = new int[TMP_IDX_MAX];
    }

    /// コマンドの初期化.
    public void Init()
    {
        frame = -1;
        cmd_type = REPLAY_CMD_TYPE.NONE;
        tmp_pos = Vector3.zero;
        tmp_pos_2 = Vector3.zero;
        for (int i = 0; i < TMP_IDX_MAX; ++i )
        {
            tmp_idx[i] = -1;
        }
    }

    /// コマンドタイプが設定されているかどうか.
    public bool IsSetup()
    {
        // Only the type is checked; frame does not matter.
        if (cmd_type != REPLAY_CMD_TYPE.NONE) { return true; }
        return false;
    }

    /// コマンドの複製.
    public void Copy(ReplayCommand cmd)
    {
        frame = cmd.frame;
        cmd_type = cmd.cmd_type;
        // Copies as many ints as the source holds into the existing array, so a source array
        // longer than this one throws.
        Array.Copy(cmd.tmp_idx, 0, tmp_idx, 0, cmd.tmp_idx.Length);
        tmp_pos = cmd.tmp_pos;
        tmp_pos_2 = cmd.tmp_pos_2;
    }

    /// コマンドの書き出し.
    public void TextWrite(TextWriter tw)
    {
        tw.WriteInt32(frame);
        tw.WriteInt32((int)cmd_type);
        // The length goes before the values so TextRead can size the array, and reading must
        // follow exactly this order.
        tw.WriteInt32(tmp_idx.Length);
        for (int i = 0; i < tmp_idx.Length; ++i)
        {
            tw.WriteInt32(tmp_idx[i]);
        }
        tw.WriteFloat(tmp_pos.x);
        tw.WriteFloat(tmp_pos.y);
        tw.WriteFloat(tmp_pos.z);
        tw.WriteFloat(tmp_pos_2.x);
        tw.WriteFloat(tmp_pos_2.y);
        tw.WriteFloat(tmp_pos_2.z);
    }

    // コマンドデータの読み込み.
    public void TextRead(TextReader tr)
    {
        frame = tr.ReadInt32();
        cmd_type = (REPLAY_CMD_TYPE)tr.ReadInt32();
        int len = tr.ReadInt32();
        // The array is replaced with one of the stored length, so a record read here can hold a
        // number of slots other than TMP_IDX_MAX.
        tmp_idx = new int[len];
        for (int i = 0; i < tmp_idx.Length; ++i)
        {
            tmp_idx[i] = tr.ReadInt32();
        }
        tmp_pos.x = tr.ReadFloat();
        tmp_pos.y = tr.ReadFloat();
        tmp_pos.z = tr.ReadFloat();
        tmp_pos_2.x = tr.ReadFloat();
        tmp_pos_2.y = tr.ReadFloat();
        tmp_pos_2.z = tr.ReadFloat();
    }
}
