// Stand-in for the Noah SDK's NoahUnity.NoahHandlerInterface: the callbacks the SDK answers
// through, each with a JSON text holding "result".
namespace NoahUnity
{
	public interface NoahHandlerInterface
	{
		void OnConnect(string arg);
	}
}
