/*
 * Holds the CommonGetUrl reply: the SvGameFunctionData flags and a set of URL strings such as
 * chat_url and asset_bundle_url, plus publishment. They are filled by
 * ServerResponseParseHelper.ParseClass_CommonGetUrlResponse. ParseResponse yields once per parser
 * step; a step that throws is stored with SetException and ends the loop, so the exception never
 * escapes the coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class CommonGetUrlResponse : ServerWebResponse
{
	public SvGameFunctionData functions;
	public string asset_bundle_url;
	public string base_data_url;
	public string notice_url;
	public string help_url;
	public string chat_url;
	public string banner_web_url;
	public string banner_asset_url;
	public string tokushou_url;
	public string kiyaku_url;
	public string picture_book_url;
	public string invite_url;
	public string contact_url;
	public string update_url;
	public string credit_url;
	public string pirate_rank_url;
	public string publishment;
	public string privacy_web_url;
	public string getdata_web_url;

	public CommonGetUrlResponse()
	{
		__type = "CommonGetUrl";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_CommonGetUrlResponse (dictionary, this);
		while(true)
		{
			try {
				if (!en.MoveNext ())
					break;
			} 
			catch(Exception e) {
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
