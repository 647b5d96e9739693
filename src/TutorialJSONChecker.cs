/*
 * Runs the base dumper's Start with dump_on cleared first.
 */
using UnityEngine;
using System.Collections;

public class TutorialJSONChecker : TutorialJSONDumper {

    protected override IEnumerator Start()
    {
        dump_on = false;

        yield return StartCoroutine(base.Start());
    }
}
