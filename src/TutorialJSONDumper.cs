using UnityEngine;
using System.Collections;

/// <summary>
/// Records the server's answers while the intro tutorial runs: turns on TutorialJSONInterceptor's
/// capture (dump_on) until the intro is done.
/// </summary>
public class TutorialJSONDumper : MonoBehaviour
{
	protected bool dump_on = true;

	protected virtual IEnumerator Start()
	{
		while( TutorialJSONInterceptor.Instance == null )
		{
			yield return null;
		}

		TutorialJSONInterceptor.Instance.Enable = dump_on;
		while( !TutorialManager.IsIntroDone )
		{
			yield return null;
		}
		TutorialJSONInterceptor.Instance.Enable = false;
	}
}
