/*
 * Base type for parsed server replies: a subclass's ParseResponse iterator fills the fields from
 * the decoded dictionary, and the facade steps that iterator across frames. ErrorResponse is used
 * when the response factory returns null. The two exception types carry a result code or an HTTP
 * status.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Net;

/// <summary>
/// レスポンスに返すクラス
/// 各Responseはこれを継承
/// </summary>
public abstract class ServerWebResponse
{
	public int res_code;				// リザルトコード 0:成功,以降何かしらのエラー
	public string url;
	public UserData user_data;			// ユーザデータ
	public System.Exception exception;	// 例外

	public int client_wait;

	public string __type;
	
	public ServerWebResponse()
	{
		// Starts at 1, so IsSuccess stays false unless parsing sets res_code to 0.
		this.res_code = 1;
		this.url = null;
		this.user_data = null;
		this.exception = null;
		this.__type = string.Empty;
	}
	
	public bool IsSuccess()
	{
		// レスポンスコードが0かつ例外が発生していない
		if(this.res_code == 0 && this.exception == null)
			return true;
		return false;
	}
	
	public void SetException( System.Exception ex )
	{
		// Keeps only the first exception and drops later ones, so the original cause survives.
		if(this.exception == null)
			this.exception = ex;
	}
	
	public abstract IEnumerator ParseResponse( Dictionary<string, object> dictionary );
}

public class ErrorResponse : ServerWebResponse
{
	public ErrorResponse()
	{
		__type = "Error";
	}
	public override IEnumerator ParseResponse( Dictionary<string, object> dictionary ){ yield return null; }
}

public class ServerWebResponseException : Exception 
{
	public int res_code = 0;
	public ServerWebResponseException(string msg, int res_code) : base(msg) 
	{
		this.res_code = res_code;
	}
}

public class StatusCodeException : Exception 
{
	public HttpStatusCode statusCode;
	public StatusCodeException (string msg, HttpStatusCode stCode) : base(msg)
	{
		statusCode = stCode;
	}
}
