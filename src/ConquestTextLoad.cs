/*
 * Gives the DataTextLoader base a single text file name to load, and keeps this loader alive
 * across scene loads.
 */
using System;
using UnityEngine;

public class ConquestTextLoad : DataTextLoader
{
	public override string[] FileNames
	{
		get
		{
			return this.loadData;
		}
	}

	protected override void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(this);
		base.Awake();
	}

	private string[] loadData = new string[]
	{
		"conqust_site_lv_explain_data.txt"
	};
}
