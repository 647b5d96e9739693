/*
 * Holds the list of conquest attack log entries as one object.
 */
using System;

[Serializable]
public class SvConquestBattleAttackLogs
{
	// 攻撃ログ一覧
	public SvConquestBattleAttackLog[] attack_log;
}
