/*
 * Parses the reply to the debug tutorial call, which has no fields of its own, by stepping the
 * enumerator from ServerResponseParseHelper and yielding it after each step.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class DbgDbgUserIngameTutorialResponse : ServerWebResponse
{
	public DbgDbgUserIngameTutorialResponse()
	{
		this.__type = "DbgDbgUserIngameTutorial";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator parser = ServerResponseParseHelper.ParseClass_DbgDbgUserIngameTutorialResponse(dictionary, this);
		for (;;)
		{
			try
			{
				// MoveNext sits in its own try because C# forbids yield return inside a try that
				// has a catch. An exception goes to SetException and ends parsing instead of
				// reaching the caller.
				if (!parser.MoveNext())
				{
					break;
				}
			}
			catch (Exception ex)
			{
				this.SetException(ex);
				break;
			}
			yield return parser;
		}
	}
}
