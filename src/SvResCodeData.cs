/*
 * Response result and state codes, held as two ints.
 */
using System;
using LitJson;
using UnityEngine;

[Serializable]
public class SvResCodeData
{
	public int res;

	public int state;
}
