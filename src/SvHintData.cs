/*
 * One hint: id, url and the place id it belongs to.
 */
using System;
using LitJson;
using UnityEngine;

[Serializable]
public class SvHintData
	{
	public int id;

	public string url;

    public int place_id;
}
