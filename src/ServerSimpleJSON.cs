using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The same reader as ServerSimpleJSONAsync, run to the end in one call: parse() returns the
/// top-level object and throws what the reader met (a JSONFormatException for a malformed text).
/// </summary>
public class ServerSimpleJSON : ServerSimpleJSONAsync {

	public ServerSimpleJSON(string stJSONString, bool boolAllString) : base(stJSONString, boolAllString) {
	}

	public Dictionary<string, object> parse() {
		IEnumerator en = parseAsync();
		while (en.MoveNext()) {
		}
		if (Exception != null) {
			throw Exception;
		}
		return ResultDictionary;
	}
}
