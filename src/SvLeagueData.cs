/*
 * League id paired with its name.
 */
using System;
using LitJson;
using UnityEngine;

[Serializable]
public class SvLeagueData
{
	public int id;

	public string name;
}
