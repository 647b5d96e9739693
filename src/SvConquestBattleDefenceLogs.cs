/*
 * Groups the defence log entries with the player's own per-base defence decks.
 */
using System;

[Serializable]
public class SvConquestBattleDefenceLogs
{
	// 防衛ログ一覧
	public SvConquestBattleDefenceLog[] defense_log;

	// 防衛兵士一覧
	public SvConquestBattleDefenceLogMyDeck[] my_defense_deck;
}
