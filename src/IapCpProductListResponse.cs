/*
 * Receives the product list reply; product_list, an SvProductID array, starts null, and the object
 * is handed to the shared parse helper step by step with exceptions recorded through SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IapCpProductListResponse : ServerWebResponse
{
	public SvProductID[] product_list = null;
										
	public IapCpProductListResponse()
	{
		this.__type = "IapCpProductList";
	}
	public override IEnumerator ParseResponse( Dictionary<string, System.Object> dictionary )
	{
        IEnumerator it = ServerResponseParseHelper.ParseClass_IapCpProductListResponse(dictionary, this);
        while (true)
        {
            // The try wraps only MoveNext since an iterator cannot yield inside a try that has a
            // catch.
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
