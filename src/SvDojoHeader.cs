using System;
using LitJson;

// ギルドの情報およびステータスの情報
[Serializable]
public class SvDojoHeader
{
	// 名前
	public string dojo_name;
	// ギルドマスターのユーザーID
	public int master_user_id;
	// 結成日
	public long create_time;
	// ギルドメンバー人数
	public int member_num;
	// ギルドメンバー最大人数
	public int max_member_num;
}
