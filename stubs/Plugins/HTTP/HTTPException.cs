// Stand-in for UnityHTTP's HTTP.HTTPException: a transport failure of an HTTP.Request that is not
// a socket or timeout error.
using System;

namespace HTTP
{
	public class HTTPException : Exception
	{
		public HTTPException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
