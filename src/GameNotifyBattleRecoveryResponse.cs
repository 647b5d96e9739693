/*
 * Holds continue_num and recovery_num from the recovery reply. Both start at 0 and change only if
 * the parse helper assigns them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameNotifyBattleRecoveryResponse : ServerWebResponse {
	public int continue_num;
	public int recovery_num;

	public GameNotifyBattleRecoveryResponse() {
		this.continue_num = 0;
		this.recovery_num = 0;
		this.__type = "GameNotifyBattleRecovery";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameNotifyBattleRecoveryResponse(dictionary, this);
		// Guarded stepping; exceptions are stored with SetException.
		while(true){ try{ if(!en.MoveNext()){ yield break; } } catch(Exception ex) { this.SetException(ex); yield break;} yield return en; }
	}
}
