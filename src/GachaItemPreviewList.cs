/*
 * Fills a gacha lineup preview. SetItems stores the lineup, starts loading the hero textures it
 * needs and hides the table. The per-frame Procedure then waits for that load before building
 * cells. Pickup entries become prefab cells in cell_grid, and semi-pickup entries go to the icon
 * table. Entries with neither flag are not shown. The explanation and rate texts are optional, and
 * an empty one hides its cell. The textures requested here are unloaded on destroy.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class GachaItemPreviewList : MonoBehaviour
{
	[SerializeField]	private GameObject pickup_hero_cell_prefab;
	[SerializeField]	private GachaItemPreviewIconTable icon_table;
	[SerializeField]	private UITable table;
	[SerializeField]	private UIGrid cell_grid;
	[SerializeField]	private UIEventListener[] back_btn;
	[SerializeField]	private UICustomLabel explanation;
	[SerializeField]	private UICustomLabel probability;
	[SerializeField]	private GameObject explanation_cell;
	[SerializeField]	private GameObject rate_cell;
	public System.Action onClose = null;

	/// <summary>
	/// Load iterator. It stays null when no lineup entry has hero data, so WaitForLoad builds on
	/// its first call.
	/// </summary>
	IEnumerator wait_for_load = null;
	List<string> m_tex_pathes;
	SvGachaLineup[] m_lineup;

	//
	// MonoBehaviour methods
	//
	void Awake()
	{
		// The table stays disabled until WaitForLoad has added every cell, and it is enabled only
		// at the end of that build.
		table.enabled = false;
		foreach(var btn in back_btn)
		{
			btn.onClick = OnClick_Close;
		}
	}

	//
	// public methods
	//
	public void SetItems(SvGachaLineup[] lineup)
	{
		m_lineup = lineup;

		m_tex_pathes = new List<string>();
		for(int i=0; i<lineup.Length; i++)
		{
			if(m_lineup[i].hero_data != null)
			{
				m_tex_pathes.Add(HeroUtil.GetTexturePath(
					m_lineup[i].hero_data.hero_id, CharacterData.CHARA_TEX_SIZE.M_SIZE));
			}
		}

		if (0 < m_tex_pathes.Count)
		{
			wait_for_load = AssetBundleManager.WaitForLoad(m_tex_pathes.ToArray());
		}
		// Update runs this function every frame until it clears m_proc.Func itself.
		m_proc.Func = WaitForLoad;

		table.gameObject.SetActive(false);
	}

	public void SetExplanation(string explanation)
	{
		if (!string.IsNullOrEmpty(explanation))
		{
			this.explanation.SetTagText(explanation);
		}
		else
		{
			explanation_cell.SetActive(false);
		}
	}

	public void SetRate(string str)
	{
		if (!string.IsNullOrEmpty(str))
		{
			probability.SetTagText(str);
		}
		else
		{
			rate_cell.SetActive(false);
		}
	}

	//
	// private methods
	//
	Procedure m_proc = new Procedure();

	void WaitForLoad()
	{
		// Each call advances the load by one step, and returning here leaves the build for a later
		// frame.
		if (wait_for_load != null && wait_for_load.MoveNext())
		{
			return;
		}

		foreach (var lineup in m_lineup)
		{
			if (lineup.is_pickup == 1)
			{
				GameObject obj = UnityEngine.Object.Instantiate(pickup_hero_cell_prefab);
				GachaItemPreviewCell cell = obj.GetComponent<GachaItemPreviewCell>();
				cell.SetItem(lineup.hero_data);
				cell_grid.AddChild(obj.transform);
				obj.transform.localScale = Vector3.one;

			}
			else if (lineup.is_semi_pickup == 1)
			{
				icon_table.AddItem(lineup);
			}
		}

		icon_table.AdjustBgSize();

		table.gameObject.SetActive(true);
		table.enabled = true;
		m_proc.Func = null;
	}

	void OnClick_Close(GameObject go)
	{
		if(onClose != null)
		{
			onClose();
		}
	}

	void Update()
	{
		m_proc.Execute();
	}

	void OnDestroy()
	{
		AssetBundleManager.UnloadFile(m_tex_pathes.ToArray());
	}
}
