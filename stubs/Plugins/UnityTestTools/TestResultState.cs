// Stand-in for Unity Test Tools' UnityTest.TestResultState: the outcome of a test (no values are
// named by the game).
namespace UnityTest
{
	public enum TestResultState
	{
	}
}
