/*
 * Two command interfaces: one requests drawing a pack a given number of times, the other plays a
 * draw response.
 */
using UnityEngine;


//GachaFightController -> GachaConnectはこいつに操作を与える
public interface IGachaConnectCommand {
	void DoGacha(SvGachaPack pack, int count);
}
//GachaDirectionController -> GachaConnectに演出終了を伝える
public interface IGachaDirectionCommand {
	void Play( GameGachaExecResponse resp );
}
