/*
 * Bundles the dojo id with its header, member array and an array of event ids.
 */
using System;
using LitJson;

[Serializable ]
public class SvDojoData
{
	// 所属しているギルドのID
    public int dojo_id;
    // 道場のヘッダー情報
    public SvDojoHeader dojo_header;
    // メンバーの一覧
    public SvDojoMember[] dojo_member;
    // こなれたイベントのEventIDの一覧
    public int[] event_list;
}
