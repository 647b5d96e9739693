/*
 * Contract exposing a server type, the current ServerWebRequest, receive and abort calls, and a
 * CookieCollection.
 */
using System.Net;

public interface IServerWebAccessControl
{
	SERVER_TYPE ServerType { get; set; }

	ServerWebRequest CurrentRequest { get; }

	bool Receive(ServerWebRequest oWebRequest);

	void Abort(ServerWebRequest oWebRequest);

	CookieCollection GetCookieCollection();
}
