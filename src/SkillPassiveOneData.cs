/*
 * Holds one passive skill effect: a target enum, a type enum, a float value and a status change
 * int. Unlike the id records, it derives from BinaryData and writes no key of its own. Its four
 * values are all that TextWrite emits and TextRead consumes.
 */
using System;
using System.IO;

// スキルのパッシブ効果に関するデータ
[Serializable]
public class SkillPassiveOneData : BinaryData {
    public PASSIVE_TGT passive_tgt;
    public PASSIVE_TYPE passive_type;
    /// <summary>
    /// The only float in the entry, so it must stay paired with WriteFloat and ReadFloat at this
    /// position.
    /// </summary>
    public float passive_value;
    public int passive_status_change;

    public SkillPassiveOneData() { }

    public SkillPassiveOneData(PASSIVE_TGT _passive_tgt,
                                PASSIVE_TYPE _passive_type,
                                float _passive_value,
                                int _passive_status_change
                                ) {
        passive_tgt = _passive_tgt;
        passive_type = _passive_type;
        passive_value = _passive_value;
        passive_status_change = _passive_status_change;
    }

    public override void TextWrite(TextWriter tw) {
        tw.WriteInt32((int)passive_tgt);
        tw.WriteInt32((int)passive_type);
        tw.WriteFloat(passive_value);
        tw.WriteInt32(passive_status_change);
    }

    public override void TextRead(TextReader tr) {
        passive_tgt = (PASSIVE_TGT)tr.ReadInt32();
        passive_type = (PASSIVE_TYPE)tr.ReadInt32();
        passive_value = tr.ReadFloat();
        passive_status_change = tr.ReadInt32();
    }
}
