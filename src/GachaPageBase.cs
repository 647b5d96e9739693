/*
 * Base for one gacha tab page, holding a list of content objects that each carry one or more
 * packs. RegistGachaPack puts a pack into a content that already shows its group's gacha id, or
 * instantiates a new content. RebuildGacha reconciles the contents with a fresh server pack list:
 * it drops missing packs, adds new ones, copies updated state onto stored packs and destroys
 * contents left empty. The table or grid is disabled in Awake and laid out by AlignGacha on first
 * enable or on request.
 */
using UnityEngine;
using System.Collections.Generic;
using LinqWrapper;

public abstract class GachaPageBase : MonoBehaviour
{
	[SerializeField]	protected GameObject	m_content_root_node;
	[SerializeField]	protected UITable		m_table;

	[SerializeField]	public UIGrid m_grid;
	protected UIScrollView m_scroll_view;

	/// <summary>
	/// このページで表示するガチャタブ
	/// </summary>
	public abstract GachaTabDef Tab{ get; }

	private List<GachaContentBase> m_contents = new List<GachaContentBase>();
	/// <summary>
	/// Prefab for each gacha type in the standard window. Types not listed fall back to the Premium
	/// prefab in RegistGachaPack.
	/// </summary>
	static Dictionary<GachaTypeDef, string> s_prefab_def = new Dictionary<GachaTypeDef, string>()
	{
		{ GachaTypeDef.Normal , "Assets/Resources/Prefabs/Interfaces/Gacha/gacha_free.prefab" },
		{ GachaTypeDef.Premium, "Assets/Resources/Prefabs/Interfaces/Gacha/gacha_rare.prefab" },
		{ GachaTypeDef.Area, "Assets/Resources/Prefabs/Interfaces/Gacha/gacha_rare.prefab" },			// エリア有効ガチャ
		{ GachaTypeDef.Box, "Assets/Resources/Prefabs/Interfaces/Gacha/gacha_box.prefab" },				// 箱ガチャ
	};

	public List<GachaContentBase> Contents
	{
		get{ return m_contents; }
	}

	protected virtual void Awake()
	{
		m_scroll_view = NGUITools.FindInParents<UIScrollView>(this.gameObject);

		if (m_table != null)
		{
			m_table.enabled = false;
		}

		if (m_grid != null)
		{
			m_grid.enabled = false;
		}
	}

	protected virtual void Start()
	{

	}

	protected virtual void OnEnable()
	{
		AlignGacha();
	}

	public void ResetPositionScrollView()
	{
		AlignGacha(reset_scrollview: true);
	}

	public void RebuildGacha(SvGachaPack[] packs, GachaExecutor exec, bool reset_scrollveiw=false)
	{
		// Maps a group_enable_id to the first content found holding a pack of that group, so that
		// new packs of the same group can join it.
		var pending_group = new Dictionary<int, GachaContentBase>();

		// 0: 現在表示してる状態をコンテンツ毎のID配列に変換
		var currents = new Dictionary<int, GachaContentBase>();
		var removes = new List<SvGachaPack>();
		foreach (var content in m_contents)
		{
			// Walks the list backwards because packs absent from the server list are removed from
			// this same list during the loop.
			for (var i = content.GachaPack.Count - 1; 0 <= i; i--)
			{
				var pack = content.GachaPack[i];
				var group_id = pack.group_enable_id;
				if (group_id != 0 && !pending_group.ContainsKey(group_id))
				{
					pending_group[group_id] = content;
				}

				// Dictionary.Add throws if one pack id appears twice across the contents.
				currents.Add(pack.id, content);
				var matched_pack = packs.FirstOrDefault(itm => itm.id == pack.id);
				if (matched_pack == null)
				{
					removes.Add(pack);
					content.GachaPack.RemoveAt(i);
				}
			}
		}

		// サーバデータと現在の表示状態を比較
		var new_gacha = new List<SvGachaPack>();
		foreach (var pack in packs)
		{
			// group id が 0はないよ、イベントのみガチャ対策
			if (pack.group_enable_id != 0 && !currents.ContainsKey(pack.id))
			{
				// 新規登録
				new_gacha.Add(pack);
				// For example, a new pack with group 7 joins a content that already held a group-7
				// pack. Otherwise it goes through RegistGachaPack, which matches on group_gacha_id
				// instead.
				if (!pending_group.ContainsKey(pack.group_enable_id))
				{
					RegistGachaPack(pack, exec);
				}
				else
				{
					var content = pending_group[pack.group_enable_id];
					content.AddGachaPack(pack);
				}
			}
			// 状態の更新
			else if (currents.ContainsKey(pack.id))
			{
				var content = currents[pack.id];
				// Changing fields are copied onto the stored pack object rather than replacing it,
				// so the content keeps its own reference.
				for(var i=0; i<content.GachaPack.Count; i++)
				{
					var ctn_pack = content.GachaPack[i];
					if (content.GachaPack[i].id == pack.id)
					{
						ctn_pack.state_1 = pack.state_1;
						ctn_pack.state_2 = pack.state_2;
						ctn_pack.message = pack.message;
						ctn_pack.term_message = pack.term_message;
						ctn_pack.disp_status = pack.disp_status;
						ctn_pack.lineup_list = pack.lineup_list;
						ctn_pack.banner = pack.banner;
						ctn_pack.box_gacha = pack.box_gacha;
					}
				}
			}
		}

		// 一致するグループが存在しない 消す
		var unexist = removes
			.Where(rg => new_gacha.FirstOrDefault(ng => ng.group_enable_id == rg.group_enable_id) == null);
		// A removed pack whose group gained no new pack marks its content for removal. The content
		// is destroyed only if it has no packs left.
		foreach (var pack in unexist)
		{
			var content = pending_group[pack.group_enable_id];
			if (content.GachaPack.Count == 0)
			{
				content.gameObject.transform.parent = null;
				m_contents.Remove(content);
				Destroy(content.gameObject);

				// Dropping a content changes the layout, so the scroll view is reset as well.
				reset_scrollveiw = true;
			}
		}

		foreach (var content in m_contents)
		{
			// Every remaining content reapplies its packs and refreshes, whether or not it
			// changed.
			content.ApplyGachaPack();
			content.UpdateContent();
		}

		AlignGacha(reset_scrollview: reset_scrollveiw);
	}

	public void RegistGachaPack(
		SvGachaPack pack, GachaExecutor exec)
	{
		// 同じガチャグループに表示対象があるかチェックする
		GachaContentBase content = null;
		foreach (var exist in m_contents)
		{
			if (exist.GachaPack.Exists(i => i.id == pack.group_gacha_id))
			{
				content = exist;
				break;
			}
		}

		// なければ新しいコンテンツを作る
		if (content == null)
		{
			var type = (GachaTypeDef)pack.gacha_type;
			string path = string.Empty;
			if (GachaUI.isNewWindow)
			{
				path = "Assets/Resources/Prefabs/Interfaces/Gacha/gacha_content.prefab";
			}
			else
			{
				path = s_prefab_def[GachaTypeDef.Premium];
				if (s_prefab_def.ContainsKey(type))
				{
					path = s_prefab_def[type];
				}
			}

			var prefab = ResourceLoader.Load(path);
			GameObject obj = (GameObject)Instantiate(prefab);
			obj.transform.parent = m_content_root_node.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;
			obj.name = pack.priority + "." + obj.name;

			// コンポーネントを取って
			content = obj.GetComponent<GachaContentBase>();

			// 内部情報を初期化して
			content.Setup(this, exec, type);
			// 1回1回リストの長さ確認とかは辛いのでリストに登録
			// ソート自体は処理外で行っているので、リストに取り込まれるタイミングも重要
			m_contents.Add(content);
		}

		// パックを登録
		content.GachaPack.Add(pack);
	}

	private void AlignGacha(bool reset_scrollview = false)
	{
		// The new window lays out with the grid and the standard one with the table. Either is
		// repositioned the first time, while still disabled from Awake, and again on every reset
		// request.
		if (GachaUI.isNewWindow)
		{
			if (m_grid != null)
			{
				// 一度だけ再配置する
				if (!m_grid.enabled || reset_scrollview)
				{
					m_grid.Reposition();
					m_grid.enabled = true;
				}
			}
		}
		else
		{
			// 一度だけ再配置する
			if (!m_table.enabled || reset_scrollview)
			{
				m_table.Reposition();
				m_table.enabled = true;
			}
		}

		if (reset_scrollview && m_scroll_view != null)
		{
			m_scroll_view.ResetPosition();
		}
	}
}
