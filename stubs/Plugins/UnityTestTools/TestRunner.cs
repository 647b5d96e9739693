// Stand-ins for Unity Test Tools' UnityTest.TestRunner (the runner object in a test scene) and
// UnityTest.TestComponent (one test, with its time limit in seconds).
using UnityEngine;

namespace UnityTest
{
	public class TestRunner : MonoBehaviour
	{
		public TestComponent currentTest;
	}

	public class TestComponent : MonoBehaviour
	{
		public float timeout;
	}
}
