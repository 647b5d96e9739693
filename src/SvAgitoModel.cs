/*
 * Holds six strings, a day and a night one each for island, ocean and hotspring, plus a term_start
 * to term_end window.
 */
using System;
using LitJson;
using UnityEngine;

[Serializable]
public class SvAgitoModel
	{
	public string island_day;

	public string island_night;

	public string ocean_day;

	public string ocean_night;

    public string hotspring_day;

    public string hotspring_night;

    public long term_start;

    public long term_end;
}
