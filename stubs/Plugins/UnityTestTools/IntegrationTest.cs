// Stand-in for Unity Test Tools' IntegrationTest: an in-game test reports its result for its test
// object. With no test runner window, the result is logged.
using UnityEngine;

public static class IntegrationTest
{
	public static void Pass(GameObject go)
	{
		Debug.Log("IntegrationTest passed: " + go.name);
	}

	public static void Fail(GameObject go)
	{
		Fail(go, string.Empty);
	}

	public static void Fail(GameObject go, string reason)
	{
		Debug.LogError("IntegrationTest failed: " + go.name + " " + reason);
	}

	public static void Assert(GameObject go, bool condition, string message)
	{
		if (!condition) Fail(go, message);
	}
}
