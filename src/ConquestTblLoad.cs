/*
 * Registers the conquest data tables with the DataTableLoader base by mapping each file name to
 * the record type its rows are read into. A static Instance always points at the newest loader,
 * and any older one is destroyed when a new one wakes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConquestTblLoad : DataTableLoader
{
	public static ConquestTblLoad Instance
	{
		get;
		private set;
	}

	public override Dictionary<string, Type> DataDefine
	{
		get
		{
			return this.load_tables;
		}
	}

	protected override void Awake()
	{
		if (ConquestTblLoad.Instance == null)
		{
			ConquestTblLoad.Instance = this;
		}
		else
		{
			UnityEngine.Object.Destroy(ConquestTblLoad.Instance);
			ConquestTblLoad.Instance = this;
		}
		base.Awake();
	}

	protected override void OnDestroy()
	{
		// Instance is cleared only while it still refers to this loader, so an older loader's late
		// destroy cannot wipe out the newer one.
		if (ConquestTblLoad.Instance == this)
		{
			ConquestTblLoad.Instance = null;
		}
		base.OnDestroy();
	}

	private Dictionary<string, Type> load_tables = new Dictionary<string, Type>
	{
		{
			"conquest_site_level_data.txt",
			typeof(ConquestSiteLevelData)
		},
		{
			"conquest_battle_site_effect_data.txt",
			typeof(ConquestBattleSiteEffectData)
		}
	};
}
