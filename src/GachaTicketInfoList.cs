/*
 * Shows a gacha ticket's lineup. SetItems keeps the entries, begins loading the medium hero
 * textures for those with hero data and hides the table. Update then runs WaitForLoad each frame
 * until the load finishes, builds pickup cells and semi-pickup icons, and shows the table. Entries
 * flagged as neither are left out. An empty explanation or rate string hides its cell. The
 * textures requested in SetItems are released when the object is destroyed.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class GachaTicketInfoList : MonoBehaviour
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
	/// Stays null when no entry needs a texture, so the build happens on the first Update.
	/// </summary>
	IEnumerator wait_for_load = null;
	List<string> m_tex_pathes;
	SvGachaLineup[] m_lineup;

	//
	// MonoBehaviour methods
	//
	void Awake()
	{
		// Kept disabled until WaitForLoad has added the cells and enables it.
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
		// WaitForLoad clears this itself when it finishes, which stops further per-frame calls.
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
		// Each frame advances the load one step. The cells are built only after MoveNext returns
		// false.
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
		// m_tex_pathes is set only by SetItems, so it is null if the object is destroyed before
		// SetItems runs.
		if (m_tex_pathes != null)
		{
			AssetBundleManager.UnloadFile(m_tex_pathes.ToArray());
		}
	}
}
