/*
 * Base component holding coroutine helpers that drive map and drama screens through
 * ButtonClickUtil, pausing after each click.
 */
using UnityEngine;
using System.Collections;

//クエストのドロップが発生するか、経験値が発生するかを確認する
public class RTSOpenCheckUtil : MonoBehaviour 
{
	public bool			exist_drama		= true;			//ドラマ有無


	protected IEnumerator skip_hub(int area_index, int hub_id, int quest_cell_index)
	{
		// m_quest_skip is flipped here and flipped back at the end, so it returns to its prior
		// value only if the coroutine runs to completion.
		SingletonBase<MapMain>.Instance.m_quest_skip = !SingletonBase<MapMain>.Instance.m_quest_skip;

		ButtonClickUtil.OnClickQuestOpen(area_index, hub_id);
		yield return new WaitForSeconds(0.5f);
		ButtonClickUtil.OnClickQuestDetailOpen(quest_cell_index);
		yield return new WaitForSeconds(0.5f);
		ButtonClickUtil.OnClickQuestDetailStart(quest_cell_index);
		yield return new WaitForSeconds(0.5f);

		SingletonBase<MapMain>.Instance.m_quest_skip = !SingletonBase<MapMain>.Instance.m_quest_skip;
	}

	protected IEnumerator open_treasure(int area_index, int hub_id)
	{
		ButtonClickUtil.OnClickQuestOpen(area_index, hub_id);
		yield return new WaitForSeconds(2f);
        ButtonClickUtil.OnClickConfirmDialogOK();

        yield return new WaitForSeconds(7);
        
        // The extra second is waited only when a system dialog was there to confirm.
        if(ButtonClickUtil.OnClickSystemDialogOK())
        {
            yield return new WaitForSeconds(1f);
        }
	}

	protected IEnumerator skip_drama()
	{
		ButtonClickUtil.OnClickDramaSkip();

		yield return new WaitForSeconds(10);
	}

	protected IEnumerator open_ingame_tutorial()
	{
		var is_done = false;
		// The wait ends when the callback runs, whether or not the request succeeded.
		new ConnectBase().Request(
			DbgDbgUserIngameTutorialRequest.Create( 0 ),
			( success, resp ) => { is_done = true; },
			false, true, null, null
		);

		while (!is_done) {
			yield return null;
		}
	}


}
