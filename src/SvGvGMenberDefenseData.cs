using System;

// GvG メンバー防衛船情報
[Serializable]
public class SvGvGMenberDefenseData
{
	// プレイヤー名
	public string member_name;

	// 防衛デッキ
    public SvShipAllData[] deck;
}
