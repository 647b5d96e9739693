// Stand-in for UnityHTTP's HTTP.Response: status code, headers and body of a finished request.
namespace HTTP
{
	public class Response
	{
		public int status;
		public Headers headers = new Headers();
		public byte[] Bytes;
	}
}
