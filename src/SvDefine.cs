/*
 * One named setting: a string key paired with a float value.
 */
using System;
using LitJson;
using UnityEngine;

[Serializable]
public class SvDefine
{
	public string key;
	public float value;
}
