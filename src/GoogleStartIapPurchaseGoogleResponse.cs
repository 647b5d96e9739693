/*
 * Holds the reply to the Google purchase start, with a parental confirmation flag, an item id and
 * a transaction id, and passes itself to the shared parse helper step by step, recording any
 * exception through SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoogleStartIapPurchaseGoogleResponse : ServerWebResponse
{
	/// <summary>
	/// These defaults remain in place for any field that parsing does not assign.
	/// </summary>
	public int need_parental_confirm = 0; // 申請が必要か [0:x 1:申請が必要]
	public string item_id = string.Empty; // アイテム名[プロダクトIDから取得]
	public string uniq_id = string.Empty; // 購入トランザクションID

	public GoogleStartIapPurchaseGoogleResponse()
	{
		this.__type = "GoogleStartIapPurchaseGoogle";
	}
	public override IEnumerator ParseResponse( Dictionary<string, System.Object> dictionary )
	{
        IEnumerator it = ServerResponseParseHelper.ParseClass_GoogleStartIapPurchaseGoogleResponse(dictionary, this);
        while (true)
        {
            try
            {
                if (!it.MoveNext())
                {
                    break;
                }
            }
            catch (Exception e)
            {
                SetException(e);
                break;
            }
            yield return it;
        }
		
		yield break;
	}
}
